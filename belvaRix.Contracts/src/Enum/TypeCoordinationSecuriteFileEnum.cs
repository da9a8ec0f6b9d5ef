using System;

namespace belvaRix.Contracts.Enum
{
    /// <summary>
    /// Kinds of coordination-security file. The numbers start at 1, so a default (zero) value
    /// matches no member.
    /// </summary>
    public enum TypeCoordinationSecuriteFileEnum
    {
        /// <summary>
        /// The codes are explicit, so reordering the members does not change any stored value.
        /// </summary>
        PPR = 1, PPICP = 2, FAR = 3,

        // Names the callers use for the same values, with the same attributes.
        DemandeProtectionTravaux = PPR,
        Habilitations = PPICP,
        DemandeChantier = FAR,
    }
}
