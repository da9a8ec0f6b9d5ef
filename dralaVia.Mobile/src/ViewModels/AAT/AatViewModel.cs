using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Enum.AAT;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model.AAT;
using dralaVia.Mobile.Core.Services.Externes;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.ViewModels.RemoteFileViewModels;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.AAT
{
    /// <summary>
    /// One attestation d'achèvement de travaux (AAT) of a tranche while it is written: its blocks
    /// (general information, site state, one-line diagram, requested attachments), its save as
    /// draft and its signature sent to a validator. Each block is edited on its own page and
    /// copied to the attestation when that page is validated.
    /// </summary>
    public class AatViewModel : PageViewModelBase, IHaveMessageBox
    {
        private readonly ILifetimeScope _scope = ((App) Application.Current).ApplicationScope;
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private AttestationAchevementTravaux _aat;
        private List<IIntervenantAffaire> _valideurs = new List<IIntervenantAffaire>();

        private string _consistanceTravauxTemporary;
        private string _plansConcernesTemporary;
        private bool _champPrestaCertifie1;
        private bool _champPrestaCertifie2;
        private bool _champPrestaCertifie3;
        private bool? _isTravauxDone;
        private string _travauxRestants;
        private bool _isPrestaInterdit;
        private bool? _isMesureTerreDone;
        private IReadOnlyList<RemoteFileViewModel> _piecesJointesSchema = new List<RemoteFileViewModel>();
        private ObservableCollection<RemoteFileViewModel> _piecesJointesTemporary = new ObservableCollection<RemoteFileViewModel>();
        private Dictionary<IPieceJointeDemandeeAat, List<RemoteFileViewModel>> _piecesJointesByType;
        private IPieceJointeDemandeeAat _actualImportPieceJointe;
        private string _searchText;
        private List<string> _listeValideursView = new List<string>();

        private AatService AatService => _scope.Resolve<AatService>();

        public AatViewModel(int idAffaire, int idTranche, string numeroAffaire)
        {
            IdAffaire = idAffaire;
            IdTranche = idTranche;
            NumeroAffaire = numeroAffaire;
        }

        public int IdAffaire { get; }

        public int IdTranche { get; }

        public string NumeroAffaire { get; }

        public IAttestationAchevementTravaux Attestation => _aat;

        /// <summary>
        /// A new attestation of the tranche, in draft.
        /// </summary>
        public Task Initialize()
        {
            _aat = new AttestationAchevementTravaux
            {
                FkIdAffaire = IdAffaire,
                FkIdAffaireEtape = IdTranche,
                Status = (int) TypeStatusAttestationAchevementTravauxEnum.Draft,
                Created = DateTime.Now,
                Modified = DateTime.Now,
                PieceJointeToDelete = new List<int>()
            };
            return Task.CompletedTask;
        }

        /// <summary>
        /// Sends the attestation with this status (kept on the device when offline) and takes
        /// back what the server returns. On failure the status is left as it was.
        /// </summary>
        public async Task<bool> Save(TypeStatusAttestationAchevementTravauxEnum status)
        {
            if (_aat == null)
                await Initialize();

            var previous = _aat.Status;
            _aat.Status = (int) status;
            _aat.Modified = DateTime.Now;
            try
            {
                SetBusy(true);
                var saved = await AatService.SaveAsync(_aat, _cancellationTokenSource.Token);
                if (saved != null)
                    _aat = new AttestationAchevementTravaux(saved);
                OnPropertyChanged(nameof(HasAnyPgoc));
                return true;
            }
            catch (TaskCanceledException)
            {
                _aat.Status = previous;
                return false;
            }
            catch (Exception)
            {
                _aat.Status = previous;
                MessageBox.SetMessage(MessageType.Danger, "Impossible d'enregistrer l'attestation.", false);
                MessageBox.Visible = true;
                return false;
            }
            finally
            {
                SetBusy(false);
            }
        }

        #region Informations générales

        public string ConsistanceTravauxTemporary
        {
            get => _consistanceTravauxTemporary;
            set
            {
                if (string.Equals(_consistanceTravauxTemporary, value)) return;
                _consistanceTravauxTemporary = value;
                OnPropertyChanged();
            }
        }

        public string PlansConcernesTemporary
        {
            get => _plansConcernesTemporary;
            set
            {
                if (string.Equals(_plansConcernesTemporary, value)) return;
                _plansConcernesTemporary = value;
                OnPropertyChanged();
            }
        }

        public void SaveInformationsGenerales()
        {
            _aat.ConsistanceTravaux = ConsistanceTravauxTemporary;
            _aat.PlansConcernes = PlansConcernesTemporary;
        }

        #endregion

        #region Etat du chantier

        public bool ChampPrestaCertifie1
        {
            get => _champPrestaCertifie1;
            set
            {
                if (_champPrestaCertifie1 == value) return;
                _champPrestaCertifie1 = value;
                OnEtatChantierChanged();
            }
        }

        public bool ChampPrestaCertifie2
        {
            get => _champPrestaCertifie2;
            set
            {
                if (_champPrestaCertifie2 == value) return;
                _champPrestaCertifie2 = value;
                OnEtatChantierChanged();
            }
        }

        public bool ChampPrestaCertifie3
        {
            get => _champPrestaCertifie3;
            set
            {
                if (_champPrestaCertifie3 == value) return;
                _champPrestaCertifie3 = value;
                OnEtatChantierChanged();
            }
        }

        public bool? IsTravauxDone
        {
            get => _isTravauxDone;
            set
            {
                if (_isTravauxDone == value) return;
                _isTravauxDone = value;
                OnEtatChantierChanged();
            }
        }

        public string TravauxRestants
        {
            get => _travauxRestants;
            set
            {
                if (string.Equals(_travauxRestants, value)) return;
                _travauxRestants = value;
                OnEtatChantierChanged();
            }
        }

        public bool IsPrestaInterdit
        {
            get => _isPrestaInterdit;
            set
            {
                if (_isPrestaInterdit == value) return;
                _isPrestaInterdit = value;
                OnEtatChantierChanged();
            }
        }

        /// <summary>
        /// The contractor certifies all three statements.
        /// </summary>
        public bool HasPrestaAllCertifie => ChampPrestaCertifie1 && ChampPrestaCertifie2 && ChampPrestaCertifie3;

        /// <summary>
        /// The work is done, or what remains to do is written.
        /// </summary>
        public bool HasPrestaAllPresice => IsTravauxDone == true
                                           || IsTravauxDone == false && !string.IsNullOrWhiteSpace(TravauxRestants);

        public bool IsValidEtatChantier => HasPrestaAllCertifie && HasPrestaAllPresice && IsPrestaInterdit;

        private void OnEtatChantierChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(propertyName);
            OnPropertyChanged(nameof(HasPrestaAllCertifie));
            OnPropertyChanged(nameof(HasPrestaAllPresice));
            OnPropertyChanged(nameof(IsValidEtatChantier));
        }

        public void SaveEtatChantier()
        {
            _aat.IsPrestaPresice1 = ChampPrestaCertifie1;
            _aat.IsPrestaPresice2 = ChampPrestaCertifie2;
            _aat.IsPrestaPresice3 = ChampPrestaCertifie3;
            _aat.IsTravauxDone = IsTravauxDone;
            _aat.TravauxRestants = IsTravauxDone == false ? TravauxRestants : null;
            _aat.IsPrestaInterdit = IsPrestaInterdit;
        }

        #endregion

        #region Schéma unifilaire et pièces jointes

        public bool IsWorkingOrSending => IsBusy;

        private void SetBusy(bool busy)
        {
            IsBusy = busy;
            OnPropertyChanged(nameof(IsWorkingOrSending));
        }

        /// <summary>
        /// Files of the page being edited (the diagram, or one kind of requested attachment).
        /// </summary>
        public ObservableCollection<RemoteFileViewModel> PiecesJointesTemporary
        {
            get => _piecesJointesTemporary;
            set
            {
                if (Equals(_piecesJointesTemporary, value)) return;
                _piecesJointesTemporary = value;
                OnPropertyChanged();
            }
        }

        public IReadOnlyList<RemoteFileViewModel> PiecesJointesSchema
        {
            get => _piecesJointesSchema;
            private set
            {
                if (Equals(_piecesJointesSchema, value)) return;
                _piecesJointesSchema = value;
                OnPropertyChanged();
            }
        }

        public Task InitializeSchemaUnifilaire()
        {
            PiecesJointesTemporary = new ObservableCollection<RemoteFileViewModel>(PiecesJointesSchema);
            return Task.CompletedTask;
        }

        public void SaveSchemaUnifilaire()
        {
            PiecesJointesSchema = PiecesJointesTemporary.ToList();
        }

        public async Task TakePhoto()
        {
            AddAttachment(await _scope.Resolve<IDeviceMedia>().TakePhoto());
        }

        public async Task PickFile()
        {
            AddAttachment(await _scope.Resolve<IDeviceMedia>().PickFile());
        }

        private void AddAttachment(IUploadPieceJointe attachment)
        {
            // A cancelled capture or pick gives nothing to add.
            if (attachment == null)
                return;

            PiecesJointesTemporary.Add(new PieceJointeFileViewModel(attachment));
        }

        public void RemoveAttachment(RemoteFileViewModel attachment)
        {
            PiecesJointesTemporary.Remove(attachment);
        }

        /// <summary>
        /// The attachments the affaire asks for, each with the files joined to it.
        /// </summary>
        public Dictionary<IPieceJointeDemandeeAat, List<RemoteFileViewModel>> PiecesJointesByType
        {
            get => _piecesJointesByType;
            private set
            {
                _piecesJointesByType = value;
                OnPropertyChanged();
            }
        }

        public IPieceJointeDemandeeAat ActualImportPieceJointe
        {
            get => _actualImportPieceJointe;
            private set
            {
                if (Equals(_actualImportPieceJointe, value)) return;
                _actualImportPieceJointe = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The server tells whether the affaire's PGOC files are already there.
        /// </summary>
        public bool HasAnyPgoc => _aat?.HasAnyPgocFile ?? false;

        public bool? IsMesureTerreDone
        {
            get => _isMesureTerreDone;
            set
            {
                if (_isMesureTerreDone == value) return;
                _isMesureTerreDone = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(HasMesureTerreChoice));
            }
        }

        public bool HasMesureTerreChoice => IsMesureTerreDone.HasValue;

        /// <summary>
        /// Loaded once; files already joined are kept when the page opens again.
        /// </summary>
        public async Task InitListePiecesJointes()
        {
            if (PiecesJointesByType != null)
                return;

            try
            {
                SetBusy(true);
                var demandees = await AatService.ListePiecesJointes(IdAffaire);
                PiecesJointesByType = (demandees ?? Enumerable.Empty<IPieceJointeDemandeeAat>())
                    .ToDictionary(a => a, a => new List<RemoteFileViewModel>());
            }
            catch (Exception)
            {
                PiecesJointesByType = new Dictionary<IPieceJointeDemandeeAat, List<RemoteFileViewModel>>();
                MessageBox.SetMessage(MessageType.Warning, "Impossible de récupérer la liste des pièces jointes.", false);
                MessageBox.Visible = true;
            }
            finally
            {
                SetBusy(false);
            }
        }

        public void InitPiecesJointesTemporary(IPieceJointeDemandeeAat pieceJointe)
        {
            ActualImportPieceJointe = pieceJointe;
            PiecesJointesTemporary = new ObservableCollection<RemoteFileViewModel>(PiecesJointesByType[pieceJointe]);
        }

        public void SavePiecesJointesToDictionary()
        {
            if (ActualImportPieceJointe == null)
                return;

            PiecesJointesByType[ActualImportPieceJointe] = PiecesJointesTemporary.ToList();
            // A new dictionary so the list of kinds shows the new counts.
            PiecesJointesByType = new Dictionary<IPieceJointeDemandeeAat, List<RemoteFileViewModel>>(PiecesJointesByType);
        }

        public void SavePiecesJointes()
        {
            OnPropertyChanged(nameof(HasMesureTerreChoice));
        }

        #endregion

        #region Valideur

        public string SearchText
        {
            get => _searchText;
            set
            {
                if (string.Equals(_searchText, value)) return;
                _searchText = value;
                OnPropertyChanged();
            }
        }

        public List<string> ListeValideursView
        {
            get => _listeValideursView;
            private set
            {
                _listeValideursView = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsListeEmpty));
            }
        }

        public bool IsListeEmpty => !ListeValideursView.Any();

        public async Task InitListeValideur()
        {
            try
            {
                SetBusy(true);
                _valideurs = (await AatService.ListeValideursAAT())?.ToList() ?? new List<IIntervenantAffaire>();
            }
            catch (Exception)
            {
                _valideurs = new List<IIntervenantAffaire>();
                MessageBox.SetMessage(MessageType.Warning, "Impossible de récupérer la liste des valideurs.", false);
                MessageBox.Visible = true;
            }
            finally
            {
                SetBusy(false);
            }

            ListeValideursView = _valideurs.Select(a => a.NomPrenom).ToList();
        }

        /// <summary>
        /// The validator picked in the list becomes the one wanted; the choice is optional.
        /// </summary>
        public void SetValideur()
        {
            var valideur = _valideurs.FirstOrDefault(a => string.Equals(a.NomPrenom, SearchText, StringComparison.OrdinalIgnoreCase));
            _aat.FkIdValideurVoulu = valideur?.Id;
        }

        #endregion
    }
}
