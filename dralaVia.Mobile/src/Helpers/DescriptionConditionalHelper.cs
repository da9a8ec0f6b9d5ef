/*
 * Builds picker items from enum values. Each label is either the plain enum description or, when a
 * criteria string is given, the DescriptionConditionalAttribute whose Condition equals that
 * string. GetPickerItemsFromEnum runs each value through GetPickerItemFromEnum and orders the
 * results by the attribute's rank. GetDescriptionConditional applies the same condition lookup to
 * a property picked by an expression.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using belvaRix.Contracts.Attributes;
using dralaVia.Mobile.Models;

namespace dralaVia.Mobile.Helpers
{
    public static class DescriptionConditionalHelper
    {
        public static List<PickerItem<TEnum>> GetPickerItemsFromEnum<TEnum>(string criteria = null)
            where TEnum : struct
        {
            var items = new SortedList<int, PickerItem<TEnum>>();

            foreach (TEnum enumType in Enum.GetValues(typeof(TEnum)))
            {
                var pickerVal = GetPickerItemFromEnum(enumType, criteria);
                if (pickerVal == null)
                    continue;
                // A missing or already used rank is moved past the current highest key. Example:
                // ranks 2, none, 2 get keys 2, 3 and 4, and the SortedList yields them in that
                // order.
                if (pickerVal.Rank == null || items.ContainsKey(pickerVal.Rank.Value))
                {
                    var keys = items.Keys;
                    var nextKey = keys.Any() ? keys.Max() + 1 : 0;
                    items.Add(nextKey, pickerVal);
                }
                else
                {
                    items.Add(pickerVal.Rank.Value, pickerVal);
                }
            }
            // Without criteria every rank is null, so items come out in the order Enum.GetValues
            // returns them.
            return items.Select(a => a.Value).ToList();
        }

        public static PickerItem<TEnum> GetPickerItemFromEnum<TEnum>(TEnum value, string criteria = null)
            where TEnum : struct
        {
            PickerItem<TEnum> pickerItem = null;

            // With criteria, a value whose matching attribute is absent or has an empty
            // Description gives null, and the caller skips it.
            if (!string.IsNullOrEmpty(criteria))
            {
                var descriptionConditionalAttribute = GetAttribut(value, criteria);
                if (!string.IsNullOrEmpty(descriptionConditionalAttribute?.Description))
                {
                    pickerItem = new PickerItem<TEnum>(value, descriptionConditionalAttribute.Description, descriptionConditionalAttribute.Rang);
                }
            }
            else
            {
                pickerItem = new PickerItem<TEnum>(value, value.GetEnumDescription(), null);
            }
            return pickerItem;
        }

        #region Private methods

        private static DescriptionConditionalAttribute GetAttribut<TEnum>(TEnum value, string condition)
        {
            // SingleOrDefault throws if one member carries two attributes with the same condition.
            return GetAttributs(value).SingleOrDefault(a => Equals(a.Condition, condition));
        }

        private static IEnumerable<DescriptionConditionalAttribute> GetAttributs<TEnum>(TEnum value)
        {
            // GetField(value.ToString()) returns null for values not declared by name, such as
            // combined flags, which then have no attribute.
            return value.GetType().GetField(value.ToString())
                ?.GetCustomAttributes<DescriptionConditionalAttribute>(false)
                ?? Enumerable.Empty<DescriptionConditionalAttribute>();
        }
        #endregion

        public static string GetDescriptionConditional<TProperty>(Expression<Func<TProperty>> expression, string condition)
        {
            // The cast throws unless the lambda body is a member access, such as () =>
            // model.Property.
            var memberExpression = (MemberExpression)expression.Body;
            var memberInfo = memberExpression.Member;

            var description = memberInfo
                .GetCustomAttributes<DescriptionConditionalAttribute>(false)
                .SingleOrDefault(a => Equals(a.Condition, condition))?.Description;

            // A matching attribute with a null Description also falls through, first to
            // DescriptionAttribute and then to an empty string.
            if (description == null)
                description = memberInfo.GetCustomAttribute<System.ComponentModel.DescriptionAttribute>()?.Description ?? string.Empty;

            return description;
        }
    }
}
