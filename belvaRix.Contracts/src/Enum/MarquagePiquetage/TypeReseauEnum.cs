namespace belvaRix.Contracts.Enum.MarquagePiquetage
{
    /// <summary>
    /// Kind of network of an operator met during a marquage-piquetage.
    /// </summary>
    public enum TypeReseauEnum
    {
        Autre = 0,
        Electricite = 1,
        Telecom = 2,
        Gaz = 3,
        EclairagePublic = 4,
        EauPotable = 5,
    }

    public static class TypeReseauEnumExtensions
    {
        /// <summary>
        /// French label of the kind of network; an unknown value reads "Autre réseau".
        /// </summary>
        public static string GetString(this TypeReseauEnum type)
        {
            switch (type)
            {
                case TypeReseauEnum.Electricite:
                    return "Electricité";
                case TypeReseauEnum.Telecom:
                    return "Télécom";
                case TypeReseauEnum.Gaz:
                    return "Gaz";
                case TypeReseauEnum.EclairagePublic:
                    return "Eclairage public";
                case TypeReseauEnum.EauPotable:
                    return "Eau potable";
                default:
                    return "Autre réseau";
            }
        }
    }
}
