using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;

namespace GarneTo.Common.Converters
{
    /// <summary>
    /// Shows an element for true and collapses it for false, or the other way round when inverted.
    /// </summary>
    public class BoolToVisibilityConverter : IValueConverter
    {
        public bool IsInverted { get; set; }

        public object Convert(object value, Type targetType, object parameter, string language)
        {
            return (value is bool visible && visible) != IsInverted ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            return (value is Visibility visibility && visibility == Visibility.Visible) != IsInverted;
        }
    }
}
