/*
 * Carries the general information section of a fiche de comptage. It matches
 * IInformationsGenerales except that it has no FkIdFicheComptage.
 */
using belvaRix.Contracts.Enum.FicheComptage;

namespace belvaRix.Contracts.Interfaces.FicheComptage.ViewModel
{
    public interface IInformationGeneraleViewModel
    {
        string NumeroAffaire { get; set; }

        string AdresseTravaux { get; set; }

        string CodePostal { get; set; }

        string Ville { get; set; }

        int? PuissanceRaccordement { get; set; }

        TypeIntervention? TypeIntervention { get; set; }
        
        TypeTechniqueBranchementEnum TechniqueBranchement { get; set; }

        TypeOperation TypeOperation { get; set; }

        TypeTravauxEnum TypeTravaux { get; set; }

        string NumeroPdl { get; set; }

        string Latitude { get; set; }

        string Longitude { get; set; }

        /// <summary>
        /// System.DateTime is written in full because this file imports no System namespace.
        /// </summary>
        System.DateTime? DateRealisationComptage { get; set; }

    }
}
