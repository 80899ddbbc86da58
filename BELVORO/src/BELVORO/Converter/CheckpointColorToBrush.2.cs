/*
 * Maps a CheckpointColor value to a brush for XAML bindings: Red and Green get matching solid
 * brushes, and every other value gets white under a dark app theme or black otherwise. The
 * string-language overloads forward to the culture overloads, which ignore culture.
 */
using BELVORO.Data.Enums;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using System;


namespace BELVORO.Converter
{
    public sealed class CheckpointColorToBrush : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language) =>
            Convert(value, targetType, parameter, System.Globalization.CultureInfo.InvariantCulture);

        public object ConvertBack(object value, Type targetType, object parameter, string language) =>
            ConvertBack(value, targetType, parameter, System.Globalization.CultureInfo.InvariantCulture);

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that is not a CheckpointColor makes this cast throw.
            var color = (CheckpointColor)value;
            switch (color)
            {
                case CheckpointColor.Red:
                    return new SolidColorBrush(Colors.Red);
                case CheckpointColor.Green:
                    return new SolidColorBrush(Colors.Green);
            }
            // Reached for every other value, such as Undefined, and picks its colour from the
            // app-wide theme, so Undefined under a dark theme yields white.
            return new SolidColorBrush(Application.Current.RequestedTheme == ApplicationTheme.Dark ? Colors.White : Colors.Black);
        }

        /// <summary>
        /// Always returns Undefined, whatever brush comes back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => CheckpointColor.Undefined;
    }
}
