/*
 * Declares login with a username and password, and a renewal that takes no credentials; both yield
 * ApiLoginResults.
 */
using System.Threading;
using System.Threading.Tasks;
using belvaRix.Contracts.Model;

namespace belvaRix.Contracts.Api
{
    public interface IWebServiceAuthentification
    {
        Task<ApiLoginResults> AuthLoginNew(string username, string password, CancellationToken ctk = default);
        Task<ApiLoginResults> AuthRenew(CancellationToken ctk = default);
    }
}
