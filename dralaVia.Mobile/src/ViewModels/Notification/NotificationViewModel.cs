using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Model.Notification;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.Services;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.Notification
{
    /// <summary>
    /// Counts of the items waiting for the user, one per "À traiter" tile the rights allow, and
    /// their total for the tab badge.
    /// </summary>
    public class NotificationViewModel : PageViewModelBase
    {
        private readonly ILifetimeScope _scope = ((App)Application.Current).ApplicationScope;
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        private NotificationsService NotificationsService => _scope?.Resolve<NotificationsService>();

        private int _toDoPointDArretCount;
        private int _toDoMarquagePiquetageCount;
        private int _todoContactCount;
        private int _todoControlCount;
        private bool _isLoading;

        public bool CanDisplayPa => Settings.Current.CanDisplayToDoPA;
        public bool CanDisplayContact => Settings.Current.CanDisplayToDoContact;
        public bool CanValidateMp => Settings.Current.CanValidateMp;
        public bool CanDisplayControles => Settings.Current.AnyRolesControles;

        public int ToDoPointDArretCount
        {
            get => _toDoPointDArretCount;
            set { if (_toDoPointDArretCount == value) return; _toDoPointDArretCount = value; OnPropertyChanged(); OnPropertyChanged(nameof(Total)); }
        }

        public int ToDoMarquagePiquetageCount
        {
            get => _toDoMarquagePiquetageCount;
            set { if (_toDoMarquagePiquetageCount == value) return; _toDoMarquagePiquetageCount = value; OnPropertyChanged(); OnPropertyChanged(nameof(Total)); }
        }

        public int TodoContactCount
        {
            get => _todoContactCount;
            set { if (_todoContactCount == value) return; _todoContactCount = value; OnPropertyChanged(); OnPropertyChanged(nameof(Total)); }
        }

        public int TodoControlCount
        {
            get => _todoControlCount;
            set { if (_todoControlCount == value) return; _todoControlCount = value; OnPropertyChanged(); OnPropertyChanged(nameof(Total)); }
        }

        /// <summary>
        /// Badge text: empty when nothing is waiting, so no badge shows.
        /// </summary>
        public string Total
        {
            get
            {
                var total = ToDoPointDArretCount + ToDoMarquagePiquetageCount + TodoContactCount + TodoControlCount;
                return total > 0 ? total.ToString() : string.Empty;
            }
        }

        public bool IsLoading
        {
            get => _isLoading;
            set { if (_isLoading == value) return; _isLoading = value; OnPropertyChanged(); }
        }

        public Command Refresh => new Command(async () => await Initialize());

        public async Task Initialize()
        {
            // Only the tiles the user can see are asked for.
            var request = new NotificationRequestModel
            {
                IncludePa = CanDisplayPa,
                IncludeContacts = CanDisplayContact,
                IncludeMp = CanValidateMp,
                IncludeControles = CanDisplayControles
            };
            if (!(request.IncludePa || request.IncludeContacts || request.IncludeMp || request.IncludeControles)) return;

            IsLoading = true;
            try
            {
                var result = await NotificationsService.All(request, _cancellationTokenSource.Token);
                var items = result?.Items?.ToList();
                if (items == null) return;

                int Count(NotificationType type) => items.Where(x => x.Type == type).Sum(x => x.Count);
                ToDoPointDArretCount = Count(NotificationType.Pa);
                TodoContactCount = Count(NotificationType.Contacts);
                ToDoMarquagePiquetageCount = Count(NotificationType.Mp);
                TodoControlCount = Count(NotificationType.Controles);
            }
            catch (Exception)
            {
                // The counts keep their last values; the tiles still lead to the full lists.
            }
            finally
            {
                IsLoading = false;
            }
        }
    }
}
