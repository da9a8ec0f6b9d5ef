using System;
using dralaVia.Mobile.ViewModels.AAT;
using dralaVia.Mobile.Views.CustomViews;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using belvaRix.Contracts.Enum.AAT;

namespace dralaVia.Mobile.Views.AAT
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AAT_ChoixEtapes : ContentPageBase
    {
        private bool _tapLock;

        public override bool TapLock
        {
            get { return _tapLock; }
            protected set
            {
                if (_tapLock == value)
                {
                    return;
                }
                _tapLock = value;
                OnPropertyChanged();
            }
        }

        private AatStarterViewModel _vm;

        public AAT_ChoixEtapes(AatStarterViewModel vm)
        {
            _vm = vm;
            BindingContext = _vm;
            InitializeComponent();

            // The named label exists only after InitializeComponent.
            title.Text = _vm.NumeroAffaire;
        }

        private async void StepButton_OnTapped(object sender, EventArgs e)
        {
            // Ignores taps while one is running, so a double tap cannot create and save a second
            // draft.
            if (TapLock)
            {
                return;
            }

            TapLock = true;

            // Started without awaiting so the animation plays while the certificate is built and
            // saved.
            var animation = AnimationHelper.TapButtonAnimation(sender);

            var button = sender as StepButton;
            // ClassId carries the phase key; a non-numeric or non-positive key only plays the
            // animation.
            if (button != null && int.TryParse(button.ClassId, out var idType) && idType > 0)
            {
                // on crée l'obj aat pour instancier les propriétés en background
                var aat = new AatViewModel(_vm.IdAffaire, idType, _vm.NumeroAffaire);
                await aat.Initialize();

                // on save direct dans pour retrouver l'aat plus simplement dans le choix des étapes
                await aat.Save(TypeStatusAttestationAchevementTravauxEnum.Draft);

                //On lancer l'animation et la page en parallèle pour ne pas avoir une sensation de délai
                await animation;

                await Navigation.PushAsync(new AAT_Blocs(aat, button.Text));
            }


            // Also covers the path where no page opens.
            await animation;

            TapLock = false;
        }
    }
}
