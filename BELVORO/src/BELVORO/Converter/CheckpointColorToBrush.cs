/*
 * Maps a CheckpointColor value to a brush for binding: Red and Green get fixed brushes, and every
 * other value gets white or black to match the app's requested theme. The WinUI interface methods
 * take a language string and forward to the CultureInfo overloads with the invariant culture.
 */
using BELVORO.Data.Enums;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using System;
using Windows.UI.Core;

namespace BELVORO.Converter;

public sealed class CheckpointColorToBrush 
    : IValueConverter
{

    public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
    {
        // Unboxes the bound value, so it must be a boxed CheckpointColor; null or any other type
        // throws here.
        switch ((CheckpointColor)value)
        {
            case CheckpointColor.Red:
                return new SolidColorBrush(Colors.Red);
            case CheckpointColor.Green:
                return new SolidColorBrush(Colors.Green);
            default:
                Boolean isDarkEnabled = Application.Current.RequestedTheme == ApplicationTheme.Dark;

                return new SolidColorBrush(isDarkEnabled ? Colors.White : Colors.Black);
        }
    }


    public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
    {
        // Conversion is one-way: whatever comes back, the result is Default.
        return CheckpointColor.Default;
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
