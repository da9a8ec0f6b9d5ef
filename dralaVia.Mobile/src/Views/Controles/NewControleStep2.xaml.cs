/*
 * Second page of a step-by-step flow for building a new controle. The page shares the view model
 * it is given, uses it as its binding context, and passes the same instance on to the step 3 page.
 * Picker selections are handed to the view model, and a tap lock keeps quick repeated taps from
 * starting more than one navigation.
 */
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.ViewModels.Controles;
using dralaVia.Mobile.Views.CustomViews;
using dralaVia.Mobile.Views.Utils;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Controles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewControleStep2 : ContentPage, IFlowControl  
    {
        private readonly NewControleViewModel _newControleViewModel;

        public NewControleStep2(NewControleViewModel newControleViewModel)
        {
            _newControleViewModel = newControleViewModel;
            // The binding context is set before InitializeComponent, so XAML bindings attach to
            // the shared view model as they are created.
            BindingContext = _newControleViewModel;

            InitializeComponent();
        }

        private void Contributor_OnSelected(string text, object key)
        {
            _newControleViewModel.ContributorSelected();
        }

        private void Tranche_OnSelected(string text, object key)
        {
            _newControleViewModel.TrancheSelected();
        }

        private async void NavigateToStep3_OnClicked(object sender, EventArgs e)
        {
            // Taps that arrive while the animation or the push is still running are dropped, so
            // only one step 3 page is opened.
            if (TapLock)
            {
                return;
            }

            TapLock = true;

            await AnimationHelper.TapButtonAnimation(sender);

            // Step 3 gets the same view model instance, so it keeps working on the state chosen
            // here.
            await Navigation.PushAsync(new NewControleStep3(_newControleViewModel));

            TapLock = false;
        }

        #region Properties

        private bool _tapLock = false;
        public bool TapLock
        {
            get => _tapLock;
            set
            {
                // Raises PropertyChanged only when the value really changes.
                if (_tapLock == value)
                {
                    return;
                }

                _tapLock = value;

                OnPropertyChanged();
            }
        }
        #endregion
    }
}
