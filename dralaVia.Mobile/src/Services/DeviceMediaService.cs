using System.Threading.Tasks;
using belvaRix.Contracts.Model;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Interfaces;
using Xamarin.Essentials;

namespace dralaVia.Mobile.Services
{
    /// <summary>
    /// Photos and files from the device (camera, gallery, file picker), each copied into the app's
    /// temporary folder and handed back as an attachment to upload. Null when the user cancels.
    /// </summary>
    public class DeviceMediaService : IDeviceMedia
    {
        private readonly IFileService _fileService;

        public DeviceMediaService(IFileService fileService)
        {
            _fileService = fileService;
        }

        public async Task<UploadPieceJointe> PickFile()
        {
            return ToPieceJointe(await FilePicker.PickAsync());
        }

        public async Task<UploadPieceJointe> PickPhoto()
        {
            return ToPieceJointe(await MediaPicker.PickPhotoAsync());
        }

        public async Task<UploadPieceJointe> TakePhoto()
        {
            return ToPieceJointe(await MediaPicker.CapturePhotoAsync());
        }

        private UploadPieceJointe ToPieceJointe(FileResult file)
        {
            if (file == null) return null;

            // The picked file stays where it is; the copy is what gets uploaded.
            var path = _fileService.MoveFileInTemp(file.FullPath, file.FileName, false);
            return new UploadPieceJointe(file.FileName, path, path);
        }
    }
}
