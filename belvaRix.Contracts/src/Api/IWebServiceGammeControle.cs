/*
 * Declares async reads of gammes de contrôle: all of them, or one by id.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using belvaRix.Contracts.Interfaces;

namespace belvaRix.Contracts.Api
{
    public interface IWebServiceGammeControle
    {
        Task<IEnumerable<IGammeControle>> GammeControleAll(CancellationToken ctk = default);
        Task<IGammeControle> GammeControleOne(int id, CancellationToken ctk = default);
    }
}
