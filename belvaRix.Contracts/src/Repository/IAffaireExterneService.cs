using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model.FicheComptage;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Model;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace belvaRix.Contracts.Repository
{
    /// <summary>
    /// Reads jobs, their orders, milestones and archived documents from the remote service.
    /// </summary>
    public interface IAffaireExterneService
    {
        /// <summary>
        /// Connection jobs with milestones, paged with skip and take, for a contract and a date.
        /// </summary>
        Task<IList<AffaireJalons>> Branchement(CancellationToken ctk, DateTime date, string numContrat, int skip, int take);

        Task<AffaireJalons> Branchement(CancellationToken ctk, int affaireId);

        /// <summary>
        /// forceRefresh skips any cached result.
        /// </summary>
        Task<IEnumerable<IApiAffaireCompteGestionResult>> CompteGestion(CancellationToken ctk, bool forceRefresh);

        /// <summary>
        /// Paged search that combines free-text criteria with a filter.
        /// </summary>
        Task<IEnumerable<IAffairePartial>> Search(CancellationToken ctk, ISearchModel model, IAffaireFilter filter, int skip, int take);

        /// <summary>
        /// Jobs near a point, given in latitude and longitude.
        /// </summary>
        Task<IEnumerable<IAffairePartial>> AffaireNear(CancellationToken ctk, double lat, double lng, IAffaireFilter filter);

        /// <summary>
        /// Jobs inside the given bounds, grouped into clusters for map display.
        /// </summary>
        Task<IAffaireClusterResult> GetAffairesAroundClustered(CancellationToken ctk, IAffaireFilter filter, BoundedAffaireRequestParameters bounds);

        /// <summary>
        /// Fait l'appel Api pour recevoir la liste des documents de la GED.
        /// </summary>
        Task<OgedPieceJointeResultApi> OgedDocuments(CancellationToken ctk, int affaireId, bool force, TypeModeleDocumentOgedEnum typeModelDoc);

        /// <summary>
        /// Recupère les commandes (existants, en cours, et a créer) de l'affaire.
        /// </summary>
        /// <param name="affaireId">Id de l'affaire.</param>
        /// <param name="force">Forcer le rafraichissemnt.</param>
        /// <param name="token">Token d'annulation.</param>
        /// <returns></returns>
        Task<ApiCommandesResult> Commandes(int affaireId, bool force, CancellationToken token);

        /// <summary>
        /// Recupères seulement les informations basic de toutes les commandes de l'affaire.
        /// Les commandes peuvent attaquer le réseau car elles sont non enregistrés en local.
        /// </summary>
        /// <returns></returns>
        Task<ApiCommandeInfoResult> CommandesInfos(int affaireId, bool force, CancellationToken token);

        /// <summary>
        /// Récupère les informations de la commande demandée à partir du cache
        /// </summary>
        /// <param name="affaireId"></param>
        /// <param name="numeroCommande"></param>
        /// <returns></returns>
        ICommandeBasicInfo CommandeInfoFromCache(int affaireId, string numeroCommande);

        /// <summary>
        /// Recupères les informations des commandes et si c'est des commandes de relevés contradictoires dématérialisé, RC.
        /// </summary>
        /// <param name="idAffaire">L'affaire ciblé.</param>
        /// <returns></returns>
        Task<ApiCommandeInfoResult> CommandesWithRcDematInfos(int idAffaire, bool force, CancellationToken token);
    }
}
