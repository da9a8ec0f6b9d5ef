/*
 * Xamarin.Forms page for one affaire's AAT home. The constructor stores the affaire id, number,
 * write flag and pop flag, then sets the page title. OnAppearing takes the AatHomeViewModel from
 * the binding context and initializes it before optionally removing earlier pages. Tap handlers
 * check TapLock so that a tap arriving while another is being handled is ignored.
 */
using System;
using dralaVia.Mobile.ViewModels.AAT;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.AAT
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AAT_Home : ContentPageBase
    {
        private readonly int _affaireId;
        private readonly string _numeroAffaire;

        private AatHomeViewModel _vm;
        private readonly bool _popPrevious;
        private readonly bool _canWrite;

        private bool _tapLock = false;
        public override bool TapLock
        {
            get => _tapLock;
            protected set
            {
                // Skipping equal values avoids raising PropertyChanged when nothing changed.
                if (_tapLock == value)
                    return;
                _tapLock = value;
                OnPropertyChanged(nameof(TapLock));
            }
        }
        public AAT_Home(int affaireId, string numeroAffaire, bool canWrite, bool popPrevious = false)
        {
            _popPrevious = popPrevious;
            _affaireId = affaireId;
            _numeroAffaire = numeroAffaire;
            _canWrite = canWrite;
            InitializeComponent();
            Title.Text = "Affaire " + numeroAffaire;
        }

        protected override async void OnAppearing()
        {
            // The cast throws if BindingContext is not an AatHomeViewModel.
            _vm = (AatHomeViewModel)BindingContext;
            await _vm.Initialize(_affaireId, _canWrite);
            // Page removal waits until the view model has finished initializing.
            if (_popPrevious)
                RemovePagesTo<AAT_Home>(this, true);
            base.OnAppearing();
        }

        private void AATCardView_OnTapped(object sender, EventArgs e)
        {
            if (TapLock)
                return;
            TapLock = true;
            var vm = (AatCardViewModel)((VisualElement)sender).BindingContext;
            TapLock = false;
        }

        private async void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            if (TapLock)
                return;
            // The lock is held across the animation, view model setup and push, so quick repeated
            // taps push only one page.
            TapLock = true;
            await AnimationHelper.TapButtonAnimation(sender);
            var aatStarterViewModel = new AatStarterViewModel(_affaireId, _numeroAffaire);
            await aatStarterViewModel.Initialize();
            await Navigation.PushAsync(new AAT_ChoixEtapes(aatStarterViewModel));
            TapLock = false;
        }
    }
}
