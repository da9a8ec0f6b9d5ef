/*
 * Declares async calls that list the current user's infos and mark one as done or as a reminder.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using belvaRix.Contracts.Interfaces;

namespace belvaRix.Contracts.Api
{
    public interface IWebServiceInfo
    {
        Task<IEnumerable<IInfoUtilisateur>> InfoMe(CancellationToken ctk = default);
        Task InfoDone(int id, CancellationToken ctk = default);
        Task InfoRemindMe(int id, CancellationToken ctk = default);
    }
}
