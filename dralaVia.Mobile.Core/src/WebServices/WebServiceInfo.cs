/*
 * Wraps the Info controller. InfoMe reads the Me action into a list of InfoUtilisateur. InfoDone
 * and InfoRemindMe each send one entry's id in the path and await the response without reading
 * anything from it.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;

namespace dralaVia.Mobile.Core.WebServices
{
    internal class WebServiceInfo : WebServiceBase, IWebServiceInfo
    {
        protected override string Controller => "Info";

        public WebServiceInfo(ILifetimeScope scope) : base(scope)
        {
        }

        public async Task<IEnumerable<IInfoUtilisateur>> InfoMe(CancellationToken ctk = default(CancellationToken))
        {
            var request = new ApiRequestParameters
            {
                Action = "Me"
            };

            return await GetDataWithRequestAsync<IEnumerable<InfoUtilisateur>>(request, ctk);
        }

        public async Task InfoDone(int id, CancellationToken ctk = default(CancellationToken))
        {
            // No Method is set, so this request and the RemindMe request use the
            // ApiRequestParameters default; they differ only in their action.
            var request = new ApiRequestParameters
            {
                Action = "Done",
                Segments = new object[] { id.ToString(CultureInfo.InvariantCulture) }
            };

            await GetContentRequestAsync(request);
        }

        public async Task InfoRemindMe(int id, CancellationToken ctk = default(CancellationToken))
        {
            var request = new ApiRequestParameters
            {
                Action = "RemindMe",
                Segments = new object[] { id.ToString(CultureInfo.InvariantCulture) }
            };

            await GetContentRequestAsync(request);
        }
    }
}
