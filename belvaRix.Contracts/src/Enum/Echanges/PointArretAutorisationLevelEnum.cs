using System;
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.Echanges
{
    /// <summary>
    /// Stored as a byte, with levels ordered None &lt; Reading &lt; Writing. A comparison such as
    /// level &gt;= Reading depends on this order.
    /// </summary>
    public enum PointArretAutorisationLevelEnum : byte
    {
        [EnumDisplayName("--")]
        None = 0,

        [EnumDisplayName("Consultation")]
        Reading = 1,

        [EnumDisplayName("Réponse")]
        Writing = 2,

        // Names the callers use for the same values, with the same attributes.
        [EnumDisplayName("Réponse")]
        Authorized = Writing,
    }
}
