namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Part of an inspection commune préalable an attachment belongs to; the key of the
    /// attachments dictionary sent with an ICP.
    /// </summary>
    public enum PieceJointeSyncType
    {
        Consistances = 1,
        AutresContraintes = 2,
    }
}
