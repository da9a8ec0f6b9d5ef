#region

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Interfaces.FicheComptage;
using belvaRix.Contracts.Model;
using belvaRix.Contracts.Model.FicheComptage;

#endregion

namespace belvaRix.Contracts.Repository
{
    /// <summary>
    /// Contract for reading and caching affaires and for the per-affaire sync dates; every lookup
    /// takes either the numeric id or the affaire number.
    /// </summary>
    public interface IAffaireService
    {
        /// <summary>
        /// Retourne la liste des affaires <see cref="IAffaire"/> enregistrées dans le cache
        /// </summary>
        IReadOnlyList<IAffaire> KnownFullAffaires { get; }

        /// <summary>
        /// Retourne une affaire par son ID
        /// </summary>
        /// <param name="id"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        Task<IAffaire> OneAsync(int id, CancellationToken ct = default);

        /// <summary>
        /// Retourne une affaire par son ID, en <b>lisant le cache</b> uniquement
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        IAffaire OneFromCache(int id);

        /// <summary>
        /// Retourne une affaire par son numéro
        /// </summary>
        /// <param name="affaireNumber"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        Task<IAffaire> OneAsync(string affaireNumber, CancellationToken ct = default);

        /// <summary>
        /// Retourne une affaire par son numéro, en <b>lisant le cache</b> uniquement
        /// </summary>
        /// <param name="affaireNumber"></param>
        IAffaire OneFromCache(string affaireNumber);

        /// <summary>
        /// Retourne les étapes liées à une affaire depuis le serveur
        /// </summary>
        /// <param name="id"></param>
        /// <param name="ctk"></param>
        /// <returns></returns>
        Task<IEnumerable<IAffaireEtape>> EtapesAsync(int id, CancellationToken ctk = default);

        /// <summary>
        /// Retourne plusieurs affaires en une seule requête, via <see cref="IAffaire.Id"/>
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="ctk"></param>
        /// <returns></returns>
        Task<IEnumerable<IAffaire>> MultipleAsync(IEnumerable<int> ids, CancellationToken ctk = default);

        /// <summary>
        /// Retourne la date à laquelle une affaire a été mise à jour depuis le soft, car la date
        /// de <see cref="IAffaire.ModificationDate"/> ne peut pas provenir du soft
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        DateTime? TouchedGet(int id);

        /// <summary>
        /// Enregistre une nouvelle affaire dans le cache
        /// </summary>
        /// <param name="aff"></param>
        IAffaire Touch(IAffaire aff);

        /// <summary>
        /// Met à jour la position d'une affaire 
        /// </summary>
        /// <param name="id"></param>
        /// <param name="position"></param>
        /// <param name="ctk"></param>
        /// <returns></returns>
        Task UpdatePosition(int id, ApiLatLng position, CancellationToken ctk = default);

        /// <summary>
        /// Each pair below keeps one nullable last-sync date per affaire id and data kind; a null
        /// date on set or get can be taken as "never synced".
        /// </summary>
        DateTime? LastPointArretSyncGet(int id);
        void LastPointArretSyncSet(int id, DateTime? dt);

        /// <summary>
        /// The Resolution dates are kept apart from the plain ones, so each kind of data has two
        /// separate timestamps per affaire.
        /// </summary>
        DateTime? LastPointArretResolutionSyncGet(int id);
        void LastPointArretResolutionSyncSet(int id, DateTime? dt);

        DateTime? LastContactsSyncGet(int id);
        void LastContactsSyncSet(int id, DateTime? dateTime);

        DateTime? LastContactsResolutionSyncGet(int id);
        void LastContactsResolutionSyncSet(int id, DateTime? dateTime);

        DateTime? LastControleChantierSyncGet(int id);
        void LastControleChantierSyncSet(int id, DateTime? dt);

        DateTime? LastControleChantierResolutionSyncGet(int id);
        void LastControleChantierResolutionSyncSet(int id, DateTime? dt);

        /// <summary>
        /// The étapes getter and its setter are not side by side, and the marquage-piquetage pair
        /// puts the setter first; match names, not positions, when adding a pair.
        /// </summary>
        DateTime? LastAffaireEtapeSyncGet(int id);

        void LastMarquagePiquetageSyncSet(int id, DateTime? dt);
        DateTime? LastMarquagePiquetageSyncGet(int id);

        void LastAffaireEtapeSyncSet(int id, DateTime? dt);

        /// <summary>
        /// Files sync date, kept separate from the coordinates-of-files date set by
        /// LastCoordFilesSyncSet, which has no getter here.
        /// </summary>
        DateTime? LastFilesSyncGet(int id);
        void LastFilesSyncSet(int id, DateTime? dt);

        /// <summary>
        /// Retourne les étapes liées à une affaire depuis le cache
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        IEnumerable<IAffaireEtape> EtapesFromCache(int id);

        /// <summary>
        /// Enregistre les étapes d'une affaire dans le cache
        /// </summary>
        /// <param name="id"></param>
        /// <param name="ret"></param>
        /// <returns></returns>
        Task<IEnumerable<IAffaireEtape>> StoreAffaireEtapes(int id, IEnumerable<IAffaireEtape> ret);

        /// <summary>
        /// Met à jour la date de dernière synchronisation d'une affaire
        /// </summary>
        /// <param name="affaireId"></param>
        /// <param name="dt"></param>
        void LastSyncSet(int affaireId, DateTime dt);

        /// <summary>
        /// Met à jour la date de dernière synchronisation des coordonnées de fichiers d'une affaire
        /// </summary>
        /// <param name="affaireId"></param>
        /// <param name="dt"></param>
        void LastCoordFilesSyncSet(int affaireId, DateTime dt);

        /// <summary>
        /// Active ou désactive la synchronisation automatique
        /// <see cref="AutoSyncEnabledGet"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="enable"></param>
        void AutoSyncEnabledSet(int id, bool enable);

        /// <summary>
        /// Indique si la synchronisation automatique pour une affaire est active
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        bool AutoSyncEnabledGet(int id);

        /// <summary>
        /// Retourne toutes les affaires <see cref="IAffaire"/> qui ont la synchronisation des fichiers en arrière-plan activée
        /// </summary>
        /// <returns></returns>
        IEnumerable<IAffaire> AllWithFileSyncActive();

        /// <summary>
        /// Supprime une affaire dans la base locale (cache)
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        void DeleteById(int id);

        /// <summary>
        /// Retourne les affaires vues dans le logiciel (StartIn) par ordre décroissant
        /// <see cref="IAffaireService.LastSeenAffaires"/>
        /// </summary>
        /// <param name="max"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        Task<IEnumerable<IAffairePartial>> LastSeenAffaires(int? max, CancellationToken ct);
        /// <summary>
        /// Uploads one photo attached to the affaire with this id and returns the stored
        /// attachment.
        /// </summary>
        Task<IPieceJointe> UploadPhoto(int id, IUploadPieceJointe pj, CancellationToken ctk);

        /// <summary>
        /// Télécharge une PJ au sein d'une pose B depuis un livrable dans GPX.
        /// Ne lance pas d'exception.
        /// </summary>
        /// <param name="pjApi"></param>
        /// <param name="pj"></param>
        /// <param name="ctk"></param>
        /// <returns></returns>
        Task<bool> UploadPieceJointeBranchement(OgedPieceJointePpOsrApi pjApi, IUploadPieceJointe pj,
            CancellationToken ctk);

        /// <summary>
        /// Uploade toutes les PJ au sein d'une pose B liées à une affaire
        /// </summary>
        /// <param name="ctk"></param>
        /// <returns></returns>
        Task PushPendingBranchementPj(CancellationToken ctk);
    }
}
