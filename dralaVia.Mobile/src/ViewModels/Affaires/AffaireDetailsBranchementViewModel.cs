using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model.FicheComptage;
using belvaRix.Contracts.Repository;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.WebServices.Exceptions;
using dralaVia.Mobile.Models;

namespace dralaVia.Mobile.ViewModels.Affaires
{
    /// <summary>
    /// Overview of a connection affaire: its milestones, its steps (metering forms, photos,
    /// contrôles) and whether it has attachments.
    /// </summary>
    public class AffaireDetailsBranchementViewModel : AffaireDetailsViewModel
    {
        private IAffaireExterneService AffaireExterneService => Scope.Resolve<IAffaireExterneService>();

        private AffaireJalonsViewModel _affaireJalonsViewModel;
        private IReadOnlyList<OgedPieceJointePpOsrApi> _showNoPiecesJointes;
        private bool _isFirstLoading = true;

        public AffaireJalonsViewModel AffaireJalonsViewModel
        {
            get => _affaireJalonsViewModel;
            set { if (Equals(_affaireJalonsViewModel, value)) return; _affaireJalonsViewModel = value; OnPropertyChanged(); }
        }

        public bool IsFirstLoading
        {
            get => _isFirstLoading;
            set { if (_isFirstLoading == value) return; _isFirstLoading = value; OnPropertyChanged(); }
        }

        public bool CanAccessFicheComptageConso => Affaire != null && Affaire.CanAccessFicheComptageConso;

        public bool CanAccessFicheComptageProd => Affaire != null && Affaire.CanAccessFicheComptageProd;

        public bool CanAccessPhotosBranchement => Settings.Current.CanAddOrRemovePhotosBranchementMobile;

        public bool DisplayDonneesPiecesJointes => Settings.Current.CanAccessDonneesPiecesJointes;

        /// <summary>
        /// The affaire's attachments; the page says "Aucune pièce jointe" when the list is empty.
        /// </summary>
        public IReadOnlyList<OgedPieceJointePpOsrApi> ShowNoPiecesJointes
        {
            get => _showNoPiecesJointes;
            set { if (Equals(_showNoPiecesJointes, value)) return; _showNoPiecesJointes = value; OnPropertyChanged(); }
        }

        protected override async Task LoadDetails(IAffaire affaire, bool force)
        {
            OnPropertyChanged(nameof(CanAccessFicheComptageConso));
            OnPropertyChanged(nameof(CanAccessFicheComptageProd));
            try
            {
                var jalons = await AffaireExterneService.Branchement(CancellationTokenSource.Token, affaire.Id);
                if (jalons != null)
                {
                    AffaireJalonsViewModel = new AffaireJalonsViewModel(jalons, JalonsRangeEnum.All);
                }

                if (DisplayDonneesPiecesJointes)
                {
                    var oged = await AffaireExterneService.OgedDocuments(CancellationTokenSource.Token, affaire.Id, force, TypeModeleDocumentOgedEnum.None);
                    if (oged != null && !oged.Error)
                    {
                        ShowNoPiecesJointes = oged.PJs ?? new List<OgedPieceJointePpOsrApi>();
                    }
                }
            }
            catch (TaskCanceledException) { }
            catch (ApiException)
            {
                MessageBox.SetMessage(MessageType.Warning, "Erreur de communication avec le serveur..");
            }
        }

        protected override void LoadEnded()
        {
            IsFirstLoading = false;
        }
    }
}
