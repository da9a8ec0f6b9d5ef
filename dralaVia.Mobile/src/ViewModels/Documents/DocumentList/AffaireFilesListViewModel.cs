using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Core.Services.Files;
using dralaVia.Mobile.Models.Documents;
using dralaVia.Mobile.ViewModels.RemoteFileViewModels;

namespace dralaVia.Mobile.ViewModels.Documents.DocumentList
{
    /// <summary>
    /// Files of one step of a network affaire, chosen by its label within a step group (or by its
    /// workflow step id), by tranche then by affaire step. In the coordination-sécurité group the
    /// label may also name a kind of coordination file.
    /// </summary>
    public class AffaireFilesListViewModel : DocumentListBySectionViewModel
    {
        private readonly int _idAffaire;
        private readonly int _etapeKey;
        private readonly string _libelle;
        private readonly int? _workflowId;

        private WorkflowService WorkflowService => Scope.Resolve<WorkflowService>();
        private AffaireFilesService AffaireFilesService => Scope.Resolve<AffaireFilesService>();
        private CoordinationSecuriteService CoordinationSecuriteService => Scope.Resolve<CoordinationSecuriteService>();

        public AffaireFilesListViewModel(int idAffaire, int etapeKey, string libelle)
        {
            _idAffaire = idAffaire;
            _etapeKey = etapeKey;
            _libelle = libelle;
            Title = libelle;
        }

        public AffaireFilesListViewModel(int idAffaire, int etapeKey, int workflowId)
        {
            _idAffaire = idAffaire;
            _etapeKey = etapeKey;
            _workflowId = workflowId;
        }

        protected override async Task Refresh(bool force)
        {
            var numAffaire = AffaireService.OneFromCache(_idAffaire)?.NumAffaire;

            if (_etapeKey == (int)EtapeGroupeEnum.CoordinationSecurite && _workflowId == null)
            {
                var type = Enum.GetValues(typeof(TypeCoordinationSecuriteFileEnum)).Cast<TypeCoordinationSecuriteFileEnum>()
                    .Where(t => t.GetString() == _libelle)
                    .Cast<TypeCoordinationSecuriteFileEnum?>()
                    .FirstOrDefault();
                if (type != null)
                {
                    await RefreshCoordinationSecurite((int)type.Value, numAffaire);
                    return;
                }
            }

            var workflow = await WorkflowService.WorkflowsWithFilesByIdAffaire(_idAffaire, force, CancellationTokenSource.Token);

            var etapes = (workflow?.Workflows ?? new belvaRix.Contracts.Model.EtapeWorkflow[0])
                .Where(x => x.FkIdWorkflowGroupe == _etapeKey)
                .Where(x => _workflowId.HasValue ? x.Id == _workflowId.Value : x.Libelle == _libelle)
                .ToList();
            if (_workflowId.HasValue)
            {
                Title = etapes.FirstOrDefault()?.Libelle;
            }

            var workflowIds = etapes.Select(x => x.Id).ToList();
            var affaireEtapes = ((IEnumerable<IAffaireEtape>)workflow?.Etapes ?? AffaireService.EtapesFromCache(_idAffaire) ?? Enumerable.Empty<IAffaireEtape>())
                .Where(a => workflowIds.Contains(a.FkIdWorkflowEtape))
                .ToList();

            // The files stored by the workflow call, with their local paths.
            var files = AffaireFilesService.AffaireFromCache(_idAffaire)?.ToList() ?? new List<IAffaireFileLocal>();

            if (!affaireEtapes.Any())
            {
                Documents = new List<DocumentDetailsSection>();
                return;
            }

            Documents = new List<DocumentDetailsSection>
            {
                new DocumentDetailsSection
                {
                    Title = Title,
                    Tranches = affaireEtapes
                        .GroupBy(a => a.Tranche)
                        .OrderBy(g => g.Key)
                        .Select(g => new DocumentDetailsTranche
                        {
                            Title = TrancheTitle(g.First()),
                            Folders = g.Select(a =>
                            {
                                var folderFiles = files.Where(f => f.EtapeId == a.Id).Select(f => new AffaireFileViewModel(f, numAffaire)).ToList();
                                return new DocumentDetailsFolder { Title = a.Libelle, Files = folderFiles, FilesCount = folderFiles.Count };
                            }).ToList()
                        }).ToList()
                }
            };
        }

        private async Task RefreshCoordinationSecurite(int type, string numAffaire)
        {
            var coordinationFiles = (await CoordinationSecuriteService.DocumentsCoordination(_idAffaire, CancellationTokenSource.Token))?
                .Where(f => f.TypeFileEnum == type)
                .Select(f => new CoordinationSecuriteFileViewModel(f, numAffaire))
                .ToList() ?? new List<CoordinationSecuriteFileViewModel>();

            Documents = !coordinationFiles.Any()
                ? new List<DocumentDetailsSection>()
                : new List<DocumentDetailsSection>
                {
                    new DocumentDetailsSection
                    {
                        Title = _libelle,
                        Folders = new List<DocumentDetailsFolder>
                        {
                            new DocumentDetailsFolder { Title = _libelle, Files = coordinationFiles, FilesCount = coordinationFiles.Count }
                        }
                    }
                };
        }

        private static string TrancheTitle(IAffaireEtape affaireEtape)
        {
            if (!string.IsNullOrEmpty(affaireEtape.NomTranche)) return affaireEtape.NomTranche;
            return affaireEtape.Tranche > 0 ? "Tranche " + affaireEtape.Tranche : null;
        }
    }
}
