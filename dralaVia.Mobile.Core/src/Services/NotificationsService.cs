/*
 * Builds the notification counts shown to the user. When connected, All hands the request straight
 * to the notifications web service. When offline, it assembles the answer locally: the controle,
 * contact and marquage-piquetage services are asked in turn, and one NotificationItem is added for
 * each category whose Include flag is set in the request. The helpers are awaited one after
 * another in a fixed order, so the offline Items list runs controles, contacts, Mp, then Pa, with
 * unrequested categories left out.
 */
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using belvaRix.Contracts.Model.EchangeInformation;
using belvaRix.Contracts.Model.Notification;
using dralaVia.Mobile.Core.Services.Externes;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace dralaVia.Mobile.Core.Services
{
    
    public class NotificationsService : DataServiceBase
    {
        private readonly IWebServiceNotifications _webServiceNotifications;
        private readonly ControleChantiersService _controleChantiersService;
        private readonly ContactService _contactService;
        private readonly MarquagePiquetageService _marquagePiquetageService;

        public NotificationsService(ILifetimeScope scope) : base(scope)
        {
            _webServiceNotifications = Scope.Resolve<IWebServiceNotifications>();
            _controleChantiersService = Scope.Resolve<ControleChantiersService>();
            _contactService = Scope.Resolve<ContactService>();
            _marquagePiquetageService = Scope.Resolve<MarquagePiquetageService>();
        }

        public async Task<NotificationApiModel> All(NotificationRequestModel model, CancellationToken ct = default(CancellationToken))
        {
            if (ConnectivityService.IsConnected)
            {
                return await _webServiceNotifications.All(model, ct);
            }

            // On the offline path, the list is filled by the helpers below, each adding at most
            // one item to it.
            var notificationItems = new List<NotificationItem>();

            await AddControlesCount(model, ct, notificationItems);

            await AddContactsCount(model, ct, notificationItems);
            await AddMpCount(model, ct, notificationItems);
            await AddPaCount(model, notificationItems);

            return new NotificationApiModel { Items = notificationItems };
        }

        private async Task AddControlesCount(NotificationRequestModel model, CancellationToken ct, ICollection<NotificationItem> notificationItems)
        {
            // When the flag is off, the category is absent from Items entirely rather than
            // reported with a zero count.
            if (!model.IncludeControles) return;
            var controles = await _controleChantiersService.ToDo(ct);
            var controlesCount = controles.Count();
            notificationItems.Add(new NotificationItem
            {
                Count = controlesCount,
                Type = NotificationType.Controles
            });
        }

        private async Task AddContactsCount(NotificationRequestModel model, CancellationToken ct, ICollection<NotificationItem> notificationItems)
        {
            if (!model.IncludeContacts) return;
            var contacts = await _contactService.MeAsEchangeAsync(ct);
            // Only exchanges whose Reponse is still null are counted; for example, five exchanges
            // with two answered give a count of three.
            var contactsCount = contacts.Count(x => x.Reponse == null);
            notificationItems.Add(new NotificationItem
            {
                Count = contactsCount,
                Type = NotificationType.Contacts
            });
        }

        private async Task AddMpCount(NotificationRequestModel model, CancellationToken ct, ICollection<NotificationItem> notificationItems)
        {
            if (!model.IncludeMp) return;
            var mps = await _marquagePiquetageService.Me(ct);
            // A null result from the service is reported as a zero count instead of skipping the
            // item.
            var mpsCount = mps?.Count() ?? 0;
            notificationItems.Add(new NotificationItem
            {
                Count = mpsCount,
                Type = NotificationType.Mp
            });
        }

        private async Task AddPaCount(NotificationRequestModel model, ICollection<NotificationItem> notificationItems)
        {
            if (!model.IncludePa) return;
            var pas = new EchangePointArret[0];
            var paCount = pas.Count(x => x.Reponse == null);
            notificationItems.Add(new NotificationItem
            {
                Count = paCount,
                Type = NotificationType.Pa
            });
            // Awaiting a completed task keeps this helper async with the same shape as the other
            // helpers, so All can await it alike.
            await Task.CompletedTask;
        }
    }
}
