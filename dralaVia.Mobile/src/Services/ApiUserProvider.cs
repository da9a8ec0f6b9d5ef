using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.Models;
using Newtonsoft.Json;

namespace dralaVia.Mobile.Services
{
    /// <summary>
    /// The signed-in user: the JSON web token the server handed over at sign-in and the user it
    /// carries (decoded by ApiUserHelpers). The token and the user's details are kept in Settings,
    /// so the next start signs in again from them while the token has not expired. Every
    /// registered IApiUserChangedListener is told of each change.
    /// </summary>
    public class ApiUserProvider : IApiUserProvider
    {
        private readonly ILifetimeScope _scope;

        public ApiUserProvider(ILifetimeScope scope)
        {
            _scope = scope;
        }

        public string ApiToken { get; private set; }

        public IApplicationUser ApiUser { get; private set; }

        /// <summary>
        /// A user decoded from a token that has not expired yet.
        /// </summary>
        public bool IsLoggedIn => ApiUser != null && ApiToken.ToApiUser() != null;

        /// <summary>
        /// True when the signed-in user has the right to use the mobile application.
        /// </summary>
        public bool CanUseApplication => (ApiUser as ApiUser)?.HabilitationsFlags.HasFlag(HabilitationsFlags.CanUseBelvarixMobile) ?? false;

        /// <summary>
        /// Takes the sign-in result (JSON of ApiLoginResults) that the sign-in page returns; any
        /// other text (such as "logoutunauthorized" or "logouterror") signs the user out.
        /// </summary>
        public async Task SetFromApiLoginResultString(string apiLoginResultString, bool saveInSettings = true)
        {
            ApiLoginResults loginResults = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(apiLoginResultString))
                    loginResults = JsonConvert.DeserializeObject<ApiLoginResults>(apiLoginResultString);
            }
            catch (JsonException)
            {
                loginResults = null;
            }

            await SetIdentifyFromJwt(loginResults?.JsonWebToken, saveInSettings);
        }

        public Task SetIdentifyFromJwt(string token, bool saveInSettings = true)
        {
            var user = token.ToApiUser();
            if (user == null)
            {
                ClearUserInfo();
                return Task.CompletedTask;
            }

            ApiToken = token;
            ApiUser = user;

            if (saveInSettings)
            {
                SaveInSettings(token, user);
            }

            NotifyListeners(user);
            return Task.CompletedTask;
        }

        public Task SetFromSettings()
        {
            var token = Settings.Current.IdentityToken;
            // Read back without writing it again; an expired or missing token signs out.
            return SetIdentifyFromJwt(token, false);
        }

        public void ClearUserInfo()
        {
            var wasLoggedIn = ApiUser != null;
            ApiToken = null;
            ApiUser = null;
            // The token, and the user's details and rights saved beside it, go together.
            var settings = Settings.Current.ClearUserInfo();
            settings.UserId = null;
            settings.Mail = null;
            settings.Nom = null;
            settings.Prenom = null;
            settings.MobilePhone = null;
            settings.IsInterne = false;
            settings.Habilitations = 0;
            settings.CanSubmitFicheComptageByPlaque = null;
            if (wasLoggedIn) NotifyListeners(null);
        }

        private static void SaveInSettings(string token, ApiUser user)
        {
            var settings = Settings.Current;
            settings.IdentityToken = token;
            settings.UserId = user.Id.ToString();
            settings.Mail = user.Mail;
            settings.Nom = user.Nom;
            settings.Prenom = user.Prenom;
            settings.MobilePhone = user.Mobile;
            settings.IsInterne = user.IsInterne;
            settings.Habilitations = (int)user.HabilitationsFlags;
            settings.CanSubmitFicheComptageByPlaque = user.CanSubmitFicheComptageByPlaque ?? new List<int>();

            FormsSettings.Current.Username = user.Mail;
            FormsSettings.Save();
        }

        private void NotifyListeners(IApplicationUser user)
        {
            IEnumerable<IApiUserChangedListener> listeners;
            try
            {
                listeners = _scope?.Resolve<IEnumerable<IApiUserChangedListener>>() ?? Enumerable.Empty<IApiUserChangedListener>();
            }
            catch (ObjectDisposedException)
            {
                return;
            }

            foreach (var listener in listeners)
            {
                listener.OnUserChanged(user);
            }
        }
    }
}
