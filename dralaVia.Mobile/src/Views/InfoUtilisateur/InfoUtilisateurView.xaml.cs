/*
 * Shows a list of user info items through its view model and lets the user mark the current one as
 * read, ask to be reminded, or open the app's store listing. Each button handler takes the tap
 * lock first, plays a tap animation, does its work and then releases the lock. This way
 * overlapping taps are ignored while one handler is still awaiting. When the view model reports
 * false after marking or reminding, the page sends the user to the home page.
 */
using System;
using System.Collections.Generic;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Services;
using dralaVia.Mobile.ViewModels.InfoUtilisateur;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.InfoUtilisateur
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoUtilisateurView : ContentPageBase
    {
        /// <summary>
        /// Built from the items passed to the constructor and also used as the page and title view
        /// binding context.
        /// </summary>
        private InfoUtilisateurViewModel _infoUtilisateurViewModel;
        
        private bool _tapLock;
        /// <summary>
        /// Raises a property change only when the value actually changes.
        /// </summary>
        public override bool TapLock
        {
            get => _tapLock;
            protected set
            {
                if (_tapLock == value)
                    return;
                _tapLock = value;
                OnPropertyChanged();
            }
        }
        
        public InfoUtilisateurView(IReadOnlyList<IInfoUtilisateur> infos)
        {
            _infoUtilisateurViewModel = new InfoUtilisateurViewModel(infos);
            BindingContext = _infoUtilisateurViewModel;
            InitializeComponent();
    
            // Runs after InitializeComponent so the title view declared in the markup exists and
            // binds to the same view model.
            NavigationPage.GetTitleView(this).BindingContext = BindingContext;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so it does not leave this page.
            return true;
        }

        private async void MarkAsReadBtn_OnClicked(object sender, EventArgs e)
        {
            if(TapLock)
                return;
            TapLock = true;
            
            await AnimationHelper.TapButtonAnimation(sender);
            // A false result leaves this page for the home page.
            if (!await _infoUtilisateurViewModel.MarkAsReadCurrentAndGoToNext())
            {
                NavigationService.ToHomePage();
            }
            
            TapLock = false;
        }

        private async void RemindMeBtn_OnClicked(object sender, EventArgs e)
        {
            if(TapLock)
                return;
            TapLock = true;
            
            await AnimationHelper.TapButtonAnimation(sender);
            
            if (!await _infoUtilisateurViewModel.RemindCurrentAndGoToNext())
            {
                NavigationService.ToHomePage();
            }
            
            TapLock = false;
        }

        private async void GoToStoreBtn_OnClicked(object sender, EventArgs e)
        {
            if(TapLock)
                return;
            TapLock = true;
            
            await AnimationHelper.TapButtonAnimation(sender);

            // Picks a store URI scheme by platform, with Android's market scheme and another
            // scheme for every other platform.
            var uri = DeviceInfo.Platform == DevicePlatform.Android
                ? "market://details?id=com.solrenor.belvarix.droid"
                : "itms-apps://itunes.apple.com/app/id<APP_STORE_ID>";
                
            await Launcher.TryOpenAsync(uri);
            
            TapLock = false;
        }
    }
}
