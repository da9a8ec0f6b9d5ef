/*
 * Maps a date to a branchement priority relative to today's local date. A date before today is
 * Outdated, a date up to the end of the second day after today is High, and a later or missing
 * date is Normal.
 */
using belvaRix.Contracts.Enum.Branchement;
using System;

namespace belvaRix.Contracts.Helpers
{
    public static class AffairePposrHelper
    {
        public static BranchementPriority ComputePriorityFromJl(DateTime? jl)
        {
            if (jl.HasValue)
            {
                var d = DateTime.Now.Date;

                if (jl < d)
                    return BranchementPriority.Outdated;

                // d.AddDays(3) is midnight three days out: with today the 10th, the 12th at 23:00
                // is High and the 13th at 00:00 is Normal.
                if (jl < d.AddDays(3))
                    return BranchementPriority.High;
            }

            return BranchementPriority.Normal;
        }
    }
}
