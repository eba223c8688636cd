/*
 * Three independent WPF binding converters that share no state. The first reports whether a
 * value's text form is non-empty. The second builds a brush from a header width, a border size, a
 * corner radius and a padding parameter: black rectangles fill the whole area except a
 * 20-unit-high strip over the header column. The third maps an integer count and a keyword
 * parameter to Visible or Collapsed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Shapes;
using System.Globalization;

namespace WPFHelpers.Converters
{
    /// <summary>
    /// Yields true for any non-null value whose ToString result is non-empty.
    /// </summary>
    public class StringNotEmptyConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return false;

            // Only the empty string counts as empty, so a value that formats as " " still yields
            // true.
            return !string.IsNullOrEmpty(value.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion IValueConverter Members
    }

    /// <summary>
    /// Builds the brush as a three-column, two-row grid sized to the border, with black rectangles
    /// everywhere except the top row of the header column.
    /// </summary>
    public class CustomBorderGapMaskConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The four values must be header width, border width, border height and corner radius,
            // in that order, and a parameter is required; any other shape yields UnsetValue.
            if (parameter == null || values == null || values.Length != 4)
            {
                return DependencyProperty.UnsetValue;
            }

            double headerWidth = 0.0;
            double borderWidth = 0.0;
            double borderHeight = 0.0;
            double padding = 0.0;
            // A value of -1 means no CornerRadius arrived in values[3], and the left column then
            // falls back to the padding width.
            double gapWidth = -1.0;

            // The exact-type check rejects a boxed int or float instead of converting it, so each
            // of the first three bindings must deliver a real double.
            if (values[0] != null && values[0].GetType() == typeof(double))
            {
                headerWidth = (double)values[0];
            }
            else
            {
                return DependencyProperty.UnsetValue;
            }

            if (values[1] != null && values[1].GetType() == typeof(double))
            {
                borderWidth = (double)values[1];
            }
            else
            {
                return DependencyProperty.UnsetValue;
            }

            if (values[2] != null && values[2].GetType() == typeof(double))
            {
                borderHeight = (double)values[2];
            }
            else
            {
                return DependencyProperty.UnsetValue;
            }

            Type tType = typeof(double);
            // The parameter may only be a double or a string; the string form is parsed further
            // down.
            if (!tType.IsAssignableFrom(parameter.GetType()) && !typeof(string).IsAssignableFrom(parameter.GetType()))
            {
                return DependencyProperty.UnsetValue;
            }

            // A border with zero width or height yields null rather than UnsetValue, and this
            // happens before the parameter is parsed.
            if (borderWidth == 0.0 || borderHeight == 0.0)
            {
                return null;
            }

            // The ConverterParameter can be a string or a double.
            // If it is a string, convert it to double in an Invariant CultureInfo.
            if (parameter is string)
            {
                // A string that is not a number under invariant rules makes double.Parse throw a
                // FormatException.
                padding = double.Parse((string)parameter, System.Globalization.NumberFormatInfo.InvariantInfo);
            }

            // If it is a double, cast it to a double.
            else
            {
                padding = (double)parameter;
            }

            if (values[3] != null && values[3].GetType() == typeof(CornerRadius))
            {
                CornerRadius cornerRadius = (CornerRadius)values[3];

                // A TopLeft radius over 15 moves the gap flush to the left edge. For example, with
                // padding 8, a radius of 20 gives a left column of 0, while a radius of 4 gives 8.
                if (cornerRadius.TopLeft > 15)
                {
                    gapWidth = 0.0;
                }
                else
                {
                    gapWidth = padding;
                }
            }

            // Sizing the grid to the border keeps the column and row widths in the same units as
            // the bound sizes.
            Grid grid = new Grid()
            {
                Width = borderWidth,
                Height = borderHeight
            };

            ColumnDefinition col0 = new ColumnDefinition();
            ColumnDefinition col1 = new ColumnDefinition();
            ColumnDefinition col2 = new ColumnDefinition();

            col0.Width = new GridLength((gapWidth >= 0) ? gapWidth : padding);
            col1.Width = new GridLength(headerWidth);
            // The star column takes whatever width is left. For example, a border of 200, a left
            // column of 8 and a header of 60 leave 132.
            col2.Width = new GridLength(1, GridUnitType.Star);

            grid.ColumnDefinitions.Add(col0);
            grid.ColumnDefinitions.Add(col1);
            grid.ColumnDefinitions.Add(col2);

            RowDefinition row0 = new RowDefinition();
            RowDefinition row1 = new RowDefinition();

            // The fixed 20-unit first row sets the height of the uncovered strip.
            row0.Height = new GridLength(20.0);
            row1.Height = new GridLength(1, GridUnitType.Star);

            grid.RowDefinitions.Add(row0);
            grid.RowDefinitions.Add(row1);

            Rectangle r0 = new Rectangle();
            Rectangle r1 = new Rectangle();
            Rectangle r2 = new Rectangle();

            r0.Fill = Brushes.Black;
            r1.Fill = Brushes.Black;
            r2.Fill = Brushes.Black;

            // The side rectangles span both rows, so only the header column differs from a solid
            // fill.
            Grid.SetRowSpan(r0, 2);
            Grid.SetRow(r0, 0);
            Grid.SetColumn(r0, 0);

            // The middle rectangle covers only the second row, which leaves the first row of the
            // header column empty.
            Grid.SetRow(r1, 1);
            Grid.SetColumn(r1, 1);

            Grid.SetRowSpan(r2, 2);
            Grid.SetRow(r2, 0);
            Grid.SetColumn(r2, 2);

            grid.Children.Add(r0);
            grid.Children.Add(r1);
            grid.Children.Add(r2);

            return new VisualBrush(grid);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // The brush cannot be turned back into sizes, so the binding is told to leave every
            // source alone.
            return new object[] { Binding.DoNothing };
        }
    }

    /// <summary>
    /// Class to convert a string value in bound parameter to a Visibility property, based on the value of
    /// parameter string
    /// </summary>
    public class DataGridTypeConverter : ValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// The value is read as an integer count. Each keyword lists which counts show the element:
        /// AUDIT 0, TABLE 1, HISTORY 2, CSV 3, and the combined keywords are the union of their
        /// parts.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility visibility = Visibility.Collapsed;  // we default to collapse

            // we were called with out a complete binding, so just return a valid result
            if (value == null) return visibility;

            int numberOfTables;
            // A value that does not parse as an integer, or a missing parameter, leaves the
            // default of Collapsed.
            if (int.TryParse(value.ToString(), out numberOfTables))
            {
                if (parameter != null)
                {
                    // Upper-casing with the current culture makes the keyword match
                    // case-insensitive.
                    string parameterValue = parameter.ToString().ToUpper();

                    // A keyword that matches no case falls through and keeps Collapsed.
                    switch (parameterValue)
                    {
                        case "AUDIT":
                            if (numberOfTables == 0)
                            {
                                visibility = Visibility.Visible;
                            }
                            else
                            {
                                visibility = Visibility.Collapsed;
                            }
                            break;

                        case "TABLE":
                            if (numberOfTables == 1)
                            {
                                visibility = Visibility.Visible;
                            }
                            else
                            {
                                visibility = Visibility.Collapsed;
                            }
                            break;

                        // Counts 1 and 2 both show the element, so a history view also shows it.
                        case "TABLE+HISTORY":
                            if (numberOfTables == 1)
                            {
                                visibility = Visibility.Visible;
                            }
                            else if (numberOfTables == 2)
                            {
                                visibility = Visibility.Visible;
                            }
                            else
                            {
                                visibility = Visibility.Collapsed;
                            }
                            break;

                        // Counts 0, 1 and 3 show the element, while 2 and any other number
                        // collapse it.
                        case "AUDIT+TABLE+CSV":
                            if (numberOfTables == 0)
                            {
                                visibility = Visibility.Visible;
                            }
                            else if (numberOfTables == 1)
                            {
                                visibility = Visibility.Visible;
                            }
                            else if (numberOfTables == 3)
                            {
                                visibility = Visibility.Visible;
                            }
                            else
                            {
                                visibility = Visibility.Collapsed;
                            }
                            break;

                        case "HISTORY":
                            if (numberOfTables == 2)
                            {
                                visibility = Visibility.Visible;
                            }
                            else
                            {
                                visibility = Visibility.Collapsed;
                            }
                            break;

                        case "CSV":
                            if (numberOfTables == 3)
                            {
                                visibility = Visibility.Visible;
                            }
                            else
                            {
                                visibility = Visibility.Collapsed;
                            }
                            break;

                    }
                }
            }
            return visibility;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Visibility carries no count back, so the source is left unchanged.
            return Binding.DoNothing;
        }

        #endregion IValueConverter Members
    }
}
