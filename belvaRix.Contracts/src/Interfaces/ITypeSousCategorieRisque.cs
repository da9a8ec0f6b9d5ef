/*
 * A synchronizable sous-catégorie record. It is linked to its parent categorie by
 * FkIdTypeCategorieRisque and also carries FkIdPlaqueERDF.
 */
namespace belvaRix.Contracts.Interfaces
{
    public interface ITypeSousCategorieRisque : ISynchronizable
    {
        int Id { get; set; }

        string Libelle { get; set; }

        int FkIdTypeCategorieRisque { get; set; }

        int FkIdPlaqueERDF { get; set; }
    }
}
