/*
 * Copies every listed property from one instance onto another of the same interface, overwriting
 * the target's values. AttestationAchevementTravaux's copy constructor builds on the third
 * overload, so a property added to one of these interfaces is not copied until it is added here.
 */
using belvaRix.Contracts.Interfaces;

namespace belvaRix.Contracts.Extensions
{
    public static class CopyCtorExtensions
    {
        /// <summary>
        /// Neither argument is checked for null, so a null source or target throws on the first
        /// assignment. Reference values such as strings are assigned, not cloned.
        /// </summary>
        public static void CopyTo(this IRisqueFAR from, IRisqueFAR to)
        {
            to.Id = from.Id;
            to.Libelle = from.Libelle;
            to.IdTypeSousCategorieRisque = from.IdTypeSousCategorieRisque;
            to.Commentaire = from.Commentaire;
            to.FkIdFicheAnalyseRisques = from.FkIdFicheAnalyseRisques;
            to.AideCourte = from.AideCourte;
        }

        public static void CopyTo(this IRisqueICP from, IRisqueICP to)
        {
            to.Id = from.Id;
            to.Libelle = from.Libelle;
            to.IdTypeSousCategorieRisque = from.IdTypeSousCategorieRisque;
            to.Commentaire = from.Commentaire;
            to.FkIdInspectionCommunePrealable = from.FkIdInspectionCommunePrealable;
            to.AideCourte = from.AideCourte;
            to.FkIdRisques = from.FkIdRisques;
        }
        
        /// <summary>
        /// PieceJointeToDelete is not copied here; the AttestationAchevementTravaux constructor
        /// copies that list itself. SyncStatus and LastSync are carried over, so the target takes
        /// the source's synchronization state.
        /// </summary>
        public static void CopyTo(this IAttestationAchevementTravaux from, IAttestationAchevementTravaux to)
        {
            to.Id = from.Id;
            to.Author = from.Author;
            to.Modified = from.Modified;
            to.Created = from.Created;
            to.FkIdAffaireEtape = from.FkIdAffaireEtape;
            to.FkIdAffaire = from.FkIdAffaire;
            to.Status = from.Status;
            to.FkIdValideurVoulu = from.FkIdValideurVoulu;
            to.SyncStatus = from.SyncStatus;
            to.LastSync = from.LastSync;
            to.TrancheName = from.TrancheName;
            to.ConsistanceTravaux = from.ConsistanceTravaux;
            to.PlansConcernes = from.PlansConcernes;
            to.IsPrestaPresice1 = from.IsPrestaPresice1;
            to.IsPrestaPresice2 = from.IsPrestaPresice2;
            to.IsPrestaPresice3 = from.IsPrestaPresice3;
            to.IsTravauxDone = from.IsTravauxDone;
            to.TravauxRestants = from.TravauxRestants;
            to.IsPrestaInterdit = from.IsPrestaInterdit;
            to.DateValidation = from.DateValidation;
            to.FkIdValideur = from.FkIdValideur;
            to.FkIdEntreprise = from.FkIdEntreprise;
            to.FkIdCreator = from.FkIdCreator;
            to.HasAnyPgocFile = from.HasAnyPgocFile;
        }
    }
}
