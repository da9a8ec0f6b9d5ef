/*
 * Page bound to a FicheComptageViewModel. Validating stores the selected tasks on that view model,
 * then pushes a FicheComptageTaches page that shares the same instance. TapLock ignores further
 * taps until navigation finishes.
 */
using System;
using dralaVia.Mobile.ViewModels.FicheComptage;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.FicheComptage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FicheComptageSelectionTaches : ContentPageBase
    {
        public override bool TapLock
        {
            get => _tapLock;
            protected set
            {
                // Notifies only on a real change.
                if (_tapLock == value) return;
                _tapLock = value;
                OnPropertyChanged(nameof(TapLock));
            }
        }

        private FicheComptageViewModel _vm;
        private bool _tapLock;

        public FicheComptageSelectionTaches(FicheComptageViewModel vm)
        {
            _vm = vm;

            // Set before InitializeComponent so XAML bindings resolve against the view model when
            // they load.
            BindingContext = _vm;

            InitializeComponent();
        }

        private async void Valider_OnClicked(object sender, EventArgs e)
        {
            if (TapLock)
            {
                return;
            }

            TapLock = true;
            // Falls back to the binding context if the constructor received null.
            if (_vm == null)
            {
                _vm = (FicheComptageViewModel) BindingContext;
            }

            _vm.SetSelectedTasks();
            await AnimationHelper.TapButtonAnimation(sender);
            await Navigation.PushAsync(new FicheComptageTaches(_vm));
            // Unlocked only after the push completes, so taps during the animation or navigation
            // are dropped.
            TapLock = false;
        }
    }
}
