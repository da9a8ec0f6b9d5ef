using System;

namespace dralaVia.Mobile.Extensions
{
    public static class EnumConversionExtensions
    {
        /// <summary>
        /// The enum value of a stored number; false (and the enum's default) when the number
        /// names none of its values.
        /// </summary>
        public static bool TryConvertToEnum<TEnum>(this int value, out TEnum result)
            where TEnum : struct
        {
            if (Enum.IsDefined(typeof(TEnum), value))
            {
                result = (TEnum)Enum.ToObject(typeof(TEnum), value);
                return true;
            }

            result = default(TEnum);
            return false;
        }
    }
}
