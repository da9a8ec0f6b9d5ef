/*
 * Wraps one ICommandeBasicInfo for an order card, exposing its number, amount, receipt, company,
 * type and designation as computed properties. With a null wrapped object, the plain fields return
 * null, IdCommande returns 0 and the label is a bare "Commande N°".
 */
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.ViewModels;

namespace dralaVia.Mobile.ViewModels.RelevesContradictoires
{
    public class RelevesContradictoiresCommandeCardViewModel : ViewModelBase
    {
        #region Private and protected fields

        private readonly ICommandeBasicInfo _cbi;

        #endregion

        #region Public properties

        public string NumCommande => _cbi?.NumeroCommande;

        public string CommandeNumForDisplay => "Commande N°" + _cbi?.NumeroCommande;

        /// <summary>
        /// The "C" format uses the current culture's currency format. A null amount stays null
        /// instead of being formatted.
        /// </summary>
        public string CommandeAmount => _cbi?.MontantCommande?.ToString("C");
        public decimal? CommandeReceipt => _cbi?.CommandReceipt;

        public int IdCommande => _cbi?.Id ?? 0;
        public string Entreprise => _cbi?.Entreprise;

        public string CommandType => _cbi?.TypeCommande;

        public string CommandLibelle => _cbi?.Designation;
        #endregion

        #region Constructors

        public RelevesContradictoiresCommandeCardViewModel(ICommandeBasicInfo cbi)
        {
            _cbi = cbi;
        }

        #endregion
    }
}
