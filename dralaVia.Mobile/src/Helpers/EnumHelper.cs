/*
 * Extension methods that turn an enum value into display text by reading attributes on its
 * declared field. Each falls back along one chain: DescriptionConditionalAttribute, then
 * DescriptionAttribute, then EnumDisplayNameAttribute, then the value's name.
 */
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using belvaRix.Contracts.Attributes;

namespace dralaVia.Mobile.Helpers
{
	public static class EnumHelper
	{
		public static string GetEnumDescription<TEnum>(this TEnum value)
		{
			var field = value.GetType().GetField(value.ToString());

			// GetField finds only named members, so a combined flag value or an undeclared number
			// yields its ToString text.
			if (field == null)
			{
				return value.ToString();
			}

			object[] attributes = field.GetCustomAttributes(typeof(DescriptionAttribute), false);

			if (attributes.Any() == false)
			{
				return value.GetEnumDisplayName();
			}

			return ((DescriptionAttribute)attributes[0]).Description;
		}


        public static string GetEnumDisplayName<TEnum>(this TEnum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());

            if (field == null)
            {
                return value.ToString();
            }

            object[] attributes = field.GetCustomAttributes(typeof(EnumDisplayNameAttribute), false);

            if (attributes.Any() == false)
            {
                return value.ToString();
            }

            return ((EnumDisplayNameAttribute)attributes[0]).Description;
        }

		public static string GetEnumDescriptionConditional<TEnum>(this TEnum value)
		{
			var field = value.GetType().GetField(value.ToString());

			if (field == null)
			{
				return value.ToString();
			}

			var attributes = field.GetCustomAttributes(typeof(DescriptionConditionalAttribute), false);

			if (attributes.Any() == false)
			{
				return value.GetEnumDescription();
			}

			// Takes the first conditional attribute found, whatever its Condition;
			// DescriptionConditionalHelper is where selection by condition happens.
			return ((DescriptionConditionalAttribute)attributes[0]).Description;
		}
	}
}
