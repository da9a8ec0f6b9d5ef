/*
 * Backs a page that lists the RelevesContradictoiresCardViewModel cards of one order card supplied
 * by the caller. Initialize takes the affaire number and that card, then sets the title and the
 * order header. It then asks RelevesContradictoiresService for the records of the card's
 * IdCommande and builds one card per returned item. The constructor sets IsBusy, and it stays set
 * until Initialize finishes. The work runs once per instance, guarded by _isInit, and a failed
 * call replaces the empty-list text with a not-authorized message.
 */
using System;
using System.Collections.Generic;
using dralaVia.Mobile.ViewModels.Base;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Services.Externes;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.RelevesContradictoires
{
    public class RelevesContradictoiresCommandeViewModel : PageViewModelBase
    {
        #region Private and protected fields

        private RelevesContradictoiresCommandeCardViewModel _commande;
        private string _title;
        /// <summary>
        /// This is the default text shown when there are no cards. Initialize replaces it with the
        /// authorization message when the service call throws.
        /// </summary>
        private string _emptyOrNotAuthorized = "Aucun relevé contradictoire n'a été trouvé sur cette commande";

        private IEnumerable<RelevesContradictoiresCardViewModel> _relevesContradictoiresCards;

        /// <summary>
        /// Holds the receipt amount from the service result, or the order card's own value when the
        /// result has none.
        /// </summary>
        private decimal? _commandeReceipt;

        private bool _isInit = false;

        #endregion


        #region Public properties

        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal)) return;
                _title = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Before Initialize runs, _commande is null, so this property yields only " - ".
        /// Afterwards it yields the card's "Commande N°" label, " - ", and the currency-formatted
        /// amount.
        /// </summary>
        public string CommandeNumAndAmountForDisplay => _commande?.CommandeNumForDisplay + " - " + _commande?.CommandeAmount;
        /// <summary>
        /// Returns empty text when there is no receipt. Otherwise it returns the currency-formatted
        /// amount after "Réception : ".
        /// </summary>
        public string CommandeReceiptForDisplay =>
            !_commandeReceipt.HasValue ? "" : $"Réception : {_commandeReceipt?.ToString("C")}";

        public string CommandeType => _commande?.CommandType;

        public IEnumerable<RelevesContradictoiresCardViewModel> RelevesContradictoiresCards
        {
            get => _relevesContradictoiresCards;
            set
            {
                if (Equals(_relevesContradictoiresCards, value)) return;
                _relevesContradictoiresCards = value;
                OnPropertyChanged();
            }
        }

        public string EmptyOrNotAuthorized
        {
            get => _emptyOrNotAuthorized;
            set
            {
                if (string.Equals(_emptyOrNotAuthorized, value, StringComparison.Ordinal)) return;
                _emptyOrNotAuthorized = value;
                OnPropertyChanged();
            }
        }

        public bool CanEdit => Settings.Current.CanCreateOrReadRc;
        #endregion

        #region Private properties

        /// <summary>
        /// Services come from the application's Autofac scope. RcService resolves the service again
        /// on every read.
        /// </summary>
        private readonly ILifetimeScope _scope = ((App)Application.Current).ApplicationScope;
        private readonly System.Threading.CancellationTokenSource _cancellationTokenSource = new System.Threading.CancellationTokenSource();
        private RelevesContradictoiresService RcService => _scope.Resolve<RelevesContradictoiresService>();
        #endregion

        #region Constructors

        public RelevesContradictoiresCommandeViewModel() => IsBusy = true;
        #endregion

        #region Public methods

        public async Task Initialize(string numAffaire, RelevesContradictoiresCommandeCardViewModel commande)
        {
            // Once _isInit is set at the end of the method, later calls return immediately, even
            // when the first load failed, so this instance never reloads.
            if (_isInit) return;

            IsBusy = true;
            Title = "Affaire " + numAffaire;

            _commande = commande;

            // These derived properties read _commande, which raises no notification when it is
            // assigned, so they are raised by hand here.
            TriggerPropertyChanged(nameof(CommandeNumAndAmountForDisplay));
            TriggerPropertyChanged(nameof(CommandeType));

            try
            {
                // A null commande makes _commande.IdCommande throw inside the try block, so it
                // ends with the not-authorized message in the same way a service failure does.
                var result =
                    await RcService.RelevesContradictoiresInfoFromCommandeId(_commande.IdCommande, false,
                        _cancellationTokenSource.Token);

                _commandeReceipt = result.CommandeReceipt ?? _commande.CommandeReceipt;
                TriggerPropertyChanged(nameof(CommandeReceiptForDisplay));
                // Select is lazy, so the cards are built each time the bound sequence is
                // enumerated rather than once here.
                RelevesContradictoiresCards = result.RelevesContradictoiresInfos.Select(a =>
                    new RelevesContradictoiresCardViewModel(a));

            }
            catch (Exception e)
            {
                // Every exception ends here, not only authorization failures. The card list keeps
                // its previous value and the exception is written to the console.
                EmptyOrNotAuthorized = "Vous n'avez pas l'autorisation d'afficher ces éléments";
                Console.WriteLine(e);
            }


            // Because the catch block absorbs the exception, both the success and the failure
            // paths reach these two lines.
            IsBusy = false;
            _isInit = true;
        }



        #endregion
    }
}
