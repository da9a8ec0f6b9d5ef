#region

using System.Threading;
using System.Threading.Tasks;
using belvaRix.Contracts.Api;

#endregion

namespace belvaRix.Contracts.Repository
{
    /// <summary>
    /// Contract that supplies what is needed to create a relevé contradictoire from a commande id;
    /// force is passed through to the implementation.
    /// </summary>
    public interface IRelevesContradictoiresService
    {
        /// <summary>
        /// Retourne les informations nécessaires pour créer un relevé contradictoire.
        /// </summary>
        /// <param name="idCommande"></param>
        /// <param name="force"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        Task<ApiRelevesContradictoiresInfoResult> RelevesContradictoiresInfoFromCommandeId(int idCommande,
            bool force, CancellationToken token);
    }
}
