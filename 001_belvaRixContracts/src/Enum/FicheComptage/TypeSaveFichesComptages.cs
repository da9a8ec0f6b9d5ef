using System;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    /// <summary>
    /// Flags, so options combine, e.g. Full | WithLr = 5; no zero member.
    /// </summary>
    [Flags]
    public enum TypeSaveFichesComptages
    {
        Full = 1,

        Online = 2,

        WithLr = 4
    }
}
