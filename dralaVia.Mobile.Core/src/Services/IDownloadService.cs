using System.Threading;
using System.Threading.Tasks;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model.FicheComptage;

namespace dralaVia.Mobile.Core.Services
{
    /// <summary>
    /// Downloads one remote document to a local path; the task ends when the file is there and
    /// fails with DownloadFailedException when the platform download fails.
    /// </summary>
    public interface IDownloadService
    {
        Task GetAffaireFileAsync(IAffaireFile file, string path, CancellationToken ctk);
        Task GetPieceJointeAsync(string path, int id, string name, CancellationToken ctk);
        Task GetBranchementPieceJointeAsync(OgedPieceJointePpOsrApi pj, int affaireId, string path, CancellationToken ctk);
        Task GetCoordinationSecuriteFileAsync(ICoordinationSecuriteFileLocal file, string path, CancellationToken ctk);
    }
}
