/*
 * Sets up the login page and starts external logins from its buttons. The constructor builds the
 * view and, when created as unauthorized, shows an info message. The static HasResetPassword flag
 * is set from outside this page and read once by OnAppearing to show a success message. TapLock is
 * shared by both external-login buttons and stops a second login from starting while one is
 * already running.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.ViewModels;
using dralaVia.Mobile.ViewModels.Login;
using dralaVia.Mobile.Views.CustomViews;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Login
{
    public partial class LoginView : ContentPageBase
    {
        /// <summary>
        /// Backing field for TapLock. It is true while ExternalLogin is running.
        /// </summary>
        private bool tapLock;

        /// <summary>
        /// OnAppearing clears this flag right after reading it, so the success message appears only
        /// once for each set.
        /// </summary>
        public static bool HasResetPassword { get; set; } = false;

        public override bool TapLock
        {
            get => tapLock;
            protected set
            {
                // Change notification fires only on a real change, so setting the same value again
                // raises no event.
                if (tapLock == value) return;
                tapLock = value;
                OnPropertyChanged();
            }
        }

        public LoginView(bool unauthorized = false)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            LogoImage.Source = ImageSource.FromResource("dralaVia.Mobile.Resources.Logo-belvaRix-mobile.png", Assembly.GetExecutingAssembly());
            ViewsToAnimate = new List<View>
            {
                LogoImage,
                ExternalLabel,
                GardianButton,
                AlexButton,
                EmailEntry,
                PasswordEntry,
                LoginButton
            };

            MessageBoxContainer = MessageBox;
            FormPanelContainer = FormPanel;
            AutomationId = nameof(LoginView);

            // The null check below covers a message box with no binding context. A context of
            // another type would make this cast throw.
            var vm = (MessageBoxViewModel)MessageBox.BindingContext;

            if (unauthorized && vm != null)
            {
                vm.SetMessage(Models.MessageType.Info, "Vous n'êtes pas habilité à utiliser l'application", false);
                vm.Visible = true;
            }
        }

        private async void Login_OnClicked(object sender, System.EventArgs e)
        {
            try
            {
                if (TapLock)
                    return;

                TapLock = true;
            }
            finally 
            {
                TapLock = false;
            }
            
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            
            if (!HasResetPassword)
                return;

            // Assumes the page's BindingContext implements IHaveMessageBox.
            IHaveMessageBox vm = (IHaveMessageBox)BindingContext;
            HasResetPassword = false;
            vm.MessageBox.SetMessage(Models.MessageType.Success, "Mot de passe réinitialisé", false);
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the hardware back button does not
        /// leave this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private async void AlexButton_OnClicked(object sender, System.EventArgs e)
        {
            await ExternalLogin(sender, false);
        }

        private async void GardianButton_OnClicked(object sender, System.EventArgs e)
        {
            await ExternalLogin(sender, true);
        }

        /// <summary>
        /// isIntern is true for GardianButton, which stores UserType "interne", and false for
        /// AlexButton, which stores "externe". TapLock is set before the animation and the
        /// view-model call, so taps during either one return at once.
        /// </summary>
        private async Task ExternalLogin(object sender, bool isIntern)
        {
            if (TapLock)
                return;

            TapLock = true;
            Settings.Current.UserType = isIntern == true ? "interne" : "externe";
            await AnimationHelper.TapButtonAnimation(sender);
            await ((LoginFormsViewModel)BindingContext).ExternalLogin(isIntern);
            TapLock = false;
        }
    }
}
