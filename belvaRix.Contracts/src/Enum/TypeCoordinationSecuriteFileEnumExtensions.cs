namespace belvaRix.Contracts.Enum
{
    public static class TypeCoordinationSecuriteFileEnumExtensions
    {
        /// <summary>
        /// French label of the kind of safety coordination document; empty for an unknown value.
        /// </summary>
        public static string GetString(this TypeCoordinationSecuriteFileEnum type)
        {
            switch (type)
            {
                case TypeCoordinationSecuriteFileEnum.PPR:
                    return "Plan de prévention";
                case TypeCoordinationSecuriteFileEnum.PPICP:
                    return "Plan de prévention (ICP)";
                case TypeCoordinationSecuriteFileEnum.FAR:
                    return "Fiche d'analyse des risques";
                default:
                    return string.Empty;
            }
        }
    }
}
