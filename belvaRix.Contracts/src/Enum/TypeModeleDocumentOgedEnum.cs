/*
 * Lists the document models that TypeCodeDocumentOgedEnum references through OgedTypeModel, each
 * with a French Description. The member names match the model strings used there as
 * EnumDisplayName.
 */
using System.ComponentModel;

namespace belvaRix.Contracts.Enum
{
    public enum TypeModeleDocumentOgedEnum
    {
        /// <summary>
        /// undefined is -1, not 0, because plan_doc takes 0. A default value therefore reads as
        /// plan_doc rather than undefined.
        /// </summary>
        [Description("Non spécifié")]
        undefined = -1,

        [Description("Plan")]
        plan_doc = 0,

        [Description("Photo")]
        photo_doc = 1,

        [Description("Document administratif de raccordement au réseau")]
        admin_rac_net_doc = 2,

        [Description("Certificat")]
        certificat_rac_net_doc = 3,

        [Description("Contrat")]
        contrat_rac_net_doc = 4,

        [Description("Courrier")]
        correspondance_doc = 5,

        [Description("DMR")]
        dmr_doc = 6,

        [Description("Dossier technique de raccordement au réseau")]
        doss_tech_rac_net_doc = 7,

        [Description("Etude et chiffrage de raccordement au réseau")]
        etu_chiffr_rac_net_doc = 8,

        [Description("Retour commande")]
        retour_commande_doc = 9,

        [Description("Schéma unifilaire")]
        notice_tech_su_doc = 10,

        [Description("FSS")]
        fss_doc = 11,

        // Names the callers use for the same values, with the same attributes.
        [Description("Non spécifié")]
        None = undefined,
        /// <summary>
        /// PhotoObservation shares 1 with photo_doc, so the value 1 may convert to either name.
        /// </summary>
        [Description("Photo")]
        PhotoObservation = photo_doc,
    }
}
