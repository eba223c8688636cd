/*
 * Exposes a trend pen's visibility, cursor value, colour, thickness, interpolation and legend
 * settings, each raising change notifications when set. Most setters follow one pattern: return
 * early when the value is unchanged, call SetChanging unless InUndoRedo is true, store the value,
 * then call SetChanged. While IsHide is true, PenColor reads as Transparent, CursorValue as null
 * and ShowInLegend as false, but the stored values are kept. The colour lives in PenColor2, and
 * penIndex tracks its position in Colors; PenColorValue and PenColor keep the two in step.
 */
using Graphics.Objects.Properties;

using Kernel.Tag;

using Microsoft.Research.DynamicDataDisplay;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Media;

using WPFHelpers.Converters;

namespace Graphics.Objects.Trend
{
    public partial class Pena : IPena, INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IDisposable, IEventHandler
    {
        /// <summary>
        /// Setting this notifies every dependent property as well as itself, because several
        /// getters below return masked values while hidden. No notification is raised when the
        /// value does not change.
        /// </summary>
        public bool IsHide
        {
            get => isDirty;
            set
            {
                if (isDirty == value)
                {
                    return;
                }

                isDirty = value;
                SetChanged(nameof(PenColor));
                SetChanged("MarkerType");
                SetChanged(nameof(CursorValue));
                SetChanged(nameof(ShowInLegend));
                SetChanged("Max");
                SetChanged("Min");
                SetChanged(nameof(IsHide));
            }
        }

        /// <summary>
        /// Reads null while hidden, otherwise Offset.
        /// </summary>
        public double? CursorValue
        {
            get
            {
                return IsHide ? default(double?) : Offset;
            }

            set
            {
                var valueBeforeConvert = value;
                if (valueBeforeConvert is not null)
                {
                    // NaN is stored as null.
                    if (double.IsNaN(valueBeforeConvert.Value))
                    {
                        valueBeforeConvert = default;
                    }
                    else
                    {
                        // The converter is created on the first non-NaN value and reused after
                        // that.
                        exponentialConverter ??= new ExponentialToDoubleConverter();
                        // The value is formatted using NumberOfDecimals and parsed back to double.
                        // Both steps use the current culture, so the decimal separator written by
                        // the converter is the one double.Parse expects.
                        var servContractString = exponentialConverter.Convert(valueBeforeConvert, typeof(double), NumberOfDecimals, CultureInfo.CurrentCulture)!;
                        valueBeforeConvert = double.Parse(servContractString.ToString()!);
                    }
                }

                // Nullable comparison: null against 2.5 counts as a change, while null against
                // null does not, so no notification is raised.
                if (Offset != valueBeforeConvert)
                {
                    Offset = valueBeforeConvert;
                    SetChanged(nameof(CursorValue));
                }
            }
        }

        public bool IsFloat => isFocused;
        /// <summary>
        /// Never returns null; a stored null reads as an empty string.
        /// </summary>
        public string CursorValueString
        {
            get
            {
                return commentText ?? "";
            }

            set
            {
                if (commentText == value)
                {
                    return;
                }

                commentText = value;
                SetChanged(nameof(CursorValueString));
            }
        }

        public string TagValue
        {
            get => formatText;
            // Unlike the other setters, this one has no equality check and always notifies.
            set
            {
                formatText = value;
                SetChanged(nameof(TagValue));
            }
        }

        public double Thickness
        {
            get => thickness;
            set
            {
                if (thickness == value)
                {
                    return;
                }

                if (!InUndoRedo)
                {
                    SetChanging(nameof(Thickness));
                }

                thickness = value;
                SetChanged(nameof(Thickness));
            }
        }

        public GPropBrush GPenColor
        {
            get => PenColor2;
            // Equality is decided by GPropBrush.CompareTo. PenColor and PenColorValue are notified
            // too, because both are derived from PenColor2.
            set
            {
                if (PenColor2.CompareTo(value) == 0)
                {
                    return;
                }

                if (!InUndoRedo)
                {
                    SetChanging(nameof(GPenColor));
                }

                PenColor2 = value;
                SetChanged(nameof(GPenColor));
                SetChanged(nameof(PenColor));
                SetChanged(nameof(PenColorValue));
            }
        }

        public SolidColorBrush PenColor
        {
            // A SelectedBrush that is not a SolidColorBrush yields null through the as-cast.
            get => IsHide ? Brushes.Transparent : (PenColor2.SelectedBrush as SolidColorBrush)!;
            set
            {
                // This compares brush references, so an equal colour held in a new brush object
                // still counts as a change.
                if (PenColor2.SelectedBrush == value)
                {
                    return;
                }

                if (!InUndoRedo)
                {
                    SetChanging(nameof(GPenColor));
                }

                // GPenColor returns PenColor2, so this changes the existing object in place rather
                // than going through the GPenColor setter.
                GPenColor.SelectedBrush = value;

                // Finds the first entry in Colors whose brush text matches the new one, ignoring
                // case (for example "#FFFF0000"). If nothing matches, penIndex keeps its previous
                // value.
                foreach (var propInfo in Colors)
                {
                    if (propInfo.GetValue(this) is SolidColorBrush brush)
                    {
                        if (brush.ToString()!.ToUpper().CompareTo(value.ToString()!.ToUpper()) == 0)
                        {
                            penIndex = Colors.IndexOf(propInfo);
                            SetChanged(nameof(PenColorValue));
                            break;
                        }
                    }
                }

                SetChanged(nameof(GPenColor));
                SetChanged(nameof(PenColor));
            }
        }

        public int PenColorValue
        {
            get
            {
                try
                {
                    // A negative penIndex is returned unchanged. Any exception, such as an index
                    // past the end of Colors, is swallowed and the current penIndex is returned.
                    if (penIndex >= 0)
                    {
                        if (!Colors[penIndex].GetValue(this)!.ToString()!.Equals(PenColor2.ToString()))
                        {
                            // When the stored index no longer matches PenColor2, it is re-resolved
                            // through MatchesPenColor, but only if that search finds an entry.
                            var colorIndex = Colors.ToList().FindIndex(MatchesPenColor);
                            if (colorIndex != -1)
                            {
                                penIndex = colorIndex;
                            }
                        }
                    }
                }
                catch
                {
                    // ignored
                }

                return penIndex;
            }

            set
            {
                if (penIndex == value)
                {
                    return;
                }

                try
                {
                    // The value indexes PenColors, and the text there is parsed by ColorConverter.
                    // For example, with PenColors ["Red", "#FF00FF00"], a value of 1 gives the
                    // brush "#FF00FF00", which replaces a red brush.
                    var brushFromString = new SolidColorBrush((Color)ColorConverter.ConvertFromString(PenColors[value]));
                    if (PenColor2.SelectedBrush == null || !PenColor2.SelectedBrush.ToString()!.Equals(brushFromString.ToString()))
                    {
                        GPenColor.SelectedBrush = brushFromString;

                        if (ScottPlotSource != null)
                        {
                            // The ScottPlot plottable, when present, gets the same colour channel
                            // by channel (R, G, B, A).
                            ScottPlotSource.PenColor = new ScottPlot.Color(brushFromString.Color.R, brushFromString.Color.G, brushFromString.Color.B, brushFromString.Color.A);
                        }

                        SetChanged(nameof(PenColor));
                    }
                }
                catch
                {
                    // ignored
                }

                // This runs even if the parse or index lookup above threw, so penIndex can hold a
                // value whose brush was never applied.
                penIndex = value;
                SetChanged(nameof(PenColorValue));
            }
        }

        public List<string> PenColors
        {
            // Created empty on first read. The setter replaces the list without comparing it to
            // the current one.
            get => legendEntries ??= new List<string>();
            set
            {
                legendEntries = value;
                SetChanged(nameof(PenColors));
            }
        }

        public bool IsInterpol
        {
            get => isInterpol;
            set
            {
                if (isInterpol == value)
                {
                    return;
                }

                if (!InUndoRedo)
                {
                    SetChanging(nameof(IsInterpol));
                }

                isInterpol = value;
                SetChanged(nameof(IsInterpol));
                // "Sample" is notified too whenever interpolation changes.
                SetChanged("Sample");
            }
        }

        public bool ShowInLegend
        {
            // The setter compares and stores the underlying flag, so changes made while hidden are
            // kept and reappear once IsHide is cleared.
            get => IsHide ? false : showInLegend;
            set
            {
                if (showInLegend == value)
                {
                    return;
                }

                if (!InUndoRedo)
                {
                    SetChanging(nameof(ShowInLegend));
                }

                showInLegend = value;
                SetChanged(nameof(ShowInLegend));
            }
        }

        /// <summary>
        /// The Initial* properties are read-only views of backing fields. They are hidden from
        /// property browsers and raise no notifications.
        /// </summary>
        [Browsable(false)]
        public string InitialDescription => descriptionBackup;

        [Browsable(false)]
        public int InitialLineStyle => lineStyleIndex;

        [Browsable(false)]
        public double InitialThickness => offset;

        [Browsable(false)]
        public string InitialColor => brushDescription;

        [Browsable(false)]
        public bool InitialInterpolate => interpolBackup;

        [Browsable(false)]
        public int InitialMarker => dataSourceCount;

        [Browsable(false)]
        public bool InitialShowLegend => isSelected;

        [Browsable(false)]
        public bool InitialSpcMin => isEnabled;

        [Browsable(false)]
        public bool InitialSpcMax => isReadOnly;

        [Browsable(false)]
        public bool InitialSpcAvg => isHighlighted;

        [Browsable(false)]
        public bool InitialSpcDev => isLocked;

        [Browsable(false)]
        public int InitialSpcDevSigma => lineWidthIndex;
    }
}
