/*
 * Stores and queries attachment rows (Table_PieceJointe) in the local database. Each row is tied
 * to its owner through one or more nullable foreign-key columns: affaire, échange, note, control
 * response, point-d'arrêt question or answer, ICP constraint, consistency or risk, and FAR risk.
 * The FullInsertUpdateFor... methods walk an owner object's attachment lists and pass each item to
 * one of two private upsert helpers. The FullInsertPending... methods store upload descriptors as
 * rows with negative local ids, which the AllPending... queries read back. The Clean... methods
 * hard-delete stored rows that the owner no longer lists, while MarkAsDeleted only flags a row,
 * and each write is saved at once under the shared RepositoryLock.
 */
using belvaRix.Contracts.Interfaces;
using dralaVia.EfCore;
using dralaVia.Mobile.Core.Database.Tables;
using dralaVia.Mobile.Core.Extensions;
using dralaVia.Mobile.Core.Repositories.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using belvaRix.Contracts.Interfaces.Echanges;

namespace dralaVia.Mobile.Core.Repositories
{
    /// <summary>
    /// A row with a negative Id is a local-only record numbered by NextFreeLocalOnlyId; the
    /// AllPending... queries select exactly those rows with Id &lt; 0.
    /// </summary>
    public class PieceJointeRepository : RepositoryBase
    {
        /// <summary>
        /// Context and RepositoryLock come from RepositoryBase; this class keeps no state of its
        /// own between calls.
        /// </summary>
        public PieceJointeRepository(ApplicationDbContext dbContext) : base(dbContext)
        {
        }

        /// <summary>
        /// Returns the stored row typed as IPieceJointe, or null when no row has this id.
        /// </summary>
        public IPieceJointe One(int id)
        {
            return OneRaw(id);
        }

        /// <summary>
        /// id is an affaire id. A row counts as downloaded when its LocalPath is neither null nor
        /// empty, which is the same test TotalForAffaire uses.
        /// </summary>
        public IReadOnlyList<IPieceJointeLocal> AllDownloaded(int id)
        {
            lock (RepositoryLock)
            {
                // ToArray runs the query while the lock is still held; returning the bare query
                // would defer execution to whenever the caller enumerates it, outside the lock.
                return Context.PiecesJointes
                    .Where(_ => _.FkIdAffaire != null && _.FkIdAffaire == id && _.LocalPath != null && _.LocalPath != "")
                    .ToArray();
            }
        }

        /// <summary>
        /// Downloaded files whose stored Size is still 0, across all affaires; these rows add
        /// nothing to TotalForAffaire until SizeSet stores a real size.
        /// </summary>
        public IReadOnlyList<IPieceJointeLocal> AllDownloadedInvalidSize()
        {
            lock (RepositoryLock)
            {
                return Context.PiecesJointes
                    .Where(_ => _.LocalPath != null && _.LocalPath != "" && _.Size == 0)
                    .ToArray();
            }
        }

        /// <summary>
        /// id is matched against the question column only; answer attachments of the same point
        /// d'arrêt come from AllReponseByPointArretId.
        /// </summary>
        public IReadOnlyList<IPieceJointe> AllQuestionByPointArretId(int id)
        {
            lock (RepositoryLock)
            {
                return Context.PiecesJointes
                    .Where(_ => _.FkIdQuestionPa != null && _.FkIdQuestionPa == id)
                    .ToArray();
            }
        }

        public IReadOnlyList<IPieceJointe> AllReponseByPointArretId(int id)
        {
            lock (RepositoryLock)
            {
                return Context.PiecesJointes
                    .Where(_ => _.FkIdReponsePa != null && _.FkIdReponsePa == id)
                    .ToArray();
            }
        }

        public IReadOnlyList<IPieceJointe> AllByEchangeId(int id)
        {
            lock (RepositoryLock)
            {
                return Context.PiecesJointes
                    .Where(_ => _.FkIdEchange != null && _.FkIdEchange == id)
                    .ToArray();
            }
        }

        /// <summary>
        /// Only local-only rows (negative Id) of the exchange are returned, as upload descriptors.
        /// The first ToArray loads the rows so ToUploadPieceJointe runs on in-memory objects
        /// instead of having to be translated into the database query.
        /// </summary>
        public IReadOnlyList<IUploadPieceJointe> AllPendingByEchangeId(int id)
        {
            lock (RepositoryLock)
            {
                return Context.PiecesJointes
                    .Where(_ => _.Id < 0 && _.FkIdEchange != null && _.FkIdEchange == id)
                    .ToArray()
                    .Select(b => b.ToUploadPieceJointe())
                    .ToArray();
            }
        }

        /// <summary>
        /// Same load-then-convert pattern as AllPendingByEchangeId, keyed on FkIdControleReponse;
        /// the following AllPending... methods differ only in the column they test.
        /// </summary>
        public IReadOnlyList<IUploadPieceJointe> AllPendingByReponseId(int id)
        {
            lock (RepositoryLock)
            {
                return Context.PiecesJointes
                    .Where(_ => _.Id < 0 && _.FkIdControleReponse != null && _.FkIdControleReponse == id)
                    .ToArray()
                    .Select(b => b.ToUploadPieceJointe())
                    .ToArray();
            }
        }

        public IReadOnlyList<IUploadPieceJointe> AllPendingByNoteId(int id)
        {
            lock (RepositoryLock)
            {
                return Context.PiecesJointes
                    .Where(_ => _.Id < 0 && _.FkIdNote != null && _.FkIdNote == id)
                    .ToArray()
                    .Select(b => b.ToUploadPieceJointe())
                    .ToArray();
            }
        }

        public IReadOnlyList<IUploadPieceJointe> AllPendingContraintesByICPId(int id)
        {
            lock (RepositoryLock)
            {
                return Context.PiecesJointes
                    .Where(_ => _.Id < 0 && _.FkIdAutresContraintesICP != null && _.FkIdAutresContraintesICP == id)
                    .ToArray()
                    .Select(b => b.ToUploadPieceJointe())
                    .ToArray();
            }
        }

        public IReadOnlyList<IUploadPieceJointe> AllPendingConsistancesByICPId(int id)
        {
            lock (RepositoryLock)
            {
                return Context.PiecesJointes
                    .Where(_ => _.Id < 0 && _.FkIdConsistancesICP != null && _.FkIdConsistancesICP == id)
                    .ToArray()
                    .Select(b => b.ToUploadPieceJointe())
                    .ToArray();
            }
        }

        public IReadOnlyList<IUploadPieceJointe> AllPendingByRisqueICPId(int id)
        {
            lock (RepositoryLock)
            {
                return Context.PiecesJointes
                    .Where(_ => _.Id < 0 && _.FkIdRisqueICP != null && _.FkIdRisqueICP == id)
                    .ToArray()
                    .Select(b => b.ToUploadPieceJointe())
                    .ToArray();
            }
        }

        public IReadOnlyList<IUploadPieceJointe> AllPendingByRisqueFARId(int id)
        {
            return Context.PiecesJointes
                .Where(_ => _.Id < 0 && _.FkIdRisqueFAR != null && _.FkIdRisqueFAR == id)
                .ToArray()
                .Select(b => b.ToUploadPieceJointe())
                .ToArray();
        }

        /// <summary>
        /// Returns every attachment of the control response, pending or not; ToList runs the query
        /// inside the lock just as ToArray does.
        /// </summary>
        public IReadOnlyList<IPieceJointe> AllByControleReponseId(int id)
        {
            lock (RepositoryLock)
            {
                return Context.PiecesJointes
                    .Where(_ => _.FkIdControleReponse != null && _.FkIdControleReponse == id)
                    .ToList();
            }
        }

        public IReadOnlyList<IPieceJointe> AllByNoteId(int id)
        {
            lock (RepositoryLock)
            {
                return Context.PiecesJointes
                    .Where(_ => _.FkIdNote != null && _.FkIdNote == id)
                    .ToList();
            }
        }

        public IReadOnlyList<IPieceJointe> AllContraintesByICPId(int id)
        {
            lock (RepositoryLock)
            {
                return Context.PiecesJointes
                    .Where(_ => _.FkIdAutresContraintesICP != null && _.FkIdAutresContraintesICP == id)
                    .ToList();
            }
        }

        public IReadOnlyList<IPieceJointe> AllConsistancesByICPId(int id)
        {
            lock (RepositoryLock)
            {
                return Context.PiecesJointes
                    .Where(_ => _.FkIdConsistancesICP != null && _.FkIdConsistancesICP == id)
                    .ToList();
            }
        }

        public IReadOnlyList<IPieceJointe> AllByRisqueICPId(int id)
        {
            lock (RepositoryLock)
            {
                return Context.PiecesJointes
                    .Where(_ => _.FkIdRisqueICP != null && _.FkIdRisqueICP == id)
                    .ToList();
            }
        }

        public IReadOnlyList<IPieceJointe> AllByRisqueFARId(int id)
        {
            lock (RepositoryLock)
            {
                return Context.PiecesJointes
                    .Where(_ => _.FkIdRisqueFAR != null && _.FkIdRisqueFAR == id)
                    .ToList();
            }
        }

        /// <summary>
        /// Rows flagged by MarkAsDeleted, returned as concrete table rows so callers can read all
        /// foreign-key columns.
        /// </summary>
        public IReadOnlyList<Table_PieceJointe> AllMarkedAsDeleted()
        {
            lock (RepositoryLock)
            {
                return Context.PiecesJointes
                    .Where(_ => _.SyncStatus == SyncStatus.MarkedAsDelete)
                    .ToArray();
            }
        }

        /// <summary>
        /// AllMarkedAsDeleted is called while this thread already holds RepositoryLock. The C# lock
        /// statement is reentrant for the owning thread, so the nested lock does not block. The
        /// note filter then runs in memory over all flagged rows.
        /// </summary>
        public IReadOnlyList<IPieceJointe> AllMarkedDeletedByNoteId(int id)
        {
            lock (RepositoryLock)
            {
                return AllMarkedAsDeleted()
                    .Where(b => b.FkIdNote == id)
                    .ToArray();
            }
        }

        /// <summary>
        /// Gathers flagged rows of an ICP in two passes. Constraint and consistency rows are
        /// filtered in memory from AllMarkedAsDeleted. Risk rows come from one database query per
        /// risk id, testing FkIdRisqueICP and the MarkedAsDelete status together.
        /// </summary>
        public IReadOnlyList<IPieceJointe> AllMarkedDeletedByIcp(IInspectionCommunePrealable icp)
        {
            lock (RepositoryLock)
            {
                var consistanceAndContraintes = AllMarkedAsDeleted()
                    .Where(b => b.FkIdAutresContraintesICP == icp.Id || b.FkIdConsistancesICP == icp.Id)
                    .ToList();
                // Risk ids are taken from the in-memory ICP, so only risks currently attached to
                // it are searched.
                var idRisques = icp.Risques.Select(b => (b as IRisque).Id).ToArray();
                var risques = new List<Table_PieceJointe>();
                foreach (var idRisque in idRisques)
                {
                    risques.AddRange(Context.PiecesJointes
                        .Where(_ => _.FkIdRisqueICP != null && _.FkIdRisqueICP == idRisque && _.SyncStatus == SyncStatus.MarkedAsDelete)
                        .ToList());
                }
                // The result lists constraint and consistency rows first, followed by the risk
                // rows in the order of icp.Risques.
                return consistanceAndContraintes.Concat(risques).ToArray();
            }
        }

        /// <summary>
        /// Photos of an affaire go through the callback overload, which sets only FkIdAffaire. A
        /// null or empty photo list returns the same object without touching the database.
        /// </summary>
        public T FullInsertUpdateForAffaire<T>(T aff) where T : IAffaire
        {
            if (aff == null) throw new ArgumentNullException(nameof(aff));
            if (aff.PiecesJointesPhotos == null || !aff.PiecesJointesPhotos.Any())
            {
                return aff;
            }
            foreach (var pj in aff.PiecesJointesPhotos)
            {
                // The lambda sets FkIdAffaire on both new and existing rows, so an existing photo
                // row is moved to this affaire.
                FullInsertUpdate(pj, aff.Id, updatePieceJointeAction: (x, id) => x.FkIdAffaire = id);
            }
            return aff;
        }

        /// <summary>
        /// Single-photo form of FullInsertUpdateForAffaire; returns the pj it was given, not the
        /// stored row.
        /// </summary>
        public IPieceJointe InsertPhotoAffaire(IPieceJointe pj, int idAff)
        {
            if (pj == null) throw new ArgumentNullException(nameof(pj));
            return FullInsertUpdate(pj, idAff, updatePieceJointeAction: (x, id) => x.FkIdAffaire = id);
        }

        /// <summary>
        /// Exchange attachments receive FkIdAffaire from the exchange and FkIdEchange from its Id.
        /// On an existing row the helper leaves the other link columns as they were, because it
        /// only overwrites arguments that are not null.
        /// </summary>
        public T FullInsertUpdateForEchange<T>(T ech) where T : IEchange
        {
            if (ech == null) throw new ArgumentNullException(nameof(ech));
            if (ech.PiecesJointes == null || !ech.PiecesJointes.Any())
            {
                return ech;
            }
            foreach (var pj in ech.PiecesJointes)
            {
                FullInsertUpdate(pj, ech.FkIdAffaire, fkIdEchange: ech.Id);
            }
            return ech;
        }

        /// <summary>
        /// The answer and question lists are processed independently with the same affaire id; they
        /// differ only in which column receives pa.Id.
        /// </summary>
        public T FullInsertUpdateForEchangePointArret<T>(T pa) where T : IEchangePointArret
        {
            if (pa == null) throw new ArgumentNullException(nameof(pa));
            if (pa.PiecesJointesReponse != null && pa.PiecesJointesReponse.Count > 0)
            {
                foreach (var pj in pa.PiecesJointesReponse)
                {
                    FullInsertUpdate(pj, pa.IdAffaire, fkIdReponsePa: pa.Id);
                }
            }
            if (pa.PiecesJointesQuestion != null && pa.PiecesJointesQuestion.Count > 0)
            {
                foreach (var pj in pa.PiecesJointesQuestion)
                {
                    FullInsertUpdate(pj, pa.IdAffaire, fkIdQuestionPa: pa.Id);
                }
            }
            return pa;
        }

        /// <summary>
        /// A null Items list returns unchanged. Each response is saved with the control's
        /// FkIdAffaire, since the helper for a single response needs the affaire id passed in.
        /// </summary>
        public T FullInsertUpdateForControle<T>(T ccc) where T : IControleChantierControle
        {
            if (ccc == null) throw new ArgumentNullException(nameof(ccc));
            if (ccc.Items == null)
            {
                return ccc;
            }
            foreach (var ccr in ccc.Items)
            {
                FullInsertUpdateForControleChantierReponse(ccr, ccc.FkIdAffaire);
            }
            return ccc;
        }

        /// <summary>
        /// Links each attachment to the response through FkIdControleReponse and to the affaire id
        /// supplied by the caller. A null or empty list does nothing.
        /// </summary>
        public T FullInsertUpdateForControleChantierReponse<T>(T ccr, int fkIdAffaire) where T : IControleChantierReponse
        {
            if (ccr == null) throw new ArgumentNullException(nameof(ccr));
            if (ccr.PiecesJointes == null || !ccr.PiecesJointes.Any())
            {
                return ccr;
            }
            foreach (var pj in ccr.PiecesJointes)
            {
                FullInsertUpdate(pj, fkIdAffaire, fkIdControleReponse: ccr.Id);
            }
            return ccr;
        }

        /// <summary>
        /// Note attachments get FkIdNote from the note's Id and FkIdAffaire from the note.
        /// </summary>
        public T FullInsertUpdateForNote<T>(T ret) where T : IAffaireNote
        {
            if (ret == null) throw new ArgumentNullException(nameof(ret));
            if (ret.PiecesJointes == null || !ret.PiecesJointes.Any())
            {
                return ret;
            }
            foreach (var pj in ret.PiecesJointes)
            {
                FullInsertUpdate(pj, ret.FkIdAffaire, fkIdNote: ret.Id);
            }
            return ret;
        }

        /// <summary>
        /// All ICP lists go through the callback overload, so FkIdAffaire is never set by this
        /// method. Constraint and consistency rows are linked to the ICP's Id, while risk rows are
        /// linked to each risk's own Id.
        /// </summary>
        public T FullInsertUpdateForICP<T>(T ret) where T : IInspectionCommunePrealable
        {
            if (ret == null) throw new ArgumentNullException(nameof(ret));
            if (ret.PiecesJointesAutresContraintes != null)
            {
                foreach (var pj in ret.PiecesJointesAutresContraintes)
                {
                    FullInsertUpdate(pj, ret.Id, updatePieceJointeAction: (x, id) => x.FkIdAutresContraintesICP = id);
                }
            }
            if (ret.PiecesJointesConsistances != null)
            {
                foreach (var pj in ret.PiecesJointesConsistances)
                {
                    FullInsertUpdate(pj, ret.Id, updatePieceJointeAction: (x, id) => x.FkIdConsistancesICP = id);
                }
            }
            // When Risques is null, the two lists above have already been saved and the method
            // stops here.
            if (ret.Risques == null)
            {
                return ret;
            }
            foreach (var r in ret.Risques)
            {
                if (r.PiecesJointes != null)
                {
                    foreach (var pj in r.PiecesJointes)
                    {
                        FullInsertUpdate(pj, r.Id, updatePieceJointeAction: (x, id) => x.FkIdRisqueICP = id);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Only risk attachments are handled. Each is linked through FkIdRisqueFAR to the Id of the
        /// risk that lists it.
        /// </summary>
        public T FullInsertUpdateRisquesForFAR<T>(T ret) where T : IFicheAnalyseRisques
        {
            if (ret == null) throw new ArgumentNullException(nameof(ret));
            if (ret.Risques == null)
            {
                return ret;
            }
            foreach (var r in ret.Risques)
            {
                if (r.PiecesJointes != null)
                {
                    foreach (var pj in r.PiecesJointes)
                    {
                        FullInsertUpdate(pj, r.Id, updatePieceJointeAction: (x, id) => x.FkIdRisqueFAR = id);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Each descriptor becomes a new negative-id row linked to the exchange and its affaire. A
        /// descriptor whose Id already matches a stored row only has those two links updated.
        /// </summary>
        public T FullInsertPendingForEchange<T>(T ech, IReadOnlyCollection<IUploadPieceJointe> piecesJointes) where T : IEchange
        {
            if (ech == null) throw new ArgumentNullException(nameof(ech));
            if (piecesJointes == null || !piecesJointes.Any())
            {
                return ech;
            }
            foreach (var pj in piecesJointes)
            {
                FullInsertPending(pj, ech.Id, fkIdAffaire: ech.FkIdAffaire);
            }
            return ech;
        }

        public T FullInsertPendingForNote<T>(T note, IReadOnlyList<IUploadPieceJointe> piecesJointes) where T : IAffaireNote
        {
            if (note == null) throw new ArgumentNullException(nameof(note));
            if (piecesJointes == null || !piecesJointes.Any())
            {
                return note;
            }
            foreach (var pj in piecesJointes)
            {
                // Named arguments are used because FullInsertPending takes ten optional link ids
                // in a fixed order.
                FullInsertPending(pj, fkIdNote: note.Id, fkIdAffaire: note.FkIdAffaire);
            }
            return note;
        }

        /// <summary>
        /// Each dictionary key is a question id. It is matched with the first item whose
        /// FkIdQuestion equals the key, and that key's attachments are linked to the item's Id.
        /// Keys with no matching item are skipped, and so are all keys when Items is null. Example:
        /// {12: [a, b]} with item Id 40 answering question 12 stores a and b with
        /// FkIdControleReponse 40.
        /// </summary>
        public T FullInsertPendingForControle<T>(T controleChantierControle, IDictionary<int, IReadOnlyList<IUploadPieceJointe>> piecesJointes) where T : IControleChantierControle
        {
            if (piecesJointes == null || !piecesJointes.Any())
            {
                return controleChantierControle;
            }
            foreach (var kvp in piecesJointes)
            {
                var ccr = controleChantierControle.Items?.FirstOrDefault(b => b.FkIdQuestion == kvp.Key);
                if (ccr == null)
                {
                    continue;
                }
                foreach (var pj in kvp.Value)
                {
                    FullInsertPending(pj, fkIdControleReponse: ccr.Id, fkIdAffaire: controleChantierControle.FkIdAffaire);
                }
            }

            return controleChantierControle;
        }

        /// <summary>
        /// Keys are PieceJointeSyncType values cast to int. Only Consistances and AutresContraintes
        /// are handled, and any other key is ignored. These rows receive no affaire id.
        /// </summary>
        public T FullInsertPendingForICP<T>(T icp, IDictionary<int, IReadOnlyList<IUploadPieceJointe>> piecesJointes) where T : IInspectionCommunePrealable
        {
            if (icp == null) throw new ArgumentNullException(nameof(icp));
            foreach (var kvp in piecesJointes)
                switch (kvp.Key)
                {
                    case (int)PieceJointeSyncType.Consistances:
                        foreach (var pj in kvp.Value)
                        {
                            FullInsertPending(pj, fkIdConsistancesICP: icp.Id);
                        }
                        break;
                    case (int)PieceJointeSyncType.AutresContraintes:
                        foreach (var pj in kvp.Value)
                        {
                            FullInsertPending(pj, fkIdAutresContraintesICP: icp.Id);
                        }
                        break;
                }
            return icp;
        }

        /// <summary>
        /// risque is a risk id and 0 is rejected before any row is written; the same id is
        /// returned. FullInsertPendingForRisqueFAR follows the same rules for the FAR column.
        /// </summary>
        public int FullInsertPendingForRisqueICP(int risque, IReadOnlyList<IUploadPieceJointe> piecesJointes)
        {
            if (risque == 0) throw new ArgumentOutOfRangeException(nameof(risque));
            foreach (var pj in piecesJointes)
            {
                FullInsertPending(pj, fkIdRisqueICP: risque);
            }
            return risque;
        }

        public int FullInsertPendingForRisqueFAR(int risque, IReadOnlyList<IUploadPieceJointe> piecesJointes)
        {
            if (risque == 0) throw new ArgumentOutOfRangeException(nameof(risque));
            foreach (var pj in piecesJointes)
            {
                FullInsertPending(pj, fkIdRisqueFAR: risque);
            }
            return risque;
        }

        /// <summary>
        /// Soft delete: the row stays in the table with status MarkedAsDelete, where
        /// AllMarkedAsDeleted finds it. Returns 0 for an unknown id, otherwise the count from
        /// SaveChanges.
        /// </summary>
        public int MarkAsDeleted(int id)
        {
            // The row is read under one acquisition of the lock and written under a second one.
            var pieceJointe = OneRaw(id);
            if (pieceJointe == null)
            {
                return 0;
            }
            pieceJointe.SyncStatus = SyncStatus.MarkedAsDelete;
            lock (RepositoryLock)
            {
                Context.PiecesJointes.Update(pieceJointe);
                return Context.SaveChanges();
            }
        }

        /// <summary>
        /// Hard-deletes stored note attachments whose ids the note no longer lists. Example: the
        /// note lists 5 and 7 and the store holds 5, 7 and 9, so 9 is removed. A null list removes
        /// every stored attachment of the note. Each removal is saved separately by DeleteById.
        /// </summary>
        public void CleanForNote(IAffaireNote note)
        {
            if (note == null) throw new ArgumentNullException(nameof(note));
            var currentPj = note.PiecesJointes?.Select(b => b.Id).ToArray() ?? new int[]{};
            var initialPj = AllByNoteId(note.Id);
            foreach (var pj in initialPj)
            {
                if (!currentPj.Contains(pj.Id))
                {
                    DeleteById(pj.Id);
                }
            }
        }

        public void CleanForICP(IInspectionCommunePrealable icp)
        {
            if (icp == null) throw new ArgumentNullException(nameof(icp));
            // Current ids from risks, constraints and consistencies are merged into one list.
            // Contains is then a linear scan for each stored row.
            var currentPj = icp.Risques?.Where(x => x.PiecesJointes != null).SelectMany(x => x.PiecesJointes?.Select(pj => pj.Id)).ToList() ?? new List<int>();
            var autresContraintesIds = icp.PiecesJointesAutresContraintes?.Select(b => b.Id);
            if (autresContraintesIds != null)
            {
                currentPj.AddRange(autresContraintesIds);
            }
            var consistancesIds = icp.PiecesJointesConsistances?.Select(b => b.Id);
            if (consistancesIds != null)
            {
                currentPj.AddRange(consistancesIds);
            }
            var risquesId = icp.Risques?.Select(b => (b as IRisque).Id).ToArray();
            // Stored rows are gathered from the constraint and consistency columns and from each
            // risk still on the ICP. Rows of risks that are no longer on the ICP are never loaded,
            // so this method does not compare them.
            var initialPj = AllContraintesByICPId(icp.Id)
                .Concat(AllConsistancesByICPId(icp.Id))
                .Concat(risquesId?.SelectMany(AllByRisqueICPId) ?? new IPieceJointe[]{});
            foreach (var pj in initialPj)
            {
                if (!currentPj.Contains(pj.Id))
                {
                    DeleteById(pj.Id);
                }
            }
        }

        /// <summary>
        /// Same comparison for FAR risks. Current ids treat a risk with a null list as having none,
        /// so all stored rows of that risk are deleted.
        /// </summary>
        public void CleanRisquesForFAR(IFicheAnalyseRisques far)
        {
            if (far == null) throw new ArgumentNullException(nameof(far));
            int[] currentPj = far.Risques?.SelectMany(b => b.PiecesJointes?.Select(pj => pj.Id) ?? new int[]{}).ToArray() ?? new int[]{};
            int[] risquesId = far.Risques?.Select(b => (b as IRisque).Id).ToArray();
            // Rows are looked up only for risks still in far.Risques.
            var initialPj = risquesId?.SelectMany(AllByRisqueFARId) ?? new IPieceJointe[]{};
            foreach (var pj in initialPj)
            {
                if (!currentPj.Contains(pj.Id))
                {
                    DeleteById(pj.Id);
                }
            }
        }

        #region Delete

        /// <summary>
        /// Removal uses the predicate overload of RemoveRange from dralaVia.EfCore. The value
        /// returned is that call's result, not the count from SaveChanges.
        /// </summary>
        public int DeleteById(int id)
        {
            lock (RepositoryLock)
            {
                var pjDeleted = Context.PiecesJointes.RemoveRange(_ => _.Id == id);
                Context.SaveChanges();
                return pjDeleted;
            }
        }

        public int DeleteByNoteId(int id)
        {
            lock (RepositoryLock)
            {
                var pjDeleted = Context.PiecesJointes.RemoveRange(_ => _.FkIdNote != null && _.FkIdNote == id);
                Context.SaveChanges();
                return pjDeleted;
            }
        }

        /// <summary>
        /// A row with a null FkIdAffaire never equals id, so it is never matched.
        /// </summary>
        public int DeleteByAffaireId(int id)
        {
            lock (RepositoryLock)
            {
                var pjDeleted = Context.PiecesJointes.RemoveRange(_ => _.FkIdAffaire == id);
                Context.SaveChanges();
                return pjDeleted;
            }
        }
        #endregion

        #region LocalPath

        /// <summary>
        /// Returns null both for an unknown id and for a row without a path. LocalUriGet returns
        /// the same LocalPath value.
        /// </summary>
        public string LocalPathGet(int id) => OneRaw(id)?.LocalPath;

        public string LocalUriGet(int id) => OneRaw(id)?.LocalPath;

        /// <summary>
        /// The lookup behind most methods here; returns null when no row has the id.
        /// </summary>
        public Table_PieceJointe OneRaw(int id)
        {
            lock (RepositoryLock)
            {
                return Context.PiecesJointes.FirstOrDefault(_ => _.Id == id);
            }
        }

        /// <summary>
        /// Returns 0 for an unknown id, otherwise the SaveChanges count. Setting null or an empty
        /// string makes the row count as not downloaded for AllDownloaded and TotalForAffaire.
        /// </summary>
        public int LocalPathSet(int id, string path)
        {
            var pieceJointe = OneRaw(id);
            if (pieceJointe == null)
            {
                return 0;
            }
            pieceJointe.LocalPath = path;
            lock (RepositoryLock)
            {
                Context.PiecesJointes.Update(pieceJointe);
                return Context.SaveChanges();
            }
        }

        #endregion

        #region insert / update

        /// <summary>
        /// Upsert with explicit link arguments. A new row copies pj and takes every argument, with
        /// null ones left null. On an existing row only non-null link arguments overwrite, so a row
        /// already linked to an exchange keeps FkIdEchange when it is saved again as a note
        /// attachment. FkIdAffaire, Name, Author, SyncStatus and LastSync are always overwritten.
        /// </summary>
        private void FullInsertUpdate<T>(T pj, int fkIdAffaire, int? fkIdEchange = null, int? fkIdControleReponse = null, int? fkIdNote = null, int? fkIdQuestionPa = null, int? fkIdReponsePa = null) where T : IPieceJointe
        {
            if (pj == null) throw new ArgumentNullException(nameof(pj));
            // The lookup is by pj.Id, so a pending row with a negative id is updated in place when
            // it comes back with that same id.
            var tPieceJointe = OneRaw(pj.Id);
            if (tPieceJointe == null)
            {
                lock (RepositoryLock)
                {
                    Context.PiecesJointes.Add(new Table_PieceJointe(pj) { FkIdEchange = fkIdEchange, FkIdControleReponse = fkIdControleReponse,
                        FkIdAffaire = fkIdAffaire, FkIdNote = fkIdNote, FkIdReponsePa = fkIdReponsePa, FkIdQuestionPa = fkIdQuestionPa });
                    Context.SaveChanges();
                }
            }
            else
            {
                if (fkIdEchange != null)
                {
                    tPieceJointe.FkIdEchange = fkIdEchange;
                }
                if (fkIdControleReponse != null)
                {
                    tPieceJointe.FkIdControleReponse = fkIdControleReponse;
                }
                if (fkIdNote != null)
                {
                    tPieceJointe.FkIdNote = fkIdNote;
                }
                if (fkIdReponsePa != null)
                {
                    tPieceJointe.FkIdReponsePa = fkIdReponsePa;
                }
                if (fkIdQuestionPa != null)
                {
                    tPieceJointe.FkIdQuestionPa = fkIdQuestionPa;
                }
                tPieceJointe.FkIdAffaire = fkIdAffaire;
                tPieceJointe.Name = pj.Name;
                tPieceJointe.Author = pj.Author;
                // An incoming Size of 0 keeps the stored value. Example: stored 2048 and incoming
                // 0 keeps 2048, while incoming 4096 replaces it.
                if(pj.Size != 0){ tPieceJointe.Size = pj.Size; }
                tPieceJointe.SyncStatus = pj.SyncStatus;
                tPieceJointe.LastSync = pj.LastSync;
                lock (RepositoryLock)
                {
                    Context.PiecesJointes.Update(tPieceJointe);
                    Context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Callback overload. The callback writes exactly one link column from id, on both new and
        /// existing rows. Every other link, including FkIdAffaire on an existing row, is left
        /// unchanged. Returns pj, not the stored row.
        /// </summary>
        private T FullInsertUpdate<T>(T pj, int id, Action<Table_PieceJointe, int> updatePieceJointeAction) where T : IPieceJointe
        {
            if (pj == null) throw new ArgumentNullException(nameof(pj));
            var tPieceJointe = OneRaw(pj.Id);
            if (tPieceJointe == null)
            {
                lock (RepositoryLock)
                {
                    var newTPieceJointe = new Table_PieceJointe(pj);
                    // The callback runs before Add, so the row is inserted with its link already
                    // set.
                    updatePieceJointeAction(newTPieceJointe, id);
                    Context.PiecesJointes.Add(newTPieceJointe);
                    Context.SaveChanges();
                }
            }
            else
            {
                updatePieceJointeAction(tPieceJointe, id);
                tPieceJointe.Name = pj.Name;
                tPieceJointe.Author = pj.Author;
                // Same rule as the other overload: a zero incoming size never overwrites a stored
                // size.
                if(!(pj.Size == 0)){ tPieceJointe.Size = pj.Size; }
                tPieceJointe.SyncStatus = pj.SyncStatus;
                tPieceJointe.LastSync = pj.LastSync;
                lock (RepositoryLock)
                {
                    Context.PiecesJointes.Update(tPieceJointe);
                    Context.SaveChanges();
                }
            }
            return pj;
        }

        /// <summary>
        /// Saves an upload descriptor. A new row gets a fresh negative id, every link argument,
        /// status NewRecord and LastSync set to the current UTC time. An existing row only gets its
        /// non-null link arguments; its name, size, status and sync time are not changed.
        /// </summary>
        private void FullInsertPending<T>(T pjl, int? fkIdEchange = null, int? fkIdControleReponse = null, int? fkIdNote = null, int? fkIdAffaire = null, 
            int? fkIdConsistancesICP = null, int? fkIdAutresContraintesICP = null, int? fkIdRisqueICP = null, int? fkIdRisqueFAR = null, 
            int? fkIdReponsePa = null, int? fkIdQuestionPa = null
            ) where T : IUploadPieceJointe
        {
            if (pjl == null) throw new ArgumentNullException(nameof(pjl));
            var pj = OneRaw(pjl.Id);

            if (pj == null)
            {
                // The Id is replaced by a new negative one whatever pjl.Id held, which keeps these
                // rows inside the Id < 0 range that the AllPending... queries read.
                pj = new Table_PieceJointe(pjl)
                {
                    Id = NextFreeLocalOnlyId(),
                    FkIdControleReponse = fkIdControleReponse,
                    FkIdEchange = fkIdEchange,
                    FkIdAffaire = fkIdAffaire,
                    FkIdConsistancesICP = fkIdConsistancesICP,
                    FkIdAutresContraintesICP = fkIdAutresContraintesICP,
                    FkIdRisqueICP = fkIdRisqueICP,
                    FkIdRisqueFAR =fkIdRisqueFAR,
                    FkIdNote = fkIdNote,
                    FkIdReponsePa = fkIdReponsePa,
                    FkIdQuestionPa = fkIdQuestionPa,
                    SyncStatus = SyncStatus.NewRecord,
                    LastSync = DateTime.UtcNow
                };
                lock (RepositoryLock)
                {
                    Context.PiecesJointes.Add(pj);
                    Context.SaveChanges();
                }
            }
            else
            {
                if (fkIdEchange != null)
                {
                    pj.FkIdEchange = fkIdEchange;
                }
                if (fkIdControleReponse != null)
                {
                    pj.FkIdControleReponse = fkIdControleReponse;
                }
                if (fkIdAffaire != null)
                {
                    pj.FkIdAffaire = fkIdAffaire;
                }
                if (fkIdAutresContraintesICP != null)
                {
                    pj.FkIdAutresContraintesICP = fkIdAutresContraintesICP;
                }
                if (fkIdConsistancesICP != null)
                {
                    pj.FkIdConsistancesICP = fkIdConsistancesICP;
                }
                if (fkIdRisqueICP != null)
                {
                    pj.FkIdRisqueICP = fkIdRisqueICP;
                }
                if (fkIdRisqueFAR != null)
                {
                    pj.FkIdRisqueFAR = fkIdRisqueFAR;
                }
                if (fkIdNote != null)
                {
                    pj.FkIdNote = fkIdNote;
                }
                if (fkIdReponsePa != null)
                {
                    pj.FkIdReponsePa = fkIdReponsePa;
                }
                if (fkIdQuestionPa != null)
                {
                    pj.FkIdQuestionPa = fkIdQuestionPa;
                }
                lock (RepositoryLock)
                {
                    Context.PiecesJointes.Update(pj);
                    Context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Counts downward below the smallest negative id. Example: stored negative ids -1 and -4
        /// give Min -4, so the result is -5. Positive ids are never considered, so local ids stay
        /// apart from them.
        /// </summary>
        private int NextFreeLocalOnlyId()
        {
            try
            {
                lock (RepositoryLock)
                {
                    // Min over an empty sequence of int throws InvalidOperationException; the
                    // catch below turns that case into the first local id, -1.
                    return Context.PiecesJointes.Where(_ => _.Id < 0).Min(_ => _.Id) - 1;
                }
            }
            catch (InvalidOperationException)
            {
                // catch min exception if there is still not id
            }
            return -1;
        }

        #endregion

        #region Size

        /// <summary>
        /// Returns 0 for an unknown id, otherwise the SaveChanges count. It can fill the rows that
        /// AllDownloadedInvalidSize lists.
        /// </summary>
        public int SizeSet(int id, long size)
        {
            var pied = OneRaw(id);
            if (pied == null)
            {
                return 0;
            }
            pied.Size = size;
            lock (RepositoryLock)
            {
                Context.PiecesJointes.Update(pied);
                return Context.SaveChanges();
            }
        }

        /// <summary>
        /// Returns 0 both for a missing row and for a row whose size was never set.
        /// </summary>
        public long SizeGet(int id) => OneRaw(id)?.Size ?? 0;

        /// <summary>
        /// Sums Size over the affaire's downloaded rows, using the same LocalPath test as
        /// AllDownloaded. An empty set sums to 0. Any exception is swallowed and also yields 0, so
        /// callers cannot tell a failure from an empty affaire.
        /// </summary>
        public long TotalForAffaire(int id){
            try
            {
                lock (RepositoryLock)
                {
                    return Context.PiecesJointes.Where(x=> x.LocalPath != null && x.LocalPath != "" && x.FkIdAffaire == id)
                                .Sum(x=> x.Size);
                }
            }
            catch (Exception)
            {
                
            }
            return 0;
        }
        #endregion
    }
}
