/*
 * Third page of a new-control flow, bound to the NewControleViewModel it receives. Its selection
 * handlers forward to the view model, and its start button pushes a ControleDetailsView when the
 * view model allows a control to be created.
 */
using System;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.ViewModels.Controles;
using dralaVia.Mobile.Views.CustomViews;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Controles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewControleStep3 : ContentPage, IFlowControl
    {
        private readonly NewControleViewModel _newControleViewModel;
        private bool _tapLock;

        public NewControleStep3(NewControleViewModel newControleViewModel)
        {
            _newControleViewModel = newControleViewModel;
            BindingContext = _newControleViewModel;

            InitializeComponent();
        }

        private void Gamme_OnSelected(string text, object key)
        {
            _newControleViewModel.GammeSelected();
        }

        /// <summary>
        /// Calls CanCreateControle but discards its result.
        /// </summary>
        private void Level_OnSelected(string text, object key)
        {
            _newControleViewModel.CanCreateControle();
        }

        private async void StartControl_OnClicked(object sender, EventArgs e)
        {
            // Taps that arrive while an earlier tap is still animating or navigating are dropped.
            if (TapLock)
            {
                return;
            }

            TapLock = true;

            await AnimationHelper.TapButtonAnimation(sender);

            if (_newControleViewModel.CanCreateControle())
            {
                await Navigation.PushAsync(
                    new ControleDetailsView(_newControleViewModel.ControleChantierStarterViewModel));
            }
            // Released only after the animation and any navigation have finished, so the button
            // stays locked for that whole time.
            TapLock = false;
        }
        public bool TapLock
        {
            get => _tapLock;
            set
            {
                // Raises PropertyChanged only when the value actually changes.
                if (_tapLock == value)
                    return;

                _tapLock = value;
                OnPropertyChanged(nameof(TapLock));
            }
        }
    }
}
