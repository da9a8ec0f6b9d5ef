/*
 * Lists the compteur fields shared by the pose and dépose view models that extend it. Index is
 * typed as IIndexViewModel here, not as the model Index type that ICompteur uses.
 */
using belvaRix.Contracts.Enum.FicheComptage;

namespace belvaRix.Contracts.Interfaces.FicheComptage
{
    public interface ICompteurViewModel
    {
        string Matricule { get; set; }

        string Identifiant { get; set; }

        string IdentifiantCle { get; set; }

        TypeOptionTarifaireEnum OptionTarifaire { get; set; }

        TypeGrilleDistributeurEnum GrilleDistributeur { get; set; }

        int? TypeCompteurId { get; set; }

        ViewModel.IIndexViewModel Index { get; set; }

        TypeTechnologieCompteur Technologie { get; set; }

        string ConstructeurNom { get; set; }
    }
}
