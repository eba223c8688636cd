/*
 * Adds statistical process control (SPC) display settings and helper pens to the trend pen. Four
 * flags choose which statistics are shown. Each flag setter records a change unless an undo or
 * redo is running, then raises notices for the flag, its value string and the count string.
 * SpcCount drives the five display strings, which fall back to "-" when their flag is off or, for
 * the four value strings, when the count is zero. CreateSpcPen builds a derived pen for one
 * statistic, UpdateSpcFromUpdateOnDuration stretches that pen's source across a time range, and
 * Clone copies the configurable settings.
 */
using ConfigSuite;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Tag;
using Newtonsoft.Json;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Microsoft.Research.DynamicDataDisplay.DataSources.OneDimensional;
using System;
using System.ComponentModel;
using System.Windows;
using ConfigSuite.AttributeHelper;
using System.Windows.Threading;

namespace Graphics.Objects.Trend
{
    public partial class Pena : IPena
    {
        /// <summary>
        /// Setting a new count raises notices for all five display strings, since each one reads
        /// it. Unlike the flag setters, it records no SetChanging entry and raises no notice for
        /// SpcCount itself.
        /// </summary>
        public double SpcCount
        {
            get { return spcCount; }
            set
            {
                if (spcCount != value)
                {
                    spcCount = value;

                    SetChanged("SpcCountString");
                    SetChanged("SpcMinValueString");
                    SetChanged("SpcMaxValueString");
                    SetChanged("SpcAvgValueString");
                    SetChanged("SpcDevValueString");
                }
            }
        }

        /// <summary>
        /// Shows the lowerSpecLimit field to two decimals, e.g. 12.3 becomes "12.30", but only when
        /// SPC_Min is on and SpcCount is nonzero. Otherwise it shows "-".
        /// </summary>
        public string SpcMinValueString
        {
            get
            {
                if (SPC_Min)
                {
                    if (SpcCount != 0)
                        return lowerSpecLimit.ToString("0.00");
                    else
                        return "-";
                }
                else
                    return "-";
            }
        }

        /// <summary>
        /// Uses the same gating as the minimum string, keyed on SPC_Max, but formats the maxValue
        /// field.
        /// </summary>
        public string SpcMaxValueString
        {
            get
            {
                if (SPC_Max)
                {
                    if (SpcCount != 0)
                        return maxValue.ToString("0.00");
                    else
                        return "-";
                }
                else
                    return "-";
            }
        }

        /// <summary>
        /// Uses the same gating, keyed on SPC_Average, and formats the averageValue field.
        /// </summary>
        public string SpcAvgValueString
        {
            get
            {
                if (SPC_Average)
                {
                    if (SpcCount != 0)
                        return averageValue.ToString("0.00");
                    else
                        return "-";
                }
                else
                    return "-";
            }
        }

        /// <summary>
        /// Is gated by SPC_StandardDeviation and the count, and formats the controlLower field to
        /// two decimals.
        /// </summary>
        public string SpcDevValueString
        {
            get
            {
                if (SPC_StandardDeviation)
                {
                    if (SpcCount != 0)
                        return controlLower.ToString("0.00");
                    else
                        return "-";
                }
                else
                    return "-";
            }
        }

        /// <summary>
        /// Shows the count as a whole number whenever any statistic flag is on, even when the count
        /// is zero. For example, 7.6 gives "8". Unlike the value strings, it is not gated by the
        /// count.
        /// </summary>
        public string SpcCountString
        {
            get
            {
                if (HasSpc)
                {
                    return SpcCount.ToString("0");
                }
                return "-";
            }
        }

        /// <summary>
        /// Is true when at least one of the four statistic flags is on. Each flag setter notifies
        /// SpcCountString because this result can change.
        /// </summary>
        public bool HasSpc => SPC_Min ||
                              SPC_Max ||
                              SPC_Average ||
                              SPC_StandardDeviation;


        /// <summary>
        /// Marks pens built by CreateSpcPen. The setter only stores the value and raises no change
        /// notice.
        /// </summary>
        public bool IsSpc
        {
            get { return isSpc; }
            set
            {
                if (isSpc != value)
                {
                    isSpc = value;
                }
            }
        }

        public bool SPC_Min
        {
            get { return spcMin; }
            set
            {
                if (spcMin != value)
                {
                    // SetChanging is called while the field still holds its old value, and it is
                    // skipped while InUndoRedo is set. The other three flag setters follow the
                    // same order.
                    if (!InUndoRedo)
                        SetChanging("SPC_Min");
                    spcMin = value;
                    SetChanged("SPC_Min");
                    SetChanged("SpcMinValueString");
                    SetChanged("SpcCountString");
                }
            }
        }

        public bool SPC_Max
        {
            get { return spcMax; }
            set
            {
                if (spcMax != value)
                {
                    if (!InUndoRedo)
                        SetChanging("SPC_Max");
                    spcMax = value;
                    SetChanged("SPC_Max");
                    SetChanged("SpcMaxValueString");
                    SetChanged("SpcCountString");
                }
            }
        }

        public bool SPC_Average
        {
            get { return spcAverage; }
            set
            {
                if (spcAverage != value)
                {
                    if (!InUndoRedo)
                        SetChanging("SPC_Average");
                    spcAverage = value;
                    SetChanged("SPC_Average");
                    SetChanged("SpcAvgValueString");
                    SetChanged("SpcCountString");
                }
            }
        }

        public bool SPC_StandardDeviation
        {
            get { return spcStandardDeviation; }
            set
            {
                if (spcStandardDeviation != value)
                {
                    if (!InUndoRedo)
                        SetChanging("SPC_StandardDeviation");
                    spcStandardDeviation = value;
                    SetChanged("SPC_StandardDeviation");
                    SetChanged("SpcDevValueString");
                    SetChanged("SpcCountString");
                }
            }
        }

        /// <summary>
        /// Holds the zero-based index of the sigma multiplier. Spc_StandardDeviationSigma adds one
        /// to it, so index 0 means 1 sigma and index 2 means 3 sigma.
        /// </summary>
        public int Spc_StandardDeviationSigmaIndex
        {
            get { return spcStandardDeviationSigma; }
            set
            {
                if (spcStandardDeviationSigma != value)
                {
                    if (!InUndoRedo)
                        SetChanging("Spc_StandardDeviationSigmaIndex");
                    spcStandardDeviationSigma = value;
                    SetChanged("Spc_StandardDeviationSigmaIndex");
                }
            }
        }

        public int Spc_StandardDeviationSigma => spcStandardDeviationSigma + 1;


        #region SPC trending

        /// <summary>
        /// Builds the pen through the three-argument overload. It then calls InitializeSource with
        /// the plotter, the initial duration and the end date before returning it as IPena.
        /// </summary>
        public IPena CreateSpcPen(string type, double thickness, int indexLineStyle, ChartPlotter plotter, TimeSpan initialDuration, DateTime endDate)
        {
            var spcPen = CreateSpcPen(type, thickness, indexLineStyle);
            spcPen.InitializeSource(plotter, initialDuration, endDate);
            return spcPen;
        }

        public Pena CreateSpcPen(string type, double thickness, int indexLineStyle)
        {
            // The new pen receives this pen's own GPenColor object, not a clone as in Clone. Its
            // tag is suffixed with the statistic type, so tag "Flow" with type "Avg" gives
            // "Flow_Avg". The pen is hidden from the legend and flagged with IsSpc.
            return new Pena(this.GPenColor)
            {
                Tag = this.Tag + "_" + type,
                ShowInLegend = false,
                IsSpc = true,
                Thickness = thickness,
                IndexLineStyle = indexLineStyle,
            };
        }

        public void UpdateSpcFromUpdateOnDuration(DateTime startDate, DateTime endDate, Dispatcher dispatcher)
        {
            bool isInitial = true;
            // Virtual points are skipped. The first real point moves to startDate and every later
            // real point moves to endDate, so a pen with real points at 10:00 and 10:05 becomes
            // one segment spanning startDate to endDate.
            foreach (DatePoint datePoint in Source.Collection)
            {
                if (datePoint is VirtualDatePoint) continue;
                if (isInitial)
                {
                    datePoint.Timestamp = startDate;
                    isInitial = false;
                }
                else
                    datePoint.Timestamp = endDate;
            }

            // This runs only after the timestamps have moved, so the first virtual point is
            // refreshed against the new times. The dispatcher is passed through to that call.
            Source.UpdateFirstVirtualPoint(dispatcher);
        }

        public object Clone()
        {
            // Copies the brush via GPenColor.Clone and copies only the listed settings. IsSpc,
            // SpcCount and the data source are not set on the copy, which is returned as object.
            return new Pena(GPenColor.Clone() as GPropBrush)
            {
                Tag = Tag,
                Description = Description,
                SequenceNumber = SequenceNumber,
                Max = Max,
                Min = Min,
                Thickness = Thickness,
                IsInterpol = IsInterpol,
                ShowInLegend = ShowInLegend,
                IndexLineStyle = IndexLineStyle,
                IndexMarkerType = IndexMarkerType,
                SPC_Min = SPC_Min,
                SPC_Max = SPC_Max,
                SPC_Average = SPC_Average,
                SPC_StandardDeviation = SPC_StandardDeviation,
                Spc_StandardDeviationSigmaIndex = Spc_StandardDeviationSigmaIndex,
            };
        }

        #endregion
    }
}
