/*
 * Closes this popup when a radio-group choice is made, then re-initializes the binding context
 * with false if it is a MainPageViewModel; TapLock blocks re-entry meanwhile.
 */
using System;
using dralaVia.Mobile.ViewModels.Home;
using dralaVia.Mobile.Views.CustomViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectBranchementFilter : PopupPage
    {
        bool tapLock;

        public override bool TapLock
        {
            get => tapLock;
            protected set
            {
                // Skipping unchanged values avoids a redundant property-changed notification.
                if (tapLock == value)
                    return;

                tapLock = value;
                OnPropertyChanged(nameof(TapLock));
            }
        }

        public SelectBranchementFilter () => InitializeComponent ();

        async void RadioGroupView_OnSelected (object sender, EventArgs e)
        {
            if (TapLock)
                return;

            // Set before the first await so a second selection arriving during the pop is ignored.
            TapLock = true;

            await Navigation.PopModalAsync();
            if (BindingContext is MainPageViewModel vm)
                await vm.Initialize(false);

            TapLock = false;
        }
    }
}
