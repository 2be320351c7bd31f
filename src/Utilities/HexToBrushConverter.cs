using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace OmenFeedback.Utilities
{
    /// <summary>
    /// Turns hex colour digits without a leading '#', such as "00d963", into a brush.
    /// </summary>
    public class HexToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? null : new SolidColorBrush((Color)ColorConverter.ConvertFromString("#" + value));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
