/*
 * Lets the user pick which element types to take into account, editing only the view model's
 * temporary copies. Validating with nothing selected shows a label and keeps the popup open.
 * Otherwise the temporary values are copied to the real ones and the modal closes.
 */
using System;
using belvaRix.Contracts.Enum.MarquagePiquetage;
using belvaRix.Contracts.Extensions;
using dralaVia.Mobile.ViewModels.MarquagePiquetage;
using dralaVia.Mobile.Views.CustomViews;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.MarquagePiquetage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MarquagePiquetage_ChooseElements : PopupPage
    {
        private bool _tapLock;

        public override bool TapLock
        {
            get => _tapLock;
            protected set
            {
                // Notifies only on a real change, so repeated sets raise no event.
                if (_tapLock != value)
                {
                    _tapLock = value;
                    OnPropertyChanged(nameof(TapLock));
                }
            }
        }

        public MarquagePiquetage_ChooseElements(MarquagePiquetageViewModel vm)
        {
            // Starts the edit from the committed flag, leaving that flag untouched until
            // validation.
            vm.TemporaryTypeElementPrisEnCompteFlag = vm.TypeElementPrisEnCompteFlag;
            BindingContext = vm;
            Title = vm.TemporaryTypeDtDict == TypeDtDictEnum.DtDictConjointe ? "DT/DICT conjointe" : "DT/DICT disjointe";
            InitializeComponent();
        }

        private async void Valider_OnClicked(object sender, EventArgs e)
        {
            // Drops taps that arrive while an earlier one is still being handled.
            if (TapLock) return;
            TapLock = true;
            
            // The animation is awaited in both branches, so it ends before the label appears or
            // the page closes.
            var task = AnimationHelper.TapButtonAnimation(sender);
            var vm = (MarquagePiquetageViewModel) BindingContext;
            if (vm.TemporaryTypeElementPrisEnCompteFlag.HowManyColumns() == 0)
            {
                await task;
                Label.IsVisible = true;
            }
            else
            {
                // Reached only when the selection counts at least one column.
                vm.TypeDtDict = vm.TemporaryTypeDtDict;
                vm.TypeElementPrisEnCompteFlag = vm.TemporaryTypeElementPrisEnCompteFlag;
                await task;
                await Navigation.PopModalAsync();
            }
            TapLock = false;
        }
    }
}
