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

        WithLr = 4,

        // Names the callers use for the same values, with the same attributes.
        SaveIfFullyCompleted = Full,
        SaveApi = Full,
        PushOnWeb = Online,
        SaveDatabase = Online,
        SubmitFicheComptage = WithLr,
        UpdateJ7 = WithLr,
    }
}
