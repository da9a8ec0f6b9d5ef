/*
 * Shows one remote file as a Grid row bound to a RemoteFileViewModel, with an icon chosen from the
 * file's extension, an optional separator line and a black title when a subtitle exists. Tapping
 * plays an animation and awaits GetLocalPathOrDownload on the view model. It then opens a preview
 * through an IFileService resolved from the app's Autofac scope, but only if the file is local and
 * the returned path is non-empty.
 */
using System;
using Autofac;
using belvaRix.Contracts;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.ViewModels.RemoteFileViewModels;
using dralaVia.Mobile.Views.CustomElements;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Documents
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RemoteFileView : Grid
	{
        private readonly RemoteFileViewModel _remoteFileViewModel;

		public RemoteFileView(RemoteFileViewModel file, bool setSeparator)
		{
            // Assumes App.Current is this app's App type; the cast throws otherwise.
            Scope = ((App)App.Current).ApplicationScope;
            _remoteFileViewModel = file;
			InitializeComponent();
            BindingContext = file;
            SetFileIcon(file);

		    if (setSeparator)
		    {
		        var separator = new BoxView
		        {
		            HeightRequest = 1,
		            BackgroundColor = Color.FromHex("#9DA7B2")
		        };
                // Row 3, spanning columns 1 and 2, so the line leaves column 0 uncovered.
                Grid.SetColumn(separator, 1);
                Grid.SetColumnSpan(separator, 2);
                Grid.SetRow(separator, 3);
                Children.Add(separator);
            }

		    if (!String.IsNullOrEmpty(file.SubTitle))
		    {
		        // Only with a subtitle; otherwise the title keeps its XAML color.
		        TitleLabel.TextColor = Color.Black;
		    }
		}
        protected readonly Autofac.ILifetimeScope Scope;

        void SetFileIcon(RemoteFileViewModel fileViewModel)
        {
            // RawFilename wins whenever it is non-null, even if empty; Filename is the fallback
            // only for null.
            var fileType = FileExtensionsHelper.GetFileType(FileExtensionsHelper.GetFileExtension(fileViewModel.RawFilename ?? fileViewModel.Filename));

            switch (fileType)
            {
                case FileType.Image:
                    FileIcon.Icon = AwesomeChar.FaFilePhotoO;
                    break;
                case FileType.Word:
                    FileIcon.Icon = AwesomeChar.FaFileWordO;
                    break;
                case FileType.PowerPoint:
                    FileIcon.Icon = AwesomeChar.FaFilePowerpointO;
                    break;
                case FileType.Excel:
                    FileIcon.Icon = AwesomeChar.FaFileExcelO;
                    break;
                case FileType.Pdf:
                    FileIcon.Icon = AwesomeChar.FaFilePdfO;
                    break;
                // Unlisted types, including unrecognised extensions, get the generic file icon.
                default:
                    FileIcon.Icon = AwesomeChar.FaFileO;
                    break;
            }
        }

        /// <summary>
        /// As an async void handler, exceptions from the animation or path lookup are not caught
        /// here.
        /// </summary>
        async void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            await AnimationHelper.TapButtonAnimation(sender);
            var filePath = await _remoteFileViewModel.GetLocalPathOrDownload();

            // Checked after the await, so IsLocal reflects state once the path call has finished.
            if (!_remoteFileViewModel.IsLocal)
            {
                return;
            }

            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }

            Scope.Resolve<IFileService>()
                .PreviewFile(_remoteFileViewModel.Filename, filePath);
        }
    }
}
