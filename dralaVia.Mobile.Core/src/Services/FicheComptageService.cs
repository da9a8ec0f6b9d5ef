/*
 * Keeps the fiches comptage of an affaire in step between the web service and a local SQLite
 * store, plus two reference tables (types compteurs and constructeurs disjoncteurs). Reads use the
 * web when connected, save each result locally as Synced, and fall back to the store otherwise.
 * Saves push to the web first and, when that does not succeed, keep the fiche locally with a
 * pending sync status. SynchronizeFcStoreAndReferentials refreshes the reference tables, then
 * walks the local fiches to delete, push or pull each one. Every local write goes through
 * LocalSave, which stamps the sync status before writing.
 */
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Extensions;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.Database.Tables.FicheComptage;
using dralaVia.Mobile.Core.Exceptions;
using dralaVia.Mobile.Core.Repositories;
using FicheComptage = belvaRix.Contracts.Model.FicheComptage.FicheComptage;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace dralaVia.Mobile.Core.Services
{
    public class FicheComptageService : UserAffaireBoundServiceBase
    {
        #region Private fields

        /// <summary>
        /// Remote side: fiches, templates, submission and the reference lists.
        /// </summary>
        private readonly IWebServiceFicheComptage _webServiceFicheComptage;
        /// <summary>
        /// Local side: fiche rows, templates, reference tables and the ready-for-submission flag.
        /// </summary>
        private readonly FicheComptageRepository _store;

        #endregion

        /// <summary>
        /// Both collaborators are resolved from the scope held by the base class, so they are ready
        /// before any method runs.
        /// </summary>
        public FicheComptageService(ILifetimeScope scope) : base(scope)
        {
            _webServiceFicheComptage = Scope.Resolve<IWebServiceFicheComptage>();
            _store = Scope.Resolve<FicheComptageRepository>();
        }

        #region Fiches comptages management methodes (GET / POST / DELETE)

        /// <summary>
        /// Connected and non-empty web result: each fiche is stored as Synced and the web array is
        /// returned. An empty web result, or no connection, reads the store instead. A web failure
        /// is logged and rethrown, so a connected caller gets no store fallback. A store failure
        /// gives an empty array.
        /// </summary>
        public async Task<IEnumerable<IFicheComptage>> FichesComptageByAffaire(int idAff, TypeUtilisationEnum typeUtilisation, CancellationToken ct = default)
        {
            IFicheComptage[] lstFicheComptage;

            if (ConnectivityService.IsConnected)
            {
                try
                {
                    var lstFicheComptageWeb = await _webServiceFicheComptage.ByAffaireFicheComptage(idAff, typeUtilisation, ct);
                    // Reuses the sequence when it is already an array, so it is enumerated only
                    // once for both Any and the save loop.
                    var lstFicheComptageWebArray = lstFicheComptageWeb as IFicheComptage[] ?? lstFicheComptageWeb.ToArray();
                    if (lstFicheComptageWebArray.Any())
                    {
                        //Sauvegarde dans la base de donnée SQLite chaque fiche comptage
                        foreach (var ficheComptage in lstFicheComptageWebArray)
                            LocalSave(ficheComptage, SyncStatus.Synced);

                        return lstFicheComptageWebArray;
                    }
                }
                catch (Exception e)
                {
                    Logger?.Warning(e);
                    throw;
                }
            }

            try
            {
                //Si la liste des fiches comptages web est vide ou null on prend les info du store
                lstFicheComptage = _store.AllByIdAffaireAndTypeUtilisation(idAff, typeUtilisation).ToArray();
            }
            catch (Exception e)
            {
                Logger?.Warning(e);
                lstFicheComptage = Array.Empty<IFicheComptage>();
            }

            return lstFicheComptage;
        }

        /// <summary>
        /// Reads only the local store and never calls the web service.
        /// </summary>
        public Dictionary<int, string> FicheComptageListIdAndNumPdl(int idAff)
        {
            return _store.AllNumPdlByIdAffaire(idAff);
        }

        /// <summary>
        /// Appels le service web de l'id donné puis on sauvegarde en local les fiches comptage reçues, on retourne celle en base de données locale
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<IFicheComptage> OneAsync(int id, CancellationToken ct = default)
        {
            // Stays null when offline or when the web call fails, which sends the method to the
            // store below.
            IFicheComptage op = null;

            if (ConnectivityService.IsConnected)
            {
                try
                {
                    op = await _webServiceFicheComptage.GetFicheComptage(id, false, ct);
                }
                catch (Exception e)
                {
                    // Web errors are only logged here, unlike FichesComptageByAffaire, so the
                    // store lookup still runs.
                    Logger?.Warning(e);
                }
            }

            try
            {
                // A web copy is saved as Synced and that same instance is returned, after Touch
                // has set its status. The result of LocalSave is not used.
                if (op != null)
                    LocalSave(op, SyncStatus.Synced);
                else
                    op = _store.OneById(id);
            }
            catch (Exception e)
            {
                Logger?.Warning(e);
                // A failing store write or read is reported with the requested id and the method
                // returns whatever op holds: the web copy, or null.
                Crashes.TrackError(e, new Dictionary<string, string>
                {
                    {
                        "Fiche Comptage Id", id.ToString()
                    }
                });
            }

            return op;
        }

        /// <summary>
        /// Sauvegarde la fiche comptage reçue et la pousse en ligne
        /// </summary>
        /// <returns></returns>
        public async Task<FicheComptageResponse> SaveAsync(IFicheComptage ficheComptage, TypeSaveFichesComptages saveType, CancellationToken ct = default)
        {
            // A null fiche never throws. The call is recorded as an analytics event and a response
            // with a null fiche and one message is returned.
            if (ficheComptage == null)
            {
                Analytics.TrackEvent("SaveAsync : ficheComptage reçue NULL", new Dictionary<string, string> { { "UserId: ", Settings.Current.UserId ?? "" } });
                return new FicheComptageResponse { FicheComptage = null, Messages = new List<string> { "Impossible de sauvegarder, la fiche comptage est introuvable" } };
            }

            FicheComptageResponse? updatedFcResponse = null;
            var errors = new List<string>();
            // saveType is a flag set. This bit is carried to the store as completedByUser
            // whichever path saves the fiche.
            var fullSave = (saveType & TypeSaveFichesComptages.SaveIfFullyCompleted) == TypeSaveFichesComptages.SaveIfFullyCompleted;

            // The web push runs only when the PushOnWeb bit is set and the device is connected.
            // Otherwise updatedFcResponse stays null and the local fallback below is used.
            if ((saveType & TypeSaveFichesComptages.PushOnWeb) == TypeSaveFichesComptages.PushOnWeb && ConnectivityService.IsConnected)
            {
                try
                {
                    updatedFcResponse = await _webServiceFicheComptage.OnlineSave(ficheComptage, saveType, ct);
                    // The server's messages replace the empty list. A null response makes errors
                    // null, which CheckFcSaveSuccess counts as no errors.
                    errors = updatedFcResponse?.Messages;
                }
                catch (Exception e)
                {
                    // The exception is swallowed after being reported with the fiche details and
                    // save type, so execution continues to the local pending save.
                    var dictionary = GenerateLogDictionaryFromFc(ficheComptage);
                    dictionary.Add("saveType: ", $"{saveType}");
                    Crashes.TrackError(e, dictionary);
                }
            }

            var fcResponse = updatedFcResponse?.FicheComptage;
            // Success needs a returned fiche with a positive Id and no messages. Example: local
            // fiche Id 0 is pushed, the server returns Id 57 with no messages, so the server copy
            // is stored as Synced with oldIdFc 0.
            if (CheckFcSaveSuccess(fcResponse, errors))
            {
                var savedFc = LocalSave(fcResponse, SyncStatus.Synced, oldIdFc: ficheComptage.Id,
                    completedByUser: fullSave);

                return new FicheComptageResponse(savedFc, errors);
            }

            // Fallback path: the caller's fiche is stamped now and kept locally. Id 0 gets
            // PushUpdate and any other Id gets LocalUpdate, and both count as pending pushes
            // during synchronisation.
            ficheComptage.Modified = DateTime.Now;
            var setSynchroStatus = ficheComptage.Id == 0 ? SyncStatus.PushUpdate : SyncStatus.LocalUpdate;

            return new FicheComptageResponse(LocalSave(ficheComptage, setSynchroStatus, oldIdFc: null,
                completedByUser: fullSave), errors);
        }

        /// <summary>
        /// Never surfaces an exception, cancellation included. Offline use and any failure both
        /// return an invalid ResponseValidity carrying a user-facing message.
        /// </summary>
        public async Task<ResponseValidity> SubmitFc(int idFc, CancellationToken ct = default)
        {
            if (ConnectivityService.IsConnected)
            {
                try
                {
                    return await _webServiceFicheComptage.SubmitFc(idFc, ct);
                }
                catch (Exception e)
                {
                    Logger?.Warning(e);
                    Crashes.TrackError(e,
                        new Dictionary<string, string>
                        {
                            {"Id Fiche Comptage : ", idFc.ToString()}
                        });
                    return new ResponseValidity(false, new List<string> { "Erreur indéterminée lors de la soumission de la fiche comptage" });
                }
            }

            return new ResponseValidity(false, new List<string> { "Vous devez être connecté pour soumettre une fiche comptage" });
        }

        /// <summary>
        /// Sauvegarde la fiche comptage en local
        /// </summary>
        /// <param name="fc">la fiche comptage à sauvegarder</param>
        /// <param name="syncStatus"></param>
        /// <param name="isTemplate"></param>
        /// <param name="oldIdFc"></param>
        /// <param name="completedByUser"></param>
        /// <returns>La fiche comptage sauvegardée en local</returns>
        /// <exception cref="ArgumentNullException"></exception>
        public IFicheComptage LocalSave(IFicheComptage fc, SyncStatus syncStatus, bool isTemplate = false, int? oldIdFc = null, bool completedByUser = false)
        {
            // Only the fiche itself is mandatory; all other arguments have defaults.
            if (fc == null)
            {
                throw new ArgumentNullException(nameof(fc));
            }
            // A fiche with FkIdAffaire 0 or an unset Modified is still saved. It is only reported
            // as a FakeException with its details for diagnosis.
            if (fc.FkIdAffaire == 0 || fc.Modified == default)
            {
                try
                {
                    var dictionary = GenerateLogDictionaryFromFc(fc);
                    dictionary.Add("New syncStatus: ", $"{syncStatus}");
                    dictionary.Add("isTemplate: ", $"{isTemplate}");
                    if (oldIdFc.HasValue)
                        dictionary.Add("oldIdFc: ", $"{oldIdFc}");
                    dictionary.Add("completedByUser: ", $"{completedByUser}");
                    Crashes.TrackError(new FakeException("LocalSave : FkIdAffaire vaut 0 ou Modified vaut default"), dictionary);
                }
                catch (Exception e)
                {
                    Crashes.TrackError(e, new Dictionary<string, string>
                    {
                        { "LocalSave : ", "Crash lors de Crashes.TrackError" }
                    });
                }
            }
            // Touch runs before the write so that the new sync status is part of what the store
            // persists.
            fc.Touch(syncStatus);
            return _store.InsertOrUpdate(fc, isTemplate, completedByUser, oldIdFc);
        }

        #endregion

        #region Tables de référence

        /// <summary>
        /// Récupère la fiche comptage template de l'affaire sélectionnée depuis le service web
        /// </summary>
        public async Task<IFicheComptage> GetUpdatedFicheComptageTemplate(int idAffaire, TypeUtilisationEnum typeUtilisation, CancellationToken ct)
        {
            // Offline gives null rather than an exception, and UpdateFicheComptageTemplate treats
            // that as nothing to do.
            if (!ConnectivityService.IsConnected)
                return null;
            try
            {
                return await _webServiceFicheComptage.GetFicheComptageTemplate(idAffaire, typeUtilisation, ct);
            }
            catch (TaskCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger?.Error(e);
                throw;
            }
        }

        /// <summary>
        /// Met à jour les fichesComptages templates en fonction de l'affaire sélectionnée
        /// </summary>
        public async Task UpdateFicheComptageTemplate(int? idAffaire, TypeUtilisationEnum typeUtilisation, CancellationToken ct)
        {
            if (!idAffaire.HasValue)
                return;

            // Exceptions from the web fetch propagate to the caller.
            var fc = await GetUpdatedFicheComptageTemplate(idAffaire.Value, typeUtilisation, ct);
            if (fc == null)
                return;

            // The template is stored through the normal LocalSave path, with isTemplate set and
            // status PushUpdate.
            LocalSave(fc, SyncStatus.PushUpdate, isTemplate: true);
        }

        public FicheComptage BuildFicheComptageFromTemplate(int idAffaire, TypeUtilisationEnum typeUtilisation)
        {
            try
            {
                // Any store failure becomes a KeyNotFoundException and the original exception is
                // dropped.
                return _store.GetFicheComptageTemplate(idAffaire, typeUtilisation);
            }
            catch (Exception)
            {
                throw new KeyNotFoundException();
            }
        }

        #endregion

        #region Reference table Identifiant

        /// <summary>
        /// Met à jour les tables de référence de la fiche comptage
        /// </summary>
        /// <returns>Un booléen selon si la mise à jour des identifiants s'est déroulée correctement ou non</returns>
        public async Task<bool> UpdateReferenceDataIfNeeded(CancellationToken ct)
        {
            // Types compteurs are refreshed first. If that throws, constructeurs disjoncteurs are
            // not attempted and false is returned. Offline, both steps return at once and the
            // result is true.
            try
            {
                await UpdateTypesCompteurs(ct);
                await UpdateConstructeursDisjoncteurs(ct);
            }
            catch (Exception e)
            {
                Logger?.Error(e);
                Crashes.TrackError(e);
                return false;
            }

            return true;
        }

        public IEnumerable<Table_ConstructeurDisjoncteur> GetConstructeursDisjoncteurs() =>
            _store.AllConstructeursDisjoncteurs();

        public IEnumerable<Table_TypeCompteur> GetTypesCompteurs() =>
            _store.AllTypesCompteurs();

        public async Task<bool> SynchronizeFcStoreAndReferentials(bool pushOnly, int? idAffaire = null,
            TypeUtilisationEnum typeUtilisation = default, CancellationToken ct = default)
        {
            // Offline use, or a user without the create/edit right, counts as success with nothing
            // done, not as a failure.
            if (!ConnectivityService.IsConnected || !Settings.Current.CanCreateOrEditFicheComptage)
                return true;

            // Si false, on ne push pas de FC
            if (!await UpdateReferenceDataIfNeeded(ct))
                return false;

            // Exceptions from the fiche synchronisation are not caught here and reach the caller.
            await TwoWaySynchronisation(pushOnly, idAffaire, typeUtilisation, ct);

            return true;
        }

        /// <summary>
        /// Local flag only; no web call.
        /// </summary>
        public bool RetrieveReadyForSubmissionState(int idFc) =>
            _store.GetReadyForSubmissionState(idFc);

        public void MarkReadyForSubmission(int idFc, bool readyForSubmission) =>
            _store.MarkReadyForSubmission(idFc, readyForSubmission);

        #endregion

        #region Private methods

        private async Task TwoWaySynchronisation(bool pushOnly, int? idAffaire, TypeUtilisationEnum typeUtilisation, CancellationToken ct)
        {
            // The rows are materialised first because the loop below deletes and saves rows of the
            // same store while iterating.
            var localFiches = _store.GetFicheComptageListBaseQuery(idAffaire, false, typeUtilisation).ToArray();

            await UpdateFcList(pushOnly, localFiches, ct);
        }

        /// <summary>
        /// Synchronise chaque fiche comptage locale avec sa version web : suppression, envoi ou récupération selon son statut
        /// </summary>
        private async Task UpdateFcList(bool pushOnly, IEnumerable<Table_FicheComptage> localFiches, CancellationToken ct)
        {
            foreach (var localFiche in localFiches)
            {
                IFicheComptage webFiche = null;
                var localFicheId = localFiche.Id;
                // Only positive ids are looked up on the web. A fiche with a zero or negative id
                // is treated as never pushed and keeps webFiche null.
                var localIdComesFromWeb = localFicheId > 0;

                if (localIdComesFromWeb)
                {
                    // A failing call propagates and stops the loop for the remaining fiches.
                    webFiche = await _webServiceFicheComptage.GetFicheComptage(localFicheId, true, ct);
                }

                var syncStatus = localFiche.SyncStatus;
                // A positive id the web no longer returns is deleted locally whatever its sync
                // status, pending local changes included.
                if (webFiche is null && localIdComesFromWeb)
                {
                    _store.DeleteById(localFicheId);
                }
                else if (await PushFcIfRequiredFromStatus(syncStatus, localFiche, webFiche, ct) && !pushOnly)
                {
                    await OneAsync(localFicheId, ct);
                }
            }
        }

        /// <summary>
        /// Returns true when the web version should replace the local one. A push returns false, so
        /// a pushed fiche is not pulled in the same pass.
        /// </summary>
        private async Task<bool> PushFcIfRequiredFromStatus(SyncStatus syncStatus, Table_FicheComptage localFiche, IFicheComptage webVersion, CancellationToken ct)
        {
            var mustPull = false;
            switch (syncStatus)
            {
                case SyncStatus.PushUpdate:
                case SyncStatus.LocalUpdate:
                    {
                        var localStatus = localFiche.TypeStatutEnum;
                        // Push when the local status is at most 1 and either there is no web copy,
                        // or the web status is also at most 1 and the local copy has an equal or
                        // higher status or a later Modified. Example: local 1 and web 0 pushes;
                        // local 0 and web 1 with older local Modified pulls; local 2 always pulls.
                        if (localStatus <= 1 &&
                            (webVersion is null || (webVersion.TypeStatutEnum <= 1 &&
                             (localStatus >= webVersion.TypeStatutEnum || localFiche.Modified > webVersion.Modified))))
                        {
                            var saveType = ComputeSaveTypeForSynchro(localFiche);
                            // The response is ignored. A failed push leaves SaveAsync storing the
                            // fiche again with a pending status, so the next synchronisation
                            // retries it.
                            await SaveAsync(_store.BuildOneFicheComptage(localFiche), saveType, ct);
                        }
                        else
                        {
                            mustPull = true;
                        }

                        break;
                    }
                // A Synced fiche with a web copy is refreshed. A Synced fiche without one only
                // reaches here with a non-positive id, because positive ids missing on the web
                // were already deleted.
                case SyncStatus.Synced when webVersion is not null:
                    mustPull = true;
                    break;
                case SyncStatus.Synced:
                case SyncStatus.None:
                case SyncStatus.PushDeleted:
                    break;
                default:
                    // An unknown status throws and aborts the whole synchronisation loop.
                    throw new ArgumentOutOfRangeException($"SyncStatus {syncStatus} inconnu !");
            }

            return mustPull;
        }

        private static TypeSaveFichesComptages ComputeSaveTypeForSynchro(Table_FicheComptage ficheComptage)
        {
            // Every synchronisation push asks for PushOnWeb. Example: CompletedByUser true and
            // J7Lr null gives PushOnWeb plus SaveIfFullyCompleted; with J7Lr set,
            // SubmitFicheComptage is added too.
            var saveType = TypeSaveFichesComptages.PushOnWeb;
            if (!ficheComptage.CompletedByUser)
                return saveType;

            saveType |= TypeSaveFichesComptages.SaveIfFullyCompleted;
            if (ficheComptage.J7Lr.HasValue)
                saveType |= TypeSaveFichesComptages.SubmitFicheComptage;

            return saveType;
        }

        private async Task UpdateConstructeursDisjoncteurs(CancellationToken ct)
        {
            if (!ConnectivityService.IsConnected)
                return;

            // The store's last-modified value is sent so the web can return only newer entries. An
            // empty answer leaves the local table untouched.
            var constructeursDisjoncteurs = await _webServiceFicheComptage.GetConstructeurDisjoncteurList(_store.ConstructeursDisjoncteursLastModified(), ct);
            var constructeursDisjoncteursArray = constructeursDisjoncteurs as IConstructeurDisjoncteur[] ?? constructeursDisjoncteurs.ToArray();
            if (constructeursDisjoncteursArray.Any())
            {
                _store.DeleteAndInsertConstructeurDisjoncteur(constructeursDisjoncteursArray);
            }
        }

        private async Task UpdateTypesCompteurs(CancellationToken ct)
        {
            if (!ConnectivityService.IsConnected)
                return;

            // Same pattern as the constructeurs refresh: the last-modified value is sent, and only
            // a non-empty answer is written through DeleteAndInsertTypeCompteur.
            var typesCompteurs = await _webServiceFicheComptage.GetTypeCompteurList(_store.TypesCompteursLastModified(), ct);
            var typesCompteursArray = typesCompteurs as ITypeCompteur[] ?? typesCompteurs.ToArray();
            if (typesCompteursArray.Any())
            {
                _store.DeleteAndInsertTypeCompteur(typesCompteursArray);
            }
        }

        #endregion

        #region Debug methods

        /// <summary>
        /// Both conditions are needed: a fiche with a positive Id and no messages, where a null
        /// message list counts as none.
        /// </summary>
        private static bool CheckFcSaveSuccess(IFicheComptagePartial fcResponse, IEnumerable<string> errors) =>
            fcResponse != null && fcResponse.Id > 0 && errors.IsNullOrEmpty();

        /// <summary>
        /// Builds the property set attached to crash reports by SaveAsync and LocalSave. A null
        /// fiche gives a single explanatory entry instead of throwing.
        /// </summary>
        public Dictionary<string, string> GenerateLogDictionaryFromFc(IFicheComptage fc)
        {
            var dictionary = new Dictionary<string, string>();
            if (fc == null)
            {
                dictionary.Add("GenerateLogDictionaryFromFc : ", "Fiche comptage NULL");
                return dictionary;
            }

            var iginfo = fc.InformationsGenerales;
            dictionary.Add("Id FC : ", $"{fc.Id}");
            dictionary.Add("FkIdAffaire : ", $"{fc.FkIdAffaire}");
            // A missing user id or text value is recorded as an empty string.
            dictionary.Add("UserId: ", Settings.Current.UserId ?? "");
            dictionary.Add("NumeroPdl: ", iginfo.NumeroPdl ?? "");
            dictionary.Add("NumeroAffaire: ", iginfo.NumeroAffaire ?? "");
            dictionary.Add("Created : ", $"{fc.Created}");
            dictionary.Add("Modified : ", $"{fc.Modified}");
            dictionary.Add("Author : ", fc.Author ?? "");
            dictionary.Add("TypeStatutEnum : ", $"{fc.TypeStatutEnum}");
            dictionary.Add("LastSync : ", $"{fc.LastSync}");
            dictionary.Add("SyncStatus : ", $"{fc.SyncStatus}");
            return dictionary;
        }

        #endregion
    }

    /// <summary>
    /// Declares no members of its own; all behaviour comes from the base validation service.
    /// </summary>
    public class FicheComptageValidationService : belvaRix.Contracts.Service.FicheComptage.FicheComptageValidationService
    { }
}
