using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.Echanges
{
    /// <summary>
    /// Each category carries its family through FamilleDestinataire. Values leave gaps (4 and 6 to
    /// 19 are unused). Entreprise and Prestataire are external, and everything else except None is
    /// internal.
    /// </summary>
    public enum TypeCategorieDestinataireEnum
    {
        [EnumDisplayName(displayName: "--")]
        [FamilleDestinataire(value: FamilleDestinataireEnum.None)]
        None = 0,
        /// <summary>
        /// Chargé de projet, an internal recipient.
        /// </summary>
        [EnumDisplayName(displayName: "Chargé de projet")]
        [FamilleDestinataire(value: FamilleDestinataireEnum.Interne)]
        Cp = 1,
        [EnumDisplayName(displayName: "MOAR")]
        [FamilleDestinataire(value: FamilleDestinataireEnum.Interne)]
        Moar = 2,
        [EnumDisplayName(displayName: "Cartographe")]
        [FamilleDestinataire(value: FamilleDestinataireEnum.Interne)]
        Cartographe = 3,
        [EnumDisplayName(displayName: "Chargé de conception")]
        [FamilleDestinataire(value: FamilleDestinataireEnum.Interne)]
        Cc = 5,
        /// <summary>
        /// The display label "Gestion Compte" differs from the member name Entreprise.
        /// </summary>
        [EnumDisplayName(displayName: "Gestion Compte")]
        [FamilleDestinataire(value: FamilleDestinataireEnum.Externe)]
        Entreprise = 20,
        /// <summary>
        /// Values 100 and above cover the service-provider and connection recipients.
        /// </summary>
        [EnumDisplayName(displayName: "Prestataire")]
        [FamilleDestinataire(value: FamilleDestinataireEnum.Externe)]
        Prestataire = 100,

        /// <summary>
        /// Représente un interlocuteur interne en charge des relations avec l'entreprise retenue pour effectuer les travaux de branchement, avec lequel l'entreprise retenue peut interagir (certaines restrictions peuvent s’appliquer notamment en cas d’habilitations)
        /// </summary>
        [EnumDisplayName("Interlocuteur privilégié Branchement")]
        [FamilleDestinataire(value: FamilleDestinataireEnum.Interne)]
        InterlocuteurBranchement = 101,


        /// <summary>
        /// Interlocuteur interne ayant créé la prestation du module Branchement, ayant reçu le chiffrage de l'entreprise ayant été retenue
        /// </summary>
        [EnumDisplayName("Emetteur prestation")]
        [FamilleDestinataire(value: FamilleDestinataireEnum.Interne)]
        EmetteurPrestation = 102
    }
}
