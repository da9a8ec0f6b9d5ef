/*
 * Code-behind for the parameters page, whose three tap handlers share the TapLock flag so that
 * taps are ignored while one handler is still awaiting its button animation or navigation. Two
 * handlers open modal selection pages and one starts a manual sync through the view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Parameters
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParametersView
    {
        private readonly ViewModels.Parameters.ParametersViewModel _parametersViewModel;

        #region boolean state

        private bool _tapLock;

        #endregion

        public ParametersView()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which loads the XAML; the cast throws if
            // BindingContext is another type.
            _parametersViewModel = (ViewModels.Parameters.ParametersViewModel)BindingContext;
            MessageBoxContainer = MessageBox;
        }

        public override bool TapLock
        {
            get => _tapLock;

            protected set
            {
                // Raise PropertyChanged only on a real change.
                if (_tapLock == value) return;
                _tapLock = value;
                OnPropertyChanged(nameof(TapLock));
            }
        }

        private async void SelectFrequency_OnTapped(object sender, System.EventArgs e)
        {
            if (TapLock) return;


            TapLock = true;

            await Utils.AnimationHelper.TapButtonAnimation(sender);
            // The modal page shares this page's BindingContext, so its choices update the same
            // view model; the lock is released once the push completes, not when the modal closes.
            await Navigation.PushModalAsync(new SelectSyncFrequency { BindingContext = BindingContext });

            TapLock = false;
        }

        private async void SyncNow_OnTapped(object sender, System.EventArgs e)
        {
            if (TapLock) return;


            TapLock = true;

            await Utils.AnimationHelper.TapButtonAnimation(sender);

            // Not awaited, so the lock is released as soon as this call returns.
            _parametersViewModel.SyncManually();

            TapLock = false;
        }

        private async void SelectCondition_OnTapped(object sender, System.EventArgs e)
        {
            if (TapLock) return;


            TapLock = true;

            await Utils.AnimationHelper.TapButtonAnimation(sender);
            await Navigation.PushModalAsync(new SelectSyncCondition { BindingContext = BindingContext });

            TapLock = false;
        }
    }
}
