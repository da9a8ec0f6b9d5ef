/*
 * Builds the attachment list for one affaire, split by prestation. Refresh fetches the OGED
 * documents and keeps the attachments whose group matches the requested group name. It hands each
 * subset to CreateDocumentSection, which wraps it in a section holding one tranche and one folder.
 * The first section always collects the attachments whose prestation number matches none of the
 * affaire's prestations. One section per prestation follows, in prestation-number order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.Mobile.Models.Documents;
using dralaVia.Mobile.ViewModels.RemoteFileViewModels;

namespace dralaVia.Mobile.ViewModels.Documents.DocumentList
{
    public class BranchementPiecesJointesViewModel : DocumentListBySectionViewModel
    {
        private readonly int _idAffaire;
        private readonly string _groupName;

        public BranchementPiecesJointesViewModel(int idAffaire, string groupName)
        {
            _idAffaire = idAffaire;
            _groupName = groupName;
        }

        protected override async Task Refresh(bool force)
        {
            var oged = await AffairesExterneService.OgedDocuments(CancellationTokenSource.Token, _idAffaire, force, TypeModeleDocumentOgedEnum.None);
            var pieceJointes = oged.PJs.ToArray();

            // With no attachments at all, the list is cleared and HasDocuments is set to false
            // before returning, so the cache lookup and section building are skipped.
            if (!pieceJointes.Any())
            {
                Documents = new List<DocumentDetailsSection>();

                HasDocuments = false;

                return;
            }

            // Read from the local cache rather than fetched; its NumAffaire is passed to every
            // file view model.
            var affaire = AffaireService.OneFromCache(_idAffaire);

            var files = pieceJointes.Select(x =>
            {
                var groupViewModel = new OgedDocumentGroupViewModel(x);

                return groupViewModel;
            }).Where(x => x.GroupName == _groupName).ToList();

            var sections = new List<DocumentDetailsSection>();

            var prestationIds = oged.Prestations.Select(x => x.NumeroPrestationOsr).ToArray();

            // Attachments without a matching prestation go to the leading section, with no folder
            // title and no deletion. Example: with prestations P1 and P2 and files numbered P1 and
            // P3, the P3 file lands here.
            var reseauFiles = files.Where(x => !prestationIds.Contains(x.NumeroPrestation)).ToList();

            var reseauSection = CreateDocumentSection(reseauFiles, affaire, "Solrenor", null, false);
            sections.Add(reseauSection);

            // Each prestation yields a section even when none of its files matched, so in the
            // example above P2 gets an empty section. Deletion rights follow
            // IsModifiableByIntervenant.
            sections.AddRange(oged.Prestations.OrderBy(x => x.NumeroPrestationOsr).Select(prestation => new
                    { prestation, prestaFiles = files.Where(x => x.NumeroPrestation == prestation.NumeroPrestationOsr).ToList() })
                .Select(a => CreateDocumentSection(a.prestaFiles, affaire, a.prestation.EntrepriseName, a.prestation.NumeroPrestationOsr, a.prestation.IsModifiableByIntervenant)));

            Documents = sections;
        }

        /// <summary>
        /// The section and tranche both take the company name as title, and the single folder takes
        /// the prestation number.
        /// </summary>
        private DocumentDetailsSection CreateDocumentSection(IReadOnlyCollection<OgedDocumentGroupViewModel> prestaFiles, 
            IAffaireMinimum affaire, 
            string entrepriseName,
            string prestationName,
            bool isDeletableByUser)
        {
            var section = new DocumentDetailsSection
            {
                Title = entrepriseName,
                Tranches = new List<DocumentDetailsTranche>
                {
                    new DocumentDetailsTranche
                    {
                        Title = entrepriseName,
                        Folders = new List<DocumentDetailsFolder>
                        {
                            new DocumentDetailsFolder
                            {
                                Title = prestationName,
                                Files = prestaFiles.Select(x =>
                                {
                                    return new BranchementPieceJointeViewModel(x, _idAffaire, affaire.NumAffaire,
                                        isDeletableByUser);
                                }).ToList(), FilesCount = prestaFiles.Count
                            }
                        }
                    }
                }
            };
            
            return section;
        }
    }
}
