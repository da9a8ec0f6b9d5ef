using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using belvaRix.Contracts.Enum;

namespace dralaVia.Mobile.ViewModels.Documents.DocumentList
{
    /// <summary>
    /// The attachment groups of a connection affaire ("TOUTES LES PIECES JOINTES"), each with its
    /// number of attachments; a group opens its attachments by service.
    /// </summary>
    public class PieceJointeListViewModel : DocumentListViewModel
    {
        private readonly int _idAffaire;

        public PieceJointeListViewModel(int idAffaire)
        {
            _idAffaire = idAffaire;
            Title = "Pièces jointes";
        }

        protected override async Task Refresh(bool force)
        {
            var oged = await AffairesExterneService.OgedDocuments(CancellationTokenSource.Token, _idAffaire, force, TypeModeleDocumentOgedEnum.None);
            if (oged == null) return;

            if (oged.Error)
            {
                ErrorMessage = string.IsNullOrEmpty(oged.ErrorInfo) ? "Les pièces jointes n'ont pas pu être récupérées." : oged.ErrorInfo;
                Documents = new ObservableCollection<DocumentItemViewModel>();
                return;
            }

            // Grouped by the same name BranchementPiecesJointesViewModel filters on.
            Documents = new ObservableCollection<DocumentItemViewModel>(
                (oged.PJs ?? Enumerable.Empty<belvaRix.Contracts.Model.FicheComptage.OgedPieceJointePpOsrApi>())
                    .Select(x => new OgedDocumentGroupViewModel(x))
                    .GroupBy(x => x.GroupName)
                    .OrderBy(x => x.Key)
                    .Select(x => new DocumentItemViewModel(x.Key, x.Count())));
        }
    }
}
