/*
 * Calls the Auth controller to log in or renew a session. After each call it passes the returned
 * JSON web token to ApiUserProvider.SetIdentifyFromJwt, and only then returns the reply. Login
 * posts the credentials as JSON with the anonymous-request flag set, while renewal posts with no
 * body.
 */
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Model;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace dralaVia.Mobile.Core.WebServices
{
    internal class WebServiceAuthentification : WebServiceBase, IWebServiceAuthentification
    {
        public WebServiceAuthentification(ILifetimeScope scope) : base(scope)
        {
        }

        protected override string Controller { get { return "Auth"; } }

        public async Task<ApiLoginResults> AuthLoginNew(string username, string password, CancellationToken ctk = default(CancellationToken))
        {
            return await ApiLoginResults("LoginNew", username, password, ctk);
        }

        /// <summary>
        /// Shared login path, where the action argument picks the endpoint; only LoginNew uses it.
        /// </summary>
        private async Task<ApiLoginResults> ApiLoginResults(string action, string username, string password, CancellationToken ctk)
        {
            var loginReq = new LoginRequest
            {
                Username = username,
                Password = password
            };

            var parameters = new ApiRequestParameters<LoginRequest>
            {
                IsAnonymeRequest = true,
                Method = HttpMethod.Post,
                Action = action,
                TypeData = TypeData.Json,
                Data = loginReq,
            };
            
            var ret = await this.GetDataWithRequestAsync<ApiLoginResults, LoginRequest>(parameters, ctk);
            // ret?. passes null on to SetIdentifyFromJwt when the request yields no result, rather
            // than throwing here.
            await this.ApiUserProvider.SetIdentifyFromJwt(ret?.JsonWebToken, true);
            return ret;
        }
        
        public async Task<ApiLoginResults> AuthRenew(CancellationToken ctk = default(CancellationToken))
        {
            // Unlike login, IsAnonymeRequest is not set here.
            var parameters = new ApiRequestParameters
            {
                Method = HttpMethod.Post,
                Action = "Renew",
            };
            
            var ret = await this.GetDataWithRequestAsync<ApiLoginResults>(parameters, ctk);
            await this.ApiUserProvider.SetIdentifyFromJwt(ret?.JsonWebToken, true);
            return ret;
        }

    }

}
