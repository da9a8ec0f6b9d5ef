/*
 * Describes a creation request that carries only an AffaireEtapeId.
 */
namespace belvaRix.Contracts.Interfaces.Echanges
{
    public interface ICreatePointArret
    {
        int AffaireEtapeId { get; set; }
    }
}
