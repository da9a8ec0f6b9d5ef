namespace belvaRix.Contracts.Enum
{
    /// <summary>
    /// Subset of TypePresenceEnum with matching numbers: EntrepriseExterieure is 2 and
    /// SolrenorMoarRepresentant is 5.
    /// </summary>
    public enum TypePresenceFAREnum
    {
        EntrepriseExterieure = 2,
        SolrenorMoarRepresentant = 5
    }
}
