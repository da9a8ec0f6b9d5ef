/*
 * Builds a flat list of document counters for one workflow step group of an affaire. Refresh
 * filters the workflow steps loaded by RefreshWorkflows and groups them by label. It adds one item
 * per label, with its file count from CountFiles. For the security coordination group, it first
 * adds three items counting coordination files by type. Steps tied to dematerialised commandes
 * also add the commande document count through AddCommandeCountToEtape, which needs _commandes
 * loaded beforehand.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Services;

namespace dralaVia.Mobile.ViewModels.Documents.DocumentList
{
    public class EtapeListViewModel : DocumentListViewModel
    {
        private readonly int _idAffaire;
        private readonly int _etapeKey;
        
        private bool IsCoordSecuChoosen => _etapeKey == (int)EtapeGroupeEnum.CoordinationSecurite;
        
        /// <summary>
        /// Resolved from Scope on every access; null when Scope is null.
        /// </summary>
        private CoordinationSecuriteService CoordinationSecuriteService
        {
            get
            {
                var scope = Scope;

                return scope?.Resolve<CoordinationSecuriteService>();
            }
        }

        /// <summary>
        /// Kept between refreshes and reloaded only when still null or when force is set.
        /// </summary>
        private ICoordinationSecuriteFileLocal[] _coordinationSecuriteFiles;
        private IList<ApiAffaireCommande> _commandes;
        private ObservableCollection<DocumentItemViewModel> _documents;

        public EtapeListViewModel(int idAffaire, int etapeKey)
        {
            _idAffaire = idAffaire;
            _etapeKey = etapeKey;
        }

        private async Task LoadCommandes(int idAffaire, bool force)
        {
            var commandesResults = await AffairesExterneService.Commandes(idAffaire, force, CancellationTokenSource.Token);

            _commandes = commandesResults.Commandes;
        }
        
        protected override async Task Refresh(bool force)
        {
            try
            {
                Title = EtapeGroupeEnumExtensions.GetString((EtapeGroupeEnum) _etapeKey);

                await RefreshWorkflows(_idAffaire, force);
                
                // A step passes when bit 1 of its process type is set (type 3 passes, type 2 does
                // not), it belongs to this group and it is not the general-regulation workflow.
                var etapes = EtapeWorkflows
                    .Where(x => (x.FkIdTypeWorkflowProcessus & 1) != 0)
                    .Where(x => x.FkIdWorkflowGroupe == _etapeKey)
                    .Where(a => a.Id != AppConfig.WorkflowsReglementationGenerale)
                    .OrderBy(x => x.Priorite).ToList();

                // Steps sharing a label merge into one item; within each group they are ordered by
                // priority, and the label of the first one names the item.
                var etapeWorkflowsGrouped = etapes.GroupBy(x => x.Libelle)
                    .ToDictionary(x => x.Key, 
                        x => x.OrderBy(i => i.Priorite).ToArray());

                var commandeEtapes = new List<int>() {AppConfig.WorkflowEtapeCommandesDematerialiseesEtude, AppConfig.WorkflowEtapeCommandesDematerialiseesTravaux};

                var anyCommandeEtape = etapes.Any(x => commandeEtapes.Contains(x.Id));

                // Commandes are fetched only when one of the two commande steps is present;
                // otherwise _commandes is not reloaded and the commande branch below is skipped.
                if (anyCommandeEtape)
                {
                    await LoadCommandes(_idAffaire, force);
                }

                _documents = new ObservableCollection<DocumentItemViewModel>();

                // These three counters come before any step item, each counting the cached
                // coordination files whose type matches.
                if (IsCoordSecuChoosen)
                {
                    if (_coordinationSecuriteFiles == null || force)
                    {
                        _coordinationSecuriteFiles = (await CoordinationSecuriteService.DocumentsCoordination(_idAffaire, CancellationTokenSource.Token)).ToArray();
                    }
                    
                    _documents.Add(new DocumentItemViewModel(TypeCoordinationSecuriteFileEnum.DemandeProtectionTravaux.GetString(), _coordinationSecuriteFiles.Count(a => (int) TypeCoordinationSecuriteFileEnum.DemandeProtectionTravaux == a.TypeFileEnum)));
                    _documents.Add(new DocumentItemViewModel(TypeCoordinationSecuriteFileEnum.Habilitations.GetString(), _coordinationSecuriteFiles.Count(a => (int) TypeCoordinationSecuriteFileEnum.Habilitations == a.TypeFileEnum)));
                    _documents.Add(new DocumentItemViewModel(TypeCoordinationSecuriteFileEnum.DemandeChantier.GetString(), _coordinationSecuriteFiles.Count(a => (int) TypeCoordinationSecuriteFileEnum.DemandeChantier == a.TypeFileEnum)));
                }

                foreach (var etapeswf in etapeWorkflowsGrouped)
                {
                    var count = CountFiles(etapeswf.Value);

                    var etapeLabel = etapeswf.Value.First().Libelle;

                    // Etude is tried before Travaux. When either step is in the group, its
                    // combined item replaces the plain one through continue.
                    if (anyCommandeEtape && AddCommandeCountToEtape(etapeswf, count, AppConfig.WorkflowEtapeCommandesDematerialiseesEtude, _documents))
                    {
                        continue;
                    }

                    if (anyCommandeEtape && AddCommandeCountToEtape(etapeswf, count, AppConfig.WorkflowEtapeCommandesDematerialiseesTravaux, _documents))
                    {
                        continue;
                    }

                    _documents.Add(new DocumentItemViewModel(etapeLabel, count));
                }

                Documents = _documents;
            }
            finally
            {
                // Runs even when a load throws, so the busy flag is cleared on failure too.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Returns false and adds nothing when commandes are not loaded or the group lacks the
        /// step. Otherwise it adds one item carrying the step id. Example: CountFiles gives 4 and
        /// two commandes on the step hold 2 and 3 documents, so the item shows 9.
        /// </summary>
        private bool AddCommandeCountToEtape(KeyValuePair<string, IEtapeWorkflow[]> etapes, int fileCount, int etapeId, ObservableCollection<DocumentItemViewModel> documents)
        {
            if (_commandes == null)
            {
                return false;
            }
            
            var preparation = etapes.Value.FirstOrDefault(x => x.Id == etapeId);

            if (preparation == null)
            {
                return false;
            }

            // fileCount is a by-value parameter, so the sum stays local to this call.
            fileCount += _commandes.Where(x => x.WorkflowEtapeId == etapeId).Sum(x => x.DocumentCount());

            documents.Add(new DocumentItemViewModel(preparation.Libelle, fileCount, etapeId));

            return true;
        }
    }
}
