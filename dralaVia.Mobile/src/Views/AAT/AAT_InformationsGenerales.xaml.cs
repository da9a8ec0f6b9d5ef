/*
 * A modal popup that binds the AatViewModel it is given and, when the validate button is tapped,
 * saves the general information through it and closes itself. A tap lock ignores further taps
 * while a save is in progress.
 */
using System;
using dralaVia.Mobile.Services;
using dralaVia.Mobile.Views.CustomViews;
using dralaVia.Mobile.ViewModels;
using dralaVia.Mobile.Views.Utils;
using dralaVia.Mobile.ViewModels.AAT;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.AAT
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AAT_InformationsGenerales : PopupPage
    {
        AatViewModel _vm;
        bool _tapLock;
        public override bool TapLock
        {
            get => _tapLock;
            protected set
            {
                // Notifies bindings only on an actual change, so setting the same value twice
                // raises nothing.
                if(_tapLock != value)
                {
                    _tapLock = value;
                    OnPropertyChanged();
                }
            }
        }

        public AAT_InformationsGenerales(AatViewModel vm)
        {
            _vm = vm;
            BindingContext = _vm;
            Title = "Informations générales";
            InitializeComponent();
        }

        async void Valider_OnClicked(object sender, EventArgs e)
        {
            if (TapLock)
                return;
            TapLock = true;
            // The animation starts before the save and is awaited afterwards, so the two run
            // together.
            var tab = AnimationHelper.TapButtonAnimation(sender);
            _vm.SaveInformationsGenerales();
            await tab;
            await Navigation.PopModalAsync();
            // Released only after the pop completes, so taps made while the page closes are
            // ignored.
            TapLock = false;
        }
    }
}
