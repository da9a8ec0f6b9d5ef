using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Enum.MarquagePiquetage;
using belvaRix.Contracts.Extensions;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.Services.Externes;
using dralaVia.Mobile.Core.Services.Files;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.ViewModels.RemoteFileViewModels;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.MarquagePiquetage
{
    /// <summary>
    /// One marquage-piquetage (MP) attestation through its flow: the GU reference and the DT/DICT
    /// elements (step 1), the nature of the works and their techniques (step 2), the place (step
    /// 3), the networks' operators, their attestations and the attachments, then its save as a
    /// draft, its submission to a validator, its validation or refusal, or its deletion. Every save
    /// goes to the server, or is kept on the device when offline and pushed at the next sync.
    /// </summary>
    public class MarquagePiquetageViewModel : PageViewModelBase, IHaveMessageBox
    {
        /// <summary>
        /// The GU (guichet unique) reference is at least 14 characters long and at most this.
        /// </summary>
        public const int TailleMiniReferenceGU = 14;

        private readonly ILifetimeScope _scope = ((App) Application.Current).ApplicationScope;
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private readonly List<IUploadPieceJointe> _newPiecesJointes = new List<IUploadPieceJointe>();
        private List<IIntervenantAffaire> _valideurs = new List<IIntervenantAffaire>();

        private belvaRix.Contracts.Model.MarquagePiquetage _marquagePiquetage;
        private FormStep _etape = FormStep.Etape1;
        private TypeDtDictEnum _temporaryTypeDtDict;
        private int _temporaryTypeElementPrisEnCompteFlag;
        private IList<SelectableItem> _selectableElements = new List<SelectableItem>();
        private TypeNatureTravauxEnum _natureSelected;
        private int _temporaryTypeTechniqueFlag;
        private string _temporaryAutreTechnique;
        private bool _anyAutreTechniqueSaisie;
        private List<ExploitantAttestationViewModel> _exploitantsAttestations = new List<ExploitantAttestationViewModel>();
        private ObservableCollection<RemoteFileViewModel> _piecesJointes = new ObservableCollection<RemoteFileViewModel>();
        private bool _isSending;
        private string _searchText;
        private List<string> _listeValideursView = new List<string>();

        private MarquagePiquetageService MarquagePiquetageService => _scope.Resolve<MarquagePiquetageService>();

        public int TailleMaxiReferenceGU => 20;

        public int AffaireId { get; private set; }

        public string NumeroAffaire { get; private set; }

        public bool CanValidateMP { get; private set; }

        public Dictionary<TypeMarquagePiquetage, bool> CanWrite { get; private set; }

        public IMarquagePiquetage MarquagePiquetage => _marquagePiquetage;

        public TypeStatusMarquagePiquetageEnum Status => (TypeStatusMarquagePiquetageEnum) (_marquagePiquetage?.Status ?? 0);

        public async Task Initialize(int affaireId, string numeroAffaire, int? marquageId, bool haveValideurRole, bool isEtude,
            Dictionary<TypeMarquagePiquetage, bool> canWrite)
        {
            AffaireId = affaireId;
            NumeroAffaire = numeroAffaire;
            CanValidateMP = haveValideurRole;
            CanWrite = canWrite;

            IMarquagePiquetage existing = null;
            if (marquageId.HasValue)
            {
                try
                {
                    SetBusy(true);
                    existing = await MarquagePiquetageService.OneAsync(marquageId.Value, _cancellationTokenSource.Token);
                }
                catch (Exception)
                {
                    existing = null;
                }
                finally
                {
                    SetBusy(false);
                }

                if (existing == null)
                {
                    MessageBox.SetMessage(MessageType.Danger, "Impossible de récupérer le marquage piquetage.", false);
                    MessageBox.Visible = true;
                }
            }

            SetMarquagePiquetage(existing != null
                ? new belvaRix.Contracts.Model.MarquagePiquetage(existing)
                : new belvaRix.Contracts.Model.MarquagePiquetage
                {
                    FkIdAffaire = affaireId,
                    TypeMarquagePiquetage = (int) (isEtude ? TypeMarquagePiquetage.Etude : TypeMarquagePiquetage.Travaux),
                    Status = (int) TypeStatusMarquagePiquetageEnum.Brouillon,
                    Creator = Settings.Current.UserId,
                    Created = DateTime.Now,
                    Modified = DateTime.Now
                });
            Etape = FormStep.Etape1;
        }

        private void SetMarquagePiquetage(belvaRix.Contracts.Model.MarquagePiquetage marquagePiquetage)
        {
            _marquagePiquetage = marquagePiquetage;
            _anyAutreTechniqueSaisie = new[]
            {
                marquagePiquetage.AutreTechniqueAutre, marquagePiquetage.AutreTechniqueForageHorizontal, marquagePiquetage.AutreTechniqueForageVertical,
                marquagePiquetage.AutreTechniquePose, marquagePiquetage.AutreTechniqueTFE
            }.Any(a => !string.IsNullOrWhiteSpace(a));
            // Every binding reads through the attestation.
            OnPropertyChanged(string.Empty);
        }

        public FormStep Etape
        {
            get => _etape;
            set
            {
                if (_etape == value) return;
                _etape = value;
                OnPropertyChanged();
            }
        }

        #region Etape 1 : référence GU, DT/DICT

        public string GuichetUnique
        {
            get => _marquagePiquetage?.GuichetUnique;
            set
            {
                if (_marquagePiquetage == null || string.Equals(_marquagePiquetage.GuichetUnique, value)) return;
                _marquagePiquetage.GuichetUnique = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsValidReferenceGU));
            }
        }

        public bool IsValidReferenceGU => GuichetUnique?.Trim().Length >= TailleMiniReferenceGU
                                          && GuichetUnique.Trim().Length <= TailleMaxiReferenceGU;

        public TypeDtDictEnum TypeDtDict
        {
            get => (TypeDtDictEnum) (_marquagePiquetage?.TypeDt ?? 0);
            set
            {
                if (_marquagePiquetage == null || TypeDtDict == value) return;
                _marquagePiquetage.TypeDt = (int) value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(TypeDtForDisplay));
            }
        }

        public string TypeDtForDisplay => TypeDtDict == TypeDtDictEnum.DtDictConjointe ? "DT/DICT conjointe"
            : TypeDtDict == TypeDtDictEnum.DtDictDisjointe ? "DT/DICT disjointe" : null;

        public int TypeElementPrisEnCompteFlag
        {
            get => _marquagePiquetage?.TypeElementPrisEnCompteEnum ?? 0;
            set
            {
                if (_marquagePiquetage == null || _marquagePiquetage.TypeElementPrisEnCompteEnum == value) return;
                _marquagePiquetage.TypeElementPrisEnCompteEnum = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(TypeElementPrisEnCompte));
            }
        }

        public IList<string> TypeElementPrisEnCompte => ((TypeElementPrisEnCompteEnum) TypeElementPrisEnCompteFlag).TypeElementList();

        /// <summary>
        /// DT/DICT kind and elements being chosen in the elements popup, kept until it is validated.
        /// </summary>
        public TypeDtDictEnum TemporaryTypeDtDict
        {
            get => _temporaryTypeDtDict;
            set
            {
                if (_temporaryTypeDtDict == value) return;
                _temporaryTypeDtDict = value;
                OnPropertyChanged();
            }
        }

        public int TemporaryTypeElementPrisEnCompteFlag
        {
            get => _temporaryTypeElementPrisEnCompteFlag;
            set
            {
                if (_temporaryTypeElementPrisEnCompteFlag == value) return;
                _temporaryTypeElementPrisEnCompteFlag = value;
                OnPropertyChanged();
            }
        }

        public IList<SelectableItem> SelectableElements
        {
            get => _selectableElements;
            private set
            {
                _selectableElements = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Opens the choice of the elements taken into account for this DT/DICT kind; a change of
        /// kind drops the elements chosen for the other one.
        /// </summary>
        public void SetTemporaryTypeDt(TypeDtDictEnum typeDt)
        {
            TemporaryTypeDtDict = typeDt == TypeDtDictEnum.Conjointe ? TypeDtDictEnum.DtDictConjointe : TypeDtDictEnum.DtDictDisjointe;
            var elements = TypeElementPrisEnCompteEnumExtensions.In(TemporaryTypeDtDict).ToList();
            SelectableElements = elements
                .Select(a => (SelectableItem) new SelectableItem<TypeElementPrisEnCompteEnum>(EnumToString.ElementPrisEnCompte, a, a.GetAutomationId()))
                .ToList();
            if (TemporaryTypeDtDict != TypeDtDict)
            {
                var allowed = elements.Aggregate(0, (flags, a) => flags | (int) a);
                TypeElementPrisEnCompteFlag &= allowed;
            }
        }

        public bool IsValidStepOne => IsValidReferenceGU
                                      && TypeDtDict != TypeDtDictEnum.None
                                      && TypeElementPrisEnCompteFlag != 0;

        #endregion

        #region Etape 2 : nature des travaux et techniques

        public TypeNatureTravauxEnum TypeNatureTravaux
        {
            get => (TypeNatureTravauxEnum) (_marquagePiquetage?.TypeNatureTravauxEnum ?? 0);
            set
            {
                if (_marquagePiquetage == null || TypeNatureTravaux == value) return;
                _marquagePiquetage.TypeNatureTravauxEnum = (int) value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(NatureTravauxSummary));
            }
        }

        public int TypeTechniqueFlag
        {
            get => _marquagePiquetage?.TypeTechniqueEnum ?? 0;
            set
            {
                if (_marquagePiquetage == null || _marquagePiquetage.TypeTechniqueEnum == value) return;
                _marquagePiquetage.TypeTechniqueEnum = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(NatureTravauxSummary));
            }
        }

        /// <summary>
        /// The chosen natures, each followed by its techniques.
        /// </summary>
        public IList<string> NatureTravauxSummary => _marquagePiquetage == null
            ? new List<string>()
            : TypeNatureTravaux.TypeNatureTravauxList((TypeTechniqueEnum) TypeTechniqueFlag)
                .SelectMany(a => new[] { a.Title }.Concat(a.Data.Select(d => "  - " + d)))
                .ToList();

        public TypeNatureTravauxEnum NatureSelected
        {
            get => _natureSelected;
            private set
            {
                if (_natureSelected == value) return;
                _natureSelected = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(TitleChooseTechniques));
                OnPropertyChanged(nameof(AutreTechniqueVisible));
            }
        }

        public string TitleChooseTechniques => EnumToString.NatureTravaux.TryGetValue(NatureSelected, out var title) ? title : string.Empty;

        /// <summary>
        /// Every nature but backfilling has a free-text "other technique".
        /// </summary>
        public bool AutreTechniqueVisible => NatureSelected != TypeNatureTravauxEnum.Terrassement;

        public int TemporaryTypeTechniqueFlag
        {
            get => _temporaryTypeTechniqueFlag;
            set
            {
                if (_temporaryTypeTechniqueFlag == value) return;
                _temporaryTypeTechniqueFlag = value;
                OnPropertyChanged();
            }
        }

        public string TemporaryAutreTechnique
        {
            get => _temporaryAutreTechnique;
            set
            {
                if (string.Equals(_temporaryAutreTechnique, value)) return;
                _temporaryAutreTechnique = value;
                OnPropertyChanged();
            }
        }

        public bool AnyAutreTechniqueSaisie
        {
            get => _anyAutreTechniqueSaisie;
            set
            {
                if (_anyAutreTechniqueSaisie == value) return;
                _anyAutreTechniqueSaisie = value;
                OnPropertyChanged();
            }
        }

        public void LoadForChooseTechnique(TypeNatureTravauxEnum nature)
        {
            NatureSelected = nature;
            TemporaryTypeTechniqueFlag = TypeTechniqueFlag;
        }

        /// <summary>
        /// A nature unticked takes its techniques and its free text with it.
        /// </summary>
        public void RemoveTechniquesOfNature(TypeNatureTravauxEnum nature)
        {
            if (TypeNatureTravauxEnumExtensions.LiaisonAvecTypeTechnique.TryGetValue(nature, out var techniques))
            {
                var flags = TypeTechniqueFlag;
                foreach (var technique in techniques)
                    flags.RemoveColumn((int) technique);
                TypeTechniqueFlag = flags;
            }

            switch (nature)
            {
                case TypeNatureTravauxEnum.ForageHorizontal:
                    _marquagePiquetage.AutreTechniqueForageHorizontal = null;
                    break;
                case TypeNatureTravauxEnum.ForageVertical:
                    _marquagePiquetage.AutreTechniqueForageVertical = null;
                    break;
                case TypeNatureTravauxEnum.Pose:
                    _marquagePiquetage.AutreTechniquePose = null;
                    break;
                case TypeNatureTravauxEnum.TFE:
                    _marquagePiquetage.AutreTechniqueTFE = null;
                    break;
                case TypeNatureTravauxEnum.Autre:
                    _marquagePiquetage.AutreTechniqueAutre = null;
                    break;
            }
        }

        public bool IsValidStepTwo => TypeNatureTravaux != TypeNatureTravauxEnum.None;

        #endregion

        #region Etape 3 : lieu

        public string Lieu
        {
            get => _marquagePiquetage?.Lieu;
            set
            {
                if (_marquagePiquetage == null || string.Equals(_marquagePiquetage.Lieu, value)) return;
                _marquagePiquetage.Lieu = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsValidStepThree));
            }
        }

        public bool IsValidStepThree => !string.IsNullOrWhiteSpace(Lieu);

        #endregion

        #region Inventaire des réseaux et exploitants

        public IReadOnlyList<IExploitantReseau> Exploitants => _marquagePiquetage?.Exploitants ?? new List<ExploitantReseau>();

        public bool HasExploitants => Exploitants.Any();

        /// <summary>
        /// An operator of this kind of network; "other" networks say which in the precisions.
        /// </summary>
        public void AddExploitant(TypeReseauEnum typeReseau, string libelle, string precisions)
        {
            if (string.IsNullOrWhiteSpace(libelle))
                return;

            _marquagePiquetage.Exploitants.Add(new ExploitantReseau
            {
                FkIdMarquagePiquetage = _marquagePiquetage.Id,
                FkIdTypeReseauEnum = (int) typeReseau,
                Libelle = libelle.Trim(),
                NeedPrecisions = typeReseau == TypeReseauEnum.Autre,
                Precisions = typeReseau == TypeReseauEnum.Autre ? precisions?.Trim() : null
            });
            OnExploitantsChanged();
        }

        public void RemoveExploitant(IExploitantReseau exploitant)
        {
            if (exploitant is ExploitantReseau item && _marquagePiquetage.Exploitants.Remove(item))
                OnExploitantsChanged();
        }

        private void OnExploitantsChanged()
        {
            // A new list instance so the bound list is rebuilt.
            _marquagePiquetage.Exploitants = _marquagePiquetage.Exploitants.ToList();
            OnPropertyChanged(nameof(Exploitants));
            OnPropertyChanged(nameof(HasExploitants));
        }

        #endregion

        #region Attestations et pièces jointes

        public List<ExploitantAttestationViewModel> ExploitantsAttestations
        {
            get => _exploitantsAttestations;
            set
            {
                _exploitantsAttestations = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Copies the attestations as they stand into the operators.
        /// </summary>
        public void SaveAttestation()
        {
            foreach (var attestation in ExploitantsAttestations ?? new List<ExploitantAttestationViewModel>())
                attestation.Save();
        }

        public ObservableCollection<RemoteFileViewModel> PiecesJointes
        {
            get => _piecesJointes;
            private set
            {
                _piecesJointes = value;
                OnPropertyChanged();
                OnAttachmentsChanged();
            }
        }

        public int AttachmentCount => PiecesJointes.Count;

        public string AttachmentCountString => $"{AttachmentCount} pièce(s) jointe(s)";

        private void OnAttachmentsChanged()
        {
            OnPropertyChanged(nameof(AttachmentCount));
            OnPropertyChanged(nameof(AttachmentCountString));
        }

        /// <summary>
        /// The files already joined (on the server or kept on the device), less those removed,
        /// followed by the ones added since the last save.
        /// </summary>
        public async Task LoadRemotePj(MarquagePiquetageFilesService filesService)
        {
            var files = new List<RemoteFileViewModel>();
            if (_marquagePiquetage != null && _marquagePiquetage.Id != 0 && filesService != null)
            {
                try
                {
                    SetBusy(true);
                    var toDelete = _marquagePiquetage.PieceJointeToDelete ?? new List<int>();
                    var remote = await filesService.MarquagePiquetageAsync(_marquagePiquetage.Id, _cancellationTokenSource.Token);
                    files.AddRange((remote ?? Enumerable.Empty<IMarquagePiquetageFileLocal>())
                        .Where(a => !toDelete.Contains(a.Id))
                        .Select(a => new MarquagePiquetageFileViewModel(a, NumeroAffaire)));
                }
                catch (Exception)
                {
                    MessageBox.SetMessage(MessageType.Warning, "Impossible de récupérer les pièces jointes.", false);
                    MessageBox.Visible = true;
                }
                finally
                {
                    SetBusy(false);
                }
            }

            files.AddRange(_newPiecesJointes.Select(a => new MarquagePiquetageFileViewModel(a)));
            PiecesJointes = new ObservableCollection<RemoteFileViewModel>(files);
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
            if (attachment == null)
                return;

            _newPiecesJointes.Add(attachment);
            PiecesJointes.Add(new MarquagePiquetageFileViewModel(attachment));
            OnAttachmentsChanged();
        }

        /// <summary>
        /// A file added since the last save is just dropped; a joined one is sent for deletion with
        /// the next save.
        /// </summary>
        public void RemoveAttachment(RemoteFileViewModel attachment)
        {
            if (attachment == null || !PiecesJointes.Remove(attachment))
                return;

            if (attachment.PieceJointeToUpload != null)
                _newPiecesJointes.Remove(attachment.PieceJointeToUpload);
            else if (attachment is MarquagePiquetageFileViewModel file)
                _marquagePiquetage.PieceJointeToDelete = (_marquagePiquetage.PieceJointeToDelete ?? new List<int>()).Concat(new[] { file.FileId }).ToList();

            OnAttachmentsChanged();
        }

        public bool IsSending
        {
            get => _isSending;
            set
            {
                if (_isSending == value) return;
                _isSending = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsWorkingOrSending));
            }
        }

        public bool IsWorkingOrSending => IsBusy || IsSending;

        private void SetBusy(bool busy)
        {
            IsBusy = busy;
            OnPropertyChanged(nameof(IsWorkingOrSending));
        }

        #endregion

        #region Enregistrement, soumission, validation, suppression

        /// <summary>
        /// Submission needs a valid GU reference, at least one attachment and every operator's
        /// attestation filled in; otherwise the reason is shown.
        /// </summary>
        public bool CanSubmitFinal()
        {
            string error = null;
            if (!IsValidReferenceGU)
                error = $"La référence GU est obligatoire et doit faire entre {TailleMiniReferenceGU} et {TailleMaxiReferenceGU} caractères";
            else if (AttachmentCount == 0)
                error = "Vous devez au moins déposer une pièce jointe";
            else if (ExploitantsAttestations?.Any(a => a.HasError) == true)
                error = "Toutes les attestations des exploitants doivent être complétées";

            if (error == null)
                return true;

            MessageBox.SetMessage(MessageType.Danger, error, false);
            MessageBox.Visible = true;
            return false;
        }

        /// <summary>
        /// Saves with the status the action gives (moving between steps keeps the status). Online
        /// it goes to the server; offline, or when the server fails, it is kept on the device and
        /// pushed at the next sync.
        /// </summary>
        public async Task<bool> Save(MarquagePiquetageAction action)
        {
            if (_marquagePiquetage == null)
                return false;

            var previousStatus = _marquagePiquetage.Status;
            switch (action)
            {
                case MarquagePiquetageAction.BrouillonToBrouillon:
                case MarquagePiquetageAction.RejectToBrouillon:
                    _marquagePiquetage.Status = (int) TypeStatusMarquagePiquetageEnum.Brouillon;
                    break;
                case MarquagePiquetageAction.Envoyé:
                    _marquagePiquetage.Status = (int) TypeStatusMarquagePiquetageEnum.EnAttente;
                    break;
                case MarquagePiquetageAction.BroullonToValidated:
                    _marquagePiquetage.Status = (int) TypeStatusMarquagePiquetageEnum.Valide;
                    break;
            }

            try
            {
                IsSending = true;
                _marquagePiquetage.Modified = DateTime.Now;
                var saved = await MarquagePiquetageService.SaveAsync(_marquagePiquetage, _newPiecesJointes.ToList(), _cancellationTokenSource.Token);
                // The files went with this save (or are kept with it on the device).
                _newPiecesJointes.Clear();
                if (saved != null)
                    SetMarquagePiquetage(new belvaRix.Contracts.Model.MarquagePiquetage(saved));
                return true;
            }
            catch (TaskCanceledException)
            {
                _marquagePiquetage.Status = previousStatus;
                return false;
            }
            catch (Exception)
            {
                _marquagePiquetage.Status = previousStatus;
                MessageBox.SetMessage(MessageType.Danger, "Impossible d'enregistrer le marquage piquetage.", false);
                MessageBox.Visible = true;
                return false;
            }
            finally
            {
                IsSending = false;
            }
        }

        /// <summary>
        /// Deleted on the server, or marked on the device and deleted at the next sync.
        /// </summary>
        public async Task<bool> Delete()
        {
            try
            {
                IsSending = true;
                var deleted = await MarquagePiquetageService.Delete(_marquagePiquetage.Id, _cancellationTokenSource.Token);
                if (!deleted)
                {
                    MessageBox.SetMessage(MessageType.Danger, "La suppression du marquage piquetage a échoué.", false);
                    MessageBox.Visible = true;
                }

                return deleted;
            }
            catch (TaskCanceledException)
            {
                return false;
            }
            catch (Exception)
            {
                MessageBox.SetMessage(MessageType.Danger, "La suppression du marquage piquetage a échoué.", false);
                MessageBox.Visible = true;
                return false;
            }
            finally
            {
                IsSending = false;
            }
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

        public bool HasValideur => !string.IsNullOrEmpty(_marquagePiquetage?.FkIdValideur);

        public async Task InitListeValideur()
        {
            try
            {
                SetBusy(true);
                _valideurs = (await MarquagePiquetageService.ListeValideur())?.ToList() ?? new List<IIntervenantAffaire>();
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

        public void SetValideur()
        {
            var valideur = _valideurs.FirstOrDefault(a => string.Equals(a.NomPrenom, SearchText, StringComparison.OrdinalIgnoreCase));
            _marquagePiquetage.FkIdValideur = valideur?.Id;
            _marquagePiquetage.NameValideur = valideur?.NomPrenom;
            OnPropertyChanged(nameof(HasValideur));
        }

        #endregion
    }
}
