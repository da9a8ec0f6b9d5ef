/*
 * Shows one list item as a Frame whose colors follow the answer status of its bound
 * ControleItemViewModel, and reports taps together with that view model. Each time the binding
 * context changes, the view unsubscribes from the previous view model, stores the new one, paints
 * it at once and then listens for its property changes. Every later change repaints through the
 * same color mapping.
 */
using System;
using belvaRix.Contracts.Enum;
using dralaVia.Mobile.ViewModels.Controles;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Controles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ControleItemView : Frame
    {
        /// <summary>
        /// Resolved once, when the type is first used, so Application.Current and this resource key
        /// must already exist before any instance is built.
        /// </summary>
        private static readonly Color H1BlueColor = (Color) Application.Current.Resources["H1BlueColor"];

        private ControleItemViewModel _controleItemViewModel;

        public event EventHandler<ControleItemViewModel> Tapped;

        public ControleItemView()
        {
            InitializeComponent();
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // Passes the stored view model, which is null when the binding context is not a
            // ControleItemViewModel.
            Tapped?.Invoke(this, _controleItemViewModel);
        }

        protected override void OnBindingContextChanged()
        {
            // Detach from the previous view model first, so a reused view stops repainting for an
            // item it no longer shows and the old publisher stops holding a reference to this
            // view.
            if (_controleItemViewModel != null)
            {
                _controleItemViewModel.PropertyChanged -= ControleItemViewModelOnPropertyChanged;
                _controleItemViewModel = null;
            }

            if (BindingContext is ControleItemViewModel controleItemViewModel)
            {
                _controleItemViewModel = controleItemViewModel;
                // Painting before subscribing shows the new item's state immediately instead of
                // waiting for its first property change.
                SetColors();
                _controleItemViewModel.PropertyChanged += ControleItemViewModelOnPropertyChanged;
            }

            base.OnBindingContextChanged();
        }

        private void ControleItemViewModelOnPropertyChanged(object sender,
            System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Repaints on any property change, not only on a change of answer status.
            SetColors();
        }

        /// <summary>
        /// Runs only after _controleItemViewModel has been set. Refused gets a red background with
        /// dark red text, A_Corriger grey and Valide green, and any other status falls back to
        /// white; all cases except Refuse use the blue title color.
        /// </summary>
        private void SetColors()
        {
            var controleChantierReponse = _controleItemViewModel.TypeControleChantierReponse;
            switch (controleChantierReponse)
            {
                case TypeControleChantierReponse.A_Corriger:
                    BackgroundColor = Utils.ThemeColors.MaterialGrey300;
                    TitleLabel.TextColor = H1BlueColor;
                    Chevron.TextColor = H1BlueColor;
                    break;
                case TypeControleChantierReponse.Refuse:
                    BackgroundColor = Utils.ThemeColors.MaterialRed200;
                    TitleLabel.TextColor = Utils.ThemeColors.MaterialRed900;
                    Chevron.TextColor = Utils.ThemeColors.MaterialRed900;
                    break;
                case TypeControleChantierReponse.Valide:
                    BackgroundColor = Utils.ThemeColors.MaterialGreen100;
                    TitleLabel.TextColor = H1BlueColor;
                    Chevron.TextColor = H1BlueColor;
                    break;
                default:
                    BackgroundColor = Color.White;
                    TitleLabel.TextColor = H1BlueColor;
                    Chevron.TextColor = H1BlueColor;
                    break;
            }
        }
    }
}
