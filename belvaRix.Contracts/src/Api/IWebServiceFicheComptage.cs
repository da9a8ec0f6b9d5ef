using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using belvaRix.Contracts.Model;
using belvaRix.Contracts.Model.FicheComptage;

namespace belvaRix.Contracts.Api
{
    /// <summary>
    /// Interface pour consommer les API relatives aux fiches de comptage
    /// </summary>
    public interface IWebServiceFicheComptage
    {
        /// <summary>
        /// Trouve les fiches comptages pour une affaire
        /// </summary>
        Task<IEnumerable<IFicheComptage>> ByAffaireFicheComptage(int idAffaire, TypeUtilisationEnum typeUtilisation, CancellationToken ctk = default);

        /// <summary>
        /// Enregistre un fiches comptages (sur le coup)
        /// </summary>
        /// <param name="ficheComptage">Doit être du même type que IFicheComptageV2FromApi</param>
        Task<FicheComptageResponse> OnlineSave(IFicheComptage ficheComptage, TypeSaveFichesComptages saveType, CancellationToken ctk = default);

        /// <summary>
        /// Permet de récupérer une fiche de comptage fiche de comptage
        /// </summary>
        Task<IFicheComptage> GetFicheComptage(int id, bool partial = false, CancellationToken ctk = default);

        /// <summary>
        /// Récupère le squelette d'une fiche de comptage pour initialiser l'ihm si cette dernière n'existe pas encore en base.
        /// </summary>
        Task<IFicheComptage> GetFicheComptageTemplate(int idAffaire, TypeUtilisationEnum typeUtilisation, CancellationToken ctk = default);

        /// <summary>
        /// Récupère la liste des types de compteurs, des constructeurs de disjoncteur
        /// </summary>
        Task<IEnumerable<ITypeCompteur>> GetTypeCompteurList(DateTime? lastUpdate, CancellationToken ctk = default);
        /// <summary>
        /// As with the meter type list, lastUpdate is nullable, so null can be passed when no
        /// previous date is held.
        /// </summary>
        Task<IEnumerable<IConstructeurDisjoncteur>> GetConstructeurDisjoncteurList(DateTime? lastUpdate, CancellationToken ctk = default);
        /// <summary>
        /// Submits an existing sheet by id, separately from OnlineSave, and returns a
        /// ResponseValidity.
        /// </summary>
        Task<ResponseValidity> SubmitFc(int fcId, CancellationToken ctk = default);
    }
}
