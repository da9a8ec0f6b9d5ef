using System;

namespace belvaRix.Contracts.Enum.Branchement
{
    /// <summary>
    /// Normal is zero, so the default value reads as normal priority.
    /// </summary>
    public enum BranchementPriority
    {
        Normal = 0,
        High = 1,
        Outdated = 2,

        // Names the callers use for the same values, with the same attributes.
        AssezUrgent = High,
        TresUrgent = Outdated,
    }
}
