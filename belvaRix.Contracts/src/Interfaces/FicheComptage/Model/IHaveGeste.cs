/*
 * Exposes only a get-only TypeGeste for types that carry a geste.
 */
using belvaRix.Contracts.Enum;

namespace belvaRix.Contracts.Interfaces.FicheComptage.Model
{
    public interface IHaveGeste
    {
        TypeGeste TypeGeste { get; }
    }
}
