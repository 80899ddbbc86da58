/*
 * Turns a bool into a SolidColorBrush for XAML bindings, with colours chosen by an optional
 * converter parameter of the form "trueColor;falseColor". Only the forward direction is
 * meaningful, and the string-language overloads pass the invariant culture to the culture
 * overloads.
 */
using System;
using Microsoft.UI;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using System.Runtime.CompilerServices;
using Windows.UI;

namespace BELVORO.Converter
{
    public sealed class BooleanToBrushConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo language)
        {
            Color trueColor = Colors.Transparent;
            Color falseColor = Colors.Red;
            string colorHints = string.Empty;

            // Without a parameter, true gives a transparent brush and false a red one; value must
            // be a boxed bool or the cast throws.
            if (parameter == null)
            {
                if ((bool)value)
                {
                    return new SolidColorBrush(trueColor);
                }

                return new SolidColorBrush(falseColor);
            }
            else
            {
                colorHints = parameter.ToString() ?? string.Empty;
            }

            // Either part may be empty or absent and then keeps its default: "Green" changes only
            // the true colour, while ";Gray" changes only the false colour.
            var colors = colorHints.Split(';');

            var colorCount = colors.Length;

            if (colorCount > 0 && !string.IsNullOrEmpty(colors[0]))
            {
                trueColor = ColorFromName(colors[0]);
            }

            if (colorCount > 1)
            {
                if (!string.IsNullOrEmpty(colors[1]))
                {
                    falseColor = ColorFromName(colors[1]);
                }
            }

            if ((bool)value)
            {
                return new SolidColorBrush(trueColor);
            }

            return new SolidColorBrush(falseColor);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo language)
        {
            // Always reports false, because brushes are never mapped back to bools.
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            return Convert(value, targetType, parameter, System.Globalization.CultureInfo.InvariantCulture);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            return ConvertBack(value, targetType, parameter, System.Globalization.CultureInfo.InvariantCulture);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Color ColorFromName(string colorName)
        {
            // Parses the text the way XAML would, so both named colours like "Red" and hex forms
            // like "#FF00FF00" work.
            return (Color)XamlBindingHelper.ConvertValue(typeof(Color), colorName);
        }
    }
}
