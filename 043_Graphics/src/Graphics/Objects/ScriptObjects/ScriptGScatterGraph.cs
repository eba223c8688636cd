/*
 * Lets scripts write points into a scatter chart by editing the ItemsSource collections of the
 * chart's series directly. Each insert takes one of two paths, chosen by whether the config
 * reports an integer category. On the integer path, numeric x/y pairs are handed to
 * Config.InsertNumericValue. On the other path, a string key made from x is updated in place or
 * appended, with a value in either an int or a double collection. Line type and thickness calls
 * are forwarded to the wrapped GScatterGraph, and any exception in the item methods is caught and
 * discarded, so callers get no error signal.
 */
using Graphics.Objects.ChartObjects;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Controls.DataVisualization.Charting;
using System.Dynamic;
using System.Drawing;

namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Adds the IScatterGraph members on top of what ScriptGridChart provides for the same wrapped
    /// chart.
    /// </summary>
    public class ScriptGScatterGraph : ScriptGridChart, IScatterGraph
    {

        /// <summary>
        /// The same instance is passed to the base constructor, so both layers act on one chart.
        /// </summary>
        readonly GScatterGraph _gObject;

        public ScriptGScatterGraph(GScatterGraph gObject) 
            : base(gObject)
        {
            _gObject = gObject;
        }
       
        /// <summary>
        /// Updates or adds one point in the given series. The series index is not range-checked
        /// here, so a bad index throws and the catch returns without a change.
        /// </summary>
        public void InsertItem(int serieNumber, object x, object y)
        {
            try
            {
                if (_gObject.Config.IsCategoryInteger())
                {

                    var values = ((DataPointSeries)((Chart)_gObject.Component).Series[serieNumber]).ItemsSource as ObservableCollection<KeyValuePair<double, double>>;
                    double X = Convert.ToDouble(x);
                    double Y = Convert.ToDouble(y);
                    _gObject.Config.InsertNumericValue(values, X, Y);

                    _gObject.UpdateSeriesMinMaxValues();
                    return;
                }

                // At most one of these two casts can succeed for a given ItemsSource; the other
                // stays null, and both are null for any other collection type.
                var valuesInt = ((DataPointSeries)((Chart)_gObject.Component).Series[serieNumber]).ItemsSource as ObservableCollection<KeyValuePair<string, int>>;
                var valuesDouble = ((DataPointSeries)((Chart)_gObject.Component).Series[serieNumber]).ItemsSource as ObservableCollection<KeyValuePair<string, double>>;


                // Keys are compared as exact strings, so x values 1 and "1.0" become different
                // points.
                string intValue = x.ToString();
                string doubleValue = y.ToString();
                
                if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
                {
                    if (doubleValue.Contains('.')) doubleValue = doubleValue.Replace(".", ",");
                }
                else if(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
                {
                    if(doubleValue.Contains(',')) doubleValue = doubleValue.Replace(",", ".");
                }

                // An unparsable y throws here, so nothing is inserted and min/max is not
                // refreshed.
                double tmpvalue = Convert.ToDouble(doubleValue);

                // The cast truncates toward zero (2.7 gives 2, -2.7 gives -2) and is used only by
                // the int collection.
                int doubleToInt = (int)tmpvalue;

                if (valuesInt != null)
                {
                    bool isValueSet = false;

                    // Linear search for the first matching key; replacing through the indexer
                    // keeps the point's position in the collection.
                    for (int i = 0; i < valuesInt.Count; i++)
                    {
                        var tmpval = valuesInt[i];
                        if (tmpval.Key == intValue)
                        {
                            valuesInt[i] = new KeyValuePair<string, int>(intValue, doubleToInt);
                            isValueSet = true;
                            break;
                        }
                    }

                    // Keys not found are appended, so new points follow insertion order.
                    if (!isValueSet) valuesInt.Add(new KeyValuePair<string, int>(intValue, doubleToInt));
                }
                else if (valuesDouble != null)
                {
                    bool isValueSet = false;

                    for (int i = 0; i < valuesDouble.Count; i++)
                    {
                        var tmpval = valuesDouble[i];
                        if (tmpval.Key == intValue)
                        {
                            valuesDouble[i] = new KeyValuePair<string, double>(intValue, tmpvalue);
                            isValueSet = true;
                            break;
                        }
                    }

                    if (!isValueSet) valuesDouble.Add(new KeyValuePair<string, double>(intValue, tmpvalue));
                }

                // Runs only after the string-keyed path; the integer path refreshes and returns
                // earlier.
                _gObject.UpdateSeriesMinMaxValues();
            }
            catch { return; }
        }

        /// <summary>
        /// Batch form of InsertItem. Pairs are formed up to the shorter list, so lists of 3 and 5
        /// items insert 3 pairs. A negative index passes the Count check, then throws and is
        /// caught.
        /// </summary>
        public void InsertItems(int serieNumber, List<object> listX, List<object> listY)
        {
            try
            {
                if (((Chart)_gObject.Component).Series.Count > serieNumber)
                {
                    if (_gObject.Config.IsCategoryInteger())
                    {

                        var values = ((DataPointSeries)((Chart)_gObject.Component).Series[serieNumber]).ItemsSource as ObservableCollection<KeyValuePair<double, double>>;
                        int cnt = Math.Min(listX.Count, listY.Count);

                        for(int i = 0;i< cnt; ++i)
                        {
                            double X, Y;
                            // Both separators are mapped to a dot before parsing with the
                            // invariant culture. A pair is added only when both x and y parse.
                            if (double.TryParse(listX[i].ToString().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out X) && double.TryParse(listY[i].ToString().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out Y))
                                _gObject.Config.InsertNumericValue(values, X, Y);
                        }
                    }
                    else
                    {
                        var valuesInt = ((DataPointSeries)((Chart)_gObject.Component).Series[serieNumber]).ItemsSource as ObservableCollection<KeyValuePair<string, int>>;
                        var valuesDouble = ((DataPointSeries)((Chart)_gObject.Component).Series[serieNumber]).ItemsSource as ObservableCollection<KeyValuePair<string, double>>;

                        int cnt = Math.Min(listX.Count, listY.Count);

                        for (int i = 0; i < cnt; ++i)
                        {
                            string intValue = listX[i].ToString();
                            string doubleValue = listY[i].ToString();

                            if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
                            {
                                if (doubleValue.Contains(',')) doubleValue = doubleValue.Replace(",", ".");
                            }
                            else if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
                            {
                                if (doubleValue.Contains('.')) doubleValue = doubleValue.Replace(".", ",");
                            }

                            // Unlike the integer branch, a failed parse is not skipped: TryParse
                            // leaves 0, so "abc" stores the value 0 under its key.
                            double tmpvalue;
                            // This overload parses with the current culture, which the separator
                            // rewrite above has just been matched to.
                            double.TryParse(doubleValue, out tmpvalue);

                            int doubleToInt = (int)tmpvalue;

                            // Same update-or-append rule as InsertItem, applied per pair. A key
                            // repeated within one batch keeps the last value given.
                            if (valuesInt != null)
                            {
                                bool isValueSet = false;

                                for (int j = 0; j < valuesInt.Count; j++)
                                {
                                    var tmpval = valuesInt[j];
                                    if (tmpval.Key == intValue)
                                    {
                                        valuesInt[j] = new KeyValuePair<string, int>(intValue, doubleToInt);
                                        isValueSet = true;
                                        break;
                                    }
                                }

                                if (!isValueSet) valuesInt.Add(new KeyValuePair<string, int>(intValue, doubleToInt));
                            }
                            else if (valuesDouble != null)
                            {
                                bool isValueSet = false;

                                for (int j = 0; j < valuesDouble.Count; j++)
                                {
                                    var tmpval = valuesDouble[j];
                                    if (tmpval.Key == intValue)
                                    {
                                        valuesDouble[j] = new KeyValuePair<string, double>(intValue, tmpvalue);
                                        isValueSet = true;
                                        break;
                                    }
                                }

                                if (!isValueSet) valuesDouble.Add(new KeyValuePair<string, double>(intValue, tmpvalue));
                            }
                        }

                    }
                    // Called once after the whole batch instead of once per item, and only when
                    // the series index passed the Count check.
                    _gObject.UpdateSeriesMinMaxValues();
                }

            }
            catch { }


        }

        /// <summary>
        /// Empties the series' collection, trying the collection types in order: numeric pairs for
        /// integer categories, otherwise string-to-double, then string-to-int.
        /// </summary>
        public void ClearItems(int serieNumber)
        {
            try
            {
                if (((Chart)_gObject.Component).Series.Count > serieNumber)
                {
                    if (_gObject.Config.IsCategoryInteger())
                    {
                        var valuesX = ((DataPointSeries)((Chart)_gObject.Component).Series[serieNumber]).ItemsSource as ObservableCollection<KeyValuePair<double, double>>;
                        if (valuesX != null) valuesX.Clear();
                        // Returns even when the cast failed, so integer-category series never
                        // reach the int collection check below.
                        return;
                    }
                    else
                    {
                        var values = ((DataPointSeries)((Chart)_gObject.Component).Series[serieNumber]).ItemsSource as ObservableCollection<KeyValuePair<string, double>>;
                        if (values != null)
                        {
                            values.Clear();
                            // Returning only on success lets a failed double cast fall through to
                            // the int collection.
                            return;
                        }
                    }

                    // Reached only for non-integer categories whose ItemsSource is not a
                    // string-to-double collection.
                    var valuesInt = ((DataPointSeries)((Chart)_gObject.Component).Series[serieNumber]).ItemsSource as ObservableCollection<KeyValuePair<string, int>>;
                    if (valuesInt != null) valuesInt.Clear();
                }

            }
            catch { }
        }

        public void ChangeLineType(int serieNumber, int type)
        {
            // The meaning of type values is defined by GScatterGraph.ChangeLineType.
            _gObject.ChangeLineType(serieNumber, type);
        }

        public void ChangeSerieThickness(int serieNumber, double thickness)
        {
            _gObject.ChangeSerieThickness(serieNumber, thickness);
        }

        /// <summary>
        /// Behaves exactly like ChangeSerieThickness; both forward to the same single-series
        /// method.
        /// </summary>
        public void ChangeSeriesThickness(int serieNumber, double thickness)
        {
            _gObject.ChangeSerieThickness(serieNumber, thickness);
        }

        public void ChangeSeriesThickness(double thickness)
        {
            // Takes no series index and forwards to the graph's ChangeSeriesThickness overload.
            _gObject.ChangeSeriesThickness(thickness);
        }
    }
}
