/*
 * Holds the general section of one fiche de comptage, linked by FkIdFicheComptage. Apart from that
 * key, its members mirror IInformationGeneraleViewModel.
 */
using belvaRix.Contracts.Enum.FicheComptage;

namespace belvaRix.Contracts.Interfaces.FicheComptage.Model
{
    public interface IInformationsGenerales
    {
        int FkIdFicheComptage { get; set; }

        string NumeroAffaire { get; set; }

        string AdresseTravaux { get; set; }

        string CodePostal { get; set; }

        string Ville { get; set; }

        int? PuissanceRaccordement { get; set; }

        /// <summary>
        /// Nullable enum, so it can be left unset. TechniqueBranchement and TypeOperation always
        /// hold some value.
        /// </summary>
        TypeIntervention? TypeIntervention { get; set; }

        TypeTechniqueBranchementEnum TechniqueBranchement { get; set; }

        TypeOperation TypeOperation { get; set; }

        TypeTravauxEnum TypeTravaux { get; set; }

        string NumeroPdl { get; set; }

        /// <summary>
        /// Coordinates are stored as strings, so parsing and number format are left to callers.
        /// </summary>
        string Latitude { get; set; }

        string Longitude { get; set; }

        /// <summary>
        /// System.DateTime is written out in full because this file imports no System namespace.
        /// </summary>
        System.DateTime? DateRealisationComptage { get; set; }
    }
}
