using System.ComponentModel;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.ViewModels.RemoteFileViewModels;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomViews
{
    /// <summary>
    /// A photo's thumbnail: a server photo (RemoteFileViewModel) is shown once on the device and
    /// fetched when tapped; a photo taken here (IUploadPieceJointe) is shown from its file.
    /// </summary>
    public class AffairePhoto : ContentView
    {
        private readonly Image _image;
        private readonly Label _name;
        private RemoteFileViewModel _remoteFile;

        public AffairePhoto()
        {
            _image = new Image { WidthRequest = 100, HeightRequest = 100, Aspect = Aspect.AspectFill };
            _name = new Label { FontSize = 10, WidthRequest = 100, LineBreakMode = LineBreakMode.MiddleTruncation, HorizontalTextAlignment = TextAlignment.Center };
            Margin = new Thickness(5);
            Content = new StackLayout { Spacing = 2, Children = { _image, _name } };

            var tap = new TapGestureRecognizer();
            tap.Tapped += async (s, e) =>
            {
                if (_remoteFile == null || _remoteFile.IsLocal) return;
                await _remoteFile.GetLocalPathOrDownload();
                UpdateImage();
            };
            GestureRecognizers.Add(tap);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (_remoteFile != null) _remoteFile.PropertyChanged -= OnRemoteFileChanged;
            _remoteFile = BindingContext as RemoteFileViewModel;
            if (_remoteFile != null) _remoteFile.PropertyChanged += OnRemoteFileChanged;
            UpdateImage();
        }

        private void OnRemoteFileChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteFileViewModel.IsLocal) || e.PropertyName == nameof(RemoteFileViewModel.LocalPath)) UpdateImage();
        }

        private void UpdateImage()
        {
            string path = null;
            switch (BindingContext)
            {
                case RemoteFileViewModel file:
                    _name.Text = file.Filename;
                    if (file.IsLocal) path = file.LocalPath;
                    break;
                case IUploadPieceJointe upload:
                    _name.Text = upload.Filename;
                    path = upload.Path;
                    break;
                case string filePath:
                    path = filePath;
                    break;
            }

            _image.Source = string.IsNullOrEmpty(path) ? null : ImageSource.FromFile(path);
        }
    }
}
