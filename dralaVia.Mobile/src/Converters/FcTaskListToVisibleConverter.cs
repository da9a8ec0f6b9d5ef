using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using dralaVia.Mobile.ViewModels.FicheComptage;
using Xamarin.Forms;

namespace dralaVia.Mobile.Converters
{
    /// <summary>
    /// The fiche comptage's tasks as a list to choose from: the grid's cells read row by row.
    /// </summary>
    public class FcTaskListToVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is IEnumerable<TacheViewModelBase> tasks)) return null;
            return tasks.Where(t => t != null).OrderBy(t => t.Row).ThenBy(t => t.Column).ToList();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
