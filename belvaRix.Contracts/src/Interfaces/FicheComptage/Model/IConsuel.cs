/*
 * Describes one consuel row of a fiche de comptage, linked by FkIdFicheComptage. It has
 * IConsuelViewModel's fields plus Id and IsModified.
 */
namespace belvaRix.Contracts.Interfaces.FicheComptage.Model
{
    public interface IConsuel
    {
        int Id { get; set; }

        int FkIdFicheComptage { get; set; }

        bool ConsuelRemis { get; set; }

        string NumeroConsuel { get; set; }

        string ConventionEnedisFranceTelecom { get; set; }

        bool TrancheeAvecFranceTelecom { get; set; }

        string Commentaire { get; set; }

        bool? IsModified { get; set; }
    }
}
