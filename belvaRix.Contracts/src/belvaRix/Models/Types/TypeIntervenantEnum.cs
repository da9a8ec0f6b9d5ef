/*
 * Lists the kinds of participant as int-backed enum members, each with an explicit number.
 * Declaration order therefore never sets a value: reordering members changes nothing, while
 * renumbering one does. Numbers come in blocks with gaps, and an int cast from a gap (for example
 * 25 or 39) is still a TypeIntervenantEnum value, but Enum.IsDefined reports it as undefined.
 */
#region

using System;

#endregion

namespace belvaRix.Models.Types
{
    public enum TypeIntervenantEnum
    {
        /// <summary>
        /// Null sits below Aucun. Since default(TypeIntervenantEnum) is 0, an uninitialised field
        /// or variable holds Aucun, and Null appears only when assigned.
        /// </summary>
        Null = -1,
        Aucun = 0,
        ChargeEtudes = 1,
        GestionnaireContratPrestation = 2,
        BureauExploitation = 3,
        Cartographe = 4,
        ChargeAffaires = 5,
        PrestataireCartographie = 6,
        EntrepriseTravaux = 7,
        CellulePilotageCentralisee = 8,
        BasesOperationnelles = 9,
        SyndicatElectrification = 10,
        MOAR = 11,
        CollectiviteTerritorial = 12,
        GuichetCarto = 13,
        BureauEtudes = 14,
        Organisme = 15,
        TST = 16,
        CartoGE = 17,
        CartoDEC = 18,
        GMA = 19,
        Serval = 20,
        GuichetTransfo = 21,
        FichesPostes = 22,
        BexPolePrépa = 23,
        CoordonnateurSPS = 24,
        ChargeAffairesER = 30,
        EntrepriseER = 31,
        MaitriseOeuvreER = 32,
        ChargeAffairesERReadOnly = 33,
        CartoBranchement = 34,
        GestionConvention = 35,
        GestionTourets = 36,
        GuichetDTDICT = 37,
        AgentConvention = 38,
        ChargeAffairesBranchement = 40,
        EntrepriseTravauxTerrassement = 41,
        FIT = 42,
        VRG = 43,
        PCT = 44,
        RefusInge = 45,
        RefusCarto = 46,
        ControleN1 = 47,
        BranchementProvisoire = 48,
        BranchementNeuf = 49,
        AvisTechVoirieC5 = 50,
        GuichetCartoZBO = 51,
        CTO = 52,
        CoordinationOrange = 53,
        RIP = 54,
        MOAD = 55,
        ChargeEtudesBranchement = 56,
        PrestatairePostesSources = 57,
        BRIPS = 58,
        ValideurControleChantier = 59,
        PrestataireControleChantier = 60,
        
        /// <summary>
        /// This name shares 60 with PrestataireControleChantier and is marked Obsolete, so the
        /// compiler warns wherever it is used. When two names share a value, Enum.ToString for 60
        /// may return either name.
        /// </summary>
        [Obsolete("Utilisez PrestataireControleChantier (sans les accents)")]
        PrestataireContrôleChantier = 60,
        AccesAuxOuvrages = 61,
        BureauExploitationPS = 62,
        BasesOperationnellesPS = 63,
        ExpertAuditeur = 64,
        PrestataireEnfant = 65,

        Lecteur = 98,
        CompteEntreprise = 99,
        IntervenantExterneDansAffaire = 100,

        IntervenantEntrepriseUtilisatrice = 150,
        CHSCT = 151,

        /// <summary>
        /// These members, numbered 101 to 106, are declared after 150 and 151, but each has its own
        /// explicit number, so their place in the list has no effect on their values.
        /// </summary>
        PrestataireDetecttionIcOl = 101,
        PrestataireReperageAmiante = 102,
        PrestataireRefectionDefinitive = 103,
        PrestataireForageDirige = 104,
        PrestataireEtudeSols = 105,
        DecisionnaireIcOl = 106,

        ChargeAffairesPS = 200,
        ServalPostesSources = 201,
        CoordonnateurSpsPs = 202,

        MailZboRteCdi = 110,
        MailZboRteGmr = 111,
        MailZboBexPs = 112,
        MailZboAcr = 113,
        MailZboAmePs = 114,
        MailZboBere = 115,
        MailZboCpa = 116,
        MailZboCpc = 117,

        PrestataireEtudeBranchement = 120,
        PrestataireBranchement = 121,
        PrestataireTerrassement = 122,
        MOARBranchement = 123,
        MailZboCartoBranchementPlanMinute = 124,

        Acdem = 130,
        Acing = 131,
        Accarto = 132,
        Actrx = 133,

        GestionOperateur = 134,
        PrestataireMobileReseau = 150,

        /// <summary>
        /// int.MaxValue is the largest value the underlying int can hold, so AdminDR compares
        /// greater than every other member.
        /// </summary>
        AdminDR = int.MaxValue
    }
}
