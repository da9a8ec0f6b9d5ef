using System;
using System.Collections;
using System.Globalization;
using dralaVia.Mobile.Models;
using Xamarin.Forms;

namespace dralaVia.Mobile.Converters
{
    /// <summary>
    /// A step button's state from a bool: done (true) is Finished, else NotStarted.
    /// </summary>
    public class StepStateBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is bool b && b ? StepState.Finished : StepState.NotStarted;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// Finished when the value is the one given as parameter (the choice this button stands for).
    /// </summary>
    public class StepStateEnumConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value != null && value.Equals(parameter) ? StepState.Finished : StepState.NotStarted;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// Finished once the text is filled in.
    /// </summary>
    public class StepStateStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => string.IsNullOrWhiteSpace(value as string) ? StepState.NotStarted : StepState.Finished;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// Finished once the list holds at least one item.
    /// </summary>
    public class StepStateEnumerableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is IEnumerable items && !(value is string))
            {
                var enumerator = items.GetEnumerator();
                if (enumerator.MoveNext()) return StepState.Finished;
            }

            return StepState.NotStarted;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
