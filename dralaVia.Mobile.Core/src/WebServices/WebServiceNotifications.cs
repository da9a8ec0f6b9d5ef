using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Model.Notification;

namespace dralaVia.Mobile.Core.WebServices
{
    /// <summary>
    /// Client for the "Notification" controller: the counts of items waiting for the user.
    /// </summary>
    internal class WebServiceNotifications : WebServiceBase, IWebServiceNotifications
    {
        protected override string Controller => "Notification";

        public WebServiceNotifications(ILifetimeScope scope) : base(scope)
        {
        }

        public async Task<NotificationApiModel> All(NotificationRequestModel model, CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters<NotificationRequestModel>
            {
                Method = HttpMethod.Post,
                Action = "All",
                TypeData = TypeData.Json,
                Data = model
            };

            return await GetDataWithRequestAsync<NotificationApiModel, NotificationRequestModel>(request, ctk);
        }
    }
}
