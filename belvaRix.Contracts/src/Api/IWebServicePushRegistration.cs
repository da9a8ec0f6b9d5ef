using System.Threading;
using System.Threading.Tasks;

namespace belvaRix.Contracts.Api
{
    /// <summary>
    /// Registers a push token for the signed-in user.
    /// </summary>
    public interface IWebServicePushRegistration
    {
        /// <summary>
        /// Enregistre une token Push 
        /// </summary>
        Task PushRegistrationMe(string token, CancellationToken ctk = default);
    }
}
