/*
 * Displays a case's view model and opens a visualisation page for a tapped order card. The
 * constructor keeps the case id and number, and each time the page appears the view model, taken
 * from the XAML binding context, is initialized with them. A tap lock stops quick repeated taps
 * from pushing several pages.
 */
using dralaVia.Mobile.Views.CustomViews;
using dralaVia.Mobile.ViewModels.RelevesContradictoires;
using dralaVia.Mobile.Views.Utils;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.RelevesContradictoires
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RelevesContradictoires_Home : ContentPageBase
    {
        #region Private properties

        private int _idAffaire;
        private string _numAffaire;
        private ViewModels.RelevesContradictoires.RelevesContradictoiresHomeViewModel _vm;

        private bool _tapLock;
        public override bool TapLock
        {
            get
            {
                return _tapLock;
            }
            protected set
            {
                // Change notification is raised only when the value actually changes, so bindings
                // on TapLock react to real lock transitions.
                if (_tapLock == value)
                    return;
                _tapLock = value;
                OnPropertyChanged();
            }
        }


        #endregion

        public RelevesContradictoires_Home(int idAffaire, string numAffaire)
        {
            _idAffaire = idAffaire;
            _numAffaire = numAffaire;

            // Must run first, because the title view and BindingContext are created by the XAML.
            InitializeComponent();

            // Make BindingContext reflect on TitleView
            ((View)NavigationPage.GetTitleView(this)).BindingContext = BindingContext;
        }

        protected override async void OnAppearing()
        {
            // OnAppearing also fires when returning from the pushed page, so the view model is
            // reinitialized each time.
            _vm = (RelevesContradictoiresHomeViewModel)BindingContext;
            await _vm.Initialize(_idAffaire, _numAffaire);

            base.OnAppearing();
        }

        private async void RelevesContradictoiresCommandeCardView_OnTapped(object sender, EventArgs e)
        {
            // Taps are handled on the UI thread, so a second tap during the awaits below sees the
            // lock and returns.
            if (TapLock) return;
            TapLock = true;

            var rcContext = ((VisualElement)sender).BindingContext as RelevesContradictoiresCommandeCardViewModel;

            await AnimationHelper.TapButtonAnimation(sender);

            await Navigation.PushAsync(new RelevesContradictoiresCommande_Visualisation(_numAffaire, rcContext));

            // The lock is released only after navigation finishes, covering both the animation and
            // the push.
            TapLock = false;
        }
    }
}
