/*
 * Turns a string into a brush: a non-empty string gets transparent or the first colour in the
 * parameter, an empty one gets red or the second colour, and anything not a string gets black. The
 * parameter holds up to two colour names split by ';', each read through ColorFromName; the
 * language-string overloads forward here with invariant culture.
 */
using System;

using Microsoft.UI;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;

using System.Runtime.CompilerServices;

using Windows.UI;

namespace BELVORO.Converter;

#nullable enable
public sealed class StringLengthToBrushConverter : IValueConverter
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public object Convert(object value, Type? targetType, object? parameter, System.Globalization.CultureInfo? culture)
    {
        // A value that is not a string, null included, returns this black brush unchanged.
        var brush = new SolidColorBrush(Colors.Black);
        if (value is string)
        {
            var color = Colors.Transparent;
            var colorFaulty = Colors.Red;
            if (value is string && parameter != null)
            {
                var func = parameter.ToString();
                if (!string.IsNullOrEmpty(func))
                {
                    // For "Green;Orange", Green is used for text and Orange for empty text; for
                    // ";Orange" the empty first part is skipped, so text stays transparent.
                    var parameters = func.Split(';');
                    var count = parameters.Length;
                    if (count > 0 && !string.IsNullOrEmpty(parameters[0]))
                    {
                        color = ColorFromName(parameters[0]);
                    }
                    if (count > 1 && !string.IsNullOrEmpty(parameters[1]))
                    {
                        colorFaulty = ColorFromName(parameters[1]);
                    }
                }
            }

            var cColor = ((string)value).Length == 0 ? colorFaulty : color;
            brush.Color = cColor;
        }
        return brush;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public object ConvertBack(object value, Type? targetType, object? parameter, System.Globalization.CultureInfo? culture)
    {
        return false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public object Convert(object? value, Type? targetType, object? parameter, string? language)
    {
        // The null-forgiving operator only silences the warning; a null value still yields the
        // black brush.
        return Convert(value!, targetType, parameter, System.Globalization.CultureInfo.InvariantCulture);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public object ConvertBack(object? value, Type? targetType, object? parameter, string? language)
    {
        return ConvertBack(value!, targetType, parameter, System.Globalization.CultureInfo.InvariantCulture);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static Color ColorFromName(string colorName)
    {
        // Parses the same text a XAML Color attribute accepts.
        return (Color)Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(Color), colorName);
    }
}
