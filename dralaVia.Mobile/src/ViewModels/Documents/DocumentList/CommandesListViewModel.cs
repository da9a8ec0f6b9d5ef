/*
 * Shows one document category of a single commande of an affaire. Refresh reloads the affaire's
 * commandes through LoadCommandes. It then gathers the documents of the chosen category from every
 * commande carrying the requested number. SetGedDocuments wraps them into a single untitled
 * section holding one tranche and one folder. LoadCommandes must run first, because
 * SetGedDocuments reads both the commande list and the affaire number it stores.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.Mobile.Models.Documents;
using dralaVia.Mobile.ViewModels.RemoteFileViewModels;

namespace dralaVia.Mobile.ViewModels.Documents.DocumentList
{
    public class CommandesListViewModel : DocumentListBySectionViewModel
    {
        private readonly int _affaireId;
        private readonly string _numCommande;
        private readonly CommandeDocumentSectionEnum _documentType;
        /// <summary>
        /// Null when the affaire is not in the cache; it is passed unchanged to each file view
        /// model.
        /// </summary>
        private string _numAffaire;
        private IList<ApiAffaireCommande> _commandes;
        
        public CommandesListViewModel(int affaireId, string numCommande, CommandeDocumentSectionEnum documentType)
        {
            _affaireId = affaireId;
            _numCommande = numCommande;
            _documentType = documentType;

            Title = "Commande N°" + numCommande;
        }

        private async Task LoadCommandes(int idAffaire, bool force)
        {
            // The force flag is passed through to the service, and the result replaces the
            // previous list on every refresh.
            var commandesResults = await AffairesExterneService.Commandes(idAffaire, force, CancellationTokenSource.Token);

            _commandes = commandesResults.Commandes;
            _numAffaire = AffaireService.OneFromCache(idAffaire)?.NumAffaire;
        }

        protected override async Task Refresh(bool force)
        {
            await LoadCommandes(_affaireId, force);

            // A document type without a case here leaves Documents as it was.
            switch (_documentType)
            {
                case CommandeDocumentSectionEnum.RelevésVierges:
                {
                    // Several commandes sharing the number have their lists concatenated by
                    // SelectMany; when none match, the folder is empty.
                    var docs = _commandes.Where(x => x.NumCommande == _numCommande).SelectMany(x => x.CommandListReleveVierge);
                    
                    SetGedDocuments(docs, "Relevés Vierges");
                    
                    break;
                }
                case CommandeDocumentSectionEnum.RelevesContradictoiresSignes:
                {
                    var docs = _commandes.Where(x => x.NumCommande == _numCommande).SelectMany(x => x.CommandListReleveContradictoireSigne);
                    
                    SetGedDocuments(docs, "Relevés Contradictoires Signés");
                    
                    break;
                }
                case CommandeDocumentSectionEnum.FeuillesSignatureSessions:
                {
                    var docs = _commandes.Where(x => x.NumCommande == _numCommande).SelectMany(x => x.CommandListFSS);

                    SetGedDocuments(docs, "Feuille Signature Sessions");
                    
                    break;
                }
            }
        }

        private void SetGedDocuments(IEnumerable<ApiGedDocument> apiGedDocuments, string folderTitle)
        {
            // Each document is wrapped with the affaire number and the commande number, so every
            // file view model in the folder shares the same pair.
            var viewModels = apiGedDocuments.Select(x => new GedFileViewModel(x, _numAffaire, _numCommande)).ToList();

            Documents = new List<DocumentDetailsSection>
            {
                new DocumentDetailsSection
                {
                    Tranches = new List<DocumentDetailsTranche>
                    {
                        new DocumentDetailsTranche
                        {
                            // Taken from the first loaded commande, whatever its number, and null
                            // when the service returned no commande.
                            Title = _commandes.FirstOrDefault()?.Entreprise, 
                            Folders = new List<DocumentDetailsFolder>
                            {
                                new DocumentDetailsFolder{ Title = folderTitle, Files = viewModels, FilesCount = viewModels.Count }
                            }
                        }
                    }
                }
            };
        }
    }
}
