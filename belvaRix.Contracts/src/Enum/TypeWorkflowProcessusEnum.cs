using System;

namespace belvaRix.Contracts.Enum
{
    /// <summary>
    /// Flags built as 2 &lt;&lt; n: SolrenorReseau is 2, Er is 4, SolrenorBranchement is 8. Bit 1 is
    /// never used, and members can be combined, for example Er | SolrenorBranchement is 12.
    /// </summary>
    [Flags]
    public enum TypeWorkflowProcessusEnum
    {
        None = 0,
        SolrenorReseau = 2 << 0,
        Er = 2 << 1,
        SolrenorBranchement = 2 << 2
    }
}
