/*
 * Drives the login form. The saved username is pre-filled. ExternalLogin runs a SAML sign-in in
 * the system web authenticator and passes the returned token string to the API user provider. It
 * then goes to the loading page or shows an error. A user cancellation clears the stored user type
 * without showing any message.
 */
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.ViewModels;
using dralaVia.Mobile.Core.WebServices;
using dralaVia.Mobile.Core.WebServices.Exceptions;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.Services;
using Flurl;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.Login
{
    public class LoginFormsViewModel : LoginViewModel, IHaveMessageBox
    {
        private readonly ILifetimeScope _scope = ((App)Application.Current).ApplicationScope;
        public MessageBoxViewModel MessageBox { get; } = new MessageBoxViewModel();

        private bool _isDebug;
        public bool IsDebug
        {
            get => _isDebug;
            set
            {
                if (_isDebug == value) return;
                _isDebug = value;
                OnPropertyChanged(nameof(IsDebug));
            }
        }

        public LoginFormsViewModel() : base()
        {
            // Pre-filled from the username saved in the forms settings.
            Username = FormsSettings.Current.Username;
            IsDebug = false;
        }

        private string _usernameError;
        public string UsernameError
        {
            get => _usernameError;
            set
            {
                if (string.Equals(_usernameError, value))
                    return;
                _usernameError = value;
                OnPropertyChanged(nameof(UsernameError));
            }
        }

        private string _passwordError;
        public string PasswordError
        {
            get => _passwordError;
            set
            {
                if (string.Equals(_passwordError, value))
                    return;
                _passwordError = value;
                OnPropertyChanged(nameof(PasswordError));
            }
        }

        public async Task ExternalLogin(bool isIntern)
        {
            MessageBox.SetMessage(MessageType.Info, "Authentification en cours...", false);
            MessageBox.Visible = true;
            // Picks which identity provider id is sent in the sign-in URL, depending on whether
            // the user is internal.
            string nivAuthId = isIntern ? AppConfig.EntityIdGardian : AppConfig.EntityIdAlex;
            string url = Url.Combine(ApiRequestBuilder.BaseUrl, "/Saml2/SignIn?isNew=true&idp=" + nivAuthId);
            string tokenJson;
            try
            {
                // The callback URL's scheme is the one the authenticator listens for to return
                // control to the app.
                WebAuthenticatorResult authResult = await WebAuthenticator.AuthenticateAsync(url: new System.Uri(url), callbackUrl: new System.Uri("e-plans-login://"));
                // A missing "token" property throws KeyNotFoundException here, which the bare
                // catch below reports as a sign-in error.
                tokenJson = authResult?.Properties["token"];
            }
            catch(System.Threading.Tasks.TaskCanceledException)
            {
                // The user closed the sign-in window, so the stored user type is cleared and no
                // error is shown.
                Core.Configuration.Settings.Current.UserType = null;
                return;
            }
            catch
            {
                // Any other failure clears the user type and shows a generic retry message.
                Core.Configuration.Settings.Current.UserType = null;
                await DisplayErrorMessage("Une erreur est survenue pendant la tentative de connexion.\nVeuillez rééssayer plus tard.");
                return;
            }

            IApiUserProvider apiUserProvider = _scope.Resolve<IApiUserProvider>();
            await apiUserProvider.SetFromApiLoginResultString(tokenJson, true);

            // When the token string does not log the user in, only the two sentinel values or an
            // empty token produce a message. Any other value leaves the form silent.
            if (apiUserProvider.IsLoggedIn)
            {
                NavigationService.ToLoadingPage();
            }
            else
            {
                // The token string can carry this sentinel instead of a token, meaning the account
                // has no access.
                if (tokenJson == "logoutunauthorized")
                {
                    await DisplayErrorMessage("Votre compte n'est pas raccordé à e-Plans\nou e-Plans n'offre pas encore de fonctionnalités pour votre profil.\nTenez-vous informé des prochaines évolutions");
                }
                // A null token, for example from a null authenticator result, also lands here.
                if (tokenJson == "logouterror" || string.IsNullOrWhiteSpace(tokenJson))
                {
                    await DisplayErrorMessage("Une erreur est survenue pendant la tentative de connexion.\nVeuillez rééssayer plus tard.");
                }
            }
        }

        /// <summary>
        /// Every error is shown as an Info message after the delay.
        /// </summary>
        private async Task DisplayErrorMessage(string errorMessage)
        {
            //Delay pour afficher le message après la modale
            await Task.Delay(500);
            MessageBox.SetMessage(MessageType.Info, errorMessage, false);
        }
    }
}
