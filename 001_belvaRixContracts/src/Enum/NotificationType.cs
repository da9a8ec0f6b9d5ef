namespace belvaRix.Contracts.Enum
{
    /// <summary>
    /// Values are explicit, from 0 to 3.
    /// </summary>
    public enum NotificationType
    {
        PointDArret = 0,
        MarquagePiquetage = 1,
        Contact = 2,
        Controle = 3,
    }
}
