using System;

namespace belvaRix.Contracts.Enum.Branchement
{
    /// <summary>
    /// NoneDone is zero, so the default value reads as nothing done yet.
    /// </summary>
    public enum BranchementStatus
    {
        NoneDone = 0,
        InProgress = 1,
        AllDoneForToday = 2,

        // Names the callers use for the same values, with the same attributes.
        Ok = NoneDone,
        OnGoing = InProgress,
        Calcule = InProgress,
        CheckUp = AllDoneForToday,
        StepVert = AllDoneForToday,
    }
}
