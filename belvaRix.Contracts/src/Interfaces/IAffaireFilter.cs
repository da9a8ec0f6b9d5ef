using belvaRix.Contracts.Enum.Filter;

namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Criteria of an affaire search: kind of affaire, only the user's, progress and number of
    /// controls.
    /// </summary>
    public interface IAffaireFilter
    {
        AffaireFilterType Type { get; }
        bool OnlyMine { get; }
        NumberOfControl NumberOfControl { get; }
        WorkProgressReseau WorkProgressReseau { get; }
        WorkUrgencyBranchement WorkUrgencyBranchement { get; }
    }
}
