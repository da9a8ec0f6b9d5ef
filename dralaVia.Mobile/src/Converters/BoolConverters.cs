using System;
using System.Globalization;
using Xamarin.Forms;

namespace dralaVia.Mobile.Converters
{
    /// <summary>
    /// true ⇄ false.
    /// </summary>
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);
    }

    /// <summary>
    /// A bool? answer: true only when it is false (a "Non" given), not while it is unanswered.
    /// </summary>
    public class NullableBoolToInverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is bool b && !b;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value is bool b ? !b : (bool?)null;
    }

    /// <summary>
    /// A bool? answer: true only when it is true (a "Oui" given), not while it is unanswered.
    /// </summary>
    public class NullableBoolToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is bool b && b;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value is bool b ? b : (bool?)null;
    }

    /// <summary>
    /// A bool? answer: true only when it is false (a "Non" given), not while it is unanswered.
    /// </summary>
    public class InverseNullableBoolToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is bool b && !b;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value is bool b ? !b : (bool?)null;
    }

    /// <summary>
    /// true → "Oui", false → "Non", no answer → empty.
    /// </summary>
    public class BoolToOuiNonConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool b) return b ? "Oui" : "Non";
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value as string)
            {
                case "Oui": return true;
                case "Non": return false;
                default: return null;
            }
        }
    }
}
