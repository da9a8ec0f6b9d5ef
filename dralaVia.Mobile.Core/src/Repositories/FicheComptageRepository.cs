/*
 * Stores and reloads counting forms and their child rows (general information, meters with their
 * index, circuit breakers, consuels and one cut-off device) through the shared database context,
 * and keeps two reference lists of meter types and breaker makers. Reads load the form row first,
 * then query each child table by the form id to rebuild a FicheComptage model. A save runs inside
 * one transaction: it settles the form id, deletes every stored row for that id, gives new
 * children negative ids and foreign keys, then inserts everything again. Most public methods hold
 * RepositoryLock, and because C# locks are reentrant, locked methods can call each other.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Extensions;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.EfCore;
using dralaVia.Mobile.Core.Database.Tables.FicheComptage;
using dralaVia.Mobile.Core.Extensions;
using dralaVia.Mobile.Core.Repositories.Base;
using FicheComptage = belvaRix.Contracts.Model.FicheComptage.FicheComptage;
using ITable_FicheComptage = dralaVia.Mobile.Core.Database.Tables.FicheComptage.Table_FicheComptage;
using ITable_FicheComptageConsuel = dralaVia.Mobile.Core.Database.Tables.FicheComptage.Table_FicheComptageConsuel;
using ITable_FicheComptageInformationsGenerales = dralaVia.Mobile.Core.Database.Tables.FicheComptage.Table_FicheComptageInformationsGenerales;
using ITable_FicheComptageOrganeCoupure = dralaVia.Mobile.Core.Database.Tables.FicheComptage.Table_FicheComptageOrganeCoupure;
using ITable_FicheComptageCompteur = dralaVia.Mobile.Core.Database.Tables.FicheComptage.Table_FicheComptageCompteur;
using ITable_FicheComptageDisjoncteur = dralaVia.Mobile.Core.Database.Tables.FicheComptage.Table_FicheComptageDisjoncteur;
using ITable_FicheComptageIndex = dralaVia.Mobile.Core.Database.Tables.FicheComptage.Table_FicheComptageIndex;
using ITable_TypeCompteur = dralaVia.Mobile.Core.Database.Tables.FicheComptage.Table_TypeCompteur;
using ITable_ConstructeurDisjoncteur = dralaVia.Mobile.Core.Database.Tables.FicheComptage.Table_ConstructeurDisjoncteur;
using Microsoft.AppCenter.Crashes;

#endregion

namespace dralaVia.Mobile.Core.Repositories
{
    public class FicheComptageRepository : RepositoryBase
    {
        public FicheComptageRepository(ApplicationDbContext dbContext) : base(dbContext)
        {
        }

        /// <summary>
        /// Returns the non-template forms of one affaire, filtered by usage type unless Unknown is
        /// passed. The form rows are read into an array first, then each row is rebuilt with its
        /// own child queries.
        /// </summary>
        public IReadOnlyList<IFicheComptage> AllByIdAffaireAndTypeUtilisation(
            int idAffaire,
            TypeUtilisationEnum typeUtilisation = TypeUtilisationEnum.Unknown)
        {
            lock (RepositoryLock)
            {
                return
                (from table in GetFicheComptageListBaseQuery(idAffaire, false, typeUtilisation).ToArray()
                    select BuildOneFicheComptage(table)
                    into b
                    where b != null
                    select b).ToArray();
            }
        }

        /// <summary>
        /// Maps each non-template form id of the affaire to the NumeroPdl of its general
        /// information row; forms without such a row are absent from the result.
        /// </summary>
        public Dictionary<int, string> AllNumPdlByIdAffaire(int idAffaire)
        {
            lock (RepositoryLock)
            {
                // The form ids are read into memory and then used as a list in the second query's
                // Contains filter.
                var fiches = Context.FichesComptage
                    .Where(_ => _.FkIdAffaire == idAffaire && !_.IsTemplate).ToArray()
                    .Select(f => f.Id);
                    
                // ToDictionary throws ArgumentException if two general information rows share the
                // same form id.
                return Context.InformationsGenerales.Where(_ => fiches.Contains(_.FkIdFicheComptage))
                    .ToArray()
                    .ToDictionary(i => i.FkIdFicheComptage, i => i.NumeroPdl);
            }
        }

        /// <summary>
        /// Fills a new model from the form row and its child tables, issuing one query per child
        /// table plus one index query per meter.
        /// </summary>
        public FicheComptage BuildOneFicheComptage(IFicheComptage fc)
        {
            var ret = new FicheComptage(fc);

            // General information is loaded first because each meter is built with
            // ret.InformationsGenerales.TypeIntervention.
            BuildInfosGeFicheComptage(fc, ref ret);
            BuildCompteursFicheComptage(fc, ref ret);
            BuildDisjoncteursFicheComptage(fc, ref ret);
            BuildConsuelsFicheComptage(fc, ref ret);
            BuildOrganeCoupureFicheComptage(fc, ref ret);

            return ret;
        }

        /// <summary>
        /// Only the first matching general information row is used; with none, ret keeps whatever
        /// InformationsGenerales the constructor gave it.
        /// </summary>
        private void BuildInfosGeFicheComptage(IFicheComptagePartial fc, ref FicheComptage ret)
        {
            ITable_FicheComptageInformationsGenerales? infos = Context.InformationsGenerales.FirstOrDefault(_ => _.FkIdFicheComptage == fc.Id);
            if (infos == null)
            {
                return;
            }

            InformationsGenerales infosGe = new InformationsGenerales(infos);
            ret.InformationsGenerales = infosGe;
        }

        /// <summary>
        /// For each meter row of the form, looks up its index row by FkIdCompteur and attaches it
        /// to the row before the meter model is built, so the model is created with its index.
        /// </summary>
        private void BuildCompteursFicheComptage(IFicheComptagePartial fc, ref FicheComptage ret)
        {
            ITable_FicheComptageCompteur[] compteurs =
                Context.Compteurs.Where(_ => _.FkIdFicheComptage == fc.Id).ToArray();

            foreach (ITable_FicheComptageCompteur compteur in compteurs)
            {
                ITable_FicheComptageIndex? index = Context.FicheComptageIndex.FirstOrDefault(_ => _.FkIdCompteur == compteur.Id);
                if (index != null)
                {
                    compteur.Index = new Index(index);
                }

                Compteur comp = new Compteur(compteur, ret.InformationsGenerales.TypeIntervention);
                ret.Compteurs.Add(comp);
            }
        }

        /// <summary>
        /// Copies every breaker row of the form into ret.Disjoncteurs, in the order the query
        /// returns them.
        /// </summary>
        private void BuildDisjoncteursFicheComptage(IFicheComptagePartial fc, ref FicheComptage ret)
        {
            ITable_FicheComptageDisjoncteur[] disjoncteurs = Context.Disjoncteurs
                .Where(_ => _.FkIdFicheComptage == fc.Id).ToArray();

            foreach (ITable_FicheComptageDisjoncteur disjoncteur in disjoncteurs)
            {
                Disjoncteur dis = new Disjoncteur(disjoncteur);
                ret.Disjoncteurs.Add(dis);
            }
        }

        /// <summary>
        /// Copies every consuel row of the form into ret.Consuels.
        /// </summary>
        private void BuildConsuelsFicheComptage(IFicheComptagePartial fc, ref FicheComptage ret)
        {
            ITable_FicheComptageConsuel[] consuels = Context.Consuels.Where(_ => _.FkIdFicheComptage == fc.Id).ToArray();

            foreach (ITable_FicheComptageConsuel consuel in consuels)
            {
                Consuel co = new Consuel(consuel);
                ret.Consuels.Add(co);
            }
        }

        /// <summary>
        /// A form carries at most one cut-off device; only the first matching row is used, and with
        /// none the property is left unset.
        /// </summary>
        private void BuildOrganeCoupureFicheComptage(IFicheComptagePartial fc, ref FicheComptage ret)
        {
            ITable_FicheComptageOrganeCoupure? organeCoupure = Context.OrganesCoupure.FirstOrDefault(_ => _.FkIdFicheComptage == fc.Id);
            if (organeCoupure == null)
            {
                return;
            }

            OrganeCoupure orgaco = new OrganeCoupure(organeCoupure);
            ret.OrganeCoupure = orgaco;
        }

        /// <returns>Next generated id valid (not already in use)</returns>
        public int NextFreeLocalOnlyId()
        {
            // Ids below zero are allocated by counting down from the smallest one in use: with
            // stored ids -1 and -3, Min gives -3 and -4 is returned.
            try
            {
                lock (RepositoryLock)
                {
                    return Context.FichesComptage.Where(_ => _.Id < 0).Min(_ => _.Id) - 1;
                }
            }
            catch (InvalidOperationException)
            {
            }

            // Reached when no negative id exists, since Min over an empty sequence throws
            // InvalidOperationException, which is swallowed; -1 then starts the sequence.
            return -1;
        }

        /// <returns>Next generated id valid (not already in use)</returns>
        public int NextFreeLocalOnlyCompteurId()
        {
            try
            {
                lock (RepositoryLock)
                {
                    // Same countdown over meter rows; when no negative id exists, Min throws and
                    // the catch leads to -1.
                    return Context.Compteurs.Where(_ => _.Id < 0)?.Min(_ => _.Id) - 1 ?? -1;
                }
            }
            catch (InvalidOperationException)
            {
            }

            return -1;
        }

        /// <returns>Next generated id valid (not already in use)</returns>
        public int NextFreeLocalOnlyDisjoncteurId()
        {
            try
            {
                lock (RepositoryLock)
                {
                    // Same countdown over breaker rows, returning -1 when none is negative.
                    return Context.Disjoncteurs.Where(_ => _.Id < 0)?.Min(_ => _.Id) - 1 ?? -1;
                }
            }
            catch (InvalidOperationException)
            {
            }

            return -1;
        }

        /// <returns>Next generated id valid (not already in use)</returns>
        public int NextFreeLocalOnlyConsuelId()
        {
            try
            {
                lock (RepositoryLock)
                {
                    // Same countdown over consuel rows, returning -1 when none is negative.
                    return Context.Consuels.Where(_ => _.Id < 0)?.Min(_ => _.Id) - 1 ?? -1;
                }
            }
            catch (InvalidOperationException)
            {
            }

            return -1;
        }

        /// <summary>
        /// Returns null when no form row has this id; otherwise the fully rebuilt model.
        /// </summary>
        public IFicheComptage OneById(int id)
        {
            lock (RepositoryLock)
            {
                ITable_FicheComptage? dbFc = OneTableFcById(id);
                return dbFc != null ? BuildOneFicheComptage(dbFc) : null;
            }
        }

        /// <summary>
        /// Returns the first template row stored for the affaire and usage type, or null.
        /// </summary>
        private IFicheComptage GetTable_FicheComptageTemplateFromIdAffaire(
            int idAffaire,
            TypeUtilisationEnum typeUtilisation)
        {
            lock (RepositoryLock)
            {
                return GetFicheComptageBase(idAffaire, typeUtilisation, true);
            }
        }

        /// <summary>
        /// Gives the id of the affaire's existing template so a template save can overwrite it
        /// instead of adding a second one.
        /// </summary>
        public int? GetExistingFicheComptageTemplateId(int idAffaire, TypeUtilisationEnum typeUtilisation)
        {
            IFicheComptage? ret = GetTable_FicheComptageTemplateFromIdAffaire(idAffaire, typeUtilisation);
            return ret?.Id;
        }

        /// <summary>
        /// Builds the full template model, or returns null when the affaire has no template of that
        /// usage type.
        /// </summary>
        public FicheComptage? GetFicheComptageTemplate(
            int idAffaire,
            TypeUtilisationEnum typeUtilisation)
        {
            IFicheComptage? ret = GetTable_FicheComptageTemplateFromIdAffaire(idAffaire, typeUtilisation);
            if (ret == null)
            {
                return null!;
            }

            return BuildOneFicheComptage(ret);
        }

        /// <summary>
        /// A null idAffaire drops the affaire filter and Unknown drops the usage filter, while
        /// IsTemplate is always matched. The query is deferred, so it runs only when the caller
        /// enumerates it, under whatever lock the caller holds.
        /// </summary>
        public IEnumerable<ITable_FicheComptage> GetFicheComptageListBaseQuery(
            int? idAffaire,
            bool isTemplate,
            TypeUtilisationEnum typeUtilisation = TypeUtilisationEnum.Unknown)
        {
            return Context.FichesComptage.Where(_ =>
                    (idAffaire == null || _.FkIdAffaire == idAffaire)
                    && (typeUtilisation == TypeUtilisationEnum.Unknown || _.TypeUtilisation == typeUtilisation)
                    && _.IsTemplate == isTemplate);
        }

        private IFicheComptage? GetFicheComptageBase(
            int idAffaire,
            TypeUtilisationEnum typeUtilisation,
            bool isTemplate)
        {
            // With several matches, the first row the database returns is taken, as no ordering is
            // applied.
            return GetFicheComptageListBaseQuery(idAffaire, isTemplate, typeUtilisation).FirstOrDefault();
        }

        /// <summary>
        /// Deletes children before the form row and saves once, returning the number of rows
        /// SaveChanges removed. Deleting an id with no rows writes nothing and returns 0.
        /// </summary>
        public int DeleteById(int id)
        {
            lock (RepositoryLock)
            {
                Context.InformationsGenerales.RemoveRange(_ => _.FkIdFicheComptage == id);

                // Meter ids are read before the meters are removed, because index rows are linked
                // to meters and not to the form.
                int[] compteurs = Context.Compteurs.Where(_ => _.FkIdFicheComptage == id).ToArray()
                    .Select(b => b.Id).ToArray(); // save compteurs id for Fk check remove later

                Context.FicheComptageIndex.RemoveRange(_ => compteurs.Contains(_.FkIdCompteur));
                Context.Compteurs.RemoveRange(_ => _.FkIdFicheComptage == id);

                Context.Disjoncteurs.RemoveRange(_ => _.FkIdFicheComptage == id);
                Context.Consuels.RemoveRange(_ => _.FkIdFicheComptage == id);

                Context.OrganesCoupure.RemoveRange(_ => _.FkIdFicheComptage == id);

                Context.FichesComptage.RemoveRange(_ => _.Id == id);

                return Context.SaveChanges();
            }
        }

        /// <summary>
        /// For a template, the id is always replaced by the stored template's id, or 0 when none
        /// exists. An id still at 0 then gets the next free negative id, so a new form saved while
        /// -2 is the smallest id becomes -3. A non-template form keeps any non-zero id it already
        /// has.
        /// </summary>
        private void UpdateIdFicheComptage(ref IFicheComptage fc, bool isTemplate = false)
        {
            if (fc == null)
            {
                throw new ArgumentNullException(nameof(fc));
            }

            // Check existing Fiche Comptage template for this affaire
            if (isTemplate)
            {
                int? ficheComptageId = GetExistingFicheComptageTemplateId(fc.FkIdAffaire, fc.TypeUtilisation);
                fc.Id = ficheComptageId ?? 0;
            }

            // If no existing id then generate a valid next id
            if (fc.Id == 0)
            {
                fc.Id = NextFreeLocalOnlyId();
            }
        }

        /// <summary>
        /// Points every child at the form's current id and gives negative ids to meters, breakers
        /// and consuels that are new or moved from another form. Any exception here is swallowed,
        /// so the children are inserted with whatever ids they had reached.
        /// </summary>
        private void UpdateIdsFicheComptageElements(ref IFicheComptage fc)
        {
            try
            {
                IInformationsGenerales? infoGe = fc.InformationsGenerales;
                IReadOnlyList<ICompteur>? compteurs = fc.Compteurs;
                IReadOnlyList<IDisjoncteur>? disjoncteurs = fc.Disjoncteurs;
                IOrganeCoupure? organeCoupure = fc.OrganeCoupure;
                IReadOnlyList<IConsuel>? consuel = fc.Consuels;
                int ficheComptageId = fc.Id;

                if (infoGe != null)
                {
                    // General information and the cut-off device get only the foreign key; they
                    // are not given ids here.
                    infoGe.FkIdFicheComptage = fc.Id;
                }

                // Foreach elt with id 0 => create new id and set foreign key
                if (compteurs != null)
                {
                    // Meters with id 0, or linked to another form id, get a new id and the foreign
                    // key. Other meters keep their current id and FkIdFicheComptage.
                    IEnumerable<ICompteur> idLessCompteur = compteurs.Where(b => b.Id == 0 || b.FkIdFicheComptage != ficheComptageId);
                    // The countdown starts from the database after the old form was deleted in
                    // InsertOrUpdate. With start -5 and two new meters, they get -5 and -6, and
                    // each index gets the id of its meter.
                    int nextIdCompteur = NextFreeLocalOnlyCompteurId();
                    foreach (ICompteur compt in idLessCompteur)
                    {
                        compt.FkIdFicheComptage = fc.Id;
                        compt.Id = nextIdCompteur;
                        if (compt.Index != null)
                        {
                            compt.Index.FkIdCompteur = compt.Id;
                        }
                        nextIdCompteur--;
                    }
                }

                if (disjoncteurs != null)
                {
                    // Breakers use their own countdown, independent of the meter ids.
                    int nextIdDisjoncteur = NextFreeLocalOnlyDisjoncteurId();
                    IEnumerable<IDisjoncteur> idLessDisjoncteur = disjoncteurs.Where(b => b.Id == 0 || b.FkIdFicheComptage != ficheComptageId);
                    foreach (IDisjoncteur disjoncteur in idLessDisjoncteur)
                    {
                        disjoncteur.FkIdFicheComptage = fc.Id;
                        disjoncteur.Id = nextIdDisjoncteur;
                        nextIdDisjoncteur--;
                    }
                }

                if (organeCoupure != null)
                {
                    organeCoupure.FkIdFicheComptage = fc.Id;
                }

                if (consuel != null)
                {
                    // Consuels use a separate countdown taken from the consuel table.
                    int nextIdConsuel = NextFreeLocalOnlyConsuelId();
                    IEnumerable<IConsuel> idLessConsuel = consuel.Where(b => b.Id == 0 || b.FkIdFicheComptage != ficheComptageId);
                    foreach (IConsuel consu in idLessConsuel)
                    {
                        consu.FkIdFicheComptage = fc.Id;
                        consu.Id = nextIdConsuel;
                        nextIdConsuel--;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Saves a form by deleting every stored row under its id and re-inserting the model,
        /// returning a model built from the adjusted input. oldIdFc lets the caller delete rows
        /// stored under an earlier id when the form's id changes.
        /// </summary>
        public IFicheComptage InsertOrUpdate(
            IFicheComptage fc,
            bool isTemplate,
            bool completedByUser,
            int? oldIdFc = null)
        {
            if (fc == null)
            {
                throw new ArgumentNullException(nameof(fc));
            }

            FicheComptage ret;
            try
            {
                // Nested calls such as DeleteById take the same lock again, which the reentrant
                // lock allows; their SaveChanges calls run inside this transaction.
                lock (RepositoryLock)
                using (var transaction = Context.Database.BeginTransaction())
                {
                    UpdateIdFicheComptage(ref fc, isTemplate);
                    int idToDelete = oldIdFc ?? fc.Id; // Id will change if new FC and we need to delete it
                                                       // when did not completed it on last try
                    bool isReadyToSubmit = GetReadyForSubmissionState(idToDelete);
                    // The delete and the insert commit together, so if a later step throws the old
                    // form stays stored; the error is logged and rethrown.
                    DeleteById(idToDelete);

                    // Child ids are assigned only after the delete, so ids freed by the old rows
                    // can be handed out again.
                    UpdateIdsFicheComptageElements(ref fc);

                    // The returned model is built from fc after all ids are set, so it holds the
                    // final ids.
                    ret = new FicheComptage(fc);
                    InsertFicheComptageElements(fc, isTemplate);
                    Context.FichesComptage.Add(new ITable_FicheComptage(ret, isTemplate, completedByUser, isReadyToSubmit));
                    Context.SaveChanges();
                    transaction.Commit();
                }
            }
            catch (Exception e)
            {
                // The form id is recorded with the error before it is rethrown; the transaction is
                // disposed without Commit.
                Crashes.TrackError(e, new Dictionary<string, string> {{"Insertion Fiche Comptage", fc?.Id.ToString() ?? string.Empty}});
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Adds the rows for every present part of the form without saving; the caller's
        /// SaveChanges writes them. Each index row is added next to its meter.
        /// </summary>
        private void InsertFicheComptageElements(IFicheComptage fc, bool isTemplate)
        {
            if (fc.InformationsGenerales != null)
            {
                Context.InformationsGenerales.Add(new ITable_FicheComptageInformationsGenerales(fc.InformationsGenerales));
            }

            if (fc.Compteurs != null)
            {
                foreach (ICompteur compt in fc.Compteurs)
                {
                    if (compt.Index != null)
                    {
                        Context.FicheComptageIndex.Add(new ITable_FicheComptageIndex(compt.Index));
                    }

                    Context.Compteurs.Add(new ITable_FicheComptageCompteur(compt, isTemplate));
                }
            }

            if (fc.Disjoncteurs != null)
            {
                foreach (IDisjoncteur dis in fc.Disjoncteurs)
                {
                    Context.Disjoncteurs.Add(new ITable_FicheComptageDisjoncteur(dis, isTemplate));
                }
            }

            if (fc.Consuels != null)
            {
                foreach (IConsuel consu in fc.Consuels)
                {
                    Context.Consuels.Add(new ITable_FicheComptageConsuel(consu, isTemplate));
                }
            }

            if (fc.OrganeCoupure != null)
            {
                Context.OrganesCoupure.Add(new ITable_FicheComptageOrganeCoupure(fc.OrganeCoupure, isTemplate));
            }
        }

        /// <summary>
        /// Replaces the whole meter type list. An empty input returns 0 and leaves the stored list
        /// untouched, so a failed or empty download does not wipe it.
        /// </summary>
        public int DeleteAndInsertTypeCompteur(
            IEnumerable<ITypeCompteur> typesCompteurs)
        {
            ITypeCompteur[] typesCompteursArray = typesCompteurs as ITypeCompteur[] ?? typesCompteurs.ToArray();
            if (typesCompteursArray.IsNullOrEmpty())
            {
                return 0;
            }

            lock (RepositoryLock)
            {
                // Old rows are removed and saved before the new ones are added.
                Context.TypesCompteurs.RemoveRange(Context.TypesCompteurs);
                Context.SaveChanges();
                ITable_TypeCompteur[] tableTypesCompteurs = typesCompteursArray
                    .Select(x => new ITable_TypeCompteur(x)).ToArray();
                Context.TypesCompteurs.AddRange(tableTypesCompteurs);
                // Returns the number of rows written by the insert, not counting the earlier
                // deletions.
                return Context.SaveChanges();
            }
        }

        /// <summary>
        /// Replaces the whole breaker maker list the same way: empty input returns 0 and keeps the
        /// stored rows.
        /// </summary>
        public int DeleteAndInsertConstructeurDisjoncteur(
            IEnumerable<IConstructeurDisjoncteur> construcDisjs)
        {
            IConstructeurDisjoncteur[]
                construcDisjsArray = construcDisjs as IConstructeurDisjoncteur[] ?? construcDisjs.ToArray();
            if (construcDisjsArray.IsNullOrEmpty())
            {
                return 0;
            }

            lock (RepositoryLock)
            {
                Context.ConstructeursDisjoncteurs.RemoveRange(Context.ConstructeursDisjoncteurs);
                Context.SaveChanges();
                ITable_ConstructeurDisjoncteur[] constructeursDisj = construcDisjsArray
                    .Select(x => new ITable_ConstructeurDisjoncteur(x)).ToArray();
                Context.ConstructeursDisjoncteurs.AddRange(constructeursDisj);
                return Context.SaveChanges();
            }
        }

        /// <summary>
        /// Returns the table set itself, so the rows are read when the caller enumerates it, after
        /// the lock is released.
        /// </summary>
        public IEnumerable<ITable_TypeCompteur> AllTypesCompteurs()
        {
            lock (RepositoryLock)
            {
                return Context.TypesCompteurs;
            }
        }

        /// <summary>
        /// Also returns the table set, enumerated later by the caller outside the lock.
        /// </summary>
        public IEnumerable<ITable_ConstructeurDisjoncteur> AllConstructeursDisjoncteurs()
        {
            lock (RepositoryLock)
            {
                return Context.ConstructeursDisjoncteurs;
            }
        }

        /// <summary>
        /// The Modified values are read into memory and maxed there; casting to DateTime? makes an
        /// empty table give null instead of throwing.
        /// </summary>
        public DateTime? TypesCompteursLastModified()
        {
            lock (RepositoryLock)
            {
                return Context.TypesCompteurs.Select(_ => _.Modified).AsEnumerable().Max(b => (DateTime?)b);
            }
        }

        /// <summary>
        /// Same as for meter types: null when the table is empty.
        /// </summary>
        public DateTime? ConstructeursDisjoncteursLastModified()
        {
            lock (RepositoryLock)
            {
                return Context.ConstructeursDisjoncteurs.Select(_ => _.Modified).AsEnumerable().Max(b => (DateTime?)b);
            }
        }

        /// <summary>
        /// Returns true only when the form row exists and the flag was saved. A missing row, or an
        /// exception that is tracked and not rethrown, gives false.
        /// </summary>
        public bool MarkReadyForSubmission(int idFc,
            bool readyForSubmission)
        {
            try
            {
                lock (RepositoryLock)
                {
                    ITable_FicheComptage? dbFc = OneTableFcById(idFc);
                    if (dbFc != null)
                    {
                        dbFc.ReadyForSubmission = readyForSubmission;
                        Context.SaveChanges();
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e, new Dictionary<string, string> {{"idFc", idFc.ToString()}});
            }

            return false;
        }

        /// <summary>
        /// A missing row, or a flag that is not true, counts as not ready.
        /// </summary>
        public bool GetReadyForSubmissionState(int id)
        {
            lock (RepositoryLock)
            {
                ITable_FicheComptage? dbFc = OneTableFcById(id);
                return dbFc != null && dbFc.ReadyForSubmission == true;
            }
        }

        /// <summary>
        /// Takes no lock itself; each caller already holds RepositoryLock.
        /// </summary>
        private ITable_FicheComptage? OneTableFcById(int id)
        {
            return Context.FichesComptage.FirstOrDefault(_ => _.Id == id);
        }
    }
}
