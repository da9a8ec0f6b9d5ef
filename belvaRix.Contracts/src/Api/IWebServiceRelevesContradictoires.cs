/*
 * Declares one async call that fetches relevés contradictoires info for a commande id.
 */
using System.Threading;
using System.Threading.Tasks;

namespace belvaRix.Contracts.Api
{
    public interface IWebServiceRelevesContradictoires
    {
        Task<ApiRelevesContradictoiresInfoResult> RelevesContradictoiresInfoFromCommandeId(int idCommande, CancellationToken ctk = default);
    }
}
