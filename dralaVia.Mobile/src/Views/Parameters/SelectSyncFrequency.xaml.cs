/*
 * Popup page loaded from compiled XAML whose radio buttons dismiss it; any selection change event
 * pops the page off the modal stack.
 */
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.Views.CustomViews;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static dralaVia.Mobile.Views.CustomViews.RadioButtonBase;

namespace dralaVia.Mobile.Views.Parameters
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectSyncFrequency : PopupPage
    {
        public override bool TapLock
        {
            get => Tap;
            protected set
            {
                // Guards against redundant notifications: setting TapLock to its current value
                // leaves Tap untouched and raises nothing.
                if (Tap == value) return;
                Tap = value;
                OnPropertyChanged();
            }
        }

        public SelectSyncFrequency()
        {
            InitializeComponent();
        }

        private async void RadioButtonBase_OnSelectionChanged(object sender, string text, object key, bool isselected)
        {
            // None of text, key or isselected is inspected, so a deselection closes the popup just
            // as a selection does.
            await Navigation.PopModalAsync();
        }
    }
}
