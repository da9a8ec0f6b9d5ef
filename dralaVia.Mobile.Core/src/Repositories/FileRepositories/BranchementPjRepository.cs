/*
 * Keeps the local cache of OGED documents and prestations for each affaire in the EF Core context,
 * using the Context and RepositoryLock shared through the base class. Rows are found by server Id
 * (string) or local Id (int) before their size or local path is set and saved. FullOgedDocuments
 * and FullPrestations merge or replace an affaire's rows from API data, and the read methods
 * convert rows to API models. A file counts as downloaded when its LocalPath is non-empty, which
 * the total-size and AllDownloaded queries filter on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.EfCore;
using dralaVia.Mobile.Core.Database.Tables.Externe;
using dralaVia.Mobile.Core.Extensions;
using dralaVia.Mobile.Core.Repositories.Base;

namespace dralaVia.Mobile.Core.Repositories.FileRepositories
{
    public class BranchementPjRepository : RepositoryBase
    {
        public BranchementPjRepository(ApplicationDbContext dbContext) : base(dbContext)
        {
        }

        /// <summary>
        /// Finds a document by its server Id, or returns null when none matches, which callers turn
        /// into 0 or null results.
        /// </summary>
        private Table_OgedDocument OneRaw(string id)
        {
            lock (RepositoryLock)
            {
                return Context.OgedDocuments.FirstOrDefault(_ => _.Id == id);
            }
        }
        
        /// <summary>
        /// Overload that matches the local key IdLocal instead of the server Id.
        /// </summary>
        private Table_OgedDocument OneRaw(int id)
        {
            lock (RepositoryLock)
            {
                return Context.OgedDocuments.FirstOrDefault(_ => _.IdLocal == id);
            }
        }

        /// <summary>
        /// Returns the number of rows SaveChanges wrote, so 0 means the Id was unknown; the lookup
        /// and the save each take the lock on their own.
        /// </summary>
        public int SizeSet(string id, long size)
        {
            var document = OneRaw(id);
            if (document == null)
            {
                return 0;
            }
            document.Size = size;
            lock (RepositoryLock)
            {
                Context.OgedDocuments.Update(document);
                return Context.SaveChanges();
            }
        }

        /// <summary>
        /// Set local path for a piece se fichier or piece jointe
        /// </summary>
        public IOgedPieceJointePpOsrApi LocalPathSet(string id, string path)
        {
            // Returns the updated row itself, through its IOgedPieceJointePpOsrApi interface, or
            // null when no row has this server Id.
            var document = OneRaw(id);
            if (document == null)
            {
                return null;
            }
            document.LocalPath = path;
            lock (RepositoryLock)
            {
                Context.OgedDocuments.Update(document);
                Context.SaveChanges();
                return document;
            }
        }
        
        public string LocalPathGet(string id)
        {
            return OneRaw(id)?.LocalPath;
        }

        public string LocalPathGet(int id)
        {
            return OneRaw(id)?.LocalPath;
        }

        public OgedPieceJointeResultApi GetOgedPieceJointeResultApiFromCache(int affaireId)
        {
            // Reads every document of the affaire, with no pending or type filter, then its
            // prestations, in two separately locked queries.
            var documents = GetBranchementPjApi(affaireId, false, null);
            var prestations = GetPrestations(affaireId);
            return new OgedPieceJointeResultApi
            {
                PJs = documents.ToList(),
                Prestations = prestations.ToList()
            };
        }

        public IEnumerable<OgedPieceJointePpOsrApi> GetBranchementPjApi(int? affaireId, bool pending, string typeModeleDoc)
        {
            lock (RepositoryLock)
            {
                return GetBranchementOgedDocuments(affaireId, pending, typeModeleDoc).Select(x => x.ToOgedPieceJointePpOsrApi()).ToArray();
            }
        }

        /// <summary>
        /// Takes no lock itself, so callers must hold RepositoryLock while ToList runs the query.
        /// Example: affaireId 5, pendingOnly true and typeModeleDoc null give the rows with
        /// AffaireId 5 and SyncStatus ToSend; an empty typeModeleDoc also skips the type filter.
        /// </summary>
        private IEnumerable<Table_OgedDocument> GetBranchementOgedDocuments(int? affaireId, bool pendingOnly, string typeModeleDoc)
        {
            var documents = Context.OgedDocuments.AsQueryable();
            if (affaireId.HasValue)
            {
                documents = documents.Where(x => x.AffaireId == affaireId);
            }
            if (!string.IsNullOrEmpty(typeModeleDoc))
            {
                documents = documents.Where(x => x.TypeDoc == typeModeleDoc);
            }
            if (pendingOnly)
            {
                documents = documents.Where(_ => _.SyncStatus == SyncStatus.ToSend);
            }

            return documents.ToList();
        }

        public IEnumerable<PrestationApi> GetPrestations(int affaireId)
        {
            lock (RepositoryLock)
            {
                return Context.Prestations.Where(x => x.AffaireId == affaireId).Select(x => x.ToPrestationApi()).ToArray();
            }
        }

        /// <summary>
        /// Merges one affaire's API documents into the table: matched rows are updated and
        /// unmatched documents are inserted, and leftover rows are removed only when mustClean is
        /// true. The incoming objects are changed too, through their SyncStatus and IdLocal.
        /// </summary>
        public void FullOgedDocuments(IEnumerable<OgedPieceJointePpOsrApi> documents, int affaireId, bool mustClean)
        {
            lock (RepositoryLock)
            {
                try
                {
                    var oArray = documents as OgedPieceJointePpOsrApi[] ?? documents.ToArray();
                    var forDelete = Context.OgedDocuments.Where(x => x.AffaireId == affaireId).ToList();
                    foreach (var document in oArray)
                    {
                        document.SyncStatus = document.Id == null ? SyncStatus.ToSend : SyncStatus.Synced;
                        // Because && binds tighter than ||, a row matches when both server Ids are
                        // equal and non-null, or when the local Ids are equal; a document with Id
                        // "A" matches the row holding Id "A".
                        var modele = forDelete.FirstOrDefault(x => document.Id != null && x.Id == document.Id || x.IdLocal == document.IdLocal);
                        if (modele != null)
                        {
                            // Taking the match out of the list spares it from deletion and keeps a
                            // later document from matching it again.
                            forDelete.Remove(modele);
                            modele.UpdateFrom(document);
                            Context.OgedDocuments.Update(modele);
                            document.IdLocal = modele.IdLocal;
                        }
                        else
                        {
                            Context.OgedDocuments.Add(new Table_OgedDocument(document));
                        }
                    }
                    if (mustClean)
                    {
                        // Deletion goes by IdLocal and skips rows without a server Id, which are
                        // still waiting to be sent.
                        var toDelete = forDelete.Where(x => x.Id != null).Select(x => x.IdLocal).ToList();
                        Context.OgedDocuments.RemoveRange(x => toDelete.Contains(x.IdLocal));
                    }
                }
                finally
                {
                    // Saving in finally persists the changes tracked before an exception, which
                    // still propagates afterwards.
                    Context.SaveChanges();
                }
            }
        }
        
        public void FullPrestations(IEnumerable<PrestationApi> prestations, int affaireId)
        {
            lock (RepositoryLock)
            {
                // Replaces the affaire's prestations: the rows with this AffaireId are removed,
                // then each incoming item is added under the given affaireId.
                Context.RemoveRangeWithQuery<Table_Prestation>(nameof(Table_Prestation.AffaireId), affaireId);
                Context.Prestations.AddRange(prestations.Select(x => new Table_Prestation(x, affaireId)));
                Context.SaveChanges();
            }
        }
        
        /// <summary>
        /// Total size for just donwloaded file of one affaire
        /// </summary>
        /// <param name="id">AffaireId</param>
        public long TotalForAffaire(int id)
        {
            // Sums Size over the affaire's rows with a non-empty LocalPath; any exception is
            // swallowed and gives 0.
            try
            {
                lock (RepositoryLock)
                {
                    return Context.OgedDocuments.Where(x => x.LocalPath != null && x.LocalPath != "" && x.AffaireId == id).Sum(x => x.Size);
                }
            }
            catch (Exception)
            {
                // ignored
            }
            return 0;
        }
        
        /// <summary>
        /// Get all downloaded pj/osr for one affaire
        /// </summary>
        /// <param name="id">AffaireId</param>
        public IReadOnlyList<Table_OgedDocument> AllDownloaded(int id)
        {
            lock (RepositoryLock)
            {
                // ToArray runs the query while the lock is still held.
                return Context.OgedDocuments.Where(_ => _.AffaireId == id && _.LocalPath != null && _.LocalPath != "").ToArray();
            }
        }

        /// <summary>
        /// Delete from local table by local id
        /// </summary>
        /// <param name="id">Local Id</param>
        public void DeleteByIdLocal(int id)
        {
            lock (RepositoryLock)
            {
                // Saves at once, and unlike DeleteByOgedId it does not report how many rows were
                // removed.
                Context.OgedDocuments.RemoveRange(_ => _.IdLocal == id);
                Context.SaveChanges();
            }
        }

        /// <summary>
        /// Delete from local table by oged id
        /// </summary>
        /// <param name="id">Oged Id</param>
        public int DeleteByOgedId(string id)
        {
            lock (RepositoryLock)
            {
                // Returns the SaveChanges count, which is 0 when no row had this server Id.
                Context.OgedDocuments.RemoveRange(_ => _.Id == id);
                return Context.SaveChanges();
            }
        }
    }
}
