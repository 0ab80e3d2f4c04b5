/*
 * Picks one of two Style values for a WPF binding from a boolean source. Exactly true gives
 * TrueStyle, and anything else, null included, gives FalseStyle. Deriving from DependencyObject
 * lets both styles be set as dependency properties in XAML.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace VstoInstaller.Models
{
    /// <summary>
    /// Converter for applying a certain style if a boolean is true
    /// </summary>
    public class BooleanToStyleConverter : DependencyObject, IValueConverter
    {

        public static readonly DependencyProperty TrueStyleProperty =
           DependencyProperty.Register("TrueStyle", typeof(Style), typeof(BooleanToStyleConverter), new PropertyMetadata(null));

        public static readonly DependencyProperty FalseStyleProperty =
           DependencyProperty.Register("FalseStyle", typeof(Style), typeof(BooleanToStyleConverter), new PropertyMetadata(null));

        public Style TrueStyle
        {
            get { return (Style)GetValue(TrueStyleProperty); }
            set { SetValue(TrueStyleProperty, value); }
        }

        public Style FalseStyle
        {
            get { return (Style)GetValue(FalseStyleProperty); }
            set { SetValue(FalseStyleProperty, value); }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Equals(true) matches only a boxed bool true, so a string "True" or a nonzero number
            // selects FalseStyle.
            if (value != null && value.Equals(true))
            {
                return TrueStyle;
            }

            return FalseStyle;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Conversion is one way, so a two-way binding gets null back.
            return null;
        }
    }
}
