using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Models;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Core.ViewModels;
using dralaVia.Mobile.Core.WebServices.Exceptions;
using dralaVia.Mobile.Models;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.Controles
{
    /// <summary>
    /// A site inspection being answered: its questions grouped by category, its indicators, its
    /// comments, and its save as a draft (kept on the device when offline and pushed when the list
    /// next opens), its sending to a validator (then final) or its deletion. Only its author may
    /// change it, while it is open.
    /// </summary>
    public class ControleDetailsViewModel : PageViewModelBase
    {
        private readonly ILifetimeScope _scope = ((App) Application.Current).ApplicationScope;
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private ControleViewModel _controleViewModel;
        private List<Grouping<ControleItemGroup, ControleItemViewModel>> _groupedControles = new List<Grouping<ControleItemGroup, ControleItemViewModel>>();
        private bool _unavailable;
        private bool _isWritable;
        private bool _isWorkInProgress;
        private string _workInProgressMessage;
        private string _pointsControlesText;
        private string _nonConformitesText;
        private string _nonConformitesBloquantesText;
        private List<ValideurModel> _valideurs = new List<ValideurModel>();
        private List<ValideurModel> _valideursFiltered = new List<ValideurModel>();
        private string _searchValideurText;
        private bool _isValideursLoading;
        private ValideurModel _valideur;
        private int _affaireId;

        private ControleChantiersService ControlesService => _scope.Resolve<ControleChantiersService>();
        private GammeControleService GammesService => _scope.Resolve<GammeControleService>();

        public ControleViewModel ControleViewModel
        {
            get => _controleViewModel;
            private set
            {
                _controleViewModel = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(AuthorText));
            }
        }

        public List<Grouping<ControleItemGroup, ControleItemViewModel>> GroupedControles
        {
            get => _groupedControles;
            private set
            {
                _groupedControles = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The inspection or its gamme could not be had.
        /// </summary>
        public bool Unavailable
        {
            get => _unavailable;
            private set
            {
                if (_unavailable == value) return;
                _unavailable = value;
                OnPropertyChanged();
            }
        }

        public string AuthorText => ControleViewModel == null || string.IsNullOrEmpty(ControleViewModel.Author)
            ? "Nouveau contrôle"
            : $"Contrôleur : {ControleViewModel.Author}{(ControleViewModel.Date.HasValue ? $" le {ControleViewModel.Date:dd/MM/yy}" : null)}";

        public bool IsWritable
        {
            get => _isWritable;
            private set
            {
                if (_isWritable == value) return;
                _isWritable = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsCommentaireAllEnabled));
                OnPropertyChanged(nameof(IsCommentaireEnabled));
                OnPropertyChanged(nameof(IsSendButtonVisible));
                OnPropertyChanged(nameof(IsDraftButtonVisible));
                OnPropertyChanged(nameof(IsDeleteButtonVisible));
                OnPropertyChanged(nameof(IsDeleteButtonEnabled));
            }
        }

        public bool IsCommentaireAllEnabled => IsWritable;

        public bool IsCommentaireEnabled => IsWritable;

        public bool IsSendButtonVisible => IsWritable;

        public bool IsDraftButtonVisible => IsWritable;

        /// <summary>
        /// Only a draft already saved can be deleted.
        /// </summary>
        public bool IsDeleteButtonVisible => IsWritable && ControleViewModel?.Id != 0;

        public bool IsDeleteButtonEnabled => IsDeleteButtonVisible && !IsWorkInProgress;

        public bool IsWorkInProgress
        {
            get => _isWorkInProgress;
            private set
            {
                if (_isWorkInProgress == value) return;
                _isWorkInProgress = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsDeleteButtonEnabled));
            }
        }

        public string WorkInProgressMessage
        {
            get => _workInProgressMessage;
            private set
            {
                if (string.Equals(_workInProgressMessage, value)) return;
                _workInProgressMessage = value;
                OnPropertyChanged();
            }
        }

        #region Indicateurs

        public string PointsControlesText
        {
            get => _pointsControlesText;
            private set
            {
                if (string.Equals(_pointsControlesText, value)) return;
                _pointsControlesText = value;
                OnPropertyChanged();
            }
        }

        public string NonConformitesText
        {
            get => _nonConformitesText;
            private set
            {
                if (string.Equals(_nonConformitesText, value)) return;
                _nonConformitesText = value;
                OnPropertyChanged();
            }
        }

        public string NonConformitesBloquantesText
        {
            get => _nonConformitesBloquantesText;
            private set
            {
                if (string.Equals(_nonConformitesBloquantesText, value)) return;
                _nonConformitesBloquantesText = value;
                OnPropertyChanged();
            }
        }

        public float CompletudePercentage => (float) (ControleViewModel?.TauxCompletudeGlobal ?? 0) * 100f;

        public float ConformitePercentage => (float) (ControleViewModel?.TauxConformite ?? 0) * 100f;

        public float ConformiteOuvragePercentage => (float) (ControleViewModel?.TauxControleConformiteOuvrage ?? 0) * 100f;

        /// <summary>
        /// Works the indicators out again after an answer was given.
        /// </summary>
        public void UpdateBilan()
        {
            if (ControleViewModel == null)
                return;

            ControleViewModel.UpdateIndicators();
            PointsControlesText = $"{ControleViewModel.TotalAnswered}/{ControleViewModel.GetFullItems().Count}";
            NonConformitesText = ControleViewModel.TotalNonConformites.ToString();
            NonConformitesBloquantesText = ControleViewModel.CountBloquant.ToString();
            OnPropertyChanged(nameof(CompletudePercentage));
            OnPropertyChanged(nameof(ConformitePercentage));
            OnPropertyChanged(nameof(ConformiteOuvragePercentage));
        }

        #endregion

        /// <summary>
        /// Loads the inspection given (or starts a new one from the steps' choices) with its gamme.
        /// Runs once per page: coming back from a question keeps the answers given.
        /// </summary>
        public async Task Initialize(ControleChantierStarterViewModel starter)
        {
            if (ControleViewModel != null)
                return;

            _affaireId = starter.AffaireId;
            SetWorkInProgress("Chargement du contrôle...");
            try
            {
                var gamme = await GammesService.OneAsync(starter.IdGamme, false, _cancellationTokenSource.Token);
                if (gamme == null)
                {
                    Unavailable = true;
                    return;
                }

                var user = _scope.Resolve<IApiUserProvider>().ApiUser;
                ControleViewModel controle;
                if (starter.Id == int.MinValue || starter.Id == 0)
                {
                    controle = new ControleViewModel(gamme, starter.Niveau)
                    {
                        FkIdAffaire = starter.AffaireId,
                        Entreprise = starter.Entreprise,
                        Tranche = starter.Tranche,
                        TypePrestation = starter.TypePrestation,
                        Libelle = starter.Libelle,
                        Author = user == null ? null : $"{user.Prenom} {user.Nom}".Trim(),
                        AuthorId = user?.Id.ToString(),
                        FkIdControleur = user?.Id.ToString()
                    };
                    IsWritable = true;
                }
                else
                {
                    var ctl = await ControlesService.OneAsync(starter.Id, _cancellationTokenSource.Token);
                    if (ctl == null)
                    {
                        Unavailable = true;
                        return;
                    }

                    controle = new ControleViewModel(gamme, ctl);
                    IsWritable = ctl.IsWritable(user);
                }

                controle.IsReseau = starter.IsReseau;
                ((ControleChantierViewModel) controle).IsReseau = starter.IsReseau;
                ControleViewModel = controle;

                GroupedControles = controle.GetFullItems()
                    .Select(a => new ControleItemViewModel(a, starter.AffaireNumero) { IsWritable = IsWritable })
                    .GroupBy(a => string.Join(" / ", a.Categories))
                    .Select(a => new Grouping<ControleItemGroup, ControleItemViewModel>(new ControleItemGroup(a.First().Categories), a))
                    .ToList();
                UpdateBilan();
            }
            catch (TaskCanceledException)
            {
            }
            catch (ApiException)
            {
                Unavailable = ControleViewModel == null;
                MessageBox.SetMessage(MessageType.Warning, "Erreur de communication avec le serveur.");
            }
            finally
            {
                SetWorkInProgress(null);
            }
        }

        private void SetWorkInProgress(string message)
        {
            WorkInProgressMessage = message;
            IsWorkInProgress = message != null;
        }

        /// <summary>
        /// The photos taken, by question, to go with the save.
        /// </summary>
        private IDictionary<int, IReadOnlyList<IUploadPieceJointe>> NewPhotos()
        {
            return GroupedControles.SelectMany(a => a)
                .Where(a => a.NewPhotos.Any())
                .GroupBy(a => a.QuestionId)
                .ToDictionary(a => a.Key, a => (IReadOnlyList<IUploadPieceJointe>) a.SelectMany(i => i.NewPhotos).ToList());
        }

        private async Task<bool> Save(TypeStatusControle status, string message)
        {
            if (ControleViewModel == null || !IsWritable)
                return false;

            var previous = ControleViewModel.Status;
            SetWorkInProgress(message);
            try
            {
                ControleViewModel.Status = status;
                ControleViewModel.Date = DateTime.Now;
                ControleViewModel.UpdateIndicators();
                await ControlesService.SaveAsync(ControleViewModel, NewPhotos(), _cancellationTokenSource.Token);
                foreach (var item in GroupedControles.SelectMany(a => a))
                    item.NewPhotos.Clear();
                return true;
            }
            catch (TaskCanceledException)
            {
                ControleViewModel.Status = previous;
                return false;
            }
            catch (ApiTimeoutException)
            {
                ControleViewModel.Status = previous;
                MessageBox.SetMessage(MessageType.Warning, "Temps d'attente du serveur dépassé.");
                return false;
            }
            catch (Exception)
            {
                ControleViewModel.Status = previous;
                MessageBox.SetMessage(MessageType.Danger, "Impossible d'enregistrer le contrôle.");
                return false;
            }
            finally
            {
                SetWorkInProgress(null);
            }
        }

        /// <summary>
        /// Saved as a draft on the server, or on the device when offline.
        /// </summary>
        public Task<bool> SaveDraft() => Save(TypeStatusControle.Brouillon, "Enregistrement du brouillon...");

        /// <summary>
        /// Sent to the validator chosen (if any); the inspection is then final. Needs a connection.
        /// </summary>
        public async Task<bool> Send()
        {
            if (!IsConnected)
            {
                MessageBox.SetMessage(MessageType.Warning, "L'envoi d'un contrôle nécessite une connexion.");
                return false;
            }

            ControleViewModel.FkIdValideurVoulu = Valideur?.Id;
            return await Save(TypeStatusControle.EnAttenteValidation, "Envoi du contrôle...");
        }

        public async Task<bool> Delete()
        {
            if (ControleViewModel == null || !IsDeleteButtonVisible)
                return false;

            SetWorkInProgress("Suppression du contrôle...");
            try
            {
                await ControlesService.DeleteAsync(ControleViewModel.Id, _cancellationTokenSource.Token);
                return true;
            }
            catch (TaskCanceledException)
            {
                return false;
            }
            catch (Exception)
            {
                MessageBox.SetMessage(MessageType.Danger, "Impossible de supprimer le contrôle.");
                return false;
            }
            finally
            {
                SetWorkInProgress(null);
            }
        }

        #region Valideur

        public ValideurModel Valideur
        {
            get => _valideur;
            private set
            {
                _valideur = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(HasValideur));
            }
        }

        public bool HasValideur => Valideur != null;

        public string SearchValideurText
        {
            get => _searchValideurText;
            set
            {
                if (string.Equals(_searchValideurText, value)) return;
                _searchValideurText = value;
                OnPropertyChanged();
            }
        }

        public List<ValideurModel> ValideursFiltered
        {
            get => _valideursFiltered;
            private set
            {
                _valideursFiltered = value;
                OnPropertyChanged();
            }
        }

        public bool IsValideursLoading
        {
            get => _isValideursLoading;
            private set
            {
                if (_isValideursLoading == value) return;
                _isValideursLoading = value;
                OnPropertyChanged();
            }
        }

        public async Task LoadValideur()
        {
            IsValideursLoading = true;
            try
            {
                var valideurs = await ControlesService.Valideurs(_affaireId);
                _valideurs = (valideurs ?? Enumerable.Empty<Tuple<Guid, string>>())
                    .Where(a => a.Item2 != null)
                    .Select(a => new ValideurModel(a.Item1, a.Item2))
                    .OrderBy(a => a.Name)
                    .ToList();
            }
            catch (Exception)
            {
                _valideurs = new List<ValideurModel>();
                MessageBox.SetMessage(MessageType.Warning, "Impossible de récupérer la liste des valideurs.");
            }
            finally
            {
                IsValideursLoading = false;
            }

            FilterValideurs();
        }

        /// <summary>
        /// Keeps the validators whose name holds the text searched, whatever its case or hyphens.
        /// </summary>
        public void FilterValideurs()
        {
            var search = SearchValideurText?.ToUpper().Replace('-', ' ').Trim();
            ValideursFiltered = string.IsNullOrEmpty(search)
                ? _valideurs.ToList()
                : _valideurs.Where(a => a.SearchName.Contains(search)).ToList();
        }

        public void SetValideur(ValideurModel valideur)
        {
            Valideur = valideur;
        }

        public void RemoveValideur()
        {
            Valideur = null;
        }

        #endregion
    }

    /// <summary>
    /// Header of a group of questions: the first level of their category (when there are
    /// several) and the last.
    /// </summary>
    public class ControleItemGroup
    {
        public ControleItemGroup(IReadOnlyList<string> categories)
        {
            Level = categories.Count > 1 ? categories[0] : string.Empty;
            Categorie = categories.LastOrDefault() ?? string.Empty;
        }

        public string Level { get; }

        public string Categorie { get; }

        public override string ToString() => Categorie;
    }
}
