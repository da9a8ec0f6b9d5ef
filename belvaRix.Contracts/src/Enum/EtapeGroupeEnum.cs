namespace belvaRix.Contracts.Enum
{
    /// <summary>
    /// /!!!!!!!!!\ cet enum ne doit pour l'instant pas être modifié
    /// </summary>
    public enum EtapeGroupeEnum
    {
        /// <summary>
        /// There is no 0 member, so default(EtapeGroupeEnum) matches no named value.
        /// </summary>
        APS = 1,
        DocumentsCarto = 2,
        Etude = 3,
        ProcedureConsultation = 4,
        Travaux = 5,
        FDO = 6,
        MiseEnExploitation = 7,
        FichesRigolo = 8,
        FichiersDivers = 9,
        FichesPCT = 10,
        DossierBranchement = 11,
        EchangeOrange = 12,
        /// <summary>
        /// 13 is skipped. Values are explicit, so the gap holds.
        /// </summary>
        CoordinationSecurite = 14,

        // Name the callers use for the same value.
        PPSPS = CoordinationSecurite,
    }
}
