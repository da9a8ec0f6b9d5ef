/*
 * First page of a multi-step flow for a NewControleViewModel. It reads the view model from the
 * BindingContext that the XAML sets, initializes it with _affaireId whenever the page appears, and
 * on Next pushes NewControleStep2 with that same view model. TapLock drops repeat taps while the
 * animation and navigation run.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.ViewModels.Controles;
using dralaVia.Mobile.Views.Utils;

namespace dralaVia.Mobile.Views.Controles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewControleStep1 : ContentPage, IFlowControl
    {
        private readonly NewControleViewModel _newControleViewModel;
        private readonly int _affaireId;

        protected override async void OnAppearing()
        {
            // This runs on every appearance, including a return from step 2, so Initialize is
            // called each time.
            await _newControleViewModel.Initialize(_affaireId);
            base.OnAppearing();
        }

        async void Next_OnClicked(object sender, EventArgs e)
        {
            if (TapLock)
            {
                return;
            }

            // This is set before the first await, so a second tap during the animation returns
            // early.
            TapLock = true;

            await AnimationHelper.TapButtonAnimation(sender);
            await Navigation.PushAsync(new NewControleStep2((NewControleViewModel)this.BindingContext));

            TapLock = false;
        }

        public NewControleStep1(int affaireId)
        {
            _affaireId = affaireId;

            InitializeComponent();

            // This must follow InitializeComponent, which is what sets BindingContext.
            _newControleViewModel = (NewControleViewModel)this.BindingContext;
        }

        private bool _tapLock;
        public bool TapLock
        {
            get
            {
                return _tapLock;
            }
            private set
            {
                if (_tapLock == value)
                {
                    return;
                }
                _tapLock = value;
                OnPropertyChanged(nameof(TapLock));
            }
        }
    }
}
