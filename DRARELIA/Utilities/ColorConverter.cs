using System;
using System.Globalization;
using System.Windows.Media;


namespace DRARELIA.Utilities {
    /// <summary>
    /// Classe de conversion des couleurs des vaccins
    /// </summary>
    public class ColorConverter {
        /// <summary>
        /// Convert value to a color
        /// </summary>
        /// <param name="value">Value to convert</param>
        /// <param name="targetType">Target type</param>
        /// <param name="parameter">Parameter</param>
        /// <param name="culture">CultureInfo object</param>
        /// <returns>The converted color</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // Compares the value's text form: "1" gives yellow and "0,5", with a comma as decimal
            // separator, gives red.
            if (value != null && value.ToString() == "1") {
                return Brushes.Yellow;
            } else if (value != null && value.ToString() == "0,5") {
                return Brushes.Red;
            } else {
                // Null or any other value falls back to white.
                return Brushes.White;
            }
        }
    }
}
