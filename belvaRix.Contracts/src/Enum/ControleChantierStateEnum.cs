namespace belvaRix.Contracts.Enum
{
    /// <summary>
    /// States of a site control in which its author may still change it; the values are those of
    /// <see cref="TypeStatusControle"/>.
    /// </summary>
    public enum ControleChantierStateEnum
    {
        InProgress = TypeStatusControle.Brouillon,
        Rejected = TypeStatusControle.EnAttenteReprise,
    }
}
