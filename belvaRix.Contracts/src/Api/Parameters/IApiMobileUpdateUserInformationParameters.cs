using System;

namespace belvaRix.Contracts.Api.Parameters
{
    /// <summary>
    /// Quand la maj terminée, attendre le JWT de renouvellement (AuthRenew) pour continuer la connexion
    /// </summary>
    public interface IApiMobileUpdateUserInformationParameters
    {

        string Mobile { get; set; }

        /// <summary>
        /// Obsolete with error set to true, so any use fails to compile.
        /// </summary>
        [Obsolete("C'est l'API qui décide si un challenge doit être renvoyé", true)]
        bool ResendChallenge { get; set; }


    }
}
