using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;

namespace dralaVia.Mobile.Core.WebServices
{
    /// <summary>
    /// Client for the "PushRegistration" controller.
    /// </summary>
    internal class WebServicePushRegistration : WebServiceBase, IWebServicePushRegistration
    {
        protected override string Controller => "PushRegistration";

        public WebServicePushRegistration(ILifetimeScope scope) : base(scope)
        {
        }

        /// <summary>
        /// Links the push token to the user the API token belongs to; the reply is not read.
        /// </summary>
        public async Task PushRegistrationMe(string token, CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters
            {
                Method = HttpMethod.Post,
                Action = "Me",
                UrlQueryParams = new Dictionary<string, object> { { nameof(token), token } }
            };

            await GetContentRequestAsync(request, ctk);
        }
    }
}
