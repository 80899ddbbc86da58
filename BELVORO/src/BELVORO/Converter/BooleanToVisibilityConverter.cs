/*
 * Maps a bool to Visible or Collapsed for XAML bindings, with an optional parameter selecting
 * which bool value shows the element.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using System.Runtime.CompilerServices;

namespace BELVORO.Converter
{
    public sealed class BooleanToVisibilityConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo language)
        {
            bool targetValue = true;

            if (parameter is not null)
            {
                // Convert.ToBoolean accepts a bool or strings such as "False", so parameter text
                // written in XAML works here.
                targetValue = System.Convert.ToBoolean(parameter);
            }

            // The element is Visible only when value equals targetValue: value false with
            // parameter "False" gives Visible, and value true with the same parameter gives
            // Collapsed.
            bool invert = (bool)value == !targetValue;

            var visibility = invert ? Visibility.Collapsed : Visibility.Visible;

            return visibility;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo language)
        {
            bool invert = parameter != null ? System.Convert.ToBoolean(parameter) : false;

            // Anything that is not a Visibility reads as false before the optional inversion by
            // the parameter.
            bool result = (value is Visibility) ? ((Visibility)value) == Visibility.Visible : false;

            return invert ? !result : result;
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
    }
}
