/*
 * Popup page that shows the worksite state from the given view model and, when validated, saves it
 * through that view model and closes itself.
 */
using System;
using System.Threading.Tasks;
using dralaVia.Mobile.ViewModels.AAT;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.AAT
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AAT_EtatChantier : CustomViews.PopupPage
    {
        #region Local Fields
        private bool _tapLock;
        private readonly AatViewModel _vm;
        #endregion

        #region Public Properties
        /// <summary>
        /// Blocks repeated taps; notifies bindings only when the value actually changes.
        /// </summary>
        public override bool TapLock
        {
            get => _tapLock;
            protected set
            {
                if (_tapLock == value)
                    return;
                _tapLock = value;
                OnPropertyChanged(nameof(TapLock));
            }
        }
        #endregion

        #region Constructeur

        public AAT_EtatChantier(AatViewModel vm)
        {
            _vm = vm;
            BindingContext = _vm;
            Title = "Etat du chantier";
            InitializeComponent();
        }
        #endregion

        #region Gestionaire d'evènements

        private async void ValiderEtape_OnClicked(object sender, EventArgs e)
        {
            // Ignore clicks while an earlier validation is still running.
            if (TapLock)
                return;

            TapLock = true;
            // The animation is started before the save so both run together; it is awaited
            // afterwards.
            Task t = AnimationHelper.TapButtonAnimation(sender);
            _vm.SaveEtatChantier();
            await t;

            await Navigation.PopModalAsync();
            // The lock is released only after the popup has been dismissed.
            TapLock = false;
        }
        #endregion

    }

}
