using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.ViewModels.RemoteFileViewModels;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.Controles
{
    /// <summary>
    /// The answer to one question being given: conform, non-conform (then a justification is
    /// required and photos may be added) or not observed. Nothing reaches the question until the
    /// answer is validated.
    /// </summary>
    public class ControleItemDetailsViewModel : PageViewModelBase
    {
        private readonly List<IUploadPieceJointe> _newPhotos = new List<IUploadPieceJointe>();
        private ControleItemViewModel _controleItemViewModel;
        private TypeControleChantierReponse _typeControleChantierReponse = TypeControleChantierReponse.Null;
        private string _justification;
        private string _justificationError;
        private bool _isSending;
        private ObservableCollection<RemoteFileViewModel> _photos = new ObservableCollection<RemoteFileViewModel>();

        public ControleItemViewModel ControleItemViewModel
        {
            get => _controleItemViewModel;
            private set
            {
                _controleItemViewModel = value;
                OnPropertyChanged();
            }
        }

        public void SetControleItemViewModel(ControleItemViewModel item)
        {
            ControleItemViewModel = item;
            TypeControleChantierReponse = item.TypeControleChantierReponse;
            Justification = item.Justification;
            Photos = new ObservableCollection<RemoteFileViewModel>(item.Photos);
            _newPhotos.Clear();
            // Everything read from the question changes with it.
            OnPropertyChanged(string.Empty);
        }

        public bool IsWritable => ControleItemViewModel?.IsWritable ?? false;

        public bool IsBlockingPointsVisible => ControleItemViewModel?.ShowWarning ?? false;

        public string Help => ControleItemViewModel?.Help;

        public string DetailedHelp => ControleItemViewModel?.DetailedHelp;

        public bool IsHelpVisible => !string.IsNullOrWhiteSpace(Help) || IsDetailedHelpButtonVisible;

        public bool IsDetailedHelpButtonVisible => !string.IsNullOrWhiteSpace(DetailedHelp);

        public TypeControleChantierReponse TypeControleChantierReponse
        {
            get => _typeControleChantierReponse;
            set
            {
                if (_typeControleChantierReponse == value) return;
                _typeControleChantierReponse = value;
                JustificationError = null;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsJustificationVisible));
            }
        }

        /// <summary>
        /// A non-conformity is justified and may be illustrated.
        /// </summary>
        public bool IsJustificationVisible => TypeControleChantierReponse == TypeControleChantierReponse.NonConforme;

        public string Justification
        {
            get => _justification;
            set
            {
                if (string.Equals(_justification, value)) return;
                _justification = value;
                OnPropertyChanged();
            }
        }

        public string JustificationError
        {
            get => _justificationError;
            set
            {
                if (string.Equals(_justificationError, value)) return;
                _justificationError = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<RemoteFileViewModel> Photos
        {
            get => _photos;
            private set
            {
                _photos = value;
                OnPropertyChanged();
            }
        }

        public bool IsSending
        {
            get => _isSending;
            set
            {
                if (_isSending == value) return;
                _isSending = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gives the answer to the question; a non-conformity without justification is refused.
        /// A question that cannot be changed is left as it is.
        /// </summary>
        public bool Validate()
        {
            if (ControleItemViewModel == null || !IsWritable)
                return true;

            if (TypeControleChantierReponse == TypeControleChantierReponse.NonConforme && string.IsNullOrWhiteSpace(Justification))
            {
                JustificationError = "Une justification est obligatoire pour une non-conformité.";
                return false;
            }

            ControleItemViewModel.TypeControleChantierReponse = TypeControleChantierReponse;
            ControleItemViewModel.Justification = IsJustificationVisible ? Justification : null;
            foreach (var photo in _newPhotos)
                ControleItemViewModel.AddPhoto(photo);
            _newPhotos.Clear();
            return true;
        }

        public async Task TakePhoto()
        {
            AddPhoto(await Resolve<IDeviceMedia>().TakePhoto());
        }

        public async Task PickPhoto()
        {
            AddPhoto(await Resolve<IDeviceMedia>().PickFile());
        }

        private static T Resolve<T>() => ((App) Application.Current).ApplicationScope.Resolve<T>();

        private void AddPhoto(IUploadPieceJointe photo)
        {
            if (photo == null || !IsWritable)
                return;

            _newPhotos.Add(photo);
            Photos.Add(new PieceJointeFileViewModel(photo));
        }
    }
}
