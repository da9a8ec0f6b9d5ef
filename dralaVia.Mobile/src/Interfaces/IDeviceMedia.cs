/*
 * Gives three asynchronous ways to get an UploadPieceJointe: picking a file, picking a photo, or
 * taking a photo.
 */
using belvaRix.Contracts.Model;
using System.Threading.Tasks;

namespace dralaVia.Mobile.Interfaces
{
    public interface IDeviceMedia
    {
        Task<UploadPieceJointe> PickFile();

        Task<UploadPieceJointe> PickPhoto();

        Task<UploadPieceJointe> TakePhoto();
    }
}
