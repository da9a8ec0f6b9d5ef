/*
 * Abstract base for a view model that stands for one remote file, which may already be on the
 * device, be pending upload, or need downloading. TryGetFilePath looks for a local copy in this
 * order: the pending-upload path, the path from GetLocalPathFromDb, then the path from
 * GenerateLocalPath. When none is found, GetLocalPathOrDownload checks connectivity and storage
 * permission, then calls DownloadFile on the generated path. Subclasses supply the four abstract
 * hooks. The base class keeps the bindable state: IsLocal, IsOffline, IsLoading, Message and
 * LocalPath.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Network;
using dralaVia.Mobile.Core.Storage;
using dralaVia.Mobile.Core.ViewModels;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.Services;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.RemoteFileViewModels
{
    public abstract class RemoteFileViewModel : ViewModelBase
    {
        private string _numAffaire;
        private AffaireFileStoragePathGenerator _pathGenerator;
        private IFileService _fileService;
        private string _subTitle;
        private string _rawFilename;
        private bool _hasWarning;
        private bool _isOffline;
        private bool _isLocal;
        private bool _isLoading;
        private string _message;
        private string _localPath;
        private IUploadPieceJointe _pieceJointeToUpload;
        private bool _toUpload;
        private bool _isDeletable;
        private Command _deleteCommand;

        /// <summary>
        /// Services come from the application-wide Autofac scope and are resolved lazily by the
        /// properties below.
        /// </summary>
        protected readonly ILifetimeScope Scope = ((App) Application.Current).ApplicationScope;
        protected readonly CancellationTokenSource CancellationTokenSource = new CancellationTokenSource();

        protected RemoteFileViewModel()
        {
        }

        /// <summary>
        /// IsLocal is true only when a non-empty local path is passed in.
        /// </summary>
        protected RemoteFileViewModel(string fileName, string localPath = null) : this()
        {
            IsLocal = !string.IsNullOrEmpty(localPath);
            LocalPath = localPath;
            Filename = fileName;
        }

        /// <summary>
        /// A pending upload starts out local and flagged ToUpload, taking its path and name from
        /// the upload object. That object must not be null, because its members are read directly.
        /// </summary>
        protected RemoteFileViewModel(IUploadPieceJointe uploadPieceJointe) : this()
        {
            IsLocal = true;
            ToUpload = true;
            PieceJointeToUpload = uploadPieceJointe;
            LocalPath = uploadPieceJointe.LocalUri;
            Filename = uploadPieceJointe.Filename;
        }

        /// <summary>
        /// SetFileInfo is called only with a path where a file was found or downloaded.
        /// GenerateLocalPath also supplies the download target.
        /// </summary>
        protected abstract string GetLocalPathFromDb();
        protected abstract string GenerateLocalPath();
        protected abstract Task DownloadFile(string finalPath);
        protected abstract void SetFileInfo(string toPath);

        protected string NumAffaire
        {
            get => _numAffaire;
            set
            {
                if (string.Equals(_numAffaire, value, StringComparison.Ordinal)) return;
                _numAffaire = value;
                OnPropertyChanged();
            }
        }

        protected AffaireFileStoragePathGenerator AffaireFileStoragePathGenerator =>
            _pathGenerator ?? (_pathGenerator = Scope.Resolve<AffaireFileStoragePathGenerator>());

        protected IFileService FileService => _fileService ?? (_fileService = Scope.Resolve<IFileService>());

        /// <summary>
        /// This property is get-only, so only the constructors can set it. The parameterless
        /// constructor leaves it null.
        /// </summary>
        public string Filename { get; }


        public string SubTitle
        {
            get => _subTitle;
            protected set
            {
                if (string.Equals(_subTitle, value, StringComparison.Ordinal)) return;
                _subTitle = value;
                OnPropertyChanged();
            }
        }

        public string RawFilename
        {
            get => _rawFilename;
            protected set
            {
                if (string.Equals(_rawFilename, value, StringComparison.Ordinal)) return;
                _rawFilename = value;
                OnPropertyChanged();
            }
        }

        public bool HasWarning
        {
            get => _hasWarning;
            set
            {
                if (_hasWarning == value) return;
                _hasWarning = value;
                OnPropertyChanged();
            }
        }

        public bool IsOffline
        {
            get => _isOffline;
            private set
            {
                if (_isOffline == value) return;
                _isOffline = value;
                OnPropertyChanged();
            }
        }

        public bool IsLocal
        {
            get => _isLocal;
            protected set
            {
                if (_isLocal == value) return;
                _isLocal = value;
                OnPropertyChanged();
            }
        }

        public bool IsLoading
        {
            get => _isLoading;
            protected set
            {
                if (_isLoading == value) return;
                _isLoading = value;
                OnPropertyChanged();
            }
        }

        public string Message
        {
            get => _message;
            private set
            {
                if (string.Equals(_message, value, StringComparison.Ordinal)) return;
                _message = value;
                OnPropertyChanged();
            }
        }

        public string LocalPath
        {
            get => _localPath;
            protected set
            {
                if (string.Equals(_localPath, value, StringComparison.Ordinal)) return;
                _localPath = value;
                OnPropertyChanged();
            }
        }

        public IUploadPieceJointe PieceJointeToUpload
        {
            get => _pieceJointeToUpload;
            private set
            {
                if (Equals(_pieceJointeToUpload, value)) return;
                _pieceJointeToUpload = value;
                OnPropertyChanged();
            }
        }

        public bool ToUpload
        {
            get => _toUpload;
            protected set
            {
                if (_toUpload == value) return;
                _toUpload = value;
                OnPropertyChanged();
            }
        }

        public bool IsDeletable
        {
            get => _isDeletable;
            protected set
            {
                if (_isDeletable == value) return;
                _isDeletable = value;
                OnPropertyChanged();
            }
        }

        public Command DeleteCommand
        {
            get => _deleteCommand;
            set
            {
                if (Equals(_deleteCommand, value)) return;
                _deleteCommand = value;
                OnPropertyChanged();
            }
        }

        public bool TryGetFilePath(out string path)
        {
            // A pending upload short-circuits the search. It returns its LocalUri, or LocalPath
            // once the upload is cleared, as found, without checking that the file exists.
            if (ToUpload)
            {
                path = PieceJointeToUpload?.LocalUri ?? LocalPath;
                return true;
            }

            // IsLocal is reset first, so it ends up true only when one of the checks below finds a
            // file.
            IsLocal = false;

            path = GetLocalPathFromDb();

            // When the file is found at the stored path, it is marked local without calling
            // SetFileInfo.
            if (CheckFile(path))
            {
                return SetLocalFileInfo(path);
            }

            // On a miss here, false is returned but path keeps the generated value.
            // GetLocalPathOrDownload then uses that value as the download target.
            path = GenerateLocalPath();

            if (!CheckFile(path))
            {
                return false;
            }

            // Only a file found at the generated path is passed to SetFileInfo before being marked
            // local.
            SetFileInfo(path);

            return SetLocalFileInfo(path);
        }

        /// <summary>
        /// Returns null when offline, when permission is refused, or on DownloadFailedException.
        /// Other exceptions propagate, but the finally block still clears IsLoading.
        /// </summary>
        public async Task<string> GetLocalPathOrDownload()
        {
            if (TryGetFilePath(out string path))
            {
                return path;
            }

            // Connectivity is checked before IsLoading is set, so an offline result never shows
            // the loading state.
            if (!CheckConnectivity())
            {
                return null;
            }

            try
            {
                IsLoading = true;

                if (!await VerifyAuthorizationAndDownload(path))
                {
                    return null;
                }

                // After a download, the path is marked local and passed to SetFileInfo without
                // being checked with CheckFile.
                SetLocalFileInfo(path);
                SetFileInfo(path);

                return path;
            }
            catch (DownloadFailedException)
            {
                Message = "Erreur lors du téléchargement";
                // LocalPath is cleared so that the view stops pointing at a path that was not
                // filled.
                LocalPath = null;

                return null;
            }
            finally
            {
                IsLoading = false;
            }
        }

        private async Task<bool> VerifyAuthorizationAndDownload(string path)
        {
            // Storage permission is requested only when it is not already granted. The status
            // returned by the request then decides the outcome.
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

            if (status != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                status = results[Permission.Storage];
            }

            if (status != PermissionStatus.Granted)
            {
                Message = "Autorisation refusée";
                return false;
            }

            // The message is cleared before downloading so that an earlier "Autorisation refusée"
            // or "Pas de wifi" text does not remain.
            Message = null;

            await DownloadFile(path);

            return true;
        }

        /// <summary>
        /// With no connection at all, this sets IsOffline and leaves Message unchanged. In WifiOnly
        /// mode on a connection that is not WiFi, for example mobile data, it sets IsOffline and
        /// the message "Pas de wifi".
        /// </summary>
        private bool CheckConnectivity()
        {
            var connectivityService = Scope.Resolve<IConnectivityService>();

            if (!connectivityService.IsConnected)
            {
                IsOffline = true;
                return false;
            }

            if (Settings.Current.DownloadSyncMode == DownloadSyncModeEnum.WifiOnly
                && connectivityService.State != ConnectivityState.WiFi)
            {
                IsOffline = true;
                Message = "Pas de wifi";
                return false;
            }

            IsOffline = false;
            Message = null;

            return true;
        }

        /// <summary>
        /// A null or empty path counts as missing without calling the file service.
        /// </summary>
        protected bool CheckFile(string path) => !string.IsNullOrEmpty(path) && FileService.PathExists(path);

        /// <summary>
        /// This always returns true so that TryGetFilePath can return its result directly.
        /// </summary>
        private bool SetLocalFileInfo(string localPath)
        {
            IsLocal = true;
            LocalPath = localPath;

            return true;
        }

        /// <summary>
        /// Drops the pending upload object but leaves ToUpload set. TryGetFilePath therefore still
        /// short-circuits, now returning LocalPath.
        /// </summary>
        public void Uploaded()
        {
            PieceJointeToUpload = null;
        }
    }
}
