using System.Linq;
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum
{
    public static class DescriptionPortableExtensions
    {
        /// <summary>
        /// Short label of an enum value given by its DescriptionPortable attribute; the value's name
        /// when it has none.
        /// </summary>
        public static string DescriptionPortable(this System.Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attribute = field?.GetCustomAttributes(typeof(DescriptionPortableAttribute), false)
                .OfType<DescriptionPortableAttribute>().FirstOrDefault();
            return attribute?.Description ?? value.ToString();
        }
    }
}
