/*
 * Modal popup page built from compiled XAML that closes itself as soon as a radio button inside it
 * reports a selection change.
 */
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Views.CustomViews;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static dralaVia.Mobile.Views.CustomViews.RadioButtonBase;

namespace dralaVia.Mobile.Views.Parameters
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectSyncCondition : PopupPage
    {
        public override bool TapLock
        {
            get => Tap;
            protected set
            {
                // A repeated set of the same value returns here, so bindings are notified only
                // when Tap actually changes.
                if (Tap == value) return;
                Tap = value;
                OnPropertyChanged();
            }
        }

        public SelectSyncCondition()
        {
            InitializeComponent();
        }

        private async void RadioButtonBase_OnSelectionChanged(object sender, string text, object key, bool isselected)
        {
            // Pops on every selection change, whatever option raised it and whether it was
            // selected or cleared, since no argument is read.
            await Navigation.PopModalAsync();
        }
    }
}
