using System;
using System.Globalization;
using belvaRix.Contracts.Helpers;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;

namespace belvaRix.Contracts.Service.FicheComptage
{
    /// <summary>
    /// Check key (clé) of the 12-digit identifier of a meter or a breaker: 97 minus the identifier
    /// modulo 97, on two digits (e.g. 000000000001 gives "96").
    /// </summary>
    public class KeyFicheComptageValidator
    {
        /// <summary>
        /// Breaker maker whose breakers built before <see cref="AnneeFinBypassGeneralElectric"/>
        /// carry keys that cannot be computed.
        /// </summary>
        public const string CodeConstructeurGeneralElectric = "GE";

        public const int AnneeFinBypassGeneralElectric = 2018;

        /// <summary>
        /// Key of a 12-digit identifier; null when the identifier is not 12 digits.
        /// </summary>
        public string GetKey(string identifiant)
        {
            if (identifiant == null || identifiant.Length != FicheComptageHelper.IdComptDisjStandardRequiredLength)
                return null;

            long value;
            if (!long.TryParse(identifiant, NumberStyles.None, CultureInfo.InvariantCulture, out value))
                return null;

            return (97 - value % 97).ToString("00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// True when the key is the one computed from the identifier.
        /// </summary>
        public bool IsValid(string identifiant, string cle)
        {
            var key = GetKey(identifiant);
            return key != null && string.Equals(key, cle, StringComparison.Ordinal);
        }

        /// <summary>
        /// True for a General Electric breaker built before 2018 (or whose year is not known): its
        /// key must then be typed and is not checked. Any other view model is checked.
        /// </summary>
        public bool BypassKeyValidation(object viewModel, string identifiant)
        {
            var disjoncteur = viewModel as IDisjoncteurViewModel;
            if (disjoncteur == null
                || !string.Equals(disjoncteur.ConstructeurCode?.Trim(), CodeConstructeurGeneralElectric, StringComparison.OrdinalIgnoreCase))
                return false;

            var annee = (viewModel as IDisjoncteurPoseViewModel)?.Annee;
            int year;
            if (!int.TryParse(annee, NumberStyles.None, CultureInfo.InvariantCulture, out year))
                return true;

            return year < AnneeFinBypassGeneralElectric;
        }
    }
}
