/*
 * Attribute that attaches a description to an enum field under a condition value; it may appear
 * several times per field. `IsValidValue` treats a value as valid for a criteria string only when
 * its field carries a matching attribute with a non-empty description.
 */
using System;
using System.Linq;
using System.Reflection;

namespace belvaRix.Contracts.Attributes
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class DescriptionConditionalAttribute : Attribute
    {
        public string Description { get; }

        /// <summary>
        /// Settable, unlike `Description` and `Rang`, which only constructors assign.
        /// </summary>
        public object Condition { get; set; }

        public int? Rang { get; }

        public DescriptionConditionalAttribute()
        {
            
        }
        public DescriptionConditionalAttribute(string description, object condition)
        {
            Description = description;
            Condition = condition;
        }

        public DescriptionConditionalAttribute(string description, object condition, int order) : this(description, condition)
        {
            Rang = order;
        }

        /// <summary>
        /// Check if the value is valid.
        /// </summary>
        public static bool IsValidValue<TEnum>(TEnum valueToTest, string criteria) where TEnum : struct
        {
            // Finds the field whose name equals `ToString()`. An undefined value such as
            // `(TEnum)99` prints as a number and matches none, giving false. Among the attributes,
            // `Equals` needs a `Condition` equal to the criteria string. Two attributes with the
            // same condition make `SingleOrDefault` throw. A null or empty `Description` gives
            // false.
            var isValidValue = !string.IsNullOrEmpty(
                valueToTest.GetType().GetRuntimeFields()
                .FirstOrDefault(c => c.Name == valueToTest.ToString())?.GetCustomAttributes(typeof(DescriptionConditionalAttribute), false)
                .OfType<DescriptionConditionalAttribute>()
                .SingleOrDefault(c => Equals(c.Condition, criteria))?.Description
                );

            return isValidValue;
        }
    }
}
