/*
 * Holds the editable consuel fields. The IConsuel model adds Id, FkIdFicheComptage and IsModified
 * to them.
 */
namespace belvaRix.Contracts.Interfaces.FicheComptage.ViewModel
{
    public interface IConsuelViewModel
    {
        bool ConsuelRemis { get; set; }

        string NumeroConsuel { get; set; }

        string ConventionEnedisFranceTelecom { get; set; }

        bool TrancheeAvecFranceTelecom { get; set; }

        string Commentaire { get; set; }
    }
}
