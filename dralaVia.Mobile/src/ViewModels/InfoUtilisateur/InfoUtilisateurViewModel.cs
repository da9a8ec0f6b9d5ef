/*
 * Shows a list of user infos one at a time. The title, text and blocking flag are read at the
 * current index. Each action reports the current info's Id to the web service, then moves to the
 * next info. It returns false once the list is exhausted.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.ViewModels;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.InfoUtilisateur
{
    public class InfoUtilisateurViewModel : PageViewModelBase
    {
        /// <summary>
        /// Starts at 0 and only ever increases.
        /// </summary>
        private int _infoIndex;
        private readonly IReadOnlyList<IInfoUtilisateur> _infos;

        /// <summary>
        /// Resolved from the application scope on every access.
        /// </summary>
        private IWebServiceInfo _service =>
           ((App)Application.Current).ApplicationScope.Resolve<IWebServiceInfo>();

        /// <summary>
        /// Leaves _infos null, so the Info properties and the actions need the list constructor.
        /// </summary>
        public InfoUtilisateurViewModel()
        {
        }

        public InfoUtilisateurViewModel(IReadOnlyList<IInfoUtilisateur> infos )
        {
            _infos = infos;
        }

        /// <summary>
        /// The index must be within the list. An empty list, or one read after the last info,
        /// throws.
        /// </summary>
        public string InfoTitle => _infos[_infoIndex].Title;

        public string InfoText => _infos[_infoIndex].HtmlText;

        public bool InfoUpdateBlockUser => _infos[_infoIndex].UpdateBlockUser;

        /// <summary>
        /// IsBusy is reset in a finally, so it is cleared even if the service call throws.
        /// </summary>
        internal async Task<bool> MarkAsReadCurrentAndGoToNext()
        {
            IsBusy = true;

            bool result;
            try
            {
                await _service.InfoDone(_infos[_infoIndex].Id);

                result = GoToNext();
            }
            finally
            {
                IsBusy = false;
            }

            return result;
        }

        /// <summary>
        /// If InfoRemindMe throws, the index is not advanced and the exception propagates once
        /// IsBusy is cleared.
        /// </summary>
        internal async Task<bool> RemindCurrentAndGoToNext()
        {
            IsBusy = true;

            bool result;
            try
            {
                await _service.InfoRemindMe(_infos[_infoIndex].Id);

                result = GoToNext();
            }
            finally
            {
                IsBusy = false;
            }

            return result;
        }

        /// <summary>
        /// Returns false once it moves past the end, without raising notifications. For example,
        /// with 2 infos and the index at 1, it becomes 2 and the caller gets false.
        /// </summary>
        private bool GoToNext()
        {
            _infoIndex++;

            if (_infoIndex >= _infos.Count)
                return false;

            OnPropertyChanged(nameof(InfoTitle));
            OnPropertyChanged(nameof(InfoText));
            OnPropertyChanged(nameof(InfoUpdateBlockUser));
            return true;
        }
    }
}
