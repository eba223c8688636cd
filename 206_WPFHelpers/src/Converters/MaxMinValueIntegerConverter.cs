/*
 * Maps a mode string and an integer to display text and back. When the number is empty in
 * "MaxValue" or "MinValue" mode, int.MaxValue or int.MinValue is shown in its place. Convert
 * records the mode in ShouldOverride, and ConvertBack then uses it to choose the number and brush
 * it returns. Both methods therefore rely on being called on the same instance, with Convert
 * first.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace WPFHelpers.Converters
{
    /// <summary>
    /// Converter designed to set IntegerWithSliderControl's state on IntegerWithSlider control, according to what the integer
    /// value this control is holding
    /// </summary>
    public class MaxMinValueIntegerConverter : IMultiValueConverter
    {
        private string ShouldOverride = "";

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string result = "";

            int tempVal;

            if (values != null && values.Length > 1)
            {
                // If either input is null, no mode is recorded and the result is empty text, while
                // ShouldOverride keeps its earlier value.
                if (values[0] != null && values[1] != null)
                {
                    ShouldOverride = values[0].ToString();

                    string csValue = ShouldOverride;

                    if (csValue == "MaxValue" || csValue == "MinValue")
                    {
                        if (string.IsNullOrEmpty(values[1].ToString()))
                        {
                            tempVal = ((csValue == "MaxValue") ? int.MaxValue : int.MinValue);

                            result = (tempVal.ToString());
                        }
                        else
                        {
                            result = (values[1].ToString());
                        }
                    }
                    else if (values[1] != DependencyProperty.UnsetValue)
                    {
                        result = (values[1].ToString());
                    }
                    else
                    {
                        // The text "0" is shown only for an unset number outside the two limit
                        // modes.
                        result = "0";
                    }
                }
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            int integerValue;

            object[] sliders = new object[3];

            string csValue;

            if (value == null)
            {
                // A null edit returns all three slots as null.
                return sliders;
            }

            if (!string.IsNullOrEmpty(value.ToString()))
            {
                // Parsing uses the current culture with default integer styles, so text such as
                // "1,000" or "2.5" fails and leaves the number slot null.
                if (int.TryParse(value.ToString(), out integerValue))
                {
                    sliders[1] = integerValue;
                }

                csValue = ShouldOverride;

                // When parsing fails, integerValue is 0, so this check gives black; typing exactly
                // int.MaxValue or int.MinValue in the matching mode gives gray.
                if (csValue == "MaxValue" && integerValue == int.MaxValue)
                {
                    sliders[2] = Brushes.Gray;
                }
                else if (csValue == "MinValue" && integerValue == int.MinValue)
                {
                    sliders[2] = Brushes.Gray;
                }
                else
                {
                    sliders[2] = Brushes.Black;
                }
            }
            else
            {
                // Empty text in "MaxValue" or "MinValue" mode sets that integer limit and the gray
                // brush; any other mode sets only black.
                csValue = ShouldOverride;

                if (csValue == "MaxValue")
                {
                    sliders[1] = int.MaxValue;

                    sliders[2] = Brushes.Gray;
                }
                else if (csValue == "MinValue")
                {
                    sliders[1] = int.MinValue;

                    sliders[2] = Brushes.Gray;
                }
                else
                {
                    sliders[2] = Brushes.Black;
                }
            }

            sliders[0] = ShouldOverride;

            return sliders;
        }
    }
}
