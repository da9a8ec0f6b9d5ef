using belvaRix.Models;
using dralaVia.Mobile.ViewModels.PointArret;
using dralaVia.Mobile.Views.CustomViews;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.PointArret
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PointArretEtapeChooseView : PopupPage
    {
        readonly PointArretEtapeChooseViewModel _vm;
        
        bool tapLock;
        /// <summary>
        /// Get or Set whether the page is currently allowed to respond to button taps
        /// </summary>
        public override bool TapLock
        {
            get { return tapLock; }
            protected set
            {
                // Raise the change only on a real change.
                if (tapLock == value)
                    return;

                tapLock = value;
                OnPropertyChanged(nameof(TapLock));
            }
        }

        public PointArretEtapeChooseView(int affaireId, TypeDossierEnum typeDossier)
        {
            InitializeComponent();
            
            // BindingContext is created by the XAML inside InitializeComponent, so this cast only
            // works after that call.
            _vm = (PointArretEtapeChooseViewModel)BindingContext;
            _vm.AffaireId = affaireId;
            _vm.TypeDosser = typeDossier;
        }

        protected override async void OnAppearing()
        {
            await _vm.Initialize();

            // don't forget to call the base class!!!
            base.OnAppearing();
        }

        async void StepButton_OnTapped(object sender, System.EventArgs e)
        {
            if (TapLock)
                return;

            // Set before the first await so taps arriving during the animation or the pop are
            // ignored.
            TapLock = true;

            // If sender is not a VisualElement, null is sent as the result.
            VisualElement stepButton = sender as VisualElement;
            await AnimationHelper.TapButtonAnimation(sender);

            // Tell the parent page the result of this modal page
            MessagingCenter.Send(this, "PointArretEtapeChooseReturn",stepButton?.BindingContext);

            // Close the modal View
            await Navigation.PopModalAsync();

            TapLock = false;
        }




    }
}
