using System;
using System.Globalization;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Helpers;
using Xamarin.Forms;

namespace dralaVia.Mobile.Converters
{
    /// <summary>
    /// A size in bytes as read by a person: "850 o", "12,3 Ko", "4,1 Mo", "1,2 Go".
    /// </summary>
    public class SizeToHumanConverter : IValueConverter
    {
        private static readonly string[] Units = { "o", "Ko", "Mo", "Go", "To" };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double size = value == null ? 0 : System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
            var unit = 0;
            while (size >= 1024 && unit < Units.Length - 1)
            {
                size /= 1024;
                unit++;
            }

            var french = CultureInfo.GetCultureInfo("fr-FR");
            return unit == 0 ? $"{size.ToString("0", french)} {Units[unit]}" : $"{size.ToString("0.#", french)} {Units[unit]}";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// The synchronisation state's name ("Nouveau", "Modifié"...).
    /// </summary>
    public class SyncStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return string.Empty;
            var status = value is SyncStatus s ? s : (SyncStatus)System.Convert.ToInt32(value, CultureInfo.InvariantCulture);
            return status.GetEnumDisplayName();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// True while the item exists only on the device, changes not sent to the server yet (new,
    /// modified or deleted here).
    /// </summary>
    public class SyncStatusToIsLocalConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return false;
            var status = value is SyncStatus s ? s : (SyncStatus)System.Convert.ToInt32(value, CultureInfo.InvariantCulture);
            return status == SyncStatus.New || status == SyncStatus.Modified || status == SyncStatus.Deleted;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// A short number typed in an entry: shown as text, read back as a short (empty or not a
    /// number gives no value).
    /// </summary>
    public class StringToShortConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value?.ToString() ?? string.Empty;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return short.TryParse(value as string, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number) ? number : (short?)null;
        }
    }

    /// <summary>
    /// "Aucun document", "1 document", "3 documents".
    /// </summary>
    public class DocumentCountToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var count = value == null ? 0 : System.Convert.ToInt32(value, CultureInfo.InvariantCulture);
            switch (count)
            {
                case 0: return "Aucun document";
                case 1: return "1 document";
                default: return $"{count} documents";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
