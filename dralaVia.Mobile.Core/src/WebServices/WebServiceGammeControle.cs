/*
 * Reads GammeControle records from the server, either all of them or one by id. Both reads ask for
 * protobuf when it is available and return the concrete models through their interfaces.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;

namespace dralaVia.Mobile.Core.WebServices
{
    internal class WebServiceGammeControle : WebServiceBase, IWebServiceGammeControle
    {
        protected override string Controller => "GammeControle";

        public WebServiceGammeControle(ILifetimeScope scope) : base(scope)
        {
        }

        public async Task<IEnumerable<IGammeControle>> GammeControleAll(CancellationToken ctk = default(CancellationToken))
        {
            ApiRequestParameters request = new ApiRequestParameters
            {
                Action = "All",
                AcceptedReturnType = AcceptedReturnType.ProtoIfAvailable
            };

            return await GetDataWithRequestAsync<IEnumerable<GammeControle>>(request, ctk);
        }

        public async Task<IGammeControle> GammeControleOne(int id, CancellationToken ctk = default(CancellationToken))
        {
            ApiRequestParameters request = new ApiRequestParameters
            {
                Action = "One",
                Segments = new object[] { id },
                AcceptedReturnType = AcceptedReturnType.ProtoIfAvailable
            };

            return await GetDataWithRequestAsync<GammeControle>(request, ctk);
        }
    }
}
