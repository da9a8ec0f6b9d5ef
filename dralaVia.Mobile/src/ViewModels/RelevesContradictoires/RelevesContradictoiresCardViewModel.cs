/*
 * Wraps one IRelevesContradictoiresBasicInfo record and turns it into the text, icon and status
 * style for a card. Every property is computed from the wrapped record each time it is read, using
 * null-conditional access. With a null record, the properties return empty text, the bare "Relevé
 * n°" or "Créé le " prefix, the clock icon and a null style.
 */
using System;
using belvaRix.Contracts.Extensions;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.ViewModels;
using dralaVia.Mobile.Views.CustomElements;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.RelevesContradictoires
{
    public class RelevesContradictoiresCardViewModel : ViewModelBase
    {
        #region Private and protected fields

        private readonly IRelevesContradictoiresBasicInfo _rcbi;

        #endregion

        #region Public properties

        private ImageSource _icon;
        /// <summary>
        /// The icon is loaded from the embedded resource on the first read and then kept in _icon.
        /// </summary>
        public ImageSource Icon => _icon ?? (_icon = ImageSource.FromResource("dralaVia.Mobile.Resources.RelevesContradictoires.rc.png"));

        public string ReleveNumber => _rcbi?.NumeroRc;

        /// <summary>
        /// When the record is null, the concatenation produces only "Relevé n°", because a null
        /// string concatenates as empty.
        /// </summary>
        public string ReleveNumberForDisplay => "Relevé n°" + _rcbi?.NumeroRc;

        /// <summary>
        /// Created is formatted as a two-digit day and month followed by a four-digit year, after
        /// "Créé le ".
        /// </summary>
        public string ReleveCreatedForDisplay => $"Créé le {_rcbi?.Created:dd/MM/yyyy}";
        public string ReleveValidatedForDisplay =>
            _rcbi?.Validated != null ? ("Validé le " + _rcbi?.Validated?.ToString("dd/MM/yyyy")) : string.Empty;

        /// <summary>
        /// Returns empty text when the record is null or its FSS status is None. Otherwise it
        /// returns the ToLibelle label of the status, called with Settings.Current.IsInterne.
        /// </summary>
        public string FssStatusForDisplay => _rcbi?.StatusFss == belvaRix.Contracts.Enum.AffaireCommande.TypeStatutAffaireCommandeFSSEnum.None || _rcbi == null ? string.Empty : _rcbi?.StatusFss.ToLibelle(Settings.Current.IsInterne) ?? "";
        public string ReleveStatusForDisplay => _rcbi?.Status.ToLibelle(Settings.Current.IsInterne) ?? "";

        /// <summary>
        /// Only the Validated status shows the check icon. Every other status, and a null record,
        /// shows the clock.
        /// </summary>
        public AwesomeChar ReleveStatusIconForDisplay => _rcbi?.Status == belvaRix.Contracts.Enum.AffaireCommande.TypeStatutAffaireCommandeRCEnum.Validated ? AwesomeChar.FaCheck : AwesomeChar.FaClockO;

        public Style ReleveStatusStyle
        {
            get
            {
                var status = _rcbi?.Status;

                // Draft, Ready and Pushed (the last two share the wait style) and Validated each
                // map to a named application resource. A null record or any other status falls
                // through to null.
                switch (status)
                {
                    case belvaRix.Contracts.Enum.AffaireCommande.TypeStatutAffaireCommandeRCEnum.Draft: return (Style)Application.Current.Resources["RcDraftStatus"];
                    case belvaRix.Contracts.Enum.AffaireCommande.TypeStatutAffaireCommandeRCEnum.Ready:
                    case belvaRix.Contracts.Enum.AffaireCommande.TypeStatutAffaireCommandeRCEnum.Pushed: return (Style)Application.Current.Resources["RcWaitStatus"];
                    case belvaRix.Contracts.Enum.AffaireCommande.TypeStatutAffaireCommandeRCEnum.Validated: return (Style)Application.Current.Resources["RcValidateStatus"];
                }

                return null;
            }
        }

        #endregion

        #region Constructors

        public RelevesContradictoiresCardViewModel(IRelevesContradictoiresBasicInfo rcbi)
        {
            _rcbi = rcbi;
        }

        #endregion
    }
}
