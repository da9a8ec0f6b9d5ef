using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.Echanges
{
    /// <summary>
    /// Famille de destinataire
    /// </summary>
    public enum FamilleDestinataireEnum
    {
        /// <summary>--</summary>
        [EnumDisplayName(displayName: "")]
        None = 0,

        /// <summary>Interne</summary>
        [EnumDisplayName(displayName: "Interne")]
        Interne = 1,

        /// <summary>Externe</summary>
        [EnumDisplayName(displayName: "Externe")]
        Externe = 2
    }
}
