using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Core.Services.Externes;
using dralaVia.Mobile.Core.WebServices.Exceptions;
using dralaVia.Mobile.Models;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.ToDo
{
    /// <summary>
    /// Exchanges of one kind (points d'arrêt, contacts or marquages-piquetages to validate): those
    /// of one affaire on its page, or those waiting for the user in the "À traiter" hub.
    /// </summary>
    public class ToDoListViewModel : PageViewModelBase
    {
        private readonly ILifetimeScope _scope = ((App)Application.Current).ApplicationScope;
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        private ObservableCollection<ToDoItemViewModel> _allItems = new ObservableCollection<ToDoItemViewModel>();
        private bool _isRefreshing;
        private bool _isWorking;

        public ToDoListViewModel() : this(ToDoType.Contact)
        {
        }

        public ToDoListViewModel(ToDoType toDoType)
        {
            ToDoUnique = toDoType;
        }

        public ToDoListViewModel(int affaireId, ToDoType toDoType) : this(toDoType)
        {
            AffaireId = affaireId;
        }

        public int? AffaireId { get; }

        public ToDoType ToDoUnique { get; }

        /// <summary>
        /// On an affaire's page the user can add an exchange.
        /// </summary>
        public bool ModeAffaire => AffaireId.HasValue;

        public string ButtonLabel => ToDoUnique == ToDoType.Contact ? "Saisir un contact" : "Saisir un point d'arrêt";

        public ObservableCollection<ToDoItemViewModel> AllItems
        {
            get => _allItems;
            set { if (Equals(_allItems, value)) return; _allItems = value; OnPropertyChanged(); OnPropertyChanged(nameof(ItemsCountText)); }
        }

        public string ItemsCountText
        {
            get
            {
                var count = AllItems?.Count ?? 0;
                switch (ToDoUnique)
                {
                    case ToDoType.PointDArret: return $"{count} point(s) d'arrêt";
                    case ToDoType.Contact: return $"{count} contact(s)";
                    default: return $"{count} marquage(s) piquetage à valider";
                }
            }
        }

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set { if (_isRefreshing == value) return; _isRefreshing = value; OnPropertyChanged(); }
        }

        public bool IsWorking
        {
            get => _isWorking;
            set { if (_isWorking == value) return; _isWorking = value; OnPropertyChanged(); }
        }

        public Command RefreshCommand => new Command(async () => await Load(true));

        public Task Initialize() => Load(false);

        private async Task Load(bool isRefreshing)
        {
            if (IsWorking) return;

            IsRefreshing = isRefreshing;
            IsWorking = !isRefreshing;
            try
            {
                var items = await GetItems(_cancellationTokenSource.Token);
                // Null: the server could not be reached (or the list needs it); the list keeps what it
                // showed.
                if (items == null)
                {
                    if (IsConnected) MessageBox.SetMessage(MessageType.Warning, "Erreur de communication avec le serveur..");
                    else MessageBox.SetMessage(MessageType.Info, "Problème réseau. Vérifiez votre connexion internet.");
                    return;
                }

                // Still to process first, then the most recent.
                AllItems = new ObservableCollection<ToDoItemViewModel>(items.OrderBy(x => x.IsResolved).ThenByDescending(x => x.Date));
            }
            catch (TaskCanceledException) { }
            catch (ApiTimeoutException)
            {
                MessageBox.SetMessage(MessageType.Warning, "Temps d'attente du serveur dépassé.");
            }
            catch (ApiException)
            {
                MessageBox.SetMessage(MessageType.Warning, "Erreur de communication avec le serveur..");
            }
            finally
            {
                IsRefreshing = false;
                IsWorking = false;
            }
        }

        private async Task<IEnumerable<ToDoItemViewModel>> GetItems(CancellationToken token)
        {
            switch (ToDoUnique)
            {
                case ToDoType.PointDArret:
                {
                    var service = _scope.Resolve<PointArretService>();
                    var pointArrets = AffaireId.HasValue
                        ? await service.AffaireAsync(AffaireId.Value, token)
                        : await service.LastSeenAffaire(Settings.Current.CanDisplayOngletBranchement, token);
                    return pointArrets?.Select(x => new ToDoItemViewModel(x));
                }
                case ToDoType.Contact:
                {
                    var service = _scope.Resolve<ContactService>();
                    var contacts = AffaireId.HasValue
                        ? await service.AffaireAsync(AffaireId.Value, token)
                        : await service.MeAsync(token);
                    return contacts?.Select(x => new ToDoItemViewModel(x));
                }
                default:
                {
                    var marquagesPiquetages = await _scope.Resolve<MarquagePiquetageService>().Me(token);
                    return marquagesPiquetages?.Select(x => new ToDoItemViewModel(x)) ?? Enumerable.Empty<ToDoItemViewModel>();
                }
            }
        }
    }
}
