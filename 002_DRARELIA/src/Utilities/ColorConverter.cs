/*
 * Converts values to culture-formatted text and returns converted-back values unchanged.
 */
using System;
using System.Globalization;
using System.Windows;

namespace DRARELIA.Utilities
{
    public class ColorConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Formatting follows the given culture: with a French culture, 3.5 becomes "3,5".
            return System.Convert.ToString(value, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
