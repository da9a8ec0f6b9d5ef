using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Repository;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Core.WebServices.Exceptions;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.Documents.DocumentList
{
    /// <summary>
    /// Base of the lists of document groups, steps or attachment groups of an affaire: each row
    /// gives a label and how many documents it holds. Holds the affaire's workflow steps and files
    /// for the subclasses that count them.
    /// </summary>
    public abstract class DocumentListViewModel : PageViewModelBase
    {
        private const string NoDocumentMessage = "Aucun document";

        protected readonly ILifetimeScope Scope = ((App)Application.Current).ApplicationScope;
        protected readonly CancellationTokenSource CancellationTokenSource = new CancellationTokenSource();

        protected IAffaireExterneService AffairesExterneService => Scope?.Resolve<IAffaireExterneService>();
        private WorkflowService WorkflowService => Scope?.Resolve<WorkflowService>();
        private IAffaireService AffaireService => Scope?.Resolve<IAffaireService>();

        private ObservableCollection<DocumentItemViewModel> _documents;
        private string _errorMessage = NoDocumentMessage;

        protected IEtapeWorkflow[] EtapeWorkflows { get; private set; } = new IEtapeWorkflow[0];
        private IAffaireEtape[] _affaireEtapes = new IAffaireEtape[0];
        private IAffaireFile[] _affaireFiles = new IAffaireFile[0];

        public ObservableCollection<DocumentItemViewModel> Documents
        {
            get => _documents;
            set { if (Equals(_documents, value)) return; _documents = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Shown instead of the list when it is empty.
        /// </summary>
        public string ErrorMessage
        {
            get => _errorMessage;
            set { if (string.Equals(_errorMessage, value, StringComparison.Ordinal)) return; _errorMessage = value; OnPropertyChanged(); }
        }

        public Command RefreshCommand => new Command(async () => await Load(true));

        public Task Initialize() => Load(false);

        private async Task Load(bool force)
        {
            IsBusy = true;
            try
            {
                ErrorMessage = NoDocumentMessage;
                await Refresh(force);
            }
            catch (TaskCanceledException) { }
            catch (ApiTimeoutException)
            {
                ErrorMessage = "Temps d'attente du serveur dépassé.";
            }
            catch (ApiException)
            {
                ErrorMessage = "Erreur de communication avec le serveur..";
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Fills Documents; force asks the services to bypass their caches.
        /// </summary>
        protected abstract Task Refresh(bool force);

        /// <summary>
        /// Loads the workflow steps of the affaire with its steps and files. From the cache the
        /// affaire's steps come from the affaire store.
        /// </summary>
        protected async Task RefreshWorkflows(int idAffaire, bool force)
        {
            var result = await WorkflowService.WorkflowsWithFilesByIdAffaire(idAffaire, force, CancellationTokenSource.Token);

            EtapeWorkflows = result?.Workflows?.Cast<IEtapeWorkflow>().ToArray() ?? new IEtapeWorkflow[0];
            _affaireEtapes = result?.Etapes?.Cast<IAffaireEtape>().ToArray()
                             ?? AffaireService.EtapesFromCache(idAffaire)?.ToArray()
                             ?? new IAffaireEtape[0];
            _affaireFiles = result?.Files?.Cast<IAffaireFile>().ToArray() ?? new IAffaireFile[0];
        }

        /// <summary>
        /// Affaire steps that instantiate any of the given workflow steps.
        /// </summary>
        protected IEnumerable<IAffaireEtape> AffaireEtapesOf(IEnumerable<IEtapeWorkflow> etapes)
        {
            var workflowIds = etapes.Select(e => e.Id).ToList();
            return _affaireEtapes.Where(a => workflowIds.Contains(a.FkIdWorkflowEtape));
        }

        protected IEnumerable<IAffaireFile> FilesOf(IAffaireEtape affaireEtape)
        {
            return _affaireFiles.Where(f => f.EtapeId == affaireEtape.Id);
        }

        /// <summary>
        /// Number of the affaire's files attached to any of the given workflow steps.
        /// </summary>
        protected int CountFiles(IEnumerable<IEtapeWorkflow> etapes)
        {
            return AffaireEtapesOf(etapes).Sum(a => FilesOf(a).Count());
        }
    }
}
