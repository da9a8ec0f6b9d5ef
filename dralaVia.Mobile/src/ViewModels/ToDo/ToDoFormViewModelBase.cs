using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Interfaces;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.ToDo
{
    /// <summary>
    /// What the forms that send an exchange share: the kind of exchange, the attachments taken or
    /// picked on the device, and the busy states that lock the form.
    /// </summary>
    public abstract class ToDoFormViewModelBase : PageViewModelBase
    {
        protected readonly ILifetimeScope Scope = ((App)Application.Current).ApplicationScope;
        protected readonly CancellationTokenSource CancellationTokenSource = new CancellationTokenSource();

        private bool _isWorking;
        private bool _isSending;

        protected ToDoFormViewModelBase()
        {
            PiecesJointes.CollectionChanged += (s, e) => OnPropertyChanged(nameof(AttachmentCountString));
        }

        public ToDoType ToDoType { get; set; }

        public ObservableCollection<IUploadPieceJointe> PiecesJointes { get; } = new ObservableCollection<IUploadPieceJointe>();

        public string AttachmentCountString => PiecesJointes.Count == 0
            ? "Aucune pièce jointe"
            : $"{PiecesJointes.Count} pièce(s) jointe(s)";

        /// <summary>
        /// Loading what the form needs.
        /// </summary>
        public bool IsWorking
        {
            get => _isWorking;
            set { if (_isWorking == value) return; _isWorking = value; OnPropertyChanged(); OnPropertyChanged(nameof(IsWorkingOrSending)); }
        }

        public bool IsSending
        {
            get => _isSending;
            set { if (_isSending == value) return; _isSending = value; OnPropertyChanged(); OnPropertyChanged(nameof(IsWorkingOrSending)); }
        }

        public bool IsWorkingOrSending => IsWorking || IsSending;

        public async Task TakePhoto() => AddAttachment(await Scope.Resolve<IDeviceMedia>().TakePhoto());

        public async Task PickFile() => AddAttachment(await Scope.Resolve<IDeviceMedia>().PickFile());

        public void RemoveAttachment(IUploadPieceJointe attachment)
        {
            PiecesJointes.Remove(attachment);
        }

        private void AddAttachment(IUploadPieceJointe attachment)
        {
            // Null when the user cancelled.
            if (attachment != null) PiecesJointes.Add(attachment);
        }
    }
}
