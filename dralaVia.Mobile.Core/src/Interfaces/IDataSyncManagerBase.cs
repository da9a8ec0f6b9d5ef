using System.Threading;
using System.Threading.Tasks;

namespace dralaVia.Mobile.Core.Interfaces
{
    /// <summary>
    /// The data synchronisation run by hand from the parameters page and by the background sync.
    /// </summary>
    public interface IDataSyncManagerBase
    {
        Task DefaultSynchronization(CancellationToken ctk = default);
    }
}
