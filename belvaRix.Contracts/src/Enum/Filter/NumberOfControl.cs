using System;

namespace belvaRix.Contracts.Enum.Filter
{
    /// <summary>
    /// Flags: NoControl | AtLeastOne = 3 matches all jobs.
    /// </summary>
    [Flags]
    public enum NumberOfControl
    {
        None = 0,
        NoControl = 01,
        AtLeastOne = 02,

        // Names the callers use for the same values, with the same attributes.
        Trois = NoControl | AtLeastOne,
        All = NoControl | AtLeastOne,
    }
}
