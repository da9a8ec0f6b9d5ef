/*
 * Keeps a local EF Core copy of externally sourced affaire data: affaires per compte gestion,
 * partial affaires with their prestation jalons, commandes with their avenant history and GED
 * document files, and per-commande basic infos. Every public method does its context work inside
 * RepositoryLock from the base class, so calls made through this repository on the shared context
 * run one at a time. Most writes replace a whole scope: they remove the rows for an affaire or for
 * the given ids, add the new rows, then call SaveChanges once. AddOrUpdateCommande relies on two
 * private helpers. One builds the avenant and master history rows. The other matches incoming GED
 * documents against the stored files and takes each matched file out of a working list, so
 * whatever is left is deleted from disk and from the table.
 */
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using belvaRix.Contracts.Model;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.EfCore;
using dralaVia.Mobile.Core.Database.Tables;
using dralaVia.Mobile.Core.Database.Tables.Externe;
using dralaVia.Mobile.Core.Database.Tables.FicheComptage;
using dralaVia.Mobile.Core.Extensions;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Repositories.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace dralaVia.Mobile.Core.Repositories
{
    public class AffairesExterneRepository : RepositoryBase
    {
        /// <summary>
        /// Used only by AddOrUpdateCommande, to check for and delete the local copies of GED files
        /// that are no longer listed.
        /// </summary>
        private readonly IFileService _fileService;

        public AffairesExterneRepository(ApplicationDbContext dbContext, IFileService fileService) : base(dbContext)
        {
            _fileService = fileService;
        }

        public IReadOnlyList<IApiAffaireCompteGestionResult> AllFromCompteGestion()
        {
            lock (RepositoryLock)
            {
                return Context.AffairesCompteGestion.ToList();
            }
        }

        public void FullReplaceAffaireCompteGestion(IEnumerable<IApiAffaireCompteGestionResult> affaires)
        {
            if (affaires is null) { throw new ArgumentNullException(nameof(affaires)); }

            lock (RepositoryLock)
            {
                // The existing rows are cleared before any new rows are added, so the table ends
                // up holding exactly the given affaires; an empty input leaves it empty.
                Context.DeleteAllAndCommit<Table_AffaireCompteGestion>();
                // The projection is deferred and is enumerated only when AddRange consumes it.
                var toSave = affaires.Select(x => new Table_AffaireCompteGestion(x));

                Context.AffairesCompteGestion.AddRange(toSave);
                Context.SaveChanges();
            }
        }

        public void FullInsertOrUpdateJalons(IEnumerable<AffaireJalons> affairesJalons)
        {
            if (affairesJalons is null) { throw new ArgumentNullException(nameof(affairesJalons), "Affaire avec jalons introuvable"); }

            lock (RepositoryLock)
            {
                // IEnumerable can enumerate over a db set
                affairesJalons = affairesJalons.ToArray();

                // Partial affaires are replaced by id: existing rows whose ids occur in the input
                // are removed, then the new rows are added.
                var toSave = affairesJalons.Select(x => new Table_AffairePartial(x.Affaire)).ToArray();
                var affairesIds = toSave.Select(x => x.Id).Distinct().ToArray();

                Context.AffairesPartial.RemoveRange(x => affairesIds.Contains(x.Id));
                Context.AffairesPartial.AddRange(toSave);

                // Jalons are replaced per prestation rather than per affaire. Every stored jalon
                // whose FkIdPrestation appears anywhere in the input is removed, while jalons of
                // other prestations stay even when they belong to an affaire in the input.
                var prestationsIds = affairesJalons.SelectMany(x => x.Jalons.Select(y => y.FkIdPrestation)).Distinct().ToArray();
                Context.PrestationJalons.RemoveRange(x => prestationsIds.Contains(x.FkIdPrestation));

                var toSavePrestations = affairesJalons
                    .SelectMany(x => x.Jalons.Select(y => new Table_PrestationJalon(y, x.Affaire.Id, x.TechniqueBranchement, y.TypePrestationOsr)));
                Context.PrestationJalons.AddRange(toSavePrestations);

                Context.SaveChanges();
            }
        }

        public void InsertOrUpdateJalon(AffaireJalons affairesJalons)
        {
            if (affairesJalons is null) { throw new ArgumentNullException(nameof(affairesJalons), "Affaire avec jalons introuvable"); }

            lock (RepositoryLock)
            {
                // Single-affaire upsert. Unlike FullInsertOrUpdateJalons, stored jalons that are
                // missing from the input are not removed.
                var dbAffaire = Context.AffairesPartial.FirstOrDefault(x => x.Id == affairesJalons.Affaire.Id);

                if (dbAffaire is null)
                {
                    Context.AffairesPartial.Add(new Table_AffairePartial(affairesJalons.Affaire));
                }
                else
                {
                    dbAffaire.UpdateFrom(affairesJalons.Affaire);
                }

                foreach (var jalon in affairesJalons.Jalons)
                {
                    // Each jalon is matched by its own Id. A new row takes the affaire id and the
                    // technique de branchement from the enclosing AffaireJalons.
                    var dbPrestationJalon = Context.PrestationJalons.FirstOrDefault(x => x.Id == jalon.Id);

                    if (dbPrestationJalon is null)
                    {
                        dbPrestationJalon = new Table_PrestationJalon(jalon, affairesJalons.Affaire.Id, affairesJalons.TechniqueBranchement, jalon.TypePrestationOsr);
                        Context.PrestationJalons.Add(dbPrestationJalon);
                    }
                    else
                    {
                        dbPrestationJalon.UpdateFrom(jalon, affairesJalons.Affaire.Id, affairesJalons.TechniqueBranchement, jalon.TypePrestationOsr);
                    }
                }

                Context.SaveChanges();
            }
        }

        public IEnumerable<AffaireJalons> GetAffaireJalonsForDate(DateTime date, int skip, int take)
        {
            // The time of day is dropped, so any time on a day selects the half-open range from
            // that midnight to the next midnight.
            var startDate = date.Date;
            var endDate = startDate.AddDays(1);

            lock (RepositoryLock)
            {
                var jalons = Context.PrestationJalons.Where(x => x.DatePrevue != null && x.DatePrevue >= startDate && x.DatePrevue < endDate).ToArray();
                // Paging applies to distinct affaire ids in the order their jalons were read. For
                // example, ids 5, 5, 7, 9 with skip 1 and take 1 give only 7. The sequence is
                // deferred and is evaluated by each of the two queries that use it.
                var affaireIds = jalons.Select(x => x.FkAffaireId).Distinct().Skip(skip).Take(take);
                var affaires = Context.AffairesPartial.Where(x => affaireIds.Contains(x.Id)).ToArray();
                // All jalons of the paged affaires are loaded, including those planned on other
                // days, so each result carries the affaire's full jalon list.
                var allPrestationJalons = Context.PrestationJalons.Where(x => affaireIds.Contains(x.FkAffaireId)).ToArray();

                return affaires.Select(x =>
                {
                    var techBranch = allPrestationJalons.Where(y => y.FkAffaireId == x.Id).ToArray();

                    // The technique de branchement is read from the affaire's first jalon row, and
                    // is null when the affaire has no jalons.
                    var prestationJalon = techBranch.FirstOrDefault();
                    return new AffaireJalons
                    {
                        Affaire = new AffairePartial(x),
                        TechniqueBranchement = prestationJalon?.TechniqueBranchement,
                        Jalons = techBranch.Select(y => new PrestationJalon(y, y.TypePrestationOsr)).ToList()
                    };
                });
            }
        }

        public AffaireJalons GetAffaireJalons(int affaireId)
        {
            lock (RepositoryLock)
            {
                var affaire = Context.AffairesPartial.FirstOrDefault(x => x.Id == affaireId);
                // Jalons are loaded by foreign key whether or not the affaire row is found.
                var techBranch = Context.PrestationJalons.Where(x => x.FkAffaireId == affaireId).ToArray();

                var prestationJalon = techBranch.FirstOrDefault();
                return new AffaireJalons
                {
                    Affaire = new AffairePartial(affaire),
                    TechniqueBranchement = prestationJalon?.TechniqueBranchement,
                    Jalons = techBranch.Select(y => new PrestationJalon(y, y.TypePrestationOsr)).ToList()
                };
            }
        }

        public ApiCommandesResult GetCommandes(int affaireId)
        {
            lock (RepositoryLock)
            {
                var data = new ApiCommandesResult(affaireId);

                // GED files without a commande number are excluded. The list is loaded once and
                // shared by every commande's conversion.
                var currentGedFiles = Context.CommandeFiles
                    .Where(x => x.AffaireId == affaireId && x.CommandeNum != null)
                    .ToList();
                var currentCommandes = Context.AffaireCommandes.Where(x => x.AffaireId == affaireId).ToList();

                foreach (var commande in currentCommandes)
                {
                    // History details are queried once per commande, matched on both affaire id
                    // and commande number.
                    var histoDetails = Context.AffaireCommandHistoDetail.Where(x => x.AffaireId == commande.AffaireId && x.NumCommande == commande.NumCommande).ToList();
                    var commandApi = commande.ToApiAffaireCommande(currentGedFiles, histoDetails);
                    data.Commandes.Add(commandApi);
                }

                return data;
            }
        }

        public void AddOrUpdateCommande(ApiCommandesResult commandesResult)
        {
            lock (RepositoryLock)
            {
                // The affaire's commandes and history details are marked for removal first, so the
                // payload's commandes replace them entirely. Nothing is written until the single
                // SaveChanges at the end.
                var affaireId = commandesResult.AffaireId;
                var commandes = commandesResult.Commandes;

                // remove all records of the affaire
                Context.AffaireCommandHistoDetail.RemoveRange(x => x.AffaireId == affaireId);
                Context.AffaireCommandes.RemoveRange(x => x.AffaireId == affaireId);

                // This working list is shrunk by AddOrUpdateGedDocuments as incoming documents
                // match. Files still in it after the loop are absent from every commande's
                // payload.
                var currentGedFiles = Context.CommandeFiles
                    .Where(x => x.AffaireId == affaireId && x.CommandeNum != null)
                    .ToList();

                var toInsert = new List<Table_AffaireCommande>();
                var filesToMove = new List<Table_CommandeFile>();

                foreach (var apiAffaireCommande in commandes)
                {
                    // add the commande
                    var commande = new Table_AffaireCommande(apiAffaireCommande, affaireId);
                    toInsert.Add(commande);

                    // add or update avenants and master
                    var tableHistoDetails = AddOrUpdateAvenantsAndMaster(apiAffaireCommande, affaireId);
                    // The payload's avenant list is replaced by the one the helper returns, which
                    // also contains the master commande as its last entry.
                    apiAffaireCommande.Avenants = tableHistoDetails;
                    // Collects the documents attached to the avenants and the master, so they are
                    // handled as GED files of the Avenant section.
                    var gedDocAvenants = tableHistoDetails
                        .Where(x => x.DocAvenant is object)
                        .Select(x => x.DocAvenant);


                    // add or update ged
                    filesToMove.AddRange(AddOrUpdateGedDocuments(apiAffaireCommande, currentGedFiles, affaireId, gedDocAvenants, CommandeDocumentSectionEnum.Avenant));
                    // Each document list is tagged with its own section, which is stored as an int
                    // on the new file rows.
                    filesToMove.AddRange(AddOrUpdateGedDocuments(apiAffaireCommande, currentGedFiles, affaireId, apiAffaireCommande.CommandListReleveVierge, CommandeDocumentSectionEnum.ReleveVierge));
                    filesToMove.AddRange(AddOrUpdateGedDocuments(apiAffaireCommande, currentGedFiles, affaireId, apiAffaireCommande.CommandListReleveContradictoireSigne, CommandeDocumentSectionEnum.ReleveContradictoireSigne));
                    filesToMove.AddRange(AddOrUpdateGedDocuments(apiAffaireCommande, currentGedFiles, affaireId, apiAffaireCommande.CommandListFSS, CommandeDocumentSectionEnum.FicheSynthese));
                }

                // delete the non processed ged and their files
                if (currentGedFiles.Any())
                {
                    // Leftover files lose their local copy first, and only when they have a
                    // non-empty path that still exists. Their rows are then removed by id.
                    foreach (var item in currentGedFiles.Where(x => !string.IsNullOrEmpty(x.LocalPath)))
                    {
                        if (_fileService.PathExists(item.LocalPath))
                            _fileService.DeleteFilePath(item.LocalPath);
                    }

                    var filesToRemoveIds = currentGedFiles.Select(x => x.Id).ToArray();
                    Context.CommandeFiles.RemoveRange(x => filesToRemoveIds.Contains(x.Id));
                }

                // Only documents that matched no stored file are added as new rows; matched files
                // were updated in place.
                Context.CommandeFiles.AddRange(filesToMove);
                Context.AffaireCommandes.AddRange(toInsert);
                Context.SaveChanges();
            }
        }

        public ApiCommandeInfoResult GetCommandesInfos(int affaireId)
        {
            lock (RepositoryLock)
            {
                // Each row is mapped to its basic info inside the final projection.
                var dbCommandes =
                    Context.AffaireCommandesInfos
                        .Where(x => x.AffaireId == affaireId)
                        .Select(x => x.ToCommandeBasicInfo()).ToList();

                return new ApiCommandeInfoResult(affaireId)
                {
                    CommandesInfos = dbCommandes
                };
            }
        }

        public ApiCommandeInfoResult GetCommandesWithRcDematInfos(int affaireId)
        {
            lock (RepositoryLock)
            {
                // Only commandes flagged WithRcDemat are kept. The rows are materialised before
                // mapping, so the conversion runs in memory.
                var dbCommandes =
                    Context.AffaireCommandesInfos
                        .Where(x => x.AffaireId == affaireId && x.WithRcDemat)
                        .ToArray()
                        .Select(x => x.ToCommandeBasicInfo()).ToList();

                return new ApiCommandeInfoResult(affaireId)
                {
                    CommandesInfos = dbCommandes
                };
            }
        }


        public ICommandeBasicInfo GetCommandeInfo(int affaireId, string numeroCommande)
        {
            lock (RepositoryLock)
            {
                // Returns the stored row itself, or null when no commande with that number exists
                // for the affaire.
                return Context.AffaireCommandesInfos.FirstOrDefault(x => x.AffaireId == affaireId && x.NumeroCommande == numeroCommande);
            }
        }

        public void AddOrUpdateCommandesInfos(ApiCommandeInfoResult commandeResult)
        {
            lock (RepositoryLock)
            {
                var affaireId = commandeResult.AffaireId;
                // Full replace for the affaire: an empty CommandesInfos list clears all of its
                // infos.
                Context.AffaireCommandesInfos.RemoveRange(x => x.AffaireId == affaireId);

                Context.AffaireCommandesInfos.AddRange(commandeResult.CommandesInfos.Select(x => new Table_AffaireCommandeInfo(x, affaireId)));

                Context.SaveChanges();
            }
        }

        #region Private Methods

        /// <summary>
        /// Matches each incoming document by Id against currentFiles, which is the caller's list. A
        /// matched stored file is refreshed, marked for update and removed from that list. An
        /// unmatched document becomes a new row carrying the affaire, the workflow step, the
        /// commande number and the section. Only the new rows are returned, and the caller adds
        /// them.
        /// </summary>
        private IEnumerable<Table_CommandeFile> AddOrUpdateGedDocuments(
            IApiAffaireCommande apiAffaireCommande,
            ICollection<Table_CommandeFile> currentFiles,
            int affaireId,
            IEnumerable<ApiGedDocument> commandListOged,
            CommandeDocumentSectionEnum sectionEnum)
        {
            var filesToMove = new List<Table_CommandeFile>();

            foreach (var apiGedDocument in commandListOged)
            {
                var dbGedFile = currentFiles.FirstOrDefault(x => x.Id == apiGedDocument.Id);

                if (dbGedFile is object)
                {
                    dbGedFile.UpdateFrom(apiGedDocument);
                    Context.CommandeFiles.Update(dbGedFile);
                    currentFiles.Remove(dbGedFile);
                }
                else
                {
                    var gedFile = new Table_CommandeFile(apiGedDocument, affaireId,
                        apiAffaireCommande.WorkflowEtapeId, apiAffaireCommande.NumCommande, (int)sectionEnum);
                    filesToMove.Add(gedFile);
                }
            }

            return filesToMove;
        }

        /// <summary>
        /// Builds one history row per avenant, keyed by the avenant document's Id, plus one row for
        /// the master commande flagged IsMaster, whose document may be null. The master is appended
        /// to the returned list as well. Rows that already exist in the store or among the tracked
        /// entities are refreshed rather than added again.
        /// </summary>
        private IList<ApiAffaireCommandHistoDetail> AddOrUpdateAvenantsAndMaster(ApiAffaireCommande apiAffaireCommande, int affaireId)
        {
            var avenants = apiAffaireCommande.Avenants.ToList();

            var tableHistoDetails = avenants.Select(x =>
                new Table_AffaireCommandHistoDetail(x, affaireId, apiAffaireCommande.NumCommande, x.DocAvenant.Id)
            ).ToList();

            var masterCommande = apiAffaireCommande.MasterCommande;

            avenants.Add(masterCommande);
            tableHistoDetails.Add(new Table_AffaireCommandHistoDetail(masterCommande, affaireId, apiAffaireCommande.NumCommande, masterCommande.DocAvenant?.Id)
            {
                IsMaster = true
            });

            foreach (var histoDetail in tableHistoDetails)
            {
                // A stored row with the same Id has the new values copied onto it and is marked
                // for update.
                var dbHistoDetail = Context.AffaireCommandHistoDetail.FirstOrDefault(x => x.Id == histoDetail.Id);

                if (dbHistoDetail is object)
                {
                    dbHistoDetail.UpdateFrom(histoDetail);
                    Context.AffaireCommandHistoDetail.Update(dbHistoDetail);
                    tableHistoDetails.Remove(dbHistoDetail);
                }
            }

            foreach (var histoDetail in tableHistoDetails.ToList())
            {
                // Looks in the change tracker's Local view, so a row already tracked with the same
                // Id is updated in place and the new instance is dropped. Adding it as well would
                // put two tracked entities with one key.
                var existing = Context.AffaireCommandHistoDetail.Local.FirstOrDefault(x => x.Id == histoDetail.Id);

                if (existing != null)
                {
                    existing.UpdateFrom(histoDetail);
                    tableHistoDetails.Remove(histoDetail);
                }
            }

            // Whatever remains has no existing counterpart and is added as new rows.
            Context.AffaireCommandHistoDetail.AddRange(tableHistoDetails);

            return avenants;
        }
        #endregion
    }
}
