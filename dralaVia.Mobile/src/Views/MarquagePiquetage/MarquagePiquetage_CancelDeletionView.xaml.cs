/*
 * Shows a page for one marquage id where the user keeps or cancels a pending deletion, then
 * returns to the previous page. The view model is taken from the markup's BindingContext and
 * initialised with the id each time the page appears. A shared tap lock makes both buttons ignore
 * taps while one is running.
 */
using System;
using dralaVia.Mobile.ViewModels.MarquagePiquetage;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.MarquagePiquetage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MarquagePiquetage_CancelDeletionView : ContentPageBase
    {
        private readonly int _marquageId;
        private readonly MarquagePiquetageCancelDeletionViewModel _vm;

        private bool _tapLock;
        public override bool TapLock
        {
            get => _tapLock;
            protected set
            {
                // Raises the change notification only on a real change.
                if (_tapLock == value) return;
                _tapLock = value;
                OnPropertyChanged(nameof(TapLock));
            }
        }

        public MarquagePiquetage_CancelDeletionView(int marquageId)
        {
            _marquageId = marquageId;
            InitializeComponent();

            // Must follow InitializeComponent, since the markup sets BindingContext; any other
            // type throws InvalidCastException.
            _vm = (MarquagePiquetageCancelDeletionViewModel)BindingContext;
        }

        protected override async void OnAppearing()
        {
            await _vm.Initialize(_marquageId);

            base.OnAppearing();
        }

        private async void KeepDeletionButton_OnClicked(object sender, EventArgs e)
        {
            if (TapLock) return;
            TapLock = true;
            await AnimationHelper.TapButtonAnimation(sender);
            await Navigation.PopAsync();
            TapLock = false;
        }

        private async void CancelDeletionButton_OnClicked(object sender, EventArgs e)
        {
            if (TapLock) return;
            TapLock = true;
            await AnimationHelper.TapButtonAnimation(sender);
            _vm.CancelDeletion();
            await Navigation.PopAsync();
            TapLock = false;
        }
    }
}
