using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.Echanges
{
    /// <summary>
    /// Type de destinataire
    /// </summary>
    public enum TypeDestinataireEnum : byte
    {
        /// <summary>--</summary>
        [EnumDisplayName("--")]
        None = 0,

        /// <summary>DEstinataire principal</summary>
        [EnumDisplayName("A")]
        A = 1,

        /// <summary>Copie du message</summary>
        [EnumDisplayName("C")]
        C = 2,

        /// <summary>Copie invisible</summary>
        [EnumDisplayName("CC")]
        N = 3
    }
}
