/*
 * Holds the login form's user name and password, raises change notifications and checks that both
 * are filled.
 */
using System;

using dralaVia.Mobile.Core.Validation;

namespace dralaVia.Mobile.Core.ViewModels
{
    public class LoginViewModel : ViewModelBase
    {
        private string _username;
        public string Username
        {
            get
            {
                return _username;
            }
            set
            {
                // Because the comparison is ordinal, a change in letter case alone still counts as
                // a change and fires a notification.
                if (string.Equals(_username, value, StringComparison.Ordinal))
                {
                    return;
                }
                _username = value;
                FirePropertyChanged(nameof(Username));
            }
        }

        private string _password;
        public string Pazzw0rd
        {
            get
            {
                return _password;
            }
            set
            {
                if (string.Equals(_password, value, StringComparison.Ordinal))
                {
                    return;
                }
                _password = value;
                FirePropertyChanged(nameof(Pazzw0rd));
            }
        }

        public override ValidationResult Validates()
        {
            // Starts valid, and each missing field flips the flag and adds its error, so two empty
            // fields give two errors; whitespace only, such as "  ", counts as missing.
            var result = new ValidationResult(true);
            if (string.IsNullOrWhiteSpace(Username))
            {
                result.Validates = false;
                // The second and third arguments are the French field label and message text.
                result.ValidationErrors.Add(new ValidationError(nameof(Username), "Nom d'utilisateur", "Le nom d'utilisateur est obligatoire"));
            }
            if (string.IsNullOrWhiteSpace(Pazzw0rd))
            {
                result.Validates = false;
                result.ValidationErrors.Add(new ValidationError(nameof(Pazzw0rd), "Mot de passe", "Le mot de passe est obligatoire"));
            }
            return result;
        }
    }
}
