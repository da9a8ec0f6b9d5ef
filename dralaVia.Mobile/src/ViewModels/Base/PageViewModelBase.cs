using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Autofac;
using dralaVia.Mobile.Core.Network;
using dralaVia.Mobile.Core.ViewModels;
using dralaVia.Mobile.ViewModels.Base;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels
{
    /// <summary>
    /// Base of the pages' view models: what TemplateBase binds (IsBusy, IsConnected, IsApiError,
    /// ApiMessage, MessageBox) and the page title.
    /// </summary>
    public class PageViewModelBase : ViewModelBase
    {
        private readonly IConnectivityService _connectivityService;
        private string _title;
        private bool _isApiError;
        private string _apiMessage;

        public PageViewModelBase()
        {
            // The connectivity service comes from the application scope; without an App (or
            // before the scope exists) the page counts as connected.
            var scope = (Application.Current as App)?.ApplicationScope;
            if (scope != null && scope.TryResolve(out IConnectivityService connectivityService))
            {
                _connectivityService = connectivityService;

                // The service lives as long as the application: it holds the page's view model
                // weakly, and drops the handler once the view model is gone.
                var weakSelf = new WeakReference<PageViewModelBase>(this);
                EventHandler handler = null;
                handler = (s, e) =>
                {
                    if (weakSelf.TryGetTarget(out var viewModel)) viewModel.OnPropertyChanged(nameof(IsConnected));
                    else connectivityService.ConnectivityChanged -= handler;
                };
                connectivityService.ConnectivityChanged += handler;
            }
        }

        public MessageBoxViewModel MessageBox { get; } = new MessageBoxViewModel();

        public bool IsConnected => _connectivityService?.IsConnected ?? true;

        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal)) return;
                _title = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True when the page's data could not be had from the server: the template then shows
        /// ApiMessage instead of the page.
        /// </summary>
        public bool IsApiError
        {
            get => _isApiError;
            set
            {
                if (_isApiError == value) return;
                _isApiError = value;
                OnPropertyChanged();
            }
        }

        public string ApiMessage
        {
            get => _apiMessage;
            set
            {
                if (string.Equals(_apiMessage, value, StringComparison.Ordinal)) return;
                _apiMessage = value;
                OnPropertyChanged();
            }
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            TriggerPropertyChanged(propertyName);
        }

        /// <summary>
        /// Same as OnPropertyChanged, under the names some view models call it by.
        /// </summary>
        protected void Notify(string propertyName) => OnPropertyChanged(propertyName);

        protected void InvokePropertyChanged(string propertyName) => OnPropertyChanged(propertyName);

        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            OnPropertyChanged(PropertyNames.Of(property));
        }

        protected void OnPropertyChanged<T>(Expression<Func<T>> property)
        {
            OnPropertyChanged(PropertyNames.Of(property));
        }
    }
}
