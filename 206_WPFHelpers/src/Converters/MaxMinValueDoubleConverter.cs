/*
 * Converts a mode string and a number into the text shown for that number, and converts edited
 * text back, for a multi-binding. Convert reads the mode from values[0], stores it in the
 * ShouldOverride field and returns text for values[1]. When the mode is "MaxValue" or "MinValue"
 * and the number is empty, it returns the text of float.MaxValue or float.MinValue instead.
 * ConvertBack parses the edited text into an array of mode, number and brush, using the mode
 * stored by the last Convert call, so Convert must run on this instance first.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace WPFHelpers.Converters
{
    /// <summary>
    /// Converter designed to set DoubleWithSliderControl's state on DoubleWithSlider control, according to what the number
    /// value this control is holding
    /// </summary>
    public class MaxMinValueDoubleConverter : IMultiValueConverter
    {
        /// <summary>
        /// Holds the mode last seen by Convert so ConvertBack can read it; bindings that share one
        /// instance of this converter also share this value.
        /// </summary>
        private string ShouldOverride = "";

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string result = "";
            
            float tempVal;

            if (values != null)
            {
                if (values.Length > 1)
                {
                    try
                    {
                        // A null values[0] throws here, and the catch turns that into an empty
                        // result.
                        ShouldOverride = values[0].ToString();

                        string csValue = ShouldOverride;

                        // A null number leaves the result empty in every mode.
                        if (values[1] != null)
                        {
                            if (csValue == "MaxValue" || csValue == "MinValue")
                            {
                                // Example: the values "MinValue" and "" give the text of
                                // float.MinValue, so the box shows that limit rather than nothing.
                                if (string.IsNullOrEmpty(values[1].ToString()))
                                {
                                    tempVal = ((csValue == "MaxValue") ? float.MaxValue : float.MinValue);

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
                                // Reached when values[1] is DependencyProperty.UnsetValue and the
                                // mode is neither "MaxValue" nor "MinValue", so the box shows zero
                                // rather than the unset marker's text.
                                result = "0";
                            }
                        }
                    }
                    catch
                    {
                        result = "";
                    }
                }
                else
                {
                    result = "";
                }
            }
            else
            {
                result = "";
            }

            return result;
        }


        /// <summary>
        /// When user changes the number into the textbox with the range elements enable, we need to set the Range Element State according
        /// to the textbox element.
        /// </summary>
        /// <param name="value">The number the user inputted into the textbox</param>
        /// <param name="targetTypes">Type.</param>
        /// <param name="parameter">Converter parameter.</param>
        /// <param name="culture">Un-used culture.</param>
        /// <returns>An array holding the override text, the number and a colour, specifying the values to set on the Range Element.</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Slot 0 holds the mode, slot 1 the number and slot 2 the brush; a slot stays null
            // when no value is derived for it.
            object[] sliders = new object[3];

            string csValue;

            if (!string.IsNullOrEmpty(value.ToString()))
            {
                // With NumberStyles.Any in a culture that uses a dot as the decimal separator,
                // "1,5" would be read with a thousands separator and give 15. Replacing the comma
                // with a dot first makes it parse as 1.5.
                if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
                {
                    if (value.ToString().Contains(","))
                    {
                        value = value.ToString().Replace(",", ".");
                    }
                }

                if (double.TryParse(value.ToString(), NumberStyles.Any, CultureInfo.CurrentCulture, out var doubleValue))
                {
                    sliders[1] = doubleValue;

                    csValue = ShouldOverride;

                    // The parsed double is cast to float before the comparison. Only values that
                    // round to exactly float.MaxValue or float.MinValue, in the matching mode, get
                    // the gray brush.
                    if (csValue == "MaxValue" && (float)doubleValue == float.MaxValue)
                    {
                        sliders[2] = Brushes.Gray;
                    }
                    else if (csValue == "MinValue" && (float)doubleValue == float.MinValue)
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
                    // Text that cannot be parsed leaves the number slot null and sets the black
                    // brush.
                    sliders[2] = Brushes.Black;
                }
            }
            else
            {
                // Clearing the box in "MaxValue" or "MinValue" mode restores that float limit,
                // widened to double, with the gray brush; in any other mode the number slot stays
                // null.
                csValue = ShouldOverride;

                if (csValue == "MaxValue")
                {
                    sliders[1] = (double)float.MaxValue;

                    sliders[2] = Brushes.Gray;
                }
                else if (csValue == "MinValue")
                {
                    sliders[1] = (double)float.MinValue;

                    sliders[2] = Brushes.Gray;
                }
                else
                {
                    sliders[2] = Brushes.Black;
                }
            }

            // The mode is returned unchanged, so its source keeps the value that Convert received.
            sliders[0] = ShouldOverride;

            return sliders;
        }
    }
}
