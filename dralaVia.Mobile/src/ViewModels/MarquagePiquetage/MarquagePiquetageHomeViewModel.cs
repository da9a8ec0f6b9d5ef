using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using dralaVia.Mobile.Core.Services.Externes;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.Models;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.MarquagePiquetage
{
    /// <summary>
    /// The marquages-piquetages of one affaire (newest first), what kinds the user may create
    /// (study and/or works), and the kind chosen on the type page.
    /// </summary>
    public class MarquagePiquetageHomeViewModel : PageViewModelBase, IHaveMessageBox
    {
        private readonly ILifetimeScope _scope = ((App) Application.Current).ApplicationScope;
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private int _affaireId;
        private IEnumerable<MarquagePiquetageCardViewModel> _marquagesPiquetage;
        private bool _isRefreshing;
        private bool _canEdit;
        private string _emptyOrNotAuthorized = "Aucun marquage piquetage n'a été créé sur l'affaire";
        private TypeMarquagePiquetage _typeMP = TypeMarquagePiquetage.NonDefini;

        private MarquagePiquetageService MarquagePiquetageService => _scope?.Resolve<MarquagePiquetageService>();

        public Dictionary<TypeMarquagePiquetage, bool> CanWrite { get; private set; } = new Dictionary<TypeMarquagePiquetage, bool>
        {
            { TypeMarquagePiquetage.Etude, false },
            { TypeMarquagePiquetage.Travaux, false }
        };

        public IEnumerable<MarquagePiquetageCardViewModel> MarquagesPiquetage
        {
            get => _marquagesPiquetage;
            set
            {
                if (Equals(_marquagesPiquetage, value)) return;
                _marquagesPiquetage = value;
                OnPropertyChanged();
            }
        }

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                if (_isRefreshing == value) return;
                _isRefreshing = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The create button shows when the user may create at least one kind.
        /// </summary>
        public bool CanEdit
        {
            get => _canEdit;
            set
            {
                if (_canEdit == value) return;
                _canEdit = value;
                OnPropertyChanged();
            }
        }

        public string EmptyOrNotAuthorized
        {
            get => _emptyOrNotAuthorized;
            set
            {
                if (string.Equals(_emptyOrNotAuthorized, value, StringComparison.Ordinal)) return;
                _emptyOrNotAuthorized = value;
                OnPropertyChanged();
            }
        }

        public ICommand RefreshCommand => new Command(async () => await Refresh());

        public TypeMarquagePiquetage TypeMP
        {
            get => _typeMP;
            set
            {
                if (_typeMP == value) return;
                _typeMP = value;
                OnPropertyChanged();
            }
        }

        public bool IsEtude { get; private set; }

        public void SetTypeMP()
        {
            IsEtude = TypeMP == TypeMarquagePiquetage.Etude;
        }

        public async Task Initialize(int affaireId, Dictionary<TypeMarquagePiquetage, bool> canWrite)
        {
            _affaireId = affaireId;
            if (canWrite != null)
            {
                CanWrite = new Dictionary<TypeMarquagePiquetage, bool>
                {
                    { TypeMarquagePiquetage.Etude, canWrite.TryGetValue(TypeMarquagePiquetage.Etude, out var etude) && etude },
                    { TypeMarquagePiquetage.Travaux, canWrite.TryGetValue(TypeMarquagePiquetage.Travaux, out var travaux) && travaux }
                };
            }

            CanEdit = CanWrite.Values.Any(a => a);
            await Refresh();
        }

        /// <summary>
        /// Online the server list (after the pending changes are pushed), offline the device's
        /// copy; a refused or failed call is told as no access.
        /// </summary>
        public async Task Refresh()
        {
            IsRefreshing = true;
            try
            {
                var result = await MarquagePiquetageService.MarquagesPiquetagesByAffaire(_affaireId, _cancellationTokenSource.Token);
                MarquagesPiquetage = (result ?? Enumerable.Empty<belvaRix.Contracts.Interfaces.IMarquagePiquetage>())
                    .OrderByDescending(a => a.Modified)
                    .Select(a => new MarquagePiquetageCardViewModel(a))
                    .ToList();
            }
            catch (TaskCanceledException)
            {
            }
            catch (Exception)
            {
                EmptyOrNotAuthorized = "Vous n'avez pas accès à ce module";
                MarquagesPiquetage = new List<MarquagePiquetageCardViewModel>();
            }
            finally
            {
                IsRefreshing = false;
            }
        }
    }
}
