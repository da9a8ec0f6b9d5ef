/*
 * Backs the home page of one affaire. Initialize fetches that affaire's orders from
 * AffairesExterneService and groups the resulting order cards by company. Within each company, the
 * cards are sorted by order number. Settings.Current.IsInterne is exposed as IsMultiEntreprise.
 * Initialize runs its work only once per instance, guarded by _isInit, and any failure swaps the
 * empty-list text for a not-authorized message.
 */
using System;
using System.Collections.Generic;
using dralaVia.Mobile.ViewModels.Base;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Autofac;
using belvaRix.Contracts.Api;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Services.Externes;

namespace dralaVia.Mobile.ViewModels.RelevesContradictoires
{
    public class RelevesContradictoiresHomeViewModel : PageViewModelBase
    {
        #region Private and protected fields

        private readonly ILifetimeScope _scope = ((App)Application.Current).ApplicationScope;
        private readonly CancellationTokenSource CancellationTokenSource = new CancellationTokenSource();

        private string _title;

        /// <summary>
        /// This is the default text shown when there are no orders. It is replaced when loading
        /// fails.
        /// </summary>
        private string _emptyOrNotAuthorized = "Aucune commande n'a été trouvé sur l'affaire";

        private bool _isInit = false;

        /// <summary>
        /// Each key is the Entreprise value shared by every card in its list.
        /// </summary>
        private Dictionary<string, List<RelevesContradictoiresCommandeCardViewModel>> _relevesContradictoiresCommandeCards;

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

        public Dictionary<string, List<RelevesContradictoiresCommandeCardViewModel>> RelevesContradictoiresCommandeCards
        {
            get => _relevesContradictoiresCommandeCards;
            set
            {
                if (Equals(_relevesContradictoiresCommandeCards, value)) return;
                _relevesContradictoiresCommandeCards = value;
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

        public bool IsMultiEntreprise => Settings.Current.IsInterne;
        #endregion

        #region Private properties

        /// <summary>
        /// The service is resolved from the application Autofac scope on every read.
        /// </summary>
        private AffairesExterneService AffairesExterneService => _scope.Resolve<AffairesExterneService>();

        #endregion

        #region Constructors
        public RelevesContradictoiresHomeViewModel() { }

        #endregion

        #region Public methods

        public async Task Initialize(int idAffaire, string numAffaire)
        {
            if (_isInit) return;

            Title = "Affaire " + numAffaire;

            try
            {
                ApiCommandeInfoResult result = await AffairesExterneService.CommandesWithRcDematInfos(idAffaire, false, CancellationTokenSource.Token);

                // The cards are sorted by NumCommande before grouping. GroupBy keeps the order of
                // the elements inside each group, so every list stays sorted. For example, C1/B,
                // C3/A and C2/A give B: [C1] and A: [C2, C3]. A card whose Entreprise is null
                // makes ToDictionary throw, and the catch block turns that into the not-authorized
                // message.
                RelevesContradictoiresCommandeCards = result.CommandesInfos
                    .Select(a => new RelevesContradictoiresCommandeCardViewModel(a))
                    .OrderBy(a => a.NumCommande)
                    .GroupBy(a => a.Entreprise)
                    .ToDictionary(a => a.Key, a => a.ToList());
            }
            catch (Exception e)
            {
                // Any exception, including one thrown by the grouping, lands here. The dictionary
                // keeps its previous value, which is null on the first call.
                EmptyOrNotAuthorized = "Vous n'avez pas l'autorisation d'afficher ces éléments";
                Console.WriteLine(e);
            }

            // This is set after both success and failure, so later calls never retry a failed
            // load.
            _isInit = true;
        }
        #endregion
    }
}
