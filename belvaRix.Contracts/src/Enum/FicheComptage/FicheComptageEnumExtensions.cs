using System.Linq;
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    public static class FicheComptageEnumExtensions
    {
        /// <summary>
        /// Label of the use of the connection (its EnumDisplayName), e.g. "Consommation".
        /// </summary>
        public static string Description(this TypeUtilisationEnum value) => DisplayName(value);

        /// <summary>
        /// Label of the nature of a temporary connection (its EnumDisplayName), e.g. "FI Fixe".
        /// </summary>
        public static string Description(this TypeBpNatureBranchementEnum value) => DisplayName(value);

        private static string DisplayName(System.Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttributes(typeof(EnumDisplayNameAttribute), false)
                       .OfType<EnumDisplayNameAttribute>().FirstOrDefault()?.Description
                   ?? value.ToString();
        }
    }
}
