/*
 * Base for pages that animate a list of views in and out and react to their view model's message
 * box. While the page is shown, it listens to message box changes to scale the message box and
 * form panel. It also trims the navigation stack back to a MarquagePiquetage_ReferenceGU page.
 */
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.Views.CustomViews;
using dralaVia.Mobile.Views.MarquagePiquetage;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views
{
    public abstract class ContentPageBase : ContentPage, IFlowControl
    {
        protected System.Collections.Generic.List<View> ViewsToAnimate;
        protected MessageBox           MessageBoxContainer;
        protected View                         FormPanelContainer;

        public abstract bool TapLock
        {
            get; protected set;
        }

        /// <summary>
        /// A non-empty Message shows the message box and an empty one hides it. MessageType
        /// WorkInProgress hides the form panel, and any other type shows it. Pages whose binding
        /// context has no message box are ignored.
        /// </summary>
        private async void MessageBoxOnPropertyChanged(object s, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Message":
                    {
                        var messageBoxVm = BindingContext as IHaveMessageBox;
                        if (messageBoxVm == null) return;

                        AnimationHelper.SafeScaleTo(MessageBoxContainer, !string.IsNullOrEmpty(messageBoxVm.MessageBox.Message));
                    }
                    break;

                case "MessageType":
                    {
                        var messageBoxVm = BindingContext as IHaveMessageBox;
                        if (messageBoxVm == null) return;

                        await AnimationHelper.SafeScaleTo(FormPanelContainer, (messageBoxVm.MessageBox.MessageType != MessageType.WorkInProgress));
                    }
                    break;
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The subscription below is made only after the domino animation has finished.
            await AnimationHelper.DominoIn(ViewsToAnimate, 250);

            var piquetageVm = BindingContext as IHaveMessageBox;
            if (piquetageVm != null) piquetageVm.MessageBox.PropertyChanged += MessageBoxOnPropertyChanged;
        }

        protected override void OnDisappearing()
        {
            AnimationHelper.ScaleDown(ViewsToAnimate);

            var piquetageVm = BindingContext as IHaveMessageBox;
            if (piquetageVm != null)
            {
                // The message is cleared before unsubscribing, so the page's next appearance
                // starts with no message.
                piquetageVm.MessageBox.Message = null;
                piquetageVm.MessageBox.PropertyChanged -= MessageBoxOnPropertyChanged;
            }

            base.OnDisappearing();
        }

        protected async Task PopAllMarquagePiquetage()
        {
            // This removes every page between this one and the nearest
            // MarquagePiquetage_ReferenceGU, that page included, and then pops this page. For
            // example, Root, RefGU, A, this ends as Root.
            RemovePagesTo<MarquagePiquetage_ReferenceGU>(this, true);
            await Navigation.PopAsync();
        }

        protected void RemovePagesTo<T>(Page pageToGo, bool removeLastPage)
        {
            // Walks the stack from top to bottom, skipping pageToGo. With removeLastPage false it
            // keeps the first T and stops there; with true it removes that T and then stops. With
            // no T, every other page is removed.
            var allCurrentPages = Navigation.NavigationStack.Reverse().ToList();

            foreach (var page in allCurrentPages)
            {
                if (page == pageToGo) continue;

                if (!removeLastPage && page is T)
                    break;

                Navigation.RemovePage(page);

                if (removeLastPage && page is T)
                    break;
            }
        }
    }
}
