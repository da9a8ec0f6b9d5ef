/*
 * A Xamarin.Forms grid card that shows a connection job from an AffaireJalonsViewModel. When its
 * binding context becomes that view model, Update stores it, colours the tag and limit date by
 * priority, and picks the tag icon by service type. HideMapPin shows or hides the embedded CardGps
 * element. Map and direction clicks from CardGps are raised again with the stored view model
 * instead of the argument CardGps sends.
 */
using System;
using dralaVia.Mobile.ViewModels.Affaires;
using belvaRix.Contracts.Enum.Branchement;
using dralaVia.Mobile.Views.CustomElements;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Affaires
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AffaireBranchementCardStrippedView : Grid
    {
        /// <summary>
        /// View model from the last Update call, which the map and direction handlers pass on; it
        /// stays null until Update runs.
        /// </summary>
        private AffaireJalonsViewModel _vm;
        private bool _hideMapPin;

        /// <summary>
        /// Both events carry the stored AffaireJalonsViewModel, not the AffairePartialViewModel
        /// that CardGps raised.
        /// </summary>
        public event EventHandler<AffaireJalonsViewModel> ClickOpenMap;
        public event EventHandler<AffaireJalonsViewModel> ClickOpenDirection;

        public AffaireBranchementCardStrippedView()
        {
            InitializeComponent();
        }

        public bool HideMapPin
        {
            get => _hideMapPin;
            set
            {
                // Returning early on an unchanged value avoids a needless PropertyChanged
                // notification.
                if (_hideMapPin == value)
                    return;

                _hideMapPin = value;
                OnPropertyChanged(nameof(HideMapPin));
                // Inverted: setting HideMapPin to true makes CardGps invisible.
                CardGps.IsVisible = !value;
            }
        }

        public void Update(AffaireJalonsViewModel vm)
        {
            // Assigned before styling, so a null vm is stored and then throws a
            // NullReferenceException in SetPriorityColor.
            _vm = vm;
            SetPriorityColor(vm);
            SetIcon(vm);
        }

        private void SetPriorityColor(AffaireJalonsViewModel vm)
        {
            switch (vm.Priority)
            {
                case BranchementPriority.Normal:
                    TypeDossierTag.BackgroundColor = Color.FromHex("#E5F0F9");
                    TypeDossierTag.TextColor = Color.FromHex("#046FCA");
                    LabelLimitDate.TextColor = Color.FromHex("#9DA7B2");
                    LabelLimitDate.FontAttributes = FontAttributes.None;
                    break;
                case BranchementPriority.AssezUrgent:
                    TypeDossierTag.BackgroundColor = Color.FromHex("#ffe0b2"); //orange 100
                    TypeDossierTag.TextColor = Color.FromHex("#ef6c00"); // orange 800
                    LabelLimitDate.TextColor = Color.FromHex("#ff9800"); // orange 500
                    LabelLimitDate.FontAttributes = FontAttributes.Bold;
                    break;
                case BranchementPriority.TresUrgent:
                    TypeDossierTag.BackgroundColor = Color.FromHex("#ffcdd2"); // red 100
                    TypeDossierTag.TextColor = Color.FromHex("#e53935"); // red 600
                    LabelLimitDate.TextColor = Color.FromHex("#e53935"); // red 600
                    LabelLimitDate.FontAttributes = FontAttributes.Bold;
                    break;
                default:
                    // Any priority without a case throws, naming the value; _vm has already been
                    // replaced by then.
                    throw new NotImplementedException(vm.Priority.ToString());
            }
        }

        private void SetIcon(AffaireJalonsViewModel vm)
        {
            // With no default case, an unlisted service type keeps whatever icon the tag already
            // had.
            switch (vm.TypePrestation)
            {
                case TypePrestationPposr.PoseRacco: 
                    TypeDossierTag.Icon = IcoEnum.Excavator;
                    break;
                case TypePrestationPposr.MiseEnService: 
                    TypeDossierTag.Icon = IcoEnum.Plug;
                    break;
                case TypePrestationPposr.TransfoComptageMes:
                    TypeDossierTag.Icon = IcoEnum.PlugAndExcavator;
                    break;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A context of any other type, or null, leaves the stored view model and the styling
            // as they were.
            var vm = BindingContext as AffaireJalonsViewModel;
            if (vm != null)
                this.Update(vm);
        }


        // map
        private void CardGps_OnClickOpenMap(object sender, AffairePartialViewModel e)
        {
            // The sender is passed through unchanged, and the e argument is ignored.
            ClickOpenMap?.Invoke(sender, _vm);
        }

        private void CardGps_OnClickOpenDirection(object sender, AffairePartialViewModel e)
        {
            ClickOpenDirection?.Invoke(sender, _vm);
        }
    }
}
