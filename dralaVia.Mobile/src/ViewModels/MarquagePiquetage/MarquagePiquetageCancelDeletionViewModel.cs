using Autofac;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Repositories;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.MarquagePiquetage
{
    /// <summary>
    /// A marquage-piquetage deleted while offline waits on the device for the next sync to delete
    /// it on the server; undoing that puts it back among the changes to send.
    /// </summary>
    public class MarquagePiquetageCancelDeletionViewModel : PageViewModelBase
    {
        private readonly ILifetimeScope _scope = ((App) Application.Current).ApplicationScope;

        public int MarquagePiquetageId { get; private set; }

        public Task Initialize(int marquagePiquetageId)
        {
            MarquagePiquetageId = marquagePiquetageId;
            return Task.CompletedTask;
        }

        public void CancelDeletion()
        {
            _scope.Resolve<MarquagePiquetageRepository>().Touch(MarquagePiquetageId, SyncStatus.PendingUpdate);
        }
    }
}
