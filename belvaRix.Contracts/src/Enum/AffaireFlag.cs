/*
 * Bit flags for an affaire, each a distinct power of two so they combine with | and test with
 * HasFlag; None is zero.
 */
using System;

namespace belvaRix.Contracts.Enum
{
    [Flags]
    public enum AffaireFlag
    {
        None = 0,
        GeopositionAuto = 1 << 0,
        GeopositionManuelle = 1 << 1,
        ValidationSolrenorTableauPlanSynthese = 1 << 2,
        RapportExecAnalAmianteEnvoye = 1 << 3,
        DocumentsArchives = 1 << 4,
    }
}
