using System;

namespace belvaRix.Models
{ 
    //Définis le type de dossier pour pouvoir aiguiller sur les étapes du dossier.
    public enum TypeDossierEnum {
        /// <summary>
        /// Alias with the same value 0 as NonPrecise, so both names compare equal and parse or
        /// format to the same number.
        /// </summary>
        [Obsolete("Utilisez NonPrecise à la place")]
        NomPrécisé = NonPrecise,
        /// <summary>
        /// 0 is also the default of the enum, so an unset field reads as NonPrecise.
        /// </summary>
        NonPrecise = 0,
        VALNODEX = 1,
        MOAER=2,
        VALNODEXBranchement=3,
        VALNODEXPosteSource = 4,
        BranchementPposr=5,
        PureCarto=6,
        AppuisCommun=7,
        MultiAffaireCarto = 8,

        // Names the callers use for the same values, with the same attributes.
        Dt = NonPrecise,
        Reseau = VALNODEX,
        AccesReseau = MOAER,
        RaccordementClient = VALNODEXBranchement,
        ModificationReseau = VALNODEXPosteSource,
        RaccordementOperateur = BranchementPposr,
        SuppressionReseau = PureCarto,
        Mzo = AppuisCommun,
        Pda = MultiAffaireCarto,
        Branchement = VALNODEXBranchement,
        BranchementEtude = VALNODEXBranchement,
        ConsultationBranchement = VALNODEXBranchement,
        BrancheTravaux = BranchementPposr,
    }
}
