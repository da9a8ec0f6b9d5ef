/*
 * A popup page that asks one control-item question. The constructor takes the item-details view
 * model from the binding context the XAML sets up, gives it the item, and sets the page title.
 * Each button action checks the TapLock flag, so only one action runs at a time. Validating closes
 * the modal and then refreshes the parent details view model with UpdateBilan. The help toggle
 * switches between short and detailed help text, and the photo and file buttons pass their work to
 * the item view model.
 */
using System;
using belvaRix.Contracts.Enum;
using dralaVia.Mobile.ViewModels;
using dralaVia.Mobile.ViewModels.Base;
using dralaVia.Mobile.ViewModels.Controles;
using dralaVia.Mobile.Views.CustomElements;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using dralaVia.Mobile.Views.CustomViews;
using dralaVia.Mobile.Extensions;

namespace dralaVia.Mobile.Views.Controles
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ControleQuestionView : PopupPage
	{
		private readonly ControleItemDetailsViewModel _controleItemDetailsViewModel;
		private readonly ControleDetailsViewModel _controleDetailsViewModel;

	    /// <summary>
	    /// Backing field for TapLock. The setter raises PropertyChanged only when the value
	    /// actually changes.
	    /// </summary>
	    private bool _tapLock;
        public override bool TapLock
        {
            get => _tapLock;
            protected set
            {
                if (_tapLock == value) return;
                _tapLock = value;
                OnPropertyChanged();
            }
        }

		public ControleQuestionView(ControleItemViewModel controleItemViewModel, ControleDetailsViewModel controleDetailsViewModel)
		{
            _controleDetailsViewModel = controleDetailsViewModel;
            InitializeComponent();
            // Reads the view model from BindingContext, which is only available once
            // InitializeComponent has run. The cast throws if the context is any other type.
            _controleItemDetailsViewModel = ((ControleItemDetailsViewModel)BindingContext);
            this._controleItemDetailsViewModel.SetControleItemViewModel(controleItemViewModel);

            Title = controleItemViewModel.Title;
        }

        private async void Button_OnClicked(object sender, EventArgs e)
        {
	        try
	        {
                if(TapLock) return;
                TapLock = true;
                await AnimationHelper.TapButtonAnimation(sender);

                if (_controleItemDetailsViewModel.Validate())
                {
                    // If Validate fails, the popup stays open. On success, the modal is popped
                    // first and the parent summary is recalculated afterwards.
                    await Navigation.PopModalAsync();
                    _controleDetailsViewModel.UpdateBilan();
                }
            }
            finally
	        {
                // Clears the lock even if the animation, validation or navigation throws.
                TapLock = false;
            }
        }


        private void ShowDetailedHelp_OnClicked(object sender, EventArgs e)
        {
	        // The chevron icon holds the toggle state. Down means the detailed help is shown, so
	        // tapping switches back to the short help.
	        if (HelpButton.Icon == AwesomeChar.FaChevronDown)
	        {
		        HelpButton.Icon = AwesomeChar.FaChevronRight;
		        HelpLabel.Text = _controleItemDetailsViewModel.Help;
	        } else
	        {
		        HelpButton.Icon = AwesomeChar.FaChevronDown;
		        HelpLabel.Text = _controleItemDetailsViewModel.DetailedHelp;
	        }

        }

        private async void PickPhoto_OnClicked(object sender, EventArgs e)
		{
            // Stops a second tap from starting while one action is still running.
            if (TapLock) return;
            TapLock = true;
            await AnimationHelper.TapButtonAnimation(sender);

            await _controleItemDetailsViewModel.TakePhoto();


            TapLock = false;
        }

        private async void PickFile_OnClicked(object sender, EventArgs e)
        {
            if (TapLock) return;
            TapLock = true;
            await AnimationHelper.TapButtonAnimation(sender);

            // Runs the view model's PickPhoto operation.
            await _controleItemDetailsViewModel.PickPhoto();


            TapLock = false;
        }
    }
}
