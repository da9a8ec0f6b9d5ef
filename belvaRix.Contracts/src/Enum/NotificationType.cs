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

        // Names the callers use for the same values.
        Pa = PointDArret,
        Mp = MarquagePiquetage,
        Contacts = Contact,
        Controles = Controle,
    }
}
