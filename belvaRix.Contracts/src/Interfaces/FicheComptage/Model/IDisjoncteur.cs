/*
 * Describes one disjoncteur row of a fiche de comptage, keyed by Id and linked by
 * FkIdFicheComptage, with TypeGeste marking the geste it records. It gathers the fields that the
 * pose and dépose view models split between them. It also adds ConstructeurNom, the typed minimum
 * and maximum settings, and IsModified.
 */
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Enum.FicheComptage;


namespace belvaRix.Contracts.Interfaces.FicheComptage.Model
{
    public interface IDisjoncteur
    {
        TypeGeste TypeGeste { get; set; }

        int Id { get; set; }

        int FkIdFicheComptage { get; set; }

        bool IsBranchementProvisoire { get; set; }

        string ConstructeurNom { get; set; }

        string ConstructeurCode { get; set; }

        bool IsAccessible { get; set; }

        string Annee { get; set; }

        string Identifiant { get; set; }

        string IdentifiantCle { get; set; }

        TypePuissanceSoutirageEnum TypeNbPole { get; set; }

        TypeReglageDisjoncteurEnum TypeReglage { get; set; }

        /// <summary>
        /// IDisjoncteurPoseViewModel has no counterpart for this member or for ReglageMaxiTyped.
        /// </summary>
        TypeCalibreMini ReglageMiniTyped { get; set; }

        TypeCalibreMaxi ReglageMaxiTyped { get; set; }

        TypeCalibreDisjoncteur TypeCalibre { get; set; }

        TypeNatureProtectionDisjoncteur TypeNatureProtection { get; set; }

        TypeEmplacementEquipement TypeEmplacement { get; set; }

        bool? IsModified { get; set; }
    }
}
