/*
 * Declares one async call that sends a NotificationRequestModel and returns a
 * NotificationApiModel.
 */
using System.Threading;
using System.Threading.Tasks;
using belvaRix.Contracts.Model;
using belvaRix.Contracts.Model.Notification;

namespace belvaRix.Contracts.Api
{
    public interface IWebServiceNotifications
    {
        Task<NotificationApiModel> All(NotificationRequestModel model, CancellationToken ctk = default);
    }
}
