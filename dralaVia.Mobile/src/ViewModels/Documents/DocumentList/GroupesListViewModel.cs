using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Enum;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Models;

namespace dralaVia.Mobile.ViewModels.Documents.DocumentList
{
    /// <summary>
    /// The document groups of a network affaire ("VOIR TOUS LES DOCUMENTS"), in the workflow's
    /// order, each with its number of files; a group opens its steps.
    /// </summary>
    public class GroupesListViewModel : DocumentListViewModel
    {
        private readonly int _idAffaire;

        public GroupesListViewModel(int idAffaire)
        {
            _idAffaire = idAffaire;
            Title = "Documents";
        }

        protected override async Task Refresh(bool force)
        {
            await RefreshWorkflows(_idAffaire, force);

            // Same steps as those the step lists show.
            var groups = EtapeWorkflows
                .Where(x => (x.FkIdTypeWorkflowProcessus & 1) != 0)
                .GroupBy(x => x.FkIdWorkflowGroupe)
                .Select(x => new WorkflowModel(x))
                .OrderBy(x => x.Order)
                .ToList();

            var documents = new ObservableCollection<DocumentItemViewModel>();
            foreach (var group in groups)
            {
                var count = CountFiles(group.EtapeWorkflows);

                // The coordination-sécurité group also lists the affaire's coordination files.
                if (group.Key == (int)EtapeGroupeEnum.CoordinationSecurite)
                {
                    count += (await Scope.Resolve<CoordinationSecuriteService>().DocumentsCoordination(_idAffaire, CancellationTokenSource.Token))?.Count() ?? 0;
                }

                documents.Add(new DocumentItemViewModel(group.GroupName, count, group.Key));
            }

            Documents = documents;
        }
    }
}
