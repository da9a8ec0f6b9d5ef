/*
 * Passes attachment lookups, pending-upload queries by parent id, and local path and size reads
 * and writes straight through to the repository. DeleteAll holds the only logic here. For each
 * downloaded attachment of an affaire, it clears the stored local path and then deletes the file
 * through the given file system, logging failures and moving on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Logging;
using dralaVia.Mobile.Core.Repositories;

namespace dralaVia.Mobile.Core.Services
{
    public class PieceJointeService
    {
        /// <summary>
        /// Optional; when it is null, warnings from DeleteAll are dropped.
        /// </summary>
        public CategoryLoggerWrapper Logger { get; set; }

        private readonly PieceJointeRepository _store;
        public PieceJointeService(PieceJointeRepository store)
        {
            this._store = store;
        }

        public IPieceJointe One(int id) => this._store.One(id);
        public IPieceJointeLocal OneRaw(int id) => this._store.OneRaw(id);
        public IReadOnlyList<IUploadPieceJointe> AllPendingByEchangeId(int id) => this._store.AllPendingByEchangeId(id);
        public IReadOnlyList<IUploadPieceJointe> AllPendingByReponseId(int id) => this._store.AllPendingByReponseId(id);
        public IReadOnlyList<IUploadPieceJointe> AllPendingByNoteId(int id) => this._store.AllPendingByNoteId(id);
        public IReadOnlyList<IUploadPieceJointe> AllPendingContraintesByICPId(int id) => this._store.AllPendingContraintesByICPId(id);
        public IReadOnlyList<IUploadPieceJointe> AllPendingConsistancesByICPId(int id) => this._store.AllPendingConsistancesByICPId(id);
        public IReadOnlyList<IUploadPieceJointe> AllPendingByRisqueICPId(int id) => this._store.AllPendingByRisqueICPId(id);
        public IReadOnlyList<IUploadPieceJointe> AllPendingByRisqueFARId(int id) => this._store.AllPendingByRisqueFARId(id);

        public string LocalPathGet(int id) => this._store.LocalPathGet(id);
        public void LocalPathSet(int id, string path) => this._store.LocalPathSet(id, path);

        public void DeleteById(int id) => this._store.DeleteById(id);
        
        public void MarkAsDeleted(int id) => this._store.MarkAsDeleted(id);

        public void SizeSet(int id, long size) => this._store.SizeSet(id, size);
        public long SizeGet(int id) => this._store.SizeGet(id);
        public long TotalForAffaire(int id) => this._store.TotalForAffaire(id);

        public async Task DeleteAll(int affaireId, IFileSystem fileSystem,
            CancellationToken ctk = default(CancellationToken))
        {
            // ToArray copies the result, so the loop runs over a fixed set even though each pass
            // rewrites a stored path.
            foreach (var one in AllDownloaded(affaireId).ToArray())
            {
                var localPath = one.LocalPath;
                // The path is cleared before the delete is tried, so the record stops pointing at
                // the file even if deletion then fails.
                LocalPathSet(one.Id, null);

                try
                {
                    var file = await fileSystem.GetFileFromPathAsync(localPath, ctk);

                    // A null result means there is nothing on disk to remove.
                    if (file != null)
                        await file.DeleteAsync(ctk);
                }
                catch (TaskCanceledException)
                {
                    // Cancellation is rethrown and ends the loop, so later attachments keep their
                    // paths.
                    throw;
                }
                catch (Exception ex)
                {
                    // Any other error is logged, and the next attachment is still processed.
                    Logger?.Warning(ex);
                }
            }
        }

        public IReadOnlyList<IPieceJointeLocal> AllDownloaded(int id) => _store.AllDownloaded(id);
    }
}
