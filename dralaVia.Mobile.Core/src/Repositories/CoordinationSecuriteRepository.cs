/*
 * Stores and loads the local copies of two document kinds, ICP and FAR, with their child rows:
 * participants, risks, prevention measures and, for ICP only, planning phases. It also handles
 * risk category tables keyed by FkIdPlaqueERDF and attached files keyed by affaire. Every public
 * method touches Context only while holding RepositoryLock, and private helpers called inside such
 * a block rely on the caller's lock; C# locks are reentrant, so helpers that lock again do not
 * block. FullInsertOrUpdate writes the header, deletes the stored children through CleanRelations
 * and re-adds them from the given object, while OneICPById and OneFARById rebuild the object graph
 * from the rows. Rows created on the device get negative ids, and the AddOrUpdate methods treat id
 * 0 as new.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using dralaVia.EfCore;
using dralaVia.Mobile.Core.Database.Tables;
using dralaVia.Mobile.Core.Extensions;
using dralaVia.Mobile.Core.Repositories.Base;
using Microsoft.EntityFrameworkCore;

namespace dralaVia.Mobile.Core.Repositories
{
    /// <summary>
    /// All queries and writes go through the Context inherited from RepositoryBase and are
    /// serialized on its RepositoryLock.
    /// </summary>
    public class CoordinationSecuriteRepository : RepositoryBase
    {
        public CoordinationSecuriteRepository(ApplicationDbContext context) : base(context)
        {
        }

        /// <summary>
        /// Sets LastSync on one InspectionCommunePrealable row through a raw SQL statement, binding
        /// dt and id to the two placeholders in that order. The string has no interpolation holes,
        /// so it stays a fixed SQL text. The result is whatever Context.Execute returns.
        /// </summary>
        public int LastSyncSetICP(int id, DateTime dt)
        {
            lock (RepositoryLock)
            {
                return Context.Execute($"UPDATE InspectionCommunePrealable SET LastSync = ? WHERE Id = ?", dt, id);
            }
        }

        /// <summary>
        /// Queues removal of every FichesAnalyseRisques row whose Id is above zero and saves. The
        /// child tables are not touched here.
        /// </summary>
        public void DeleteFAR()
        {
            lock (RepositoryLock)
            {
                Context.FichesAnalyseRisques.RemoveRange(_ => _.Id > 0);
                Context.SaveChanges();
            }
        }

        /// <summary>
        /// Returns the full ICP graph for id, or null when no header row has that id.
        /// </summary>
        public IInspectionCommunePrealable? OneICPById(int id)
        {
            lock (RepositoryLock)
            {
                var icp = Context.InspectionCommunePrealables.FirstOrDefault(_ => _.Id == id);

                return icp != null ? BuildOneInspectionCommunePrealable(icp) : null;
            }
        }

        /// <summary>
        /// Builds the object graph from one header row. Caller must hold RepositoryLock. It runs
        /// one query each for participants, phases and risks, then one more query per risk for its
        /// measures, so three risks cost six queries in all.
        /// </summary>
        private InspectionCommunePrealable BuildOneInspectionCommunePrealable(Table_InspectionCommunePrealable t_icp)
        {
            var intervenants = Context.IntervenantsICP.Where(_ => _.FkIdInspectionCommunePrealable == t_icp.Id).ToArray();
            var listIdIntervenants = intervenants.ToArray().Select(b => b.Id).ToArray();
            // Fetches the phases of all participants in a single query instead of one query per
            // participant.
            var phasePlanningIcps = Context.PhasesPlanningICP.Where(_ => listIdIntervenants.Contains(_.FkIdIntervenantHasIcp)).ToArray();
            var risques = Context.RisquesICP.Where(_ => _.FkIdInspectionCommunePrealable == t_icp.Id).ToArray();

            var icp = new InspectionCommunePrealable(t_icp);
            // Each risk is wrapped and given the measures whose FkIdRisque matches its id before
            // it is added to the document.
            foreach (var risqueIcp in risques)
            {
                var risque = new RisqueICP(risqueIcp);
                var mesures = Context.MesuresPreventionICP.Where(_ => _.FkIdRisque == risque.Id).ToArray();
                risque.MesurePrevention.AddRange(mesures.Select(b => new MesurePreventionICP(b)));

                icp.Risques.Add(risque);
            }

            foreach (var tableIntervenantIcp in intervenants)
            {
                var int_icp = new IntervenantICP(tableIntervenantIcp);

                // Matches phases to participants in memory by foreign key. For example,
                // participants 5 and 7 with phases keyed 5, 5 and 7 end up with two phases and one
                // phase.
                foreach (var phasePlanningIcpEl in phasePlanningIcps)
                {
                    if (phasePlanningIcpEl.FkIdIntervenantHasIcp == int_icp.Id)
                    {
                        var phaseEl = new PhasePlanningICP(phasePlanningIcpEl);
                        int_icp.PhasesPlanning.Add(phaseEl);
                    }
                }

                icp.Intervenants.Add(int_icp);
            }

            return icp;
        }


        /// <summary>
        /// Saves a whole ICP: the header is inserted or updated, then every stored participant,
        /// phase, risk and measure of that id is queued for deletion and the children of icp are
        /// added anew. A child stored before but absent from icp is therefore removed. Everything
        /// is committed by the single SaveChanges at the end. Throws ArgumentNullException on null,
        /// and returns the same icp instance rather than the row objects.
        /// </summary>
        public IInspectionCommunePrealable FullInsertOrUpdate(IInspectionCommunePrealable icp)
        {
            if (icp == null)
                throw new ArgumentNullException(nameof(icp));

            lock (RepositoryLock)
            {
                // Only decides between Add and Update; the row found here is not otherwise used.
                var bddIcp = Context.InspectionCommunePrealables.FirstOrDefault(_ => _.Id == icp.Id);
                var tableIcp = new Table_InspectionCommunePrealable(icp);
                // Intervenants may be null. In that case idIntervs and idPhases stay null and no
                // participant or phase row is added.
                var idIntervs = icp.Intervenants?.Select(b => new Table_IntervenantICP(b)).ToArray();
                // Risques has no null guard, unlike Intervenants.
                var idRisques = icp.Risques.Select(b => new Table_RisqueICP(b)).ToArray();
                // Phases are taken from the converted participant rows; participants whose
                // PhasesPlanning is null add nothing.
                var idPhases = idIntervs?.Where(b => b.PhasesPlanning != null).SelectMany(b => b.PhasesPlanning.Select(p => new Table_PhasePlanningICP(p))).ToArray();

                if (bddIcp == null)
                {
                    Context.InspectionCommunePrealables.Add(tableIcp);
                }
                else
                {
                    Context.InspectionCommunePrealables.Update(tableIcp);
                }

                // tableIcp is typed as an ICP row, so the ICP overload of CleanRelations runs. It
                // uses the header's Id and only queues removals.
                CleanRelations(tableIcp);

                if (idIntervs != null)
                    Context.IntervenantsICP.AddRange(idIntervs);
                if (idPhases != null)
                    Context.PhasesPlanningICP.AddRange(idPhases);

                // Each risk row is queued before its measures. Both go out with the final
                // SaveChanges, so their relative order here does not decide the save order.
                foreach (var c in idRisques)
                {
                    var mp = c.GetMesurePrevention()?.Select(b => new Table_MesurePreventionICP(b));
                    Context.RisquesICP.Add((Table_RisqueICP) c);
                    if (mp != null)
                        Context.MesuresPreventionICP.AddRange(mp);
                }
                Context.SaveChanges();
            }
            return icp;
        }

        /// <summary>
        /// Collects the ids of stored children of one ICP, then queues their removal: phases first,
        /// since they point to participants, then risks along with their measures, then
        /// participants. Nothing is saved here; the caller's SaveChanges commits it.
        /// </summary>
        private void CleanRelations(IInspectionCommunePrealable icp)
        {
            var idIntervs = Context.IntervenantsICP.Where(_ => _.FkIdInspectionCommunePrealable == icp.Id).ToArray().Select(b => b.Id).ToArray();
            // Phases are found through the participant ids, because a phase row links to a
            // participant, not to the ICP.
            var idPhases = Context.PhasesPlanningICP.Where(_ => idIntervs.Contains(_.FkIdIntervenantHasIcp)).ToArray().Select(b => b.Id).ToArray();
            var idRisques = Context.RisquesICP.Where(_ => _.FkIdInspectionCommunePrealable == icp.Id).ToArray().Select(b => b.Id).ToArray();

            DeletePhases(idPhases);
            DeleteRisquesICP(idRisques);
            DeleteIntervenantsICP(idIntervs);
        }

        /// <summary>
        /// Same as LastSyncSetICP, for one FicheAnalyseRisques row.
        /// </summary>
        public int LastSyncSetFAR(int id, DateTime dt)
        {
            lock (RepositoryLock)
            {
                return Context.Execute($"UPDATE FicheAnalyseRisques SET LastSync = ? WHERE Id = ?", dt, id);
            }
        }

        /// <summary>
        /// Returns the full FAR graph for id, or null when no header row has that id.
        /// </summary>
        public IFicheAnalyseRisques? OneFARById(int id)
        {
            lock (RepositoryLock)
            {
                var far = Context.FichesAnalyseRisques.FirstOrDefault(_ => _.Id == id);

                return far != null ? BuildOneFicheAnalyseRisques(far) : null;
            }
        }

        /// <summary>
        /// Builds a FAR graph like BuildOneInspectionCommunePrealable, without phases. Caller must
        /// hold RepositoryLock. It runs one query for participants, one for risks and one per risk
        /// for its measures.
        /// </summary>
        private FicheAnalyseRisques BuildOneFicheAnalyseRisques(Table_FicheAnalyseRisques t_far)
        {
            var intervenants = Context.IntervenantsFAR.Where(_ => _.FkIdFicheAnalyseRisques == t_far.Id).ToArray();
            var risques = Context.RisquesFAR.Where(_ => _.FkIdFicheAnalyseRisques == t_far.Id).ToArray();

            var far = new FicheAnalyseRisques(t_far);
            foreach (var risqueFar in risques)
            {
                var risque = new RisqueFAR(risqueFar);
                var mesures = Context.MesuresPreventionFAR.Where(_ => _.FkIdRisque == risque.Id).ToArray();
                risque.MesurePrevention.AddRange(mesures.Select(b => new MesurePreventionFAR(b)));

                far.Risques.Add(risque);
            }

            var intervenantFar = intervenants.Select(b => new IntervenantFAR(b));
            far.Intervenants.AddRange(intervenantFar);

            return far;
        }

        /// <summary>
        /// Saves a whole FAR with the same replace-all-children scheme as the ICP overload: header
        /// added or updated, stored risks, measures and participants removed, then the given ones
        /// added. Throws on null and returns the same far instance.
        /// </summary>
        public IFicheAnalyseRisques FullInsertOrUpdate(IFicheAnalyseRisques far)
        {
            if (far == null)
                throw new ArgumentNullException(nameof(far));

            lock (RepositoryLock)
            {
                var bddFar = Context.FichesAnalyseRisques.FirstOrDefault(_ => _.Id == far.Id);
                var tableFar = new Table_FicheAnalyseRisques(far);
                var idIntervs = far.Intervenants?.Select(b => new Table_IntervenantFAR(b)).ToArray();
                var idRisques = far.Risques.Select(b => new Table_RisqueFAR(b)).ToArray();

                if (bddFar == null)
                {
                    Context.FichesAnalyseRisques.Add(tableFar);
                }
                else
                {
                    Context.FichesAnalyseRisques.Update(tableFar);
                }

                // Resolves to the FAR overload. Because DeleteIntervenantsFAR calls SaveChanges,
                // the header change and the queued removals are written at that point, before the
                // new children are added.
                CleanRelations(tableFar);

                foreach (var c in idRisques)
                {
                    var mp = c.GetMesurePrevention()?.Select(b => new Table_MesurePreventionFAR(b));
                    Context.RisquesFAR.Add((Table_RisqueFAR) c);
                    if (mp != null)
                        Context.MesuresPreventionFAR.AddRange(mp);

                }
                // New participants are queued after the risks and committed by the SaveChanges
                // below.
                if (idIntervs != null)
                    Context.IntervenantsFAR.AddRange(idIntervs);
                Context.SaveChanges();
            }
            return far;
        }

        /// <summary>
        /// Queues removal of all stored risks of this FAR with their measures, then removes its
        /// participants. That last step saves the context.
        /// </summary>
        private void CleanRelations(IFicheAnalyseRisques far)
        {
            var idRisques = Context.RisquesFAR.Where(_ => _.FkIdFicheAnalyseRisques == far.Id).ToArray().Select(b => b.Id).ToArray();
            var idIntervs = Context.IntervenantsFAR.Where(_ => _.FkIdFicheAnalyseRisques == far.Id).ToArray().Select(b => b.Id).ToArray();


            DeleteRisquesFAR(idRisques);
            DeleteIntervenantsFAR(idIntervs);
        }

        /// <summary>
        /// Returns the file rows of one affaire; when none match, the shared empty array is
        /// returned instead of the queried one.
        /// </summary>
        public IEnumerable<ICoordinationSecuriteFileLocal> DocumentsSecuByAffaire(int idAffaire)
        {
            lock (RepositoryLock)
            {
                var docs = Context.CoordinationSecuriteFile.Where(_ => _.IdAffaire == idAffaire).ToArray();

                return docs.Any() ? docs : Array.Empty<ICoordinationSecuriteFileLocal>();
            }
        }

        /// <summary>
        /// Marks the incoming file as ToBeInserted before building the row from it, so both see
        /// that status. Then it inserts the row and returns the saved row rather than the argument.
        /// Throws ArgumentNullException on null.
        /// </summary>
        public ICoordinationSecuriteFileLocal AddFile(ICoordinationSecuriteFile file)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));

            lock (RepositoryLock)
            {
                file.Touch(SyncStatus.ToBeInserted);
                var bdd = new Table_CoordinationSecuriteFile(file);
                Context.CoordinationSecuriteFile.Add(bdd);
                Context.SaveChanges();
                return bdd;
            }
        }

        /// <summary>
        /// Removes every file row whose IdDocument equals id, so duplicates go together, and
        /// returns the value RemoveRange reports.
        /// </summary>
        public int DeleteFileById(int id)
        {
            lock (RepositoryLock)
            {
                var result = Context.CoordinationSecuriteFile.RemoveRange(_ => _.IdDocument == id);
                Context.SaveChanges();
                return result;
            }
        }

        /// <summary>
        /// Sets LastSync on all category rows of one FkIdPlaqueERDF at once, not on a single row.
        /// </summary>
        public int LastSyncSetCategorieForDR(int idPlaque, DateTime dt)
        {
            lock (RepositoryLock)
            {
                return Context.Execute($"UPDATE TypeCategorieRisque SET LastSync = ? WHERE FkIdPlaqueERDF = ?", dt, idPlaque);
            }
        }

        /// <summary>
        /// Same as LastSyncSetCategorieForDR, for the sub-category table.
        /// </summary>
        public int LastSyncSetSousCategorieForDR(int idPlaque, DateTime dt)
        {
            lock (RepositoryLock)
            {
                return Context.Execute($"UPDATE TypeSousCategorieRisque SET LastSync = ? WHERE FkIdPlaqueERDF = ?", dt, idPlaque);
            }
        }

        /// <summary>
        /// Inserts each category in one batch committed by a single SaveChanges. Each input is
        /// marked ToBeInserted before its row is built. Returns the created rows in input order;
        /// throws on a null sequence.
        /// </summary>
        public IEnumerable<ITypeCategorieRisque> AddCategorieRisques(IEnumerable<ITypeCategorieRisque> cats)
        {
            if (cats == null)
                throw new ArgumentNullException(nameof(cats));

            var list = new List<ITypeCategorieRisque>();
            lock (RepositoryLock)
            {
                foreach (var r in cats)
                {
                    r.Touch(SyncStatus.ToBeInserted);
                    var rb = new Table_TypeCategorieRisque(r);
                    Context.TypeCategorieRisques.Add(rb);
                    list.Add(rb);
                }

                Context.SaveChanges();
            }

            return list;
        }

        /// <summary>
        /// Removes all categories of one FkIdPlaqueERDF and returns the value RemoveRange reports.
        /// </summary>
        public int DeleteCategorieRisquesByDr(int idPlaque)
        {
            lock (RepositoryLock)
            {
                var result = Context.TypeCategorieRisques.RemoveRange(_ => _.FkIdPlaqueERDF == idPlaque);
                Context.SaveChanges();

                return result;
            }
        }

        /// <summary>
        /// Categories of one FkIdPlaqueERDF; an empty match gives the shared empty array.
        /// </summary>
        public IEnumerable<ITypeCategorieRisque> CategorieRisquesByDr(int idPlaque)
        {
            lock (RepositoryLock)
            {
                var risques = Context.TypeCategorieRisques.Where(_ => _.FkIdPlaqueERDF == idPlaque).ToArray();

                return risques.Any() ? risques : Array.Empty<ITypeCategorieRisque>();
            }
        }

        /// <summary>
        /// Returns the stored row itself, or null when no sub-category has that id.
        /// </summary>
        public ITypeSousCategorieRisque? GetSousCategorieById(int idSousCat)
        {
            lock (RepositoryLock)
            {
                return Context.TypeSousCategorieRisques.FirstOrDefault(_ => _.Id == idSousCat);
            }
        }

        /// <summary>
        /// Sub-categories of one FkIdPlaqueERDF; an empty match gives the shared empty array.
        /// </summary>
        public IEnumerable<ITypeSousCategorieRisque> SousCategorieRisquesByDr(int idPlaque)
        {
            lock (RepositoryLock)
            {
                var risques = Context.TypeSousCategorieRisques.Where(_ => _.FkIdPlaqueERDF == idPlaque).ToArray();

                return risques.Any() ? risques : Array.Empty<ITypeSousCategorieRisque>();
            }
        }

        /// <summary>
        /// Batch insert of sub-categories, same as AddCategorieRisques: each input is touched as
        /// ToBeInserted, all rows are saved once, and the rows are returned in input order.
        /// </summary>
        public IEnumerable<ITypeSousCategorieRisque> AddSousCategorieRisques(IEnumerable<ITypeSousCategorieRisque> sousCats)
        {
            if (sousCats == null)
                throw new ArgumentNullException(nameof(sousCats));

            var list = new List<ITypeSousCategorieRisque>();
            lock (RepositoryLock)
            {
                foreach (var r in sousCats)
                {
                    r.Touch(SyncStatus.ToBeInserted);
                    var rb = new Table_TypeSousCategorieRisque(r);
                    Context.TypeSousCategorieRisques.Add(rb);
                    list.Add(rb);
                }

                Context.SaveChanges();
            }

            return list;
        }

        /// <summary>
        /// Removes all sub-categories of one FkIdPlaqueERDF and returns the value RemoveRange
        /// reports.
        /// </summary>
        public int DeleteSousCategorieRisquesByDr(int idPlaque)
        {
            lock (RepositoryLock)
            {
                var result = Context.TypeSousCategorieRisques.RemoveRange(_ => _.FkIdPlaqueERDF == idPlaque);
                Context.SaveChanges();

                return result;
            }
        }

        /// <summary>
        /// Returns the stored participant rows of one ICP as an array, without their phases.
        /// </summary>
        public IEnumerable<IIntervenantICP> GetIntervenantsFromICP(int idIcp)
        {
            lock (RepositoryLock)
            {
                return Context.IntervenantsICP.Where(_ => _.FkIdInspectionCommunePrealable == idIcp).ToArray();
            }
        }

        public IEnumerable<IIntervenantFAR> GetIntervenantsFromFAR(int idFar)
        {
            lock (RepositoryLock)
            {
                return Context.IntervenantsFAR.Where(_ => _.FkIdFicheAnalyseRisques == idFar).ToArray();
            }
        }

        /// <summary>
        /// Removes one participant row by id and saves. An id with no row saves nothing.
        /// </summary>
        public void DeleteIntervenantICP(int id)
        {
            lock (RepositoryLock)
            {
                DeleteIntervenantsICP(new[] {id});
                Context.SaveChanges();
            }
        }

        /// <summary>
        /// Picks the next device-only participant id below all existing negative ones: with -1 and
        /// -3 stored, Min is -3 and the result is -4. With no negative id, Min on the empty set
        /// throws InvalidOperationException, which is caught so that -1 is returned.
        /// </summary>
        private int NextFreeLocalOnlyIdIntervenant()
        {
            try
            {
                lock (RepositoryLock)
                {
                    return Context.IntervenantsICP.Where(_ => _.Id < 0).Min(_ => _.Id) - 1;
                }
            }
            catch (InvalidOperationException)
            {
            }

            return -1;
        }

        /// <summary>
        /// Replaces the stored participant of the same id with a row built from the argument. It
        /// returns the SaveChanges count, or 0 when no row has that id, in which case nothing is
        /// written.
        /// </summary>
        private int UpdateIntervenant(IIntervenantICP intervenant)
        {
            lock (RepositoryLock)
            {
                var bddIntervenant = Context.IntervenantsICP.FirstOrDefault(_ => _.Id == intervenant.Id);
                if (bddIntervenant != null)
                {
                    Context.IntervenantsICP.Update(new Table_IntervenantICP(intervenant));
                    return Context.SaveChanges();
                }
            }

            return 0;
        }

        /// <summary>
        /// A nonzero id goes to UpdateIntervenant, which writes nothing when the id is not stored.
        /// Id 0 gets a fresh negative id, written back onto the argument, and is inserted. Returns
        /// the SaveChanges count.
        /// </summary>
        public int AddOrUpdateIntervenantLocal(IIntervenantICP intervenant)
        {
            if (intervenant.Id != 0)
            {
                return UpdateIntervenant(intervenant);
            }

            intervenant.Id = NextFreeLocalOnlyIdIntervenant();
            var tp = new Table_IntervenantICP(intervenant);
            lock (RepositoryLock)
            {
                Context.IntervenantsICP.Add(tp);
                return Context.SaveChanges();
            }
        }

        /// <summary>
        /// Queues removal of the participant rows whose ids are listed, without saving. Caller
        /// holds the lock and saves.
        /// </summary>
        private void DeleteIntervenantsICP(IEnumerable<int> idIntervs)
        {
            foreach (var r in Context.IntervenantsICP.Where(_ => idIntervs.Contains(_.Id)).ToArray())
            {
                Context.IntervenantsICP.Remove(r);
            }
        }

        /// <summary>
        /// Unlike DeleteIntervenantsICP, this takes the lock and calls SaveChanges itself, which
        /// writes every change pending in the context at that moment.
        /// </summary>
        private void DeleteIntervenantsFAR(IEnumerable<int> idIntervs)
        {
            lock (RepositoryLock)
            {
                foreach (var r in Context.IntervenantsFAR.Where(_ => idIntervs.Contains(_.Id)).ToArray())
                {
                    Context.IntervenantsFAR.Remove(r);
                }

                Context.SaveChanges();
            }
        }

        /// <summary>
        /// Single risk row by id, or null; its measures are not loaded.
        /// </summary>
        public IRisqueICP? RisqueICPFromId(int id)
        {
            lock (RepositoryLock)
            {
                return Context.RisquesICP.FirstOrDefault(_ => _.Id == id);
            }
        }

        public IRisqueFAR? RisqueFARFromId(int id)
        {
            lock (RepositoryLock)
            {
                return Context.RisquesFAR.FirstOrDefault(_ => _.Id == id);
            }
        }

        /// <summary>
        /// Risk rows of one ICP as an array, without measures.
        /// </summary>
        public IEnumerable<IRisqueICP> GetRisquesFromICP(int idIcp)
        {
            lock (RepositoryLock)
            {
                return Context.RisquesICP.Where(_ => _.FkIdInspectionCommunePrealable == idIcp).ToArray();
            }
        }

        public IEnumerable<IRisqueFAR> GetRisquesFromFAR(int idFar)
        {
            lock (RepositoryLock)
            {
                return Context.RisquesFAR.Where(_ => _.FkIdFicheAnalyseRisques == idFar).ToArray();
            }
        }

        /// <summary>
        /// Removes one risk with its measures and commits both in one SaveChanges.
        /// </summary>
        public void DeleteRisqueICP(int id)
        {
            lock (RepositoryLock)
            {
                DeleteRisquesICP(new[] {id});
                Context.SaveChanges();
            }
        }

        public void DeleteRisqueFAR(int id)
        {
            lock (RepositoryLock)
            {
                DeleteRisquesFAR(new[] {id});
                Context.SaveChanges();
            }
        }

        /// <summary>
        /// Next device-only ICP risk id, with the same rule as NextFreeLocalOnlyIdIntervenant: the
        /// lowest negative id minus one, or -1 when there is none.
        /// </summary>
        private int NextFreeLocalOnlyIdRisqueICP()
        {
            try
            {
                lock (RepositoryLock)
                {
                    return Context.RisquesICP.Where(_ => _.Id < 0).Min(_ => _.Id) - 1;
                }
            }
            catch (InvalidOperationException)
            {
            }

            return -1;
        }

        /// <summary>
        /// Next device-only FAR risk id: the lowest negative id minus one, or -1 when the table has
        /// no negative id.
        /// </summary>
        private int NextFreeLocalOnlyIdRisqueFAR()
        {
            try
            {
                lock (RepositoryLock)
                {
                    return Context.RisquesFAR.Where(_ => _.Id < 0).Min(_ => _.Id) - 1;
                }
            }
            catch (InvalidOperationException)
            {
            }

            return -1;
        }

        /// <summary>
        /// Overwrites the stored ICP risk of the same id. Returns the SaveChanges count, or 0
        /// without writing when the id is absent.
        /// </summary>
        private int UpdateRisqueICP(IRisqueICP risque)
        {
            lock (RepositoryLock)
            {
                var bddRisque = Context.RisquesICP.FirstOrDefault(_ => _.Id == risque.Id);
                if (bddRisque != null)
                {
                    Context.RisquesICP.Update(new Table_RisqueICP(risque));
                    return Context.SaveChanges();
                }
            }

            return 0;
        }

        /// <summary>
        /// Overwrites the stored FAR risk of the same id. Returns the SaveChanges count, or 0
        /// without writing when the id is absent.
        /// </summary>
        private int UpdateRisqueFAR(IRisqueFAR risque)
        {
            lock (RepositoryLock)
            {
                var bddRisque = Context.RisquesFAR.FirstOrDefault(_ => _.Id == risque.Id);
                if (bddRisque != null)
                {
                    Context.RisquesFAR.Update(new Table_RisqueFAR(risque));
                    return Context.SaveChanges();
                }
            }

            return 0;
        }

        /// <summary>
        /// Always inserts: any id already on the risk is replaced by a fresh negative id, written
        /// back onto the argument.
        /// </summary>
        public void AddRisqueLocal(IRisqueICP risque)
        {
            risque.Id = NextFreeLocalOnlyIdRisqueICP();
            var tp = new Table_RisqueICP(risque);
            lock (RepositoryLock)
            {
                Context.RisquesICP.Add(tp);
                Context.SaveChanges();
            }
        }

        /// <summary>
        /// Nonzero id means update, which writes nothing if the id is not stored; id 0 is inserted
        /// under a fresh negative id written back onto the argument.
        /// </summary>
        public int AddOrUpdateRisqueICPLocal(IRisqueICP risque)
        {
            if (risque.Id != 0)
            {
                return UpdateRisqueICP(risque);
            }

            risque.Id = NextFreeLocalOnlyIdRisqueICP();
            var tp = new Table_RisqueICP(risque);
            lock (RepositoryLock)
            {
                Context.RisquesICP.Add(tp);
                return Context.SaveChanges();
            }
        }

        /// <summary>
        /// FAR counterpart of AddOrUpdateRisqueICPLocal, with the same id rules and the same
        /// returned SaveChanges count.
        /// </summary>
        public int AddOrUpdateRisqueFARLocal(IRisqueFAR risque)
        {
            if (risque.Id != 0)
            {
                return UpdateRisqueFAR(risque);
            }

            risque.Id = NextFreeLocalOnlyIdRisqueFAR();
            var tp = new Table_RisqueFAR(risque);
            lock (RepositoryLock)
            {
                Context.RisquesFAR.Add(tp);
                return Context.SaveChanges();
            }
        }

        /// <summary>
        /// Queues removal of the listed ICP risks and of every measure whose FkIdRisque is among
        /// those ids, so no measure is left pointing at a removed risk. Nothing is saved here.
        /// </summary>
        private void DeleteRisquesICP(IEnumerable<int> idRisques)
        {
            var risques = Context.RisquesICP.Where(_ => idRisques.Contains(_.Id)).ToArray();
            // Measures are matched by the requested ids, not by the risks found, so measures of an
            // id with no risk row are removed too.
            foreach (var rr in Context.MesuresPreventionICP.Where(_ => idRisques.Contains(_.FkIdRisque)).ToArray())
            {
                Context.MesuresPreventionICP.Remove(rr);
            }
            foreach (var r in risques)
            {
                Context.RisquesICP.Remove(r);
            }
        }

        /// <summary>
        /// FAR counterpart of DeleteRisquesICP: queues removal of the listed risks and their
        /// measures without saving.
        /// </summary>
        private void DeleteRisquesFAR(IEnumerable<int> idRisques)
        {
            var risques = Context.RisquesFAR.Where(_ => idRisques.Contains(_.Id)).ToArray();
            foreach (var rr in Context.MesuresPreventionFAR.Where(_ => idRisques.Contains(_.FkIdRisque)).ToArray())
            {
                Context.MesuresPreventionFAR.Remove(rr);
            }
            foreach (var r in risques)
            {
                Context.RisquesFAR.Remove(r);
            }
        }

        /// <summary>
        /// Replaces the in-memory risk list of icp with what the database holds for its id, each
        /// risk carrying its measures. Risks added to the object but not saved are dropped.
        /// </summary>
        public void RebuildRisquesFromLocal(InspectionCommunePrealable icp)
        {
            // Emptied before the lock is taken, so the list is cleared even when no row matches.
            icp.Risques.RemoveAll(_ => true);

            lock (RepositoryLock)
            {
                var tableRisquesIcp = Context.RisquesICP.Where(_ => _.FkIdInspectionCommunePrealable == icp.Id).ToArray();

                foreach (var tableRisqueIcp in tableRisquesIcp)
                {
                    var mesures = Context.MesuresPreventionICP.Where(_ => _.FkIdRisque == tableRisqueIcp.Id).ToArray();
                    var risqueIcp = new RisqueICP(tableRisqueIcp);

                    risqueIcp.MesurePrevention.AddRange(mesures.Select(b => new MesurePreventionICP(b)));

                    icp.Risques.Add(risqueIcp);
                }
            }
        }

        /// <summary>
        /// FAR counterpart of the ICP overload; a null far is ignored without error.
        /// </summary>
        public void RebuildRisquesFromLocal(FicheAnalyseRisques far)
        {
            if (far == null)
                return;

            far.Risques.RemoveAll(_ => true);

            lock (RepositoryLock)
            {
                var tableRisquesFar = Context.RisquesFAR.Where(_ => _.FkIdFicheAnalyseRisques == far.Id).ToArray();

                foreach (var tableRisqueFar in tableRisquesFar)
                {
                    var mesures = Context.MesuresPreventionFAR.Where(_ => _.FkIdRisque == tableRisqueFar.Id).ToArray();
                    var risqueFar = new RisqueFAR(tableRisqueFar);

                    risqueFar.MesurePrevention.AddRange(mesures.Select(b => new MesurePreventionFAR(b)));

                    far.Risques.Add(risqueFar);
                }
            }
        }

        /// <summary>
        /// Single phase row by id, or null.
        /// </summary>
        public IPhasePlanningICP? PhaseFromId(int id)
        {
            lock (RepositoryLock)
            {
                return Context.PhasesPlanningICP.FirstOrDefault(_ => _.Id == id);
            }
        }

        public void DeletePhase(int id)
        {
            // This locks on RepositoryLock, so it excludes the other methods.
            lock (RepositoryLock)
            {
                DeletePhases(new[] {id});
                Context.SaveChanges();
            }
        }

        /// <summary>
        /// Always inserts under a fresh negative id, overwriting any id already set on phase.
        /// </summary>
        public void AddPhaseLocal(IPhasePlanningICP phase)
        {
            phase.Id = NextFreeLocalOnlyIdPhase();
            var tp = new Table_PhasePlanningICP(phase);
            lock (RepositoryLock)
            {
                Context.PhasesPlanningICP.Add(tp);
                Context.SaveChanges();
            }
        }

        /// <summary>
        /// Next device-only phase id: the lowest negative id minus one, or -1 when no negative id
        /// exists and Min throws.
        /// </summary>
        private int NextFreeLocalOnlyIdPhase()
        {
            try
            {
                lock (RepositoryLock)
                {
                    return Context.PhasesPlanningICP.Where(_ => _.Id < 0).Min(_ => _.Id) - 1;
                }
            }
            catch (InvalidOperationException)
            {
            }

            return -1;
        }

        /// <summary>
        /// Overwrites the stored phase of the same id. Returns the SaveChanges count, or 0 without
        /// writing when the id is absent.
        /// </summary>
        private int UpdatePhase(IPhasePlanningICP phase)
        {
            lock (RepositoryLock)
            {
                var bddPhase = Context.PhasesPlanningICP.FirstOrDefault(_ => _.Id == phase.Id);
                if (bddPhase != null)
                {
                    Context.PhasesPlanningICP.Update(new Table_PhasePlanningICP(phase));
                    return Context.SaveChanges();
                }
            }

            return 0;
        }

        /// <summary>
        /// Nonzero id means update, which writes nothing if the id is not stored; id 0 is inserted
        /// under a fresh negative id written back onto phase. Returns the SaveChanges count.
        /// </summary>
        public int AddOrUpdatePhaseLocal(IPhasePlanningICP phase)
        {
            if (phase.Id != 0)
            {
                return UpdatePhase(phase);
            }

            phase.Id = NextFreeLocalOnlyIdPhase();
            var tp = new Table_PhasePlanningICP(phase);
            lock (RepositoryLock)
            {
                Context.PhasesPlanningICP.Add(tp);
                return Context.SaveChanges();
            }
        }

        /// <summary>
        /// Queues removal of the phases whose ids are listed, without saving. Caller holds the lock
        /// and saves.
        /// </summary>
        private void DeletePhases(IEnumerable<int> idPhases)
        {
            foreach (var r in Context.PhasesPlanningICP.Where(_ => idPhases.Contains(_.Id)).ToArray())
            {
                Context.PhasesPlanningICP.Remove(r);
            }
        }

        /// <summary>
        /// Single ICP measure row by id, or null.
        /// </summary>
        public IMesurePreventionICP? MesureICPFromId(int id)
        {
            lock (RepositoryLock)
            {
                return Context.MesuresPreventionICP.FirstOrDefault(_ => _.Id == id);
            }
        }

        public IMesurePreventionFAR? MesureFARFromId(int id)
        {
            lock (RepositoryLock)
            {
                return Context.MesuresPreventionFAR.FirstOrDefault(_ => _.Id == id);
            }
        }

        /// <summary>
        /// Overwrites the stored ICP measure of the same id. Returns the SaveChanges count, or 0
        /// without writing when the id is absent.
        /// </summary>
        private int UpdateMesureICP(IMesurePreventionICP mesure)
        {
            lock (RepositoryLock)
            {
                var bddMesure = Context.MesuresPreventionICP.FirstOrDefault(_ => _.Id == mesure.Id);
                if (bddMesure != null)
                {
                    Context.MesuresPreventionICP.Update(new Table_MesurePreventionICP(mesure));
                    return Context.SaveChanges();
                }
            }

            return 0;
        }

        /// <summary>
        /// Overwrites the stored FAR measure of the same id. Returns the SaveChanges count, or 0
        /// without writing when the id is absent.
        /// </summary>
        private int UpdateMesureFAR(IMesurePreventionFAR mesure)
        {
            lock (RepositoryLock)
            {
                var bddMesure = Context.MesuresPreventionFAR.FirstOrDefault(_ => _.Id == mesure.Id);
                if (bddMesure != null)
                {
                    Context.MesuresPreventionFAR.Update(new Table_MesurePreventionFAR(mesure));
                    return Context.SaveChanges();
                }
            }

            return 0;
        }

        /// <summary>
        /// No SaveChanges here, because DeleteMesuresICP saves by itself.
        /// </summary>
        public void DeleteMesureICP(int id)
        {
            lock (RepositoryLock)
            {
                DeleteMesuresICP(new[] {id});
            }
        }

        /// <summary>
        /// No SaveChanges here, because DeleteMesuresFAR saves by itself.
        /// </summary>
        public void DeleteMesureFAR(int id)
        {
            lock (RepositoryLock)
            {
                DeleteMesuresFAR(new[] {id});
            }
        }

        /// <summary>
        /// Next device-only ICP measure id: the lowest negative id minus one, or -1 when none is
        /// negative.
        /// </summary>
        private int NextFreeLocalOnlyIdMesureICP()
        {
            try
            {
                lock (RepositoryLock)
                {
                    return Context.MesuresPreventionICP.Where(_ => _.Id < 0).Min(_ => _.Id) - 1;
                }
            }
            catch (InvalidOperationException)
            {
            }

            return -1;
        }

        /// <summary>
        /// Next device-only FAR measure id: the lowest negative id minus one, or -1 when none is
        /// negative.
        /// </summary>
        private int NextFreeLocalOnlyIdMesureFAR()
        {
            try
            {
                lock (RepositoryLock)
                {
                    return Context.MesuresPreventionFAR.Where(_ => _.Id < 0).Min(_ => _.Id) - 1;
                }
            }
            catch (InvalidOperationException)
            {
            }

            return -1;
        }

        /// <summary>
        /// Nonzero id means update, which writes nothing if the id is not stored; id 0 is inserted
        /// under a fresh negative id written back onto mesure. Returns the SaveChanges count.
        /// </summary>
        public int AddOrUpdateMesureICPLocal(IMesurePreventionICP mesure)
        {
            if (mesure.Id != 0)
            {
                return UpdateMesureICP(mesure);
            }

            mesure.Id = NextFreeLocalOnlyIdMesureICP();
            var tp = new Table_MesurePreventionICP(mesure);
            lock (RepositoryLock)
            {
                Context.MesuresPreventionICP.Add(tp);
                return Context.SaveChanges();
            }
        }

        /// <summary>
        /// FAR counterpart of AddOrUpdateMesureICPLocal, with the same id rules and the same
        /// returned SaveChanges count.
        /// </summary>
        public int AddOrUpdateMesureFARLocal(IMesurePreventionFAR mesure)
        {
            if (mesure.Id != 0)
            {
                return UpdateMesureFAR(mesure);
            }

            mesure.Id = NextFreeLocalOnlyIdMesureFAR();
            var tp = new Table_MesurePreventionFAR(mesure);
            lock (RepositoryLock)
            {
                Context.MesuresPreventionFAR.Add(tp);
                return Context.SaveChanges();
            }
        }

        /// <summary>
        /// Removes the listed ICP measures and saves at once. Any other change pending in the
        /// context is saved with them.
        /// </summary>
        private void DeleteMesuresICP(IEnumerable<int> idMesures)
        {
            Context.MesuresPreventionICP.RemoveRange(_ => idMesures.Contains(_.Id));
            Context.SaveChanges();
        }

        /// <summary>
        /// Removes the listed FAR measures and saves at once. Any other change pending in the
        /// context is saved with them.
        /// </summary>
        private void DeleteMesuresFAR(IEnumerable<int> idMesures)
        {
            Context.MesuresPreventionFAR.RemoveRange(_ => idMesures.Contains(_.Id));
            Context.SaveChanges();
        }
    }
}
