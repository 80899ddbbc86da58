/*
 * Picks a brush by whether a bound string is empty or not. Colours come from an optional parameter
 * of the form "notEmpty;empty", and each part is parsed through ColorFromName. A missing part
 * falls back to transparent for non-empty text and red for empty text. The language-string
 * overloads implement the WinUI interface and forward with the invariant culture.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Windows.UI;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI;

namespace BELVORO.Converter;

public sealed  class StringLengthToBrushConverter 
    : IValueConverter
{


    public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
    {
        // Null or non-string values get black, whatever the parameter says.
        if (value is not String)
        {
            return new SolidColorBrush( Colors.Black );
        }

        Color colorNotEmpty = Colors.Transparent, colorEmpty = Colors.Red;

        if (parameter != null)
        {
            String parameterString = parameter.ToString();
            if (!String.IsNullOrEmpty(parameterString))
            {
                // For "Green" only the non-empty colour changes and red stays. For ";Blue" the
                // non-empty colour stays transparent and empty text turns blue. Parts after the
                // second are ignored.
                String[] parameters = parameterString.Split(';');

                if (!String.IsNullOrEmpty(parameters[0]))
                {
                    colorNotEmpty = ColorFromName(parameters[0]);
                }


                if (parameters.Length > 1)
                {
                    if(!String.IsNullOrEmpty(parameters[1]))
                    {
                        colorEmpty = ColorFromName(parameters[1]);
                    }
                }
            }
        }

        if(((String)value).Length > 0)
        {
            return new SolidColorBrush(colorNotEmpty);
        }

        return new SolidColorBrush(colorEmpty);
    }

    /// <summary>
    /// Uses XAML's own string-to-Color conversion, so a part is read the way a Color attribute
    /// value in markup would be.
    /// </summary>
    public static Color ColorFromName(String name)
    {
        return (Color)XamlBindingHelper.ConvertValue(typeof(Color), name);
    }

    public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
    {
        return false;
    }

    public Object Convert(Object value, Type targetType, Object parameter, String? language)
    {
        return Convert(value, targetType, parameter, System.Globalization.CultureInfo.InvariantCulture);
    }

    public Object ConvertBack(Object value, Type targetType, Object parameter, String? language)
    {
        return ConvertBack(value, targetType, parameter, System.Globalization.CultureInfo.InvariantCulture);
    }
}
