/*
 * A synchronizable categorie de risque record with a Libelle and a FkIdPlaqueERDF.
 */
namespace belvaRix.Contracts.Interfaces
{
    public interface ITypeCategorieRisque : ISynchronizable
    {
        int Id { get; set; }

        string Libelle { get; set; }

        int FkIdPlaqueERDF { get; set; }
    }
}
