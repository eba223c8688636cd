using System;
using System.Collections.Generic;
using Microsoft.Research.DynamicDataDisplay;
using System.Windows.Controls.DataVisualization;
using System.Windows.Threading;
using System.Windows;
using Microsoft.Research.DynamicDataDisplay.DataSources.OneDimensional;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;
using ConfigSuite.AttributeHelper;
using System.ComponentModel;
using Kernel.Tag;
using System.Windows.Media;
using ScottPlot;
using Kernel.History;

namespace Graphics.Objects.Trend
{
    /// <summary>
    /// Pen for drawing the graph line.
    /// </summary>
    public partial class Pena : IPena, INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IDisposable, IEventHandler
    {
        #region SCOTTPLOT

        /// <summary>
        /// Compares if teh propertys for Pen are equals.
        /// </summary>
        /// <param name="obj">Pen to compare</param>
        /// <returns>0 if are equals 1 if not</returns>
        public int CompareTo(object obj)
        {
            // The as-cast makes a null or non-Pena argument fall through to the final return 1, so
            // CompareTo only reports equal (0) or different (1) and never a negative order.
            Pena pen = obj as Pena;
            if(pen != null)
            {
                // Checks run field by field in this order and stop at the first difference, so a
                // pen whose Tag differs is rejected before colour, style, scale or SPC settings
                // are read.
                if(this.Tag != pen.Tag)
                    return 1;
                if (this.Description != pen.Description)
                    return 1;
                // Colour equality goes through GPenColor's own CompareTo, called on the other
                // pen's object with this pen's colour as argument.
                if (pen.GPenColor.CompareTo(this.GPenColor) != 0)
                    return 1;
                if (this.Thickness != pen.Thickness)
                    return 1;
                if (this.IndexLineStyle != pen.IndexLineStyle)
                    return 1;
                // Min and Max of this pen are read once into locals and then compared with the
                // other pen's values.
                var minimo = Min;
                var maximo = Max;
                if (pen.Min != minimo)
                    return 1;
                if (pen.Max != maximo)
                    return 1;
                if (this.SequenceNumber != pen.SequenceNumber)
                    return 1;
                if (this.IsInterpol != pen.IsInterpol)
                    return 1;
                if (this.SPC_Min != pen.SPC_Min)
                    return 1;
                if (this.SPC_Max != pen.SPC_Max)
                    return 1;
                if (this.SPC_Average != pen.SPC_Average)
                    return 1;
                if (this.SPC_StandardDeviation != pen.SPC_StandardDeviation)
                    return 1;
                if (this.Spc_StandardDeviationSigmaIndex != pen.Spc_StandardDeviationSigmaIndex)
                    return 1;
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Init sourcers for ScottPlot control.
        /// </summary>
        public void InitLinceStyleSourceForScottPlot()
        {
           // Replaces Values with four display strings in this fixed order; any code that picks an
           // entry by position depends on that order.
           Values = new List<string> { "_______", "_  _  _  _", "_ _ _ _ _", ".............." };
        }

        /// <summary>
        /// Properties to get/set source with instance the ScottPlotSource.
        /// </summary>
        [BrowsableAttribute(false)]
        public ScottPlotValue ScottPlotSource
        {
            get
            {
                // Returns null until InitScottPlotSource or ResetScottPlotSource has created the
                // ScottPlotValue.
                return plotValue;
            }
        }

        /// <summary>
        /// Set a new instance with the sources.
        /// </summary>
        public void InitScottPlotSource()
        {
            // Creates the ScottPlotValue only when missing, so calling this again keeps any points
            // already stored; the line-style list is rebuilt on every call.
            if(plotValue == null)
                plotValue = new ScottPlotValue();
            InitLinceStyleSourceForScottPlot();
        }

        /// <summary>
        /// Clears sources
        /// </summary>
        public void ResetScottPlotSource()
        {
            // With no ScottPlotValue yet, a new empty one is made; otherwise the existing instance
            // is cleared in place so holders of ScottPlotSource keep the same object.
            if(plotValue == null)
                plotValue = new ScottPlotValue();
            else
                plotValue.ResetScottPlotSource();
        }

        /// <summary>
        /// Check for the count of the values in scottPlots sourceforscottplot.
        /// </summary>
        /// <param name="newLenght">Newlenght to compate with the current values.</param>
        /// <returns>True if is equals false if not</returns>
        public bool CheckScottPlotValuesLength(int newLenght)
        {
            // A missing ScottPlotValue counts as a mismatch, so the answer is false rather than an
            // exception.
            if(plotValue != null)
                return plotValue.CheckValuesLength(newLenght);
            return false;
        }

        /// <summary>
        /// Check values length with the existing root points in scottplot.
        /// </summary>
        /// <returns>True if are equals false if not.</returns>
        public bool CheckScottPlotValuesLength()
        {
            if(plotValue != null)
                return plotValue.CheckValuesLength();
            return false;
        }

        /// <summary>
        /// Add a fake point to scottplot sources.
        /// </summary>
        public void AddFakePoint()
        {
            // Like the other point methods below, this does nothing when the ScottPlotValue has
            // not been created yet.
            if(plotValue != null)
                plotValue.AddFakePoint();
        }

        /// <summary>
        /// Adds a geniune point to the plot.
        /// </summary>
        /// <param name="xValue"></param>
        /// <param name="yValue"></param>
        public void AddRealPoint(double xValue, double yValue)
        {
            if(plotValue != null)
                plotValue.AddRealPoint(xValue, yValue);
        }

        /// <summary>
        /// Adds real points to the plot.
        /// </summary>
        /// <param name="xValues">X values of the points</param>
        /// <param name="yValues">Y values of the points</param>
        public void AddRealPoints(double[] xValues, double[] yValues)
        {
            // Both arrays are handed to the ScottPlotValue unchanged; this method does not check
            // that their lengths match.
            if(plotValue != null)
                plotValue.AddRealPoints(xValues, yValues);
        }

        /// <summary>
        /// Get the points for online sources.
        /// </summary>
        /// <returns></returns>
        public HistoryItem[] GetOnlinePoints()
        {
            // Stays null when the ScottPlotValue is missing; with no stored points the result is
            // an empty array instead.
            HistoryItem[] pointsHistory = null;

            if(plotValue != null)
            {
                Dictionary<double, double> points = plotValue.GetOnlinePoints();
                pointsHistory = new HistoryItem[points.Count];
                int count = 0;
                HistoryItem historyItem;
                // Each dictionary entry becomes one HistoryItem in enumeration order, with count
                // tracking the next free slot of an array already sized to points.Count.
                foreach(var point in points)
                {
                    historyItem = new HistoryItem();
                    historyItem.TagName = Tag;
                    // Point keys are read as OLE Automation dates, so the x axis is expected to
                    // hold time values in that form.
                    historyItem.Timestamp = DateTime.FromOADate(point.Key);
                    // The y value is turned into text with the current culture, so the decimal
                    // separator follows the machine settings.
                    historyItem.Value = point.Value.ToString();
                    pointsHistory[count] = historyItem;
                    count++;
                }
            }
            return pointsHistory;
        }
        #endregion

        #region OTAG

        public string OTag
        {
            get
            {
                // When ResolveTag(true) yields no tag, the raw Tag string is returned instead of
                // the resolved name.
                ITag oTag = ResolveTag(true);
                if(oTag != null)
                    return oTag.Name.ValueString;
                else
                    return Tag;
            }  
        }

        #endregion

        #region SETNOTIFICATION

        /// <summary>
        /// Set notification to the pen propertys changed.
        /// </summary>
        public void SetNotificationChanges()
        {
            // Must run after GPenColor has been assigned, because only that instance is
            // registered; a later replacement of GPenColor is not observed.
            GPenColor.RegisterOnPropertyChanged(OnGPenColorChanged);
        }


        void OnGPenColorChanged(object sender, PropertyChangedEventArgs e)
        {
            // Ignores notifications from any object other than the current GPenColor.
            if(sender != GPenColor)
                return;

            // The as-cast leaves PenColor null when the selected brush is not a SolidColorBrush.
            PenColor = GPenColor.SelectedBrush as SolidColorBrush;
        }
        #endregion

        #region TAG

        public string TagDescription
        {
            get
            {
                // Reuses ToString, so the tag description always matches the pen's text form.
                return ToString();
            }
        }

        public Visibility ShowTagPicker
        {
            get
            {
                return tagPickerVisibility;
            }
            set
            {
                 // Notification is raised only on a real change, so setting the same visibility
                 // again fires no event.
                 if(tagPickerVisibility != value)
                 {
                     tagPickerVisibility = value;
                     SetChanged("ShowTagPicker");
                 }
            }
        }

        #endregion

		#region RESIZING

        [BrowsableAttribute(false)]
        public IDocumentLogic CompiledObject
        {
            get
            {
                return compiledDocument;
            }
            set
            {
                compiledDocument = value;
            }
        }


        Dictionary<string, string> propertyValues;

        public Dictionary<string, string> ScreenTags
        {
            get { return propertyValues; }
            set { propertyValues = value; }
        }
        #endregion

        #region UNDOREDO

        public bool InUndoRedo
        {
            get { return inUndoRedoState; }
            set
            {
                if(inUndoRedoState != value)
                    inUndoRedoState = value;
            }
        }
        #endregion

        #region ISVALIDPEN

        public bool IsValidPena
        {
            get
            {
                ResolveTag(true);
                // The getter calls ResolveTag(true) before returning the stored flag; its result
                // is discarded here.
                return isDisposed;
            }
            set
            {
                if(isDisposed == value)
                    return;
                isDisposed = value;
            }
        }
        #endregion

        #region Rescale

        public ScaleTransform RescaleScaleTransform
        {
            get
            {
                // While no transform is set, each read returns a new identity transform (scale 1,
                // 1) that is not stored, so changes made to it are lost.
                if(rescaleTransform == null)
                {
                    ScaleTransform scaleTransform = new ScaleTransform();
                    scaleTransform.ScaleX = 1;
                    scaleTransform.ScaleY = 1;
                    return scaleTransform;
                }

                return rescaleTransform;
            }
            set
            {
                rescaleTransform = value;

                // Notifies on every assignment, even when the same transform is set again.
                SetChanged("RescaleScaleTransform");
            }
        }
        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Standard construtor.
        /// </summary>
        public Pena(GPropBrush gp = null)
        {
            // Defaults are one pixel thick and interpolated, with SPC off.
            IsInterpol = true;
            Thickness = 1;
            // With a GPropBrush given, only GPenColor is set here and PenColor stays as it was;
            // without one the pen is black, and SetNotificationChanges is still needed to keep
            // PenColor in step with GPenColor.
            if(gp != null)
                GPenColor = gp;
            else
                PenColor = Brushes.Black;

            IsSpc = false;

        }
        #endregion
    }
}
