using System;
using System.ComponentModel.DataAnnotations;
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum
{
    /// <summary>
    /// Référence PO136
    /// </summary>
    public enum TypeStatutAffaireCommandeEnum
    {
        /// <summary>Devis reçu</summary>
        [EnumDisplayName(displayName: "Chiffrage fourni")]
        [DescriptionPortable(description: "Chiffrage fourni")]
        ChiffrageFourni = 1,

        /// <summary>Devis envoyé pour signature</summary>
        [EnumDisplayName(displayName: "A SIGNER")]
        [DescriptionPortable(description: "A signer")]
        ASigner = 2,

        /// <summary>Devis refusé à justifier</summary>
        [EnumDisplayName(displayName: "Refus à justifier")]
        [DescriptionPortable(description: "Refus à justifier")]
        RefusAJustifier = 3,

        /// <summary>Workflow Valide, Commande Signée (sans dépot direct OGED)</summary>
        [EnumDisplayName(displayName: "Signée")]
        [DescriptionPortable(description: "Signée")]
        SigneeSansDepotOged = 4,

        /// <summary>Workflow Valide, Commande Signée</summary>
        [EnumDisplayName(displayName: "Signée")]
        [DescriptionPortable(description: "Signée")]
        Signee = 5,

        /// <summary>Motif de Refus à partir de la ligne de commande <param>Refus Motivé (FnR ou Solrenor)</param></summary>
        [EnumDisplayName(displayName: "Refusée")]
        [DescriptionPortable(description: "Refusée")]
        RefusMotive = 6,

        /// <summary>Ouvrage Expiré</summary>
        [EnumDisplayName(displayName: "Abandonnée")]
        [DescriptionPortable(description: "Abandonnée")]
        Abandonnee = 7,

        /// <summary>Commande Annulée</summary>
        [EnumDisplayName(displayName: "Annulée")]
        [DescriptionPortable(description: "Annulée")]
        Annulee = 8,

        /// <summary>Commande Supprimée</summary>
        [EnumDisplayName(displayName: "Supprimée")]
        [DescriptionPortable(description: "Supprimée")]
        Supprimee = 9,

        /// <summary>Commande élaborée en avenant</summary>
        [EnumDisplayName(displayName: "En cours d'avenant")]
        [DescriptionPortable(description: "En cours d'avenant")]
        EnCoursAvenant = 10,

        /// <summary>Workflow Valide, Commande Signée, Soldée, (sans intégration OGED)</summary>
        [EnumDisplayName(displayName: "Signée - soldée")]
        [DescriptionPortable(description: "Signée - soldée")]
        SigneeSansDepotOgedSoldee = 13,

        /// <summary>Workflow Valide, Commande Signée, Soldée, (avec intégration OGED)</summary>
        [EnumDisplayName(displayName: "Signée - soldée")]
        [DescriptionPortable(description: "Signée - soldée")]
        SigneeSoldee = 14,

        /// <summary>Motif de Refus à partir de la ligne de commande <param>Refus Motivé (FnR ou Solrenor)</param> Soldée </summary>
        [EnumDisplayName(displayName: "Refusée - soldée")]
        [DescriptionPortable(description: "Refusée - soldée")]
        RefusMotiveSoldee = 15,

        /// <summary>Commande validée</summary>
        [EnumDisplayName(displayName: "Validée")]
        [DescriptionPortable(description: "Validée")]
        Validee = 16,

        /// <summary>Commande soldée</summary>
        [EnumDisplayName(displayName: "Soldée")]
        [DescriptionPortable(description: "Soldée")]
        Soldee = 17,

        /// <summary>Commande élaborée en avenant soldée</summary>
        [EnumDisplayName(displayName: "En cours d'avenant - soldée")]
        [DescriptionPortable(description: "En cours d'avenant - soldée")]
        EnCoursAvenantSoldee = 18,

        // Names the callers use for the same values, with the same attributes.
        [EnumDisplayName(displayName: "Inconnu")]
        [DescriptionPortable(description: "Inconnu")]
        Inconnu = 0,
        [EnumDisplayName(displayName: "En cours d'avenant")]
        [DescriptionPortable(description: "En cours d'avenant")]
        EnCours = EnCoursAvenant,
        [EnumDisplayName(displayName: "A SIGNER")]
        [DescriptionPortable(description: "A signer")]
        AttenteValidation = ASigner,
        [EnumDisplayName(displayName: "Refus à justifier")]
        [DescriptionPortable(description: "Refus à justifier")]
        AttenteValidationInterne = RefusAJustifier,
        [EnumDisplayName(displayName: "Chiffrage fourni")]
        [DescriptionPortable(description: "Chiffrage fourni")]
        ADevis = ChiffrageFourni,
        [EnumDisplayName(displayName: "Refusée")]
        [DescriptionPortable(description: "Refusée")]
        Refuse = RefusMotive,
    }
}
