using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace dralaVia.Mobile.Converters
{
    /// <summary>
    /// Visible (true) when the value is null.
    /// </summary>
    public class NullToVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value == null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// Collapsed (false) when the value is null.
    /// </summary>
    public class NullToCollapseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value != null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// Collapsed when the text is null or empty.
    /// </summary>
    public class EmptyStringToCollapseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !string.IsNullOrEmpty(value?.ToString());

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// Counting of the list-like values the converters below look at; null when it is no list.
    /// </summary>
    internal static class Items
    {
        public static int? Count(object value)
        {
            switch (value)
            {
                case null: return null;
                case ICollection collection: return collection.Count;
                case IEnumerable enumerable when !(value is string): return enumerable.Cast<object>().Count();
                default: return null;
            }
        }
    }

    /// <summary>
    /// Visible while the list is not loaded yet (null).
    /// </summary>
    public class NullListToVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value == null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// Visible when the list is loaded and empty (the "nothing here" message).
    /// </summary>
    public class EmptyListToVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Items.Count(value) == 0;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// Collapsed when the list is null or empty.
    /// </summary>
    public class EmptyListToCollapseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Items.Count(value) > 0;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// Visible when the list is null or empty.
    /// </summary>
    public class NullOrEmptyListToVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => (Items.Count(value) ?? 0) == 0;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// Visible when the dictionary is loaded and empty.
    /// </summary>
    public class EmptyDictionnaryToVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is IDictionary d ? d.Count == 0 : Items.Count(value) == 0;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// Collapsed when the dictionary is null or empty.
    /// </summary>
    public class EmptyDictionnaryToCollapseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is IDictionary d ? d.Count > 0 : Items.Count(value) > 0;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// Visible when the number (a size in bytes) is above 0.
    /// </summary>
    public class LongPositiveToVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value != null && System.Convert.ToInt64(value, CultureInfo.InvariantCulture) > 0;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// Collapsed when the number is above 0.
    /// </summary>
    public class LongPositiveToCollapseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value == null || System.Convert.ToInt64(value, CultureInfo.InvariantCulture) <= 0;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
