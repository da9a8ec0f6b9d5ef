/*
 * Gives each OGED document type a fixed numeric code and three attributes. OgedDocName holds the
 * document name text. EnumDisplayName mostly holds the model name that prefixes the member name,
 * such as plan_doc. OgedTypeModel links the member to a TypeModeleDocumentOgedEnum value. Codes
 * are not in declaration order and skip 2, 7 to 10, 12, 13, 15, 21 and 24, with fss_doc at 501 and
 * prestation_doc at 200. Only NonIdentifié, its two aliases and prestation_doc lack OgedTypeModel.
 * Regions group members by model, but five members declared after the regions belong to those same
 * models.
 */
using System;
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum
{
    /// <summary>
    /// Code OGED du type de document <br />
    /// /!\ ATTENTION, toute décalage de code sera synchronisé /!\
    /// </summary>
    public enum TypeCodeDocumentOgedEnum
    {
        #region GED MODÈLE PLAN (plan_doc)

        /// <summary>Non reconnu</summary>
        [OgedDocName("-")]
        [EnumDisplayName("Non reconnu")]
        NonIdentifié = 0,

        /// <summary>Plan cadastral</summary>
        [OgedDocName("Plan cadastral")]
        [EnumDisplayName("plan_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.plan_doc)]
        plan_docCadastre = 32,

        /// <summary>Plan de masse</summary>
        [OgedDocName("Plan de masse")]
        [EnumDisplayName("plan_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.plan_doc)]
        plan_docMasse = 33,

        /// <summary>Plan grande échelle</summary>
        [OgedDocName(name: "Plan grande echelle")]
        [EnumDisplayName(displayName: "plan_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.plan_doc)]
        plan_docGrandeEchelle = 35,

        /// <summary>Plan minute</summary>
        [OgedDocName("Plan minute\u00A0(PGOC)")]
        [EnumDisplayName("plan_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.plan_doc)]
        plan_docMinute = 36,

        /// <summary>
        /// The values 37 here and 34 below are declared out of numeric order. Enum.GetValues
        /// returns members sorted by value, so a list built from it puts plan_docSituation before
        /// plan_docPetiteEchelle. The name "Plan petite echelle" has no accent, unlike "Plan de
        /// situation" and other accented names.
        /// </summary>
        [OgedDocName("Plan petite echelle")]
        [EnumDisplayName("plan_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.plan_doc)]
        plan_docPetiteEchelle = 37,


        /// <summary>Plan de situation</summary>
        [OgedDocName("Plan de situation")]
        [EnumDisplayName("plan_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.plan_doc)]
        plan_docSituation = 34,

        #endregion

        #region GED MODÈLE PHOTO (photo_doc)

        /// <summary>Photo après chantier</summary>
        [OgedDocName("Photo après chantier")]
        [EnumDisplayName("photo_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.photo_doc)]
        photo_docApresChantier = 26,

        /// <summary>
        /// Value 27 in this run belongs to photo_docClient, which is declared outside this region.
        /// The photo_doc codes still form a contiguous block from 26 to 31.
        /// </summary>
        [OgedDocName("Photo de situation")]
        [EnumDisplayName("photo_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.photo_doc)]
        photo_docSituation = 28,

        /// <summary>
        /// This OgedDocName keeps its accents ("étude après devis"), while the plan_doc names above
        /// drop them. Each string is kept exactly as written.
        /// </summary>
        [OgedDocName("Photo étude après devis")]
        [EnumDisplayName("photo_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.photo_doc)]
        photo_docApresDevis = 29,

        /// <summary>
        /// The EnumDisplayName here is the model name "photo_doc", the same for every photo member.
        /// Only OgedDocName tells photo members apart by text.
        /// </summary>
        [OgedDocName("Photo étude avant devis")]
        [EnumDisplayName("photo_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.photo_doc)]
        photo_docAvantDevis = 30,

        /// <summary>
        /// photo_docPointArret (31) closes the photo block. photo_docClient, declared later, shares
        /// the same OgedTypeModel value.
        /// </summary>
        [OgedDocName("Photo point arrêt")]
        [EnumDisplayName("photo_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.photo_doc)]
        photo_docPointArret = 31,

        #endregion

        #region GED MODÈLE ADMINISTRATION RACCORDEMENT (admin_rac_net_doc)

        /// <summary>Autorisation de voirie DDE</summary>
        [OgedDocName("Autorisation de voirie DDE")]
        [EnumDisplayName("admin_rac_net_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.admin_rac_net_doc)]
        admin_rac_net_docAutorisationDDE = 3,

        /// <summary>Autorisations de voirie mairie</summary>
        [OgedDocName("Autorisation de voirie mairie")]
        [EnumDisplayName("admin_rac_net_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.admin_rac_net_doc)]
        admin_rac_net_docAutorisationMairie = 4,

        /// <summary>Autorisation du syndicat de copropriété</summary>
        [OgedDocName("Autorisation du syndicat de copropriété")]
        [EnumDisplayName("admin_rac_net_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.admin_rac_net_doc)]
        admin_rac_net_docAutorisationSyndicatCopro = 6,

        /// <summary>Autorisation des bâtiments de France</summary>
        [OgedDocName("Autorisation des bâtiments de France")]
        [EnumDisplayName("admin_rac_net_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.admin_rac_net_doc)]
        admin_rac_net_docAutorisationBatFrance = 5,

        #endregion

        #region GED MODÈLE CERTIFICAT DE RACCORDEMENT (certificat_rac_net_doc)

        /// <summary>Attestation de marquage-piquetage</summary>
        [OgedDocName("Attestation de marquage-piquetage")]
        [EnumDisplayName("certificat_rac_net_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.certificat_rac_net_doc)]
        certificat_rac_net_docMarquagePiquetage = 1,


        /// <summary>Consuel</summary>
        [OgedDocName("Consuel")]
        [EnumDisplayName("certificat_rac_net_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.certificat_rac_net_doc)]
        certificat_rac_net_docConsuel = 11,

        #endregion

        #region GED MODÈLE CONTRAT DE RACCORDEMENT (contrat_rac_net_doc)

        /// <summary>MADE</summary>
        [OgedDocName("MADE")]
        [EnumDisplayName("contrat_rac_net_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.contrat_rac_net_doc)]
        contrat_rac_net_docMADE = 23,

        #endregion

        #region GED MODÈLE COURRIER (correspondance_doc)

        /// <summary>Lettre engagement</summary>
        [OgedDocName("Lettre engagement")]
        [EnumDisplayName("correspondance_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.correspondance_doc)]
        correspondance_docLettreEngagement = 22,

        #endregion

        #region GED MODÈLE DMR (dmr_doc)

        /// <summary>DMR</summary>
        [OgedDocName("DMR")]
        [EnumDisplayName("dmr_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.dmr_doc)]
        dmr_docDMR = 14,

        #endregion

        #region GED MODÈLE DOSSIER TECHNIQUE DE RACCORDEMENT AU RÉSEAU (doss_tech_rac_net_doc)

        /// <summary>Fiche de comptage</summary>
        [OgedDocName("Fiche de comptage")]
        [EnumDisplayName("doss_tech_rac_net_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.doss_tech_rac_net_doc)]
        doss_tech_rac_net_docFicheComptage = 16,

        /// <summary>Fiche de traçabilité des accessoires</summary>
        [OgedDocName("Fiche de traçabilité des accessoires")]
        [EnumDisplayName("doss_tech_rac_net_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.doss_tech_rac_net_doc)]
        doss_tech_rac_net_docFicheTracabilite = 17,

        #endregion

        #region GED MODÈLE ETUDE ET CHIFFRAGE DE RACCORDEMENT AU RÉSEAU (etu_chiffr_rac_net_doc)

        /// <summary>Fiche étude devis (retour presta)</summary>
        [OgedDocName("Fiche étude devis (retour presta)")]
        [EnumDisplayName("etu_chiffr_rac_net_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.etu_chiffr_rac_net_doc)]
        etu_chiffr_rac_net_docEtudeDevis = 18,

        /// <summary>Fiche étude technique (retour presta)</summary>
        [OgedDocName("Fiche étude technique\u00A0 (retour presta)")]
        [EnumDisplayName("etu_chiffr_rac_net_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.etu_chiffr_rac_net_doc)]
        etu_chiffr_rac_net_docEtudeTechnique = 19,

        #endregion

        #region GED MODÈLE COMMANDE/RETOUR COMMANDE (retour_commande_doc)

        /// <summary>Retour commande travaux</summary>
        [OgedDocName("Retour Commande travaux")]
        [EnumDisplayName("retour_commande_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.retour_commande_doc)]
        retour_commande_docRetourCmdTravaux = 25,

        #endregion


        /// <summary>Photo client</summary>
        [OgedDocName("Photo client")]
        [EnumDisplayName("photo_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.photo_doc)]
        photo_docClient = 27,


        /// <summary>Préfoliotage</summary>
        [OgedDocName("Préfoliotage")]
        [EnumDisplayName("doss_tech_rac_net_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.doss_tech_rac_net_doc)]
        doss_tech_rac_net_docPrefoliotage = 38,

        /// <summary>Fond de plan</summary>
        [OgedDocName("Fond de plan")]
        [EnumDisplayName("plan_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.plan_doc)]
        plan_docFondPlan = 20,

        /// <summary>Schéma unifilaire</summary>
        [OgedDocName("Schémas unifilaires")]
        [EnumDisplayName("notice_tech_su_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.notice_tech_su_doc)]
        notice_tech_su_docSchemaUnifilaires = 39,

        /// <summary>FSS (Fiche de stipulation de sous-traitance)</summary>
        [OgedDocName("FSS")]
        [EnumDisplayName("fss_doc")]

        [OgedTypeModel(TypeModeleDocumentOgedEnum.fss_doc)]
        fss_doc = 501,

        /// <summary>Prestation</summary>
        [OgedDocName("Prestation Doc")]
        [EnumDisplayName("prestation_doc")]
        prestation_doc = 200,

        // Names the callers use for the same values, with the same attributes.
        [OgedDocName("-")]
        [EnumDisplayName("Non reconnu")]
        None = NonIdentifié,
        /// <summary>
        /// None, NotSet and NonIdentifié are all 0 and carry the same "-" and "Non reconnu" texts.
        /// Whichever of the three names a value of 0 resolves to, the attached texts match.
        /// </summary>
        [OgedDocName("-")]
        [EnumDisplayName("Non reconnu")]
        NotSet = NonIdentifié,
        /// <summary>
        /// FichesComptageEtPhotosSoumises equals doss_tech_rac_net_docFicheComptage (16) but
        /// carries only OgedTypeModel, with no OgedDocName or EnumDisplayName. If 16 resolves to
        /// this name, those two attributes are absent on that field.
        /// </summary>
        [OgedTypeModel(TypeModeleDocumentOgedEnum.doss_tech_rac_net_doc)]
        FichesComptageEtPhotosSoumises = doss_tech_rac_net_docFicheComptage,
    }
}
