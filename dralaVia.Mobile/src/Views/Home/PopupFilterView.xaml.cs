/*
 * Shows a modal filter popup bound to a FilterViewModel built from the map's FilterModel. Search
 * closes the popup and applies that filter to the map unless its type is None. Reset closes it and
 * applies a newly constructed FilterViewModel. Both handlers share TapLock so taps are ignored
 * while one is running.
 */
using System;
using belvaRix.Contracts.Enum.Filter;
using dralaVia.Mobile.ViewModels.Home;
using dralaVia.Mobile.Views.CustomViews;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupFilterView : PopupPage
    {
        private readonly MapViewModel _mapViewModel;
        private readonly FilterViewModel _filterViewModel;

        public PopupFilterView(MapViewModel mapViewModel)
        {
            _mapViewModel = mapViewModel;
            _filterViewModel = new FilterViewModel(mapViewModel.FilterModel);
            // BindingContext is set before InitializeComponent, so the XAML bindings resolve
            // against the filter view model when they load.
            BindingContext = _filterViewModel;
            InitializeComponent();
        }  
        
        private async void Search_OnClicked(object sender, EventArgs e)
        {
            if (TapLock) return;
            TapLock = true;
            
            await AnimationHelper.TapButtonAnimation(sender);
            // With type None nothing is applied and the popup stays open. The lock is released so
            // the user can tap again.
            if (_filterViewModel.Type == AffaireFilterType.None)
            {
                TapLock = false;
                return;
            }
    
            await Navigation.PopModalAsync();
            await _mapViewModel.Filter(_filterViewModel);
            TapLock = false;
        }

        public override bool TapLock { get; protected set; }

        private async void Reset_OnClicked(object sender, EventArgs e)
        {
            if (TapLock) return;
            TapLock = true;
            
            await AnimationHelper.TapButtonAnimation(sender);
            await Navigation.PopModalAsync();
            await _mapViewModel.Filter(new FilterViewModel());
            TapLock = false;
        }
    }
}
