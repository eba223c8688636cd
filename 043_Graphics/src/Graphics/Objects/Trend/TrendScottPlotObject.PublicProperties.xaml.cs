/*
 * Exposes the bindable state of a ScottPlot trend control: cursor colour, cursor timestamp,
 * visible date range, duration and the two date tags. Each setter updates its field, raises
 * PropertyChanged through RaisePropertyChanged and, where needed, pushes the change into the chart
 * through the Update* methods or the cursor line. The cursor colour is chosen by index into a list
 * of colour properties that is built once by reflection over ScottPlot.Colors. The key and click
 * handlers at the end parse the duration text box and route a valid value into Duration.
 */
#region Usings
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using ConfigSuite.ProjectSettings;
using Graphics.Controls;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.PointMarkers;
using ScottPlot;
// Alias to ScottPlot objects
using Color = ScottPlot.Color;
using Colors = ScottPlot.Colors;
using UserControl = System.Windows.Controls.UserControl;
#endregion

namespace Graphics.Objects.Trend
{
    /// <summary>
    /// Lógica de interacción para TrendScottPlotObject.xaml
    /// </summary>
    public partial class TrendScottPlotObject : UserControl, INotifyPropertyChanged
    {
        //------------------------------------------------------
        //
        //  Public Properties
        //
        //------------------------------------------------------
        #region Public Properties
        public int CursorColorIndex
        {
            // Recomputes the index whenever the stored index no longer points at a property whose
            // colour text matches cursorColor. An index of -1 is checked against entry 0, and
            // FindIndex returns -1 again if no listed colour matches.
            get
            {
                if (!CursorColors[(cursorColorIndex == -1 ? 0 : cursorColorIndex)].GetValue(this).ToString().Equals(cursorColor.ToString()))
                {
                    cursorColorIndex = CursorColors.ToList().FindIndex(c => cursorColor.ToString().Equals(c.GetValue(this).ToString()));
                }
                return cursorColorIndex;
            }
            set
            {
                if (cursorColorIndex == value) return;
                // An index outside the list throws from the List indexer. A value that is not a
                // Color falls back to default(Color).
                Color colorAux = CursorColors[value].GetValue(this) as Color? ?? default(Color);
                if (!cursorColor.ToString().Equals(colorAux.ToString()))
                {
                    cursorColor = colorAux;
                    // Before the cursor line exists, only the field changes, and the line has to
                    // pick up cursorColor when it is created.
                    if (cursorLine != null)
                    {
                        cursorLine.Color = (cursorColor);
                    }
                }
                cursorColorIndex = value;
                RaisePropertyChanged("CursorColorIndex");
            }
        }
        public List<PropertyInfo> CursorColors
        {
            get
            {
                // Builds the list and the ARGB-to-name map lazily on first access; later calls
                // return the cached colorProperties, so CursorColorIndex stays stable between
                // calls.
                if (colorNamesByArgb == null)
                {

                    colorNamesByArgb = new Dictionary<string, string>();
                    colorProperties = new List<PropertyInfo>();
                    List<string> defaults = new List<string>()
                        {
                            "C0",
                            "C1",
                            "C2",
                            "C3",
                            "C4",
                            "C5",
                            "C6",
                            "C7",
                            "C8",
                            "C9"
                        };
                    // Walks every public property of ScottPlot.Colors and keeps one property per
                    // distinct colour text, so the first property seen for a colour wins and later
                    // aliases are dropped.
                    foreach (PropertyInfo p in typeof(Colors).GetProperties().ToList())
                    {
                        object o = p.GetValue(this);
                        if (o is not null)
                        {
                            var y = colorProperties.FirstOrDefault(pro => pro.GetValue(this).ToString() == o.ToString());
                            if (y == null)
                            {
                                // Empty names and the ten names in defaults are left out of both
                                // the list and the map.
                                if (p.Name != "" && !defaults.Contains(p.Name))
                                {
                                    // check for a new color, and act accordingly
                                    // agregar propiedades y nombres a los diccionarios
                                    var allColors = p.GetValue(this);
                                    if (allColors is Color color)
                                    {
                                        Color xx = color;
                                        // Hex without padding, so an ARGB of 0x00FF0000 becomes
                                        // "FF0000", not "00FF0000".
                                        var color32 = xx.ARGB.ToString("X");
                                        if (colorNamesByArgb.ContainsKey(color32))
                                        {
                                            colorNamesByArgb[color32] = p.Name;
                                        }
                                        else
                                        {
                                            colorNamesByArgb.Add(color32, p.Name);
                                        }
                                    }
                                    colorProperties.Add(p);
                                }
                            }
                        }
                    }

                    if (propertyComparer == null)
                    {
                        propertyComparer = new PropertyNameComparer();
                    }
                    // The list is sorted after it is filled, so indices refer to the sorted order,
                    // which is the order CursorColorIndex uses.
                    colorProperties.Sort(propertyComparer);
                    return colorProperties;
                }
                return colorProperties;
            }
        }
        public bool ShowTimestampArea
        {
            // Stored in isLegendVisible, so anything reading that field sees this value.
            get { return isLegendVisible; }
            set
            {
                if (isLegendVisible == value) return;

                isLegendVisible = value;
                RaisePropertyChanged("ShowTimestampArea");
            }
        }


        public DateTime StartDate
        {
            get { return CommittedStartDate; }
            set
            {
                // The equality check comes before the live check, so in live mode a value equal to
                // the committed date is not copied into startDate either.
                if (CommittedStartDate == value) return;

                // While live, the value is only parked in startDate: no notification is raised and
                // the chart is not updated.
                if (IsLive)
                {
                    startDate = value;
                    return;
                }

                CommittedStartDate = value;
                RaisePropertyChanged("StartDate");
                // Both dates are announced because changing one end of the range can alter how the
                // other is shown.
                RaisePropertyChanged("EndDate");
                UpdateStartDate(CommittedStartDate);

                // Focus is moved back to the text box only when a RepeatButton holds keyboard
                // focus. BeginInvoke queues that move until the current input has been handled.
                if (!(Keyboard.FocusedElement is RepeatButton)) return;

                //  Verificar que el Dispatcher no sea nulo, esto indica que estamos en la vista diseñador y no en runtime.
                System.Windows.Threading.Dispatcher dispatcher = Dispatcher;
                if (dispatcher == null) return;

                dispatcher.BeginInvoke(new Action(FocusStartDateTextBox));
            }
        }
        public DateTime EndDate
        {
            get { return CommittedEndDate; }
            set
            {
                // Mirrors StartDate: the committed value is compared first, and live mode only
                // records endDate.
                if (CommittedEndDate == value) return;

                if (IsLive)
                {
                    endDate = value;
                    return;
                }

                CommittedEndDate = value;
                RaisePropertyChanged("StartDate");
                RaisePropertyChanged("EndDate");
                UpdateEndDate(CommittedEndDate);

                if (!(Keyboard.FocusedElement is RepeatButton)) return;

                //  Verificar que el Dispatcher no sea nulo, esto indica que estamos en la vista diseñador y no en runtime.
                System.Windows.Threading.Dispatcher dispatcher = Dispatcher;
                if (dispatcher == null) return;

                dispatcher.BeginInvoke(new Action(FocusEndDateTextBox));
            }
        }
        public TimeSpan Duration
        {
            get { return duration; }
            set
            {
                // Unchanged values return early, so UpdateDuration runs only on a real change.
                if (duration == value) return;

                duration = value;
                RaisePropertyChanged("Duration");
                RaisePropertyChanged("InitialDate");
                RaisePropertyChanged("EndDate");

                UpdateDuration(duration);
            }
        }
        public DateTime CursorTimestamp
        {
            get { return cursorTimestamp; }
            // No equality check, so every assignment raises both notifications, even with the same
            // timestamp.
            set
            {
                cursorTimestamp = value;
                RaisePropertyChanged("CursorTimestamp");
                RaisePropertyChanged("CursorTimestampString");
            }
        }

        public string CursorTimestampString
        {
            // Formatted with the project's date-time pattern under the current culture.
            get { return CursorTimestamp.ToString(ProjectSettingsHandler.DateTimeFormatWithSeparator); }
            set
            {
                // ParseExact throws FormatException when the text does not match the pattern. In
                // that case neither the field nor any notification changes.
                cursorTimestamp = DateTime.ParseExact(value, ProjectSettingsHandler.DateTimeFormatWithSeparator, System.Globalization.CultureInfo.InvariantCulture);
                RaisePropertyChanged("CursorTimestamp");
                RaisePropertyChanged("CursorTimestampString");
            }
        }


        public Visibility CursorTimestampVisibility
        {
            get
            {
                return areaVisibility;
            }
            set
            {
                if (areaVisibility == value) return;

                areaVisibility = value;

                RaisePropertyChanged("CursorTimestampVisibility");
                // IsEnabledCursorButton is raised as well, since its value follows this
                // visibility.
                RaisePropertyChanged("IsEnabledCursorButton");

                // Pen cursor values are cleared only on a change to Collapsed. Hidden and Visible
                // keep them.
                if (areaVisibility != Visibility.Collapsed) return;

                // Each pen is cast to IPena so its cursor value can be set to null, which removes
                // the value shown at the old cursor.
                foreach (Pena pena in pens)
                {
                    ((IPena)pena).CursorValue = null;
                }
            }
        }

        public string TagEndDate
        {
            get { return selectedImageName; }
            set
            {
                if (selectedImageName != value)
                {
                    // Only values beginning with '@' go through ValidationHelper.ValidateTag
                    // before being stored. A null value that differs from the current one reaches
                    // StartsWith and throws NullReferenceException.
                    if (value.StartsWith('@'))
                    {
                        ValidationHelper.ValidateTag(value);
                    }
                    selectedImageName = value;
                    RaisePropertyChanged("TagEndDate");
                }
            }
        }

        public string TagInitialDate
        {
            get { return backgroundImageName; }
            set
            {
                if (backgroundImageName != value)
                {
                    // Same rule as TagEndDate, applied to backgroundImageName.
                    if (value.StartsWith('@'))
                    {
                        ValidationHelper.ValidateTag(value);
                    }
                    backgroundImageName = value;
                    RaisePropertyChanged("TagInitialDate");
                }
            }
        }
        #endregion Public Properties
        private void HandleButtonClick(object sender, RoutedEventArgs e)
        {
            ApplyDurationText();
        }

        private void HandleKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                ApplyDurationText();
            }
            else if (e.Key == Key.Escape)
            {
                // Escape re-raises Duration so the bound text box reloads the current duration,
                // discarding what was typed, and focus then moves to the chart.
                RaisePropertyChanged("Duration");
                this.Trend.Focus();
            }
            else
            {
                // KeyDown fires before the key changes the text, so the first key of an edit
                // stores the text as it was before editing. durationText stays set until a valid
                // apply clears it.
                if (!String.IsNullOrEmpty(durationText)) return;
                durationText = txtDuration.Text;
            }
        }

        /// <summary>
        /// Aplica la duración escrita en el cuadro de texto
        /// cuando es válida y distinta de la duración visible
        /// </summary>
        private void ApplyDurationText()
        {
            bool isCorrectDuration = false;
            TimeSpan tsDuration;

            // Text that does not parse leaves Duration and durationText unchanged.
            if (TimeSpan.TryParse(txtDuration.Text, out tsDuration))
            {
                // Rebuilding the TimeSpan drops fractional seconds. For example, "1.02:03:04.5"
                // becomes 1 day 02:03:04, and "00:10:00.250" becomes 00:10:00.
                if (tsDuration.Days > 0)
                {
                    tsDuration = new TimeSpan(tsDuration.Days, tsDuration.Hours, tsDuration.Minutes, tsDuration.Seconds);
                }
                else
                {
                    tsDuration = new TimeSpan(tsDuration.Hours, tsDuration.Minutes, tsDuration.Seconds);
                }
                var auxiliar = GetVisibleDuration();
                // A duration equal to the visible one is not reapplied, and durationText is kept.
                if (auxiliar != tsDuration)
                {
                    Duration = tsDuration;
                    isCorrectDuration = true;
                }
            }
            if (isCorrectDuration)
            {
                // Clearing the snapshot lets the next keystroke record a fresh starting text.
                durationText = null;
            }
        }
    }
}
