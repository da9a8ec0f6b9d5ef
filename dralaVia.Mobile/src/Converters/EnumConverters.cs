using System;
using System.Globalization;
using System.Reflection;
using belvaRix.Contracts.Attributes;
using dralaVia.Mobile.Helpers;
using Xamarin.Forms;

namespace dralaVia.Mobile.Converters
{
    internal static class EnumValues
    {
        /// <summary>
        /// Numeric value of an enum or an integer (a status may be bound as int and compared with
        /// its enum), null otherwise.
        /// </summary>
        public static long? ToNumber(object value)
        {
            if (value == null) return null;
            var type = value.GetType();
            if (type.IsEnum || value is int || value is short || value is long || value is byte)
                return System.Convert.ToInt64(value, CultureInfo.InvariantCulture);
            return null;
        }
    }

    /// <summary>
    /// Visible when the value is the one given as parameter.
    /// </summary>
    public class EnumToVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var number = EnumValues.ToNumber(value);
            var expected = EnumValues.ToNumber(parameter);
            if (number.HasValue && expected.HasValue) return number == expected;
            return value != null && value.Equals(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// Visible once the value has reached the parameter (a form's step at or past the one given).
    /// </summary>
    public class EnumToVisibleIfBetterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var number = EnumValues.ToNumber(value);
            var expected = EnumValues.ToNumber(parameter);
            return number.HasValue && expected.HasValue && number >= expected;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// Visible when the flag given as parameter is set in the value.
    /// </summary>
    public class FlagToVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!ConverterHelper.AreFlagConverterParamsValid(value, parameter)) return false;
            var flag = EnumValues.ToNumber(parameter) ?? 0;
            return ((EnumValues.ToNumber(value) ?? 0) & flag) == flag && flag != 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// The enum value's description (Description, else EnumDisplayName, else its name).
    /// </summary>
    public class EnumToDescriptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value == null ? string.Empty : value.GetEnumDescription();

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// The enum value's EnumDisplayName, else its name.
    /// </summary>
    public class EnumToDisplayNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value == null ? string.Empty : value.GetEnumDisplayName();

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// The enum value's DescriptionPortable text, else its description.
    /// </summary>
    public class EnumToDescriptionPortableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return string.Empty;
            var attribute = value.GetType().GetField(value.ToString())?.GetCustomAttribute<DescriptionPortableAttribute>();
            return attribute?.Description ?? value.GetEnumDescription();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
