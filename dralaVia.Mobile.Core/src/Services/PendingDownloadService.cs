/*
 * Records files waiting to be downloaded in the local EF Core database. Every method resolves its
 * own ApplicationDbContext from the Autofac context and disposes it before returning. Because of
 * that, results are materialised with ToArray or SingleOrDefault inside the using block, and the
 * entities handed back are no longer tracked by a live context. The public Add methods differ only
 * in which RemoteFileType they store and how they fill the two optional integer keys, and all of
 * them go through the private Add.
 */
using Autofac;
using dralaVia.EfCore;
using dralaVia.Mobile.Core.Database.Tables;
using dralaVia.Mobile.Core.Extensions;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Models;
using System.Collections.Generic;
using System.Linq;

namespace dralaVia.Mobile.Core.Services
{
    public class PendingDownloadService
    {
        private readonly IComponentContext _context;
        
        public PendingDownloadService(IComponentContext context)
        {
            _context = context;
        }

        public IReadOnlyList<IPendingDownload> All()
        {
            using (var ctx = _context.Resolve<ApplicationDbContext>())
            {
                return ctx.PendingDownloads.ToArray();
            }
        }

        public IReadOnlyList<IPendingDownload> AllByIdAffaire(int id)
        {
            using (var ctx = _context.Resolve<ApplicationDbContext>())
            {
                // Returns an empty array when no pending download matches the given affaire id.
                return ctx.PendingDownloads.Where(_ => _.FkIdAffaire == id).ToArray();
            }
        }

        public IPendingDownload AddBranchementPieceJointeDownload(long id, string ogedId, string path)
        {
            // This type passes no integer keys; the row is identified by the ogedId set on
            // OgedDocumentId instead.
            return Add(id, path, RemoteFileType.BranchementPieceJointe, null, null, ogedId);
        }

        public IPendingDownload AddPieceJointeDownload(long id, int fkIdPieceJointe, string path)
        {
            return Add(id, path, RemoteFileType.PieceJointe, fkIdPieceJointe, null);
        }

        public IPendingDownload AddAffaireFileDownload(long id, int fkIdAffaire, int fkIdAffaireFile, string path)
        {
            return Add(id, path, RemoteFileType.Affaire, fkIdAffaire, fkIdAffaireFile);
        }

        public IPendingDownload AddCoordinationSecuriteFileDownload(long id, int idAffaire, int fkIdTypeDocument, string path)
        {
            return Add(id, path, RemoteFileType.CoordinationSecurite, idAffaire, fkIdTypeDocument);
        }

        public IPendingDownload OneById(long id)
        {
            using (var ctx = _context.Resolve<ApplicationDbContext>())
            {
                // Returns null when no row has this id; SingleOrDefault throws if more than one
                // row does.
                return ctx.PendingDownloads.SingleOrDefault(_ => _.Id == id);
            }
        }

        public int DeleteById(long id)
        {
            using (var ctx = _context.Resolve<ApplicationDbContext>())
            {
                // The count reported by RemoveRange is returned to the caller, but the removal
                // only reaches the database through SaveChanges below.
                var removeCount = ctx.PendingDownloads.RemoveRange(_ => _.Id == id);
                ctx.SaveChanges();
                return removeCount;
            }
        }

        private IPendingDownload Add(
            long id,
            string path,
            RemoteFileType type,
            int? id1,
            int? id2,
            string ogedId = null)
        {
            // id1 and id2 are positional slots whose meaning depends on the type; for example, an
            // Affaire download passes fkIdAffaire then fkIdAffaireFile, while a PieceJointe
            // download passes fkIdPieceJointe and null.
            var item = new Table_PendingDownload(id, path, type, id1, id2)
            {
                OgedDocumentId = ogedId
            };
            using (var ctx = _context.Resolve<ApplicationDbContext>())
            {
                ctx.PendingDownloads.Add(item);
                ctx.SaveChanges();
            }
            // The item is returned only after SaveChanges has succeeded, and the context that
            // saved it is already disposed.
            return item;
        }
    }
}
