using belvaRix.Models;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Repository;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.WebServices.Exceptions;
using dralaVia.Mobile.Models;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.Affaires
{
    /// <summary>
    /// "Aperçu" of an affaire: loads the affaire, records it as seen, and says what the user may
    /// open from it. The network and connection kinds add their own sections.
    /// </summary>
    public abstract class AffaireDetailsViewModel : PageViewModelBase
    {
        /// <summary>
        /// Affaires of this type keep their people in InterlocuteursAffaire rather than in
        /// IntervenantsAffaire (see AffaireIntervenantsViewModel).
        /// </summary>
        private const int TypeDossierPposr = (int)TypeDossierEnum.BranchementPposr;

        protected readonly ILifetimeScope Scope = ((App)Application.Current).ApplicationScope;
        protected readonly CancellationTokenSource CancellationTokenSource = new CancellationTokenSource();

        protected IAffaireService AffaireService => Scope?.Resolve<IAffaireService>();

        private int _affaireId;
        private IAffaire _affaire;
        private bool _affaireUnavailable;
        private string _affaireUnavailableMessage;
        private bool _isLoading;
        private int _intervenantsCount;

        public IAffaire Affaire
        {
            get => _affaire;
            protected set { if (Equals(_affaire, value)) return; _affaire = value; OnPropertyChanged(); OnPropertyChanged(nameof(CanWrite)); }
        }

        public bool AffaireUnavailable
        {
            get => _affaireUnavailable;
            set { if (_affaireUnavailable == value) return; _affaireUnavailable = value; OnPropertyChanged(); }
        }

        public string AffaireUnavailableMessage
        {
            get => _affaireUnavailableMessage;
            set { if (string.Equals(_affaireUnavailableMessage, value, StringComparison.Ordinal)) return; _affaireUnavailableMessage = value; OnPropertyChanged(); }
        }

        public bool IsLoading
        {
            get => _isLoading;
            set { if (_isLoading == value) return; _isLoading = value; OnPropertyChanged(); }
        }

        public int IntervenantsCount
        {
            get => _intervenantsCount;
            set { if (_intervenantsCount == value) return; _intervenantsCount = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Read before the affaire is loaded, to build the tabs, so it rests on the user's rights
        /// only.
        /// </summary>
        public bool CanDisplayContactView => Settings.Current.CanDisplayToDoContact;

        public bool DisplayControles => Settings.Current.AnyRolesControles;

        /// <summary>
        /// Whether the user may write a marquage-piquetage on this affaire, per phase.
        /// </summary>
        public Dictionary<TypeMarquagePiquetage, bool> CanWrite => CanWriteMarquagePiquetage(Affaire);

        public static Dictionary<TypeMarquagePiquetage, bool> CanWriteMarquagePiquetage(IAffaire affaire)
        {
            return new Dictionary<TypeMarquagePiquetage, bool>
            {
                { TypeMarquagePiquetage.Travaux, affaire?.CanWriteMarquagePiquetageTravaux ?? false },
                { TypeMarquagePiquetage.Etude, affaire?.CanWriteMarquagePiquetageEtude ?? false }
            };
        }

        public Command RefreshAffaire => new Command(async () => await Load(true));

        public async Task Initialize(int affaireId)
        {
            _affaireId = affaireId;
            await Load(false);
        }

        /// <summary>
        /// For an affaire already fetched (opened by its number); null means not found or not
        /// allowed.
        /// </summary>
        public async Task Initialize(IAffaire affaire)
        {
            if (affaire == null)
            {
                AffaireUnavailable = true;
                LoadEnded();
                return;
            }

            _affaireId = affaire.Id;
            await SetAffaire(affaire, false);
            LoadEnded();
        }

        private async Task Load(bool force)
        {
            IsLoading = force;
            try
            {
                var affaire = await AffaireService.OneAsync(_affaireId, CancellationTokenSource.Token);
                if (affaire == null)
                {
                    SetUnavailable(IsConnected
                        ? "Vous n'avez pas accès à cette affaire."
                        : "Cette affaire n'est pas disponible hors connexion.");
                    return;
                }

                await SetAffaire(affaire, force);
            }
            catch (TaskCanceledException) { }
            catch (ApiForbiddenException) { SetUnavailable("Vous n'avez pas accès à cette affaire."); }
            catch (ApiNotFoundException) { SetUnavailable("Vous n'avez pas accès à cette affaire."); }
            catch (ApiTimeoutException) { SetUnavailable("Temps d'attente du serveur dépassé."); }
            catch (ApiException) { SetUnavailable("Erreur de communication avec le serveur.."); }
            finally
            {
                IsLoading = false;
                LoadEnded();
            }
        }

        /// <summary>
        /// Called once a load is over, whether the affaire came or not.
        /// </summary>
        protected virtual void LoadEnded()
        {
        }

        private void SetUnavailable(string message)
        {
            AffaireUnavailableMessage = message;
            AffaireUnavailable = true;
        }

        private async Task SetAffaire(IAffaire affaire, bool force)
        {
            // Recorded as seen, so it comes first on the dashboard.
            Affaire = AffaireService.Touch(affaire) ?? affaire;
            AffaireUnavailable = false;
            IntervenantsCount = Affaire.TypeDossier == TypeDossierPposr
                ? Affaire.InterlocuteursAffaire?.Count ?? 0
                : Affaire.IntervenantsAffaire?.Count ?? 0;

            await LoadDetails(Affaire, force);
        }

        /// <summary>
        /// Fills what the kind of affaire adds to the overview.
        /// </summary>
        protected abstract Task LoadDetails(IAffaire affaire, bool force);
    }
}
