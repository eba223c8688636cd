/*
 * Holds the editable settings of a chart graphic on top of PropChartConfig: axis ranges and
 * intervals, category number formatting, a chart sub-type, and the members whose names end in
 * Depreciated. Each setting is a small property object (GPropBool, GPropEditDouble, GPropCombo,
 * GPropBrush). Setters raise SetChanging and SetChanged, and SetNotificationChanges routes each
 * inner object's own events through ProcessPropertyChanging and ProcessPropertyChanged, which turn
 * them into notifications named after this object's properties. Clone, Clone(object), CompareTo,
 * SetValue and Validate let an editor copy, merge, compare and check configurations. After
 * deserialization, Deserialized fills absent members with the constructor defaults, moves the
 * Depreciated members into the base class and builds the sub-type list. The screen-tag members
 * resolve '#' names through CompiledObject and pass its change notification on to
 * ScreenTagChangedEvent subscribers.
 */
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using Editors.PropertyObjects;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;

namespace Graphics.Objects.Properties
{
    /// <summary>
    /// The data contract name and namespace are what stored data is matched against, so renaming
    /// the class or namespace leaves the contract unchanged, but changing these strings does not.
    /// </summary>
    [DataContract(Name = "GPropChartConfig", Namespace = "Graphics.Objects.Properties")]
    public class GPropChartConfig : PropChartConfig, IComparable, ICloneable, IGraphicProperty, ICommonProperty, ITooltip
    {
        #region Members
        /// <summary>
        /// Read only by loadSubTypes, which turns it into the scatter sub-type index (true gives 1,
        /// otherwise 0) and then sets it to null. No property in this class exposes it.
        /// </summary>
        [DataMember(Name ="ShowLine")]
        protected GPropBool m_bShowLine;

        /// <summary>
        /// The constructor leaves this combo with no options. loadSubTypes fills them from the
        /// chart type, and ScatterVisibility, IsCategoryInteger and getSubTypeIndex read its
        /// SelectedIndex.
        /// </summary>
        [DataMember(Name = "SubType")]
        protected GPropCombo m_subType;

        /// <summary>
        /// Deserialized copies this brush into base.AxisColor only when the base colour is still
        /// null, then sets this field to null. Clone and Validate therefore have to allow for a
        /// null value here.
        /// </summary>
        [DataMember(Name = "AxisColor")]
        private GPropBrush m_AxisColorDepreciated;

        /// <summary>
        /// Defaults to true both in the constructor and in Deserialized. The two places must agree,
        /// or new and loaded charts start differently.
        /// </summary>
        [DataMember(Name = "AutoValueAxis")]
        private GPropBool m_bAutoValueAxis;

        /// <summary>
        /// The X range defaults to 0 to 10 with an interval of 1, in both the constructor and
        /// Deserialized. Nothing in this class checks that the minimum stays below the maximum.
        /// </summary>
        [DataMember(Name = "MinAxisX")]
        private GPropEditDouble m_dMinAxisX;

        [DataMember(Name = "MaxAxisX")]
        private GPropEditDouble m_dMaxAxisX;

        [DataMember(Name = "IntervalAxisX")]
        private GPropEditDouble m_dIntervalAxisX;

        /// <summary>
        /// The Y range uses the same 0, 10 and 1 defaults as the X range and is also set up in
        /// Deserialized.
        /// </summary>
        [DataMember(Name = "MinAxisY")]
        private GPropEditDouble m_dMinAxisY;

        [DataMember(Name = "MaxAxisY")]
        private GPropEditDouble m_dMaxAxisY;

        [DataMember(Name = "IntervalAxisY")]
        private GPropEditDouble m_dIntervalAxisY;

        /// <summary>
        /// Drives AxisXVisibility and, for chart type index 4, the result of IsCategoryInteger.
        /// </summary>
        [DataMember(Name = "ShowCategoriesAsInt")]
        private GPropBool m_bShowCategoriesAsInt;

        [DataMember(Name = "RoundValues")]
        private GPropBool m_bRoundValues;

        /// <summary>
        /// Stored as a double, but the DecimalCount setter rounds it to a whole number.
        /// </summary>
        [DataMember(Name = "DecimalCount")]
        private GPropEditDouble m_dDecimalCount;

        /// <summary>
        /// Like the other Depreciated brushes, it is read from the stream only to seed the matching
        /// base colour, after which Deserialized clears it.
        /// </summary>
        [DataMember(Name = "BackgroundColor")]
        private GPropBrush m_BackgroundColorDepreciated;

        [DataMember(Name = "PlotAreaColor")]
        private GPropBrush m_PlotAreaColorDepreciated;

        [DataMember(Name = "TitleColor")]
        private GPropBrush m_TitleColorDepreciated;

        [DataMember(Name = "LegendColor")]
        private GPropBrush m_LegendColorDepreciated;

        /// <summary>
        /// The constructor does not create these three flags, so they are null on new instances.
        /// They are non-null only when present in deserialized data, and Deserialized then copies
        /// them into the base flags and sets them to null.
        /// </summary>
        [DataMember(Name = "ShowGridBorder")]
        protected GPropBool m_bShowGridBorderDepreciated;

        [DataMember(Name = "ShowVerticalLines")]
        protected GPropBool m_bShowVerticalLinesDepreciated;

        [DataMember(Name = "ShowHorizontalLines")]
        protected GPropBool m_bShowHorizontalLinesDepreciated;

        /// <summary>
        /// Not a data member, so it is never written to or read from the stream. A newly
        /// constructed instance starts at true.
        /// </summary>
        private bool m_bIsCommonPropertyEqual;
        #endregion
               

        /// <summary>
        /// Sets every member declared here to a default. The same defaults are repeated in
        /// Deserialized, because the data-contract serializer does not run this constructor, and
        /// members missing from the stream arrive as null.
        /// </summary>
        public GPropChartConfig()
        {
            m_bShowLine = new GPropBool() { Value = false };
            m_subType = new GPropCombo();
            m_AxisColorDepreciated = new GPropBrush() { SelectedBrush = Brushes.Black };
            m_bAutoValueAxis = new GPropBool() { Value = true };
            m_dMinAxisX = new GPropEditDouble() { Value = 0 };
            m_dMaxAxisX = new GPropEditDouble() { Value = 10 };
            m_dIntervalAxisX = new GPropEditDouble() { Value = 1 };
            m_dMinAxisY = new GPropEditDouble() { Value = 0 };
            m_dMaxAxisY = new GPropEditDouble() { Value = 10 };
            m_dIntervalAxisY = new GPropEditDouble() { Value = 1 };
            m_bShowCategoriesAsInt = new GPropBool() { Value = false };
            m_bRoundValues = new GPropBool() { Value = false };
            m_dDecimalCount = new GPropEditDouble() { Value = 1 };
            m_BackgroundColorDepreciated = new GPropBrush() { SelectedBrush = Brushes.Transparent };
            m_PlotAreaColorDepreciated = new GPropBrush() { SelectedBrush = Brushes.Transparent };
            m_TitleColorDepreciated = new GPropBrush() { SelectedBrush = Brushes.Black }; ;
            m_LegendColorDepreciated = new GPropBrush() { SelectedBrush = Brushes.Black }; ;

            // Starts as "equal" so that a freshly made object raises no IsCommonPropertyEqual
            // change until a caller sets it to false.
            m_bIsCommonPropertyEqual = true;
        }

        public override string EditorName
        {
            // Returns the localized display name of the document editor from the string table, not
            // a name specific to charts.
            get { return StringTable.DisplayName_GDocument; }
        }

        public string TooltipChartConfig
        {
            get
            {
                // When tooltips are turned off in the project settings, null is returned and the
                // property grid gets no tooltip text.
                if (!ProjectSettingsHandler.ShowTooltip)
                    return null;
                else
                    return StringTable.PropertyGrid_Config_ChartConfiguration;
            }
        }

        /// <summary>
        /// The setter raises "Type". A change coming from inside the combo raises "ChartSubType"
        /// instead, through ProcessPropertyChanged.
        /// </summary>
        public GPropCombo SubType
        {
            get
            {
                 return m_subType;
            }
            set
            {
                // When m_bInUndoRedo is set, SetChanging is skipped but SetChanged still runs.
                // Every setter below follows this pattern.
                if (!m_bInUndoRedo)
                {
                    SetChanging("Type");
                }
                m_subType = value;
                SetChanged("Type");
            }
        }

        /// <summary>
        /// Replacing the object here does not move the handlers that SetNotificationChanges
        /// registered on the old instance. Those are attached to whatever object was present when
        /// that method ran.
        /// </summary>
        public GPropBool AutoValueAxis
        {
            get
            {
                return m_bAutoValueAxis;
            }
            set
            {
                if (!m_bInUndoRedo)
                {
                    SetChanging("AutoValueAxis");
                }
                m_bAutoValueAxis = value;
                SetChanged("AutoValueAxis");
            }
        }

        /// <summary>
        /// Same notification pattern as SubType, under the name "MinAxisX".
        /// </summary>
        public GPropEditDouble MinAxisX
        {
            get
            {
                return m_dMinAxisX;
            }
            set
            {
                if (!m_bInUndoRedo)
                {
                    SetChanging("MinAxisX");
                }
                m_dMinAxisX = value;
                SetChanged("MinAxisX");
            }
        }

        public GPropEditDouble MaxAxisX
        {
            get
            {
                return m_dMaxAxisX;
            }
            set
            {
                if (!m_bInUndoRedo)
                {
                    SetChanging("MaxAxisX");
                }
                m_dMaxAxisX = value;
                SetChanged("MaxAxisX");
            }
        }

        public GPropEditDouble MinAxisY
        {
            get
            {
                return m_dMinAxisY;
            }
            set
            {
                if (!m_bInUndoRedo)
                {
                    SetChanging("MinAxisY");
                }
                m_dMinAxisY = value;
                SetChanged("MinAxisY");
            }
        }

        public GPropEditDouble MaxAxisY
        {
            get
            {
                return m_dMaxAxisY;
            }
            set
            {
                if (!m_bInUndoRedo)
                {
                    SetChanging("MaxAxisY");
                }
                m_dMaxAxisY = value;
                SetChanged("MaxAxisY");
            }
        }

        /// <summary>
        /// Same notification pattern as the range setters, under the name "IntervalAxisX".
        /// </summary>
        public GPropEditDouble IntervalAxisX
        {
            get
            {
                return m_dIntervalAxisX;
            }
            set
            {
                if (!m_bInUndoRedo)
                {
                    SetChanging("IntervalAxisX");
                }
                m_dIntervalAxisX = value;
                SetChanged("IntervalAxisX");
            }
        }

        public GPropEditDouble IntervalAxisY
        {
            get
            {
                return m_dIntervalAxisY;
            }
            set
            {
                if (!m_bInUndoRedo)
                {
                    SetChanging("IntervalAxisY");
                }
                m_dIntervalAxisY = value;
                SetChanged("IntervalAxisY");
            }
        }

        /// <summary>
        /// Changing this through the setter raises only "ShowCategoriesAsInt". The extra
        /// "AxisXVisibility" notification is raised only when the inner GPropBool itself reports a
        /// change.
        /// </summary>
        public GPropBool ShowCategoriesAsInt
        {
            get
            {
                return m_bShowCategoriesAsInt;
            }
            set
            {
                if (!m_bInUndoRedo)
                {
                    SetChanging("ShowCategoriesAsInt");
                }
                m_bShowCategoriesAsInt = value;
                SetChanged("ShowCategoriesAsInt");
            }
        }

        public GPropBool RoundValues
        {
            get
            {
                return m_bRoundValues;
            }
            set
            {
                if (!m_bInUndoRedo)
                {
                    SetChanging("RoundValues");
                }
                m_bRoundValues = value;
                SetChanged("RoundValues");
            }
        }

        /// <summary>
        /// The assigned object is stored by reference, so the rounding below also changes the Value
        /// seen by whoever passed it in.
        /// </summary>
        public GPropEditDouble DecimalCount
        {
            get
            {
                return m_dDecimalCount;
            }
            set
            {
                if (!m_bInUndoRedo)
                {
                    SetChanging("DecimalCount");
                }
                m_dDecimalCount = value;
                // A null object is accepted and stored as is. Only a non-null object is rounded.
                if (m_dDecimalCount != null)
                {
                    // Math.Round with no mode rounds halves to even: 2.6 becomes 3, 2.5 becomes 2,
                    // and 3.5 becomes 4.
                    m_dDecimalCount.Value = Math.Round(m_dDecimalCount.Value);
                }
                SetChanged("DecimalCount");
            }
        }

        /// <summary>
        /// Uses Hidden rather than Collapsed, so the X-axis controls keep their layout space while
        /// invisible.
        /// </summary>
        public Visibility AxisXVisibility
        {
            get
            {
                // Throws if m_bShowCategoriesAsInt is null, which the constructor and Deserialized
                // both prevent.
                return (m_bShowCategoriesAsInt.Value) ? Visibility.Visible : Visibility.Hidden;
            }
        }

        public override Visibility ScatterVisibility
        {
            get
            {
                // Visible only for chart type index 4 when the sub-type is not index 0. With the
                // options built by loadSubTypes, that means the Line or Area sub-types.
                if ((_chartType.SelectedIndex == 4) && (SubType.SelectedIndex != 0))
                    return Visibility.Visible;
                else
                    return Visibility.Hidden;
            }
        }

        /// <summary>
        /// These five brush properties are plain accessors. Unlike the setters above, they raise no
        /// Changing or Changed notification.
        /// </summary>
        public GPropBrush BackgroundBrush
        {
            get { return m_BackgroundColorDepreciated; }
            set { m_BackgroundColorDepreciated = value; }
        }

        public GPropBrush PlotAreaBrush
        {
            get { return m_PlotAreaColorDepreciated; }
            set { m_PlotAreaColorDepreciated = value; }
        }

        public GPropBrush TitleBrush
        {
            get { return m_TitleColorDepreciated; }
            set { m_TitleColorDepreciated = value; }
        }

        public GPropBrush LegendBrush
        {
            get { return m_LegendColorDepreciated; }
            set { m_LegendColorDepreciated = value; }
        }

        public GPropBrush AxisBrush
        {
            get { return m_AxisColorDepreciated; }
            set { m_AxisColorDepreciated = value; }
        }

        /// <summary>
        /// Calls the base first, then attaches this class's handlers to the inner property objects
        /// declared here.
        /// </summary>
        public override void SetNotificationChanges()
        {
            base.SetNotificationChanges();

            // Changing handlers are attached only in the editor (not at runtime), and only when
            // the base is not already subscribed. Changed handlers are attached in every case.
            if (!base.IsSubscribed && !Program.IsRuntime)
            {
                m_subType.RegisterOnPropertyChanging(ProcessPropertyChanging);
                m_bAutoValueAxis.RegisterOnPropertyChanging(ProcessPropertyChanging);
                m_dMinAxisX.RegisterOnPropertyChanging(ProcessPropertyChanging);
                m_dMaxAxisX.RegisterOnPropertyChanging(ProcessPropertyChanging);
                m_dIntervalAxisX.RegisterOnPropertyChanging(ProcessPropertyChanging);
                m_dMinAxisY.RegisterOnPropertyChanging(ProcessPropertyChanging);
                m_dMaxAxisY.RegisterOnPropertyChanging(ProcessPropertyChanging);
                m_dIntervalAxisY.RegisterOnPropertyChanging(ProcessPropertyChanging);
                m_bShowCategoriesAsInt.RegisterOnPropertyChanging(ProcessPropertyChanging);
                m_bRoundValues.RegisterOnPropertyChanging(ProcessPropertyChanging);
                m_dDecimalCount.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }

            // Changed notifications are wired in all modes, so ProcessPropertyChanged also runs at
            // runtime.
            m_subType.RegisterOnPropertyChanged(ProcessPropertyChanged);
            m_bAutoValueAxis.RegisterOnPropertyChanged(ProcessPropertyChanged);
            m_dMinAxisX.RegisterOnPropertyChanged(ProcessPropertyChanged);
            m_dMaxAxisX.RegisterOnPropertyChanged(ProcessPropertyChanged);
            m_dIntervalAxisX.RegisterOnPropertyChanged(ProcessPropertyChanged);
            m_dMinAxisY.RegisterOnPropertyChanged(ProcessPropertyChanged);
            m_dMaxAxisY.RegisterOnPropertyChanged(ProcessPropertyChanged);
            m_dIntervalAxisY.RegisterOnPropertyChanged(ProcessPropertyChanged);
            m_bShowCategoriesAsInt.RegisterOnPropertyChanged(ProcessPropertyChanged);
            m_bRoundValues.RegisterOnPropertyChanged(ProcessPropertyChanged);
            m_dDecimalCount.RegisterOnPropertyChanged(ProcessPropertyChanged);
        }

        #region Common Methods
        /// <summary>
        /// Finds which inner object raised the event by comparing the sender by reference, and
        /// raises the notification name this object uses for it. A sender that matches none of them
        /// is passed to the base class.
        /// </summary>
        public override void ProcessPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A sub-type change also refreshes ScatterVisibility and AxisName, because both depend
            // on the selected sub-type.
            if (sender == m_subType)
            {
                SetChanged("ChartSubType");
                SetChanged("ScatterVisibility");
                SetChanged("AxisName");
            }
            else
            {
                if (sender == m_bAutoValueAxis)
                {
                    SetChanged("AutoValueAxis");
                }
                else
                {
                    if (sender == m_dMinAxisX)
                    {
                        SetChanged("MinAxisX");
                    }
                    else
                    {
                        if (sender == m_dMaxAxisX)
                        {
                            SetChanged("MaxAxisX");
                        }
                        else
                        {
                            if (sender == m_dIntervalAxisX)
                            {
                                SetChanged("IntervalAxisX");
                            }
                            else
                            {
                                if (sender == m_dMinAxisY)
                                {
                                    SetChanged("MinAxisY");
                                }
                                else
                                {
                                    if (sender == m_dMaxAxisY)
                                    {
                                        SetChanged("MaxAxisY");
                                    }
                                    else
                                    {
                                        if (sender == m_dIntervalAxisY)
                                        {
                                            SetChanged("IntervalAxisY");
                                        }
                                        else
                                        {
                                            // AxisXVisibility is derived from this flag, so both
                                            // names are raised together.
                                            if (sender == m_bShowCategoriesAsInt)
                                            {
                                                SetChanged("ShowCategoriesAsInt");
                                                SetChanged("AxisXVisibility");
                                            }
                                            else
                                            {
                                                if (sender == m_bRoundValues)
                                                {
                                                    SetChanged("RoundValues");
                                                }
                                                else
                                                {
                                                    if (sender == m_dDecimalCount)
                                                    {
                                                        SetChanged("DecimalCount");
                                                    }
                                                    else
                                                    {
                                                        // Handles senders owned by PropChartConfig, such as
                                                        // the chart type or series members.
                                                        base.ProcessPropertyChanged(sender, e);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors ProcessPropertyChanged, but raises only one name per sender. Sub-type changes
        /// announce "ChartSubType" only, without the derived ScatterVisibility or AxisName.
        /// </summary>
        public override void ProcessPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (sender == m_subType)
            {
                SetChanging("ChartSubType");
            }
            else
            {
                if (sender == m_bAutoValueAxis)
                {
                    SetChanging("AutoValueAxis");
                }
                else
                {
                    if (sender == m_dMinAxisX)
                    {
                        SetChanging("MinAxisX");
                    }
                    else
                    {
                        if (sender == m_dMaxAxisX)
                        {
                            SetChanging("MaxAxisX");
                        }
                        else
                        {
                            if (sender == m_dIntervalAxisX)
                            {
                                SetChanging("IntervalAxisX");
                            }
                            else
                            {
                                if (sender == m_dMinAxisY)
                                {
                                    SetChanging("MinAxisY");
                                }
                                else
                                {
                                    if (sender == m_dMaxAxisY)
                                    {
                                        SetChanging("MaxAxisY");
                                    }
                                    else
                                    {
                                        if (sender == m_dIntervalAxisY)
                                        {
                                            SetChanging("IntervalAxisY");
                                        }
                                        else
                                        {
                                            if (sender == m_bShowCategoriesAsInt)
                                            {
                                                SetChanging("ShowCategoriesAsInt");
                                            }
                                            else
                                            {
                                                if (sender == m_bRoundValues)
                                                {
                                                    SetChanging("RoundValues");
                                                }
                                                else
                                                {
                                                    if (sender == m_dDecimalCount)
                                                    {
                                                        SetChanging("DecimalCount");
                                                    }
                                                    else
                                                    {
                                                        base.ProcessPropertyChanging(sender, e);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies one named setting from another GPropChartConfig into this one. A source of any
        /// other type, or a name not listed, changes nothing.
        /// </summary>
        public void SetValue(object newValue, string propertyName)
        {
            // A failed cast makes the method a silent no-op, not an error.
            GPropChartConfig oTemp = newValue as GPropChartConfig;

            if (oTemp == null)
            {
                return;
            }
            // Cases for members declared here assign the source's property object itself, so both
            // configurations then share that instance. The ShowMarkers, ShowHorizontalLines,
            // ShowVerticalLines, ShowLine and ShowGridBorder cases copy only the Value into the
            // existing object.
            switch (propertyName)
            {
                case "DecimalCount":
                    DecimalCount = oTemp.DecimalCount;
                    break;

                case "MaxAxisY":
                    MaxAxisY = oTemp.MaxAxisY;
                    break;

                case "MinAxisX":
                    MinAxisX = oTemp.MinAxisX;
                    break;

                case "MinAxisY":
                    MinAxisY = oTemp.MinAxisY;
                    break;

                case "MaxAxisX":
                    MaxAxisX = oTemp.MaxAxisX;
                    break;

                case "LegendColor":
                    LegendColor = oTemp.LegendColor;
                    break;

                // Only Value is copied, so this object keeps its own ShowMarkers instance and the
                // handlers attached to it.
                case "ShowMarkers":
                    ShowMarkers.Value = oTemp.ShowMarkers.Value;
                    break;

                case "IntervalAxisY":
                    IntervalAxisY = oTemp.IntervalAxisY;
                    break;

                case "Series":
                    SetSeries(oTemp.Series);
                    break;

                // Copying the index into the existing combo makes the combo raise its own change,
                // which ProcessPropertyChanged reports as "ChartSubType".
                case "ChartSubType":
                    SubType.SelectedIndex = oTemp.SubType.SelectedIndex;
                    break;

                case "AxisColor":

                    AxisColor = oTemp.AxisColor;
                    break;

                case "RoundValues":
                    RoundValues = oTemp.RoundValues;
                    break;

                case "PlotAreaColor":

                    PlotAreaColor = oTemp.PlotAreaColor;
                    break;

                case "ShowHorizontalLines":
                    base.ShowHorizontalLines.Value = oTemp.ShowHorizontalLines.Value;
                    break;

                case "TitleColor":

                    TitleColor = oTemp.TitleColor;
                    break;

                case "IntervalAxisX":
                    IntervalAxisX = oTemp.IntervalAxisX;
                    break;

                case "SeriesIndex":
                    SeriesIndex = oTemp.SeriesIndex;
                    break;

                case "ShowChartType":
                    ShowChartType  = oTemp.ShowChartType;
                    break;

                case "ShowVerticalLines":
                    base.ShowVerticalLines.Value = oTemp.ShowVerticalLines.Value;
                    break;

                // These names are derived values with no stored state to copy.
                case "SerieVisibility":
                case "ColorVisibility":
                case "PieVisibility":
                    // Nada por hacer
                    break;

                case "RemovingChangingCategory":
                    RemovingChangingCategory = oTemp.RemovingChangingCategory;
                    break;

                case "Categories":
                    SetCategories(oTemp.Categories);
                    break;

                // This writes the base class's ShowLine, not the m_bShowLine field declared in
                // this class.
                case "ShowLine":
                    base.ShowLine.Value = oTemp.ShowLine.Value;
                    break;

                case "AutoValueAxis":
                    AutoValueAxis = oTemp.AutoValueAxis;
                    break;

                // "SelectedSerie" is treated as another name for SeriesIndex.
                case "SelectedSerie":
                    SeriesIndex = oTemp.SeriesIndex;
                    break;

                case "BackgroundColor":

                    BackgroundColor = oTemp.BackgroundColor;
                    break;

                case "ShowGridBorder":
                    base.ShowGridBorder.Value = oTemp.ShowGridBorder.Value;
                    break;

                case "ShowCategoriesAsInt":
                    ShowCategoriesAsInt = oTemp.ShowCategoriesAsInt;
                    break;
            }
        }

        /// <summary>
        /// Set from outside through CompiledObject, and not serialized. GetScreenTag and Subscribe
        /// use it to look up tag values and to hook tag-change notifications.
        /// </summary>
        private IDocumentLogic m_oCompiledObject;

        /// <summary>
        /// Raises "IsCommonPropertyEqual" only on a real change. Assigning the same value again is
        /// ignored.
        /// </summary>
        [BrowsableAttribute(false)]
        public bool IsCommonPropertyEqual
        {
            get { return m_bIsCommonPropertyEqual; }
            set
            {
                if (m_bIsCommonPropertyEqual != value)
                {
                    m_bIsCommonPropertyEqual = value;
                    SetChanged("IsCommonPropertyEqual");
                }
            }
        }
        
        /// <summary>
        /// Has no body here. Types derived from this one can override it to copy validation
        /// handlers onto a target.
        /// </summary>
        public virtual void CloneValidationEvents(object oTargetObject)
        {
        }
        /// <summary>
        /// Only raises "TooltipName". No stored value changes.
        /// </summary>
        public void UpdateTooltip()
        {
            SetChanged("TooltipName");
        }

        /// <summary>
        /// Always false in this class, whatever Validate would report.
        /// </summary>
        [BrowsableAttribute(false)]
        public bool HasError
        {
            get { return false; }
        }
        
        /// <summary>
        /// Adds one MessageData to errors for each problem found and returns false if there was
        /// any. The list is appended to, never cleared.
        /// </summary>
        public virtual bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            bool bRetVal = true;

            // Error comes from the base class. A non-empty value is reported under the given
            // property and object names.
            if (!String.IsNullOrEmpty(Error))
            {
                errors.Add(new MessageData(String.Format(StringTable.GeneralValidation_Error, Error, objectName, propertyName), fileName));
                bRetVal = false;
            }

            // Each series is checked on its own, so three failing series add three messages under
            // the "Series" property name.
            foreach (Serie oSerie in this.Series)
            {
                if (!String.IsNullOrEmpty(oSerie.Error))
                {
                    errors.Add(new MessageData(String.Format(StringTable.GeneralValidation_Error, oSerie.Error, objectName, "Series"), fileName));
                    bRetVal = false;
                }
            }

            // `&=` on bool does not short-circuit, so every non-null brush is validated even after
            // an earlier failure. Null brushes, as left by Deserialized, count as valid.
            bRetVal &= (m_AxisColorDepreciated != null) ? m_AxisColorDepreciated.Validate("", ref errors, "AxisColor", objectName, fileName, filePath) : true;
            bRetVal &= (m_BackgroundColorDepreciated != null) ? m_BackgroundColorDepreciated.Validate("", ref errors, "BackgroundColor", objectName, fileName, filePath) : true;
            bRetVal &= (m_PlotAreaColorDepreciated != null) ? m_PlotAreaColorDepreciated.Validate("", ref errors, "PlotAreaColor", objectName, fileName, filePath) : true;
            bRetVal &= (m_TitleColorDepreciated != null) ? m_TitleColorDepreciated.Validate("", ref errors, "TitleColor", objectName, fileName, filePath) : true;
            bRetVal &= (m_LegendColorDepreciated != null) ? m_LegendColorDepreciated.Validate("", ref errors, "LegendColor", objectName, fileName, filePath) : true;

            // True only when no check above failed.
            return bRetVal;
        }

        public override bool IsCategoryInteger()
        {
            // Si el tipo de gráfica es scatter (la disperción)
            if (base.ChartType.SelectedIndex == 4)
            {
                // For any other chart type, categories are never treated as integers, whatever
                // this flag holds.
                return m_bShowCategoriesAsInt.Value;
            }

            return false;
        }

        /// <summary>
        /// Builds a deep copy: the base clone first, then a separate clone of each inner property
        /// object assigned through the setters. Those setters raise notifications on the copy, and
        /// the DecimalCount setter rounds the copied value.
        /// </summary>
        public override object Clone()
        {
            // The cast assumes the base Clone returns an object of this runtime type.
            GPropChartConfig dp = (GPropChartConfig)base.Clone();
            dp.SubType = m_subType.Clone() as GPropCombo;
            dp.AutoValueAxis = m_bAutoValueAxis.Clone() as GPropBool;
            dp.MinAxisX = m_dMinAxisX.Clone() as GPropEditDouble;
            dp.MaxAxisX = m_dMaxAxisX.Clone() as GPropEditDouble;
            dp.IntervalAxisX = m_dIntervalAxisX.Clone() as GPropEditDouble;
            dp.MinAxisY = m_dMinAxisY.Clone() as GPropEditDouble;
            dp.MaxAxisY = m_dMaxAxisY.Clone() as GPropEditDouble;
            dp.IntervalAxisY = m_dIntervalAxisY.Clone() as GPropEditDouble;
            dp.ShowCategoriesAsInt = m_bShowCategoriesAsInt.Clone() as GPropBool;
            dp.RoundValues = m_bRoundValues.Clone() as GPropBool;
            // A GPropEditDouble holding 2.5 comes back holding 2, because the setter rounds halves
            // to even.
            dp.DecimalCount = m_dDecimalCount.Clone() as GPropEditDouble;
            // The base colours are cloned without a null check, unlike the Depreciated brushes
            // below.
            dp.AxisColor = base.AxisColor.Clone() as PropBrush;
            dp.BackgroundColor = base.BackgroundColor.Clone() as PropBrush;
            dp.PlotAreaColor = base.PlotAreaColor.Clone() as PropBrush;
            dp.TitleColor = base.TitleColor.Clone() as PropBrush;
            dp.LegendColor = base.LegendColor.Clone() as PropBrush;
            // `?.` keeps a null Depreciated brush null in the copy instead of throwing. After
            // Deserialized has run, all five are null.
            dp.AxisBrush = m_AxisColorDepreciated?.Clone() as GPropBrush;
            dp.BackgroundBrush = m_BackgroundColorDepreciated?.Clone() as GPropBrush;
            dp.PlotAreaBrush = m_PlotAreaColorDepreciated?.Clone() as GPropBrush;
            dp.TitleBrush = m_TitleColorDepreciated?.Clone() as GPropBrush;
            dp.LegendBrush = m_LegendColorDepreciated?.Clone() as GPropBrush;
            return dp;
        }

        /// <summary>
        /// Merges this object with obj, which may be another selected chart. For each member where
        /// the two agree, the result gets a clone of this object's value. Where they differ, the
        /// member is left as base.Clone(obj) produced it. Returns null when obj is not a
        /// GPropChartConfig.
        /// </summary>
        public override object Clone(object obj)
        {
            object objRet = null;
            if (obj is GPropChartConfig)
            {
                // Later steps overwrite members of this result, so the base merge must run first.
                objRet = base.Clone(obj);

                // CompareTo returns 0 for equal values. For example, if both sub-types select
                // index 1, the result gets a clone of this object's sub-type.
                if (this.SubType.CompareTo((obj as GPropChartConfig).SubType) == 0)
                    (objRet as GPropChartConfig).SubType = this.SubType.Clone() as GPropCombo;

                if (this.AutoValueAxis.CompareTo((obj as GPropChartConfig).AutoValueAxis) == 0)
                    (objRet as GPropChartConfig).AutoValueAxis = this.AutoValueAxis.Clone() as GPropBool;

                if (this.MinAxisX.CompareTo((obj as GPropChartConfig).MinAxisX) == 0)
                    (objRet as GPropChartConfig).MinAxisX = this.MinAxisX.Clone() as GPropEditDouble;

                if (this.MaxAxisX.CompareTo((obj as GPropChartConfig).MaxAxisX) == 0)
                    (objRet as GPropChartConfig).MaxAxisX = this.MaxAxisX.Clone() as GPropEditDouble;

                if (this.IntervalAxisX.CompareTo((obj as GPropChartConfig).IntervalAxisX) == 0)
                    (objRet as GPropChartConfig).IntervalAxisX = this.IntervalAxisX.Clone() as GPropEditDouble;

                if (this.MinAxisY.CompareTo((obj as GPropChartConfig).MinAxisY) == 0)
                    (objRet as GPropChartConfig).MinAxisY = this.MinAxisY.Clone() as GPropEditDouble;

                if (this.MaxAxisY.CompareTo((obj as GPropChartConfig).MaxAxisY) == 0)
                    (objRet as GPropChartConfig).MaxAxisY = this.MaxAxisY.Clone() as GPropEditDouble;

                if (this.IntervalAxisY.CompareTo((obj as GPropChartConfig).IntervalAxisY) == 0)
                    (objRet as GPropChartConfig).IntervalAxisY = this.IntervalAxisY.Clone() as GPropEditDouble;

                if (this.ShowCategoriesAsInt.CompareTo((obj as GPropChartConfig).ShowCategoriesAsInt) == 0)
                    (objRet as GPropChartConfig).ShowCategoriesAsInt = this.ShowCategoriesAsInt.Clone() as GPropBool;

                if (this.RoundValues.CompareTo((obj as GPropChartConfig).RoundValues) == 0)
                    (objRet as GPropChartConfig).RoundValues = this.RoundValues.Clone() as GPropBool;

                if (this.DecimalCount.CompareTo((obj as GPropChartConfig).DecimalCount) == 0)
                    (objRet as GPropChartConfig).DecimalCount = this.DecimalCount.Clone() as GPropEditDouble;

                // If either side's AxisBrush is null, or the two are equal, the result gets a new
                // GPropBrush built from the base AxisColor's SelectedBrush. The four brush checks
                // below follow the same rule.
                if ((obj as GPropChartConfig).m_AxisColorDepreciated == null || this.m_AxisColorDepreciated == null || this.m_AxisColorDepreciated.CompareTo((obj as GPropChartConfig).m_AxisColorDepreciated) == 0)
                    (objRet as GPropChartConfig).AxisBrush = new GPropBrush() { SelectedBrush = AxisColor.SelectedBrush };

                if ((obj as GPropChartConfig).m_BackgroundColorDepreciated == null || this.m_BackgroundColorDepreciated == null || this.m_BackgroundColorDepreciated.CompareTo((obj as GPropChartConfig).m_BackgroundColorDepreciated) == 0)
                    (objRet as GPropChartConfig).BackgroundBrush = new GPropBrush() { SelectedBrush = BackgroundColor.SelectedBrush };

                if ((obj as GPropChartConfig).m_PlotAreaColorDepreciated == null || this.m_PlotAreaColorDepreciated == null || this.m_PlotAreaColorDepreciated.CompareTo((obj as GPropChartConfig).m_PlotAreaColorDepreciated) == 0)
                    (objRet as GPropChartConfig).PlotAreaBrush = new GPropBrush() { SelectedBrush = PlotAreaColor.SelectedBrush };

                if ((obj as GPropChartConfig).m_TitleColorDepreciated == null || this.m_TitleColorDepreciated == null || this.m_TitleColorDepreciated.CompareTo((obj as GPropChartConfig).m_TitleColorDepreciated) == 0)
                    (objRet as GPropChartConfig).TitleBrush = new GPropBrush() { SelectedBrush = TitleColor.SelectedBrush };

                if ((obj as GPropChartConfig).m_LegendColorDepreciated == null || this.m_LegendColorDepreciated == null || this.m_LegendColorDepreciated.CompareTo((obj as GPropChartConfig).m_LegendColorDepreciated) == 0)
                    (objRet as GPropChartConfig).LegendBrush = new GPropBrush() { SelectedBrush = LegendColor.SelectedBrush };
            }
            // Null here means obj was not a GPropChartConfig.
            return objRet;
        }

        public bool IsCompatible(object obj)
        {
            // Two configurations count as compatible when their chart type index matches, whatever
            // their other settings. A null obj or one of another type is not tested before the
            // member access.
            if ((obj as GPropChartConfig).ChartType.SelectedIndex == this.ChartType.SelectedIndex)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Acts as an equality test, not an ordering: it returns only 0 (all compared members
        /// equal) or 1 (anything differs, or obj is null or of another type). It never returns -1.
        /// </summary>
        public int CompareTo(object obj)
        {
            GPropChartConfig castObj = obj as GPropChartConfig;

            if (castObj == null)
                return 1;
            else
            {
                // Comparar la raíz (PropChart)
                if (base.CompareTo(obj) != 0) return 1;

                // Si los GPropChartConfig son iguales
                if (m_subType.CompareTo(castObj.SubType) == 0)
                {

                    // Comprobación de los eje X de la grafica
                    if (this.m_bAutoValueAxis.CompareTo(castObj.AutoValueAxis) != 0) return 1;
                    // The comparison stops at the first member that differs. The result is 1
                    // whichever member it was.
                    if (this.m_dMinAxisX.CompareTo(castObj.MinAxisX) != 0) return 1;
                    if (this.m_dMaxAxisX.CompareTo(castObj.MaxAxisX) != 0) return 1;
                    if (this.m_dIntervalAxisX.CompareTo(castObj.IntervalAxisX) != 0) return 1;

                    // Comprobación de los ejes Y de la grafica
                    if (this.m_dMinAxisY.CompareTo(castObj.MinAxisY) != 0) return 1;
                    if (this.m_dMaxAxisY.CompareTo(castObj.MaxAxisY) != 0) return 1;
                    if (this.m_dIntervalAxisY.CompareTo(castObj.IntervalAxisY) != 0) return 1;

                    // Propiedades de las categorías
                    if (this.m_bShowCategoriesAsInt.CompareTo(castObj.ShowCategoriesAsInt) != 0) return 1;
                    if (this.m_bRoundValues.CompareTo(castObj.RoundValues) != 0) return 1;
                    if (this.m_dDecimalCount.CompareTo(castObj.DecimalCount) != 0) return 1;

                    // These compare the base class's grid and line flags, not the Depreciated
                    // fields declared in this class.
                    if (this.m_bShowGridBorder.CompareTo(castObj.m_bShowGridBorder) != 0) return 1;
                    if (this.m_bShowVerticalLines.CompareTo(castObj.m_bShowVerticalLines) != 0) return 1;
                    if (this.m_bShowHorizontalLines.CompareTo(castObj.m_bShowHorizontalLines) != 0) return 1;

                    // Reached only when the base part, the sub-type and every member above are
                    // equal.
                    return 0;
                }
                else
                {
                    // A differing sub-type makes the objects unequal without the other members
                    // being compared.
                    return 1;
                }
            }
        }

        /// <summary>
        /// Supplies the screen-tag dictionary that item_getScreenTag returns and that
        /// GetChartValueCount passes to the vector tag enumerator.
        /// </summary>
        public event ScreenTags getScreenTag;

        /// <summary>
        /// With several handlers attached, the dictionary from the last one is returned, as for any
        /// multicast delegate. With none, the result is an empty dictionary, never null.
        /// </summary>
        public override Dictionary<string, string> item_getScreenTag()
        {
            if (getScreenTag != null)
            {
                return getScreenTag();
            }

            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Any handler whose method equals handler's method is removed before adding, so each
        /// method is attached at most once. Because only the method is compared, not the target,
        /// registering the same method for a second instance replaces the first one.
        /// </summary>
        public void RegisterGetScreenTag(ScreenTags handler)
        {
            if (getScreenTag == null)
            {
                getScreenTag += handler;
            }
            else
            {
                UnregisterGetScreenTag(handler);
                getScreenTag += handler;
            }
        }

        /// <summary>
        /// Works on a copy of the invocation list, so removing entries inside the loop is safe.
        /// Each entry whose method matches handler's method is removed.
        /// </summary>
        public void UnregisterGetScreenTag(ScreenTags handler)
        {
            if (getScreenTag != null)
            {
                Delegate[] handlers = getScreenTag.GetInvocationList();

                for (int counter = 0; counter < handlers.Length; counter++)
                {
                    Delegate del = handlers[counter];
                    if (((ScreenTags)del).Method == handler.Method)
                    {
                        getScreenTag -= (ScreenTags)del;
                    }
                }
            }
        }

        /// <summary>
        /// Not serialized. It stays null until a caller assigns it, and GetScreenTag and Subscribe
        /// do nothing with it while it is null.
        /// </summary>
        [BrowsableAttribute(false)]
        public IDocumentLogic CompiledObject
        {
            get { return m_oCompiledObject; }
            set { m_oCompiledObject = value; }
        }

        /// <summary>
        /// Raised with no arguments whenever CompiledObject reports that a screen tag changed.
        /// </summary>
        public event ScreenTagChanged ScreenTagChangedEvent;

        /// <summary>
        /// Hooked to CompiledObject by GetScreenTag and Subscribe. The changed tag's name is
        /// dropped, because subscribers are told only that some tag changed.
        /// </summary>
        private void CompiledObject_ScreenTagChanged(string screenTagName)
        {
            if (ScreenTagChangedEvent != null)
            {
                ScreenTagChangedEvent();
            }
        }

        /// <summary>
        /// Same replace-then-add rule as RegisterGetScreenTag, keyed on the handler's method.
        /// </summary>
        public void RegisterScreenTagChangedEvent(ScreenTagChanged handler)
        {
            if (ScreenTagChangedEvent == null)
            {
                ScreenTagChangedEvent += handler;
            }
            else
            {
                UnregisterScreenTagChangedEvent(handler);
                ScreenTagChangedEvent += handler;
            }
        }

        /// <summary>
        /// Works on a copy of the invocation list. Each entry whose method matches handler's method
        /// leads to handler being removed from the event.
        /// </summary>
        public void UnregisterScreenTagChangedEvent(ScreenTagChanged handler)
        {
            if (ScreenTagChangedEvent != null)
            {
                Delegate[] handlers = ScreenTagChangedEvent.GetInvocationList();

                for (int counter = 0; counter < handlers.Length; counter++)
                {
                    Delegate del = handlers[counter];
                    if (del.Method == handler.Method)
                    {
                        ScreenTagChangedEvent -= handler;
                    }
                }
            }
        }
        
        /// <summary>
        /// Resolves a screen-tag name to its current value text through CompiledObject. Returns an
        /// empty string when there is no compiled object or no value.
        /// </summary>
        public override string GetScreenTag(string sTemp, bool needHookEvent)
        {
            string sRetVal = "";
            string sAdd = "";

            // Anything from the first dot onward is kept as a suffix and appended to the resolved
            // value. For example, "Tank.Level" is looked up as "Tank", and ".Level" is added to
            // the result.
            if (sTemp.Contains("."))
            {
                sAdd = sTemp.Substring(sTemp.IndexOf("."));
                sTemp = sTemp.Split('.')[0];
            }

            // The name is forced into the "#name._Name" form: "Tank" becomes "Tank._Name" and then
            // "#Tank._Name". A name already starting with '#' keeps its prefix.
            string sTagName = (sTemp.EndsWith("._Name")) ? sTemp : sTemp + "._Name";
            sTagName = (sTagName[0] == '#') ? sTagName : "#" + sTagName;

            if (CompiledObject != null)
            {
                if (needHookEvent)
                {
                    // Hooked before the value is read, so later changes to the tag reach
                    // ScreenTagChangedEvent.
                    CompiledObject.RegisterOnScreenTagChanged(CompiledObject_ScreenTagChanged);
                }

                // A null result leaves the return value empty, and the suffix is not added either.
                object obj = CompiledObject.getScreenTagValue(sTagName);
                if (obj != null)
                {
                    sRetVal = obj.ToString();
                    sRetVal += sAdd;
                }
            }

            return sRetVal;
        }

        /// <summary>
        /// After the base subscription, checks whether anything in the chart refers to a screen
        /// tag. If something does, it hooks the compiled object's tag-change notification.
        /// </summary>
        public override void Subscribe(Kernel.Engine.IEngine eng, bool activate, IEventHandler evHandler)
        {
            base.Subscribe(eng, activate, evHandler);

            // A category header starting with '#' counts as a screen-tag reference.
            bool bIsSubscribed = Categories.FirstOrDefault(c => (c.Header.StartsWith('#'.ToString()))) != null;

            if (!bIsSubscribed)
            {
                // Historical-data dates are checked only when no category header matched.
                bIsSubscribed = HistoricalDataDates.HasScreenTagConfig();
            }

            if (!bIsSubscribed)
            {
                // Series are scanned in order, and the loop stops at the first one whose data
                // value header or series name starts with '#'.
                foreach (Serie oSerie in Series)
                {
                    bIsSubscribed = oSerie.DataValues.FirstOrDefault(c => (c.Header.StartsWith('#'.ToString()))) != null;
                    if (bIsSubscribed)
                    {
                        break;
                    }

                    bIsSubscribed = oSerie.NameSerie.StartsWith('#'.ToString());
                    if (bIsSubscribed)
                    {
                        break;
                    }
                }
            }

            // Without a compiled object nothing is hooked, even when screen tags are referenced.
            if (bIsSubscribed && CompiledObject != null)
            {
                CompiledObject.RegisterOnScreenTagChanged(CompiledObject_ScreenTagChanged);
            }
        }

        /// <summary>
        /// Counts how many chart values the given name stands for. A plain name counts as 1. A name
        /// starting with '@' counts as the number of tags found under its vector tag, or as 1 if it
        /// parses as a screen tag instead, or as 0.
        /// </summary>
        public override int GetChartValueCount(string name)
        {
            int nLen = 0 ;

            if (!name.StartsWith('@'.ToString()))
            {
                nLen += 1;
            }
            else
            {
                string sTemp = name;

                // The enumerator gets the screen-tag dictionary when a getScreenTag handler is
                // attached, otherwise null. Only its first element is examined.
                using (VectorGeneralTagEnumerator GTEnumerator = new VectorGeneralTagEnumerator(sTemp, getScreenTag != null ? getScreenTag() : null))
                {
                    if (GTEnumerator.MoveNext())
                    {
                        var err = GTEnumerator.Current.ErrorCode;
                        if (err.Key == EnumTagStringErrors.NoError)
                        {
                            // If the tag cannot be found, the count stays 0 even though the name
                            // parsed without error.
                            ITypeString v = GTEnumerator.FindTag(GTEnumerator.Current);
                            if (v != null)
                            {
                                List<ITag> tags = new List<ITag>();

                                // Collects every tag under the found vector tag. The count is the
                                // size of that collection.
                                TagManager.GetAllITags(v, tags);

                                nLen += tags.Count;
                            }
                        }
                        else
                        {
                            // If the '@' name does not parse as a vector tag, it is retried as a
                            // screen tag by swapping the prefix: "@Speed" becomes "#Speed".
                            sTemp = "#" + sTemp.Substring(1);

                            using (ScreenTagEnumerator TEnumerator = new ScreenTagEnumerator(sTemp))
                            {
                                if (TEnumerator.MoveNext())
                                {
                                    var screenErr = TEnumerator.Current.ErrorCode;
                                    if (screenErr.Key == EnumTagStringErrors.NoError)
                                    {
                                        // A valid screen tag counts as a single value.
                                        nLen += 1;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // 0 when nothing could be resolved.
            return nLen;
        }

        #endregion

        #region Deserialization
        /// <summary>
        /// Runs after data-contract deserialization, when the constructor has not run and members
        /// missing from the stream are null. Defaults here must match the constructor.
        /// </summary>
        [OnDeserialized]
        private void Deserialized(StreamingContext context)
        {
            #region Chart Configuration         

            #region Axis dimensions
            // Each axis member is recreated with the constructor's default: auto true, ranges 0 to
            // 10, interval 1.
            if (m_bAutoValueAxis == null)
            {
                m_bAutoValueAxis = new GPropBool();
                m_bAutoValueAxis.Value = true;
            }

            if (m_dMinAxisX == null)
            {
                m_dMinAxisX = new GPropEditDouble();
                m_dMinAxisX.Value = 0;
            }

            if (m_dMaxAxisX == null)
            {
                m_dMaxAxisX = new GPropEditDouble();
                m_dMaxAxisX.Value = 10;
            }

            if (m_dIntervalAxisX == null)
            {
                m_dIntervalAxisX = new GPropEditDouble();
                m_dIntervalAxisX.Value = 1;
            }

            if (m_dMinAxisY == null)
            {
                m_dMinAxisY = new GPropEditDouble();
                m_dMinAxisY.Value = 0;
            }

            if (m_dMaxAxisY == null)
            {
                m_dMaxAxisY = new GPropEditDouble();
                m_dMaxAxisY.Value = 10;
            }

            if (m_dIntervalAxisY == null)
            {
                m_dIntervalAxisY = new GPropEditDouble();
                m_dIntervalAxisY.Value = 1;
            }
            #endregion

            #region Categories properties
            if (m_bShowCategoriesAsInt == null)
                m_bShowCategoriesAsInt = new GPropBool() { Value = false };

            if (m_bRoundValues == null)
                m_bRoundValues = new GPropBool() { Value = false };

            if (m_dDecimalCount == null)
            {
                m_dDecimalCount = new GPropEditDouble();
                m_dDecimalCount.Value = 1;
            }
            #endregion

            // Moves each stored grid or line flag into the matching base-class flag, then clears
            // the local field so that only the base copy remains.
            if (m_bShowGridBorderDepreciated != null)
            {
                base.ShowGridBorder.Value = m_bShowGridBorderDepreciated.Value;
                m_bShowGridBorderDepreciated = null;
            }

            if (m_bShowVerticalLinesDepreciated != null)
            {
                base.ShowVerticalLines.Value = m_bShowVerticalLinesDepreciated.Value;
                m_bShowVerticalLinesDepreciated = null;
            }

            if (m_bShowHorizontalLinesDepreciated != null)
            {
                base.ShowHorizontalLines.Value = m_bShowHorizontalLinesDepreciated.Value;
                m_bShowHorizontalLinesDepreciated = null;
            }

            #region Axis colors
            // A stored brush seeds the base colour only when the stream held no base colour.
            // Either way the local brush is then cleared, so AxisBrush and the other brush
            // accessors return null after loading.
            if (m_AxisColorDepreciated != null)
            {
                if (base.AxisColor == null)
                {
                    base.AxisColor = new PropBrush() { SelectedBrush = m_AxisColorDepreciated.SelectedBrush };
                }
                m_AxisColorDepreciated = null;
            }

            if (m_BackgroundColorDepreciated != null)
            {
                if (base.BackgroundColor == null)
                {
                    base.BackgroundColor = new PropBrush() { SelectedBrush = m_BackgroundColorDepreciated.SelectedBrush };
                }
                m_BackgroundColorDepreciated = null;
            }

            if (m_PlotAreaColorDepreciated != null)
            {
                if (base.PlotAreaColor == null)
                {
                    base.PlotAreaColor = new PropBrush() { SelectedBrush = m_PlotAreaColorDepreciated.SelectedBrush };
                }
                m_PlotAreaColorDepreciated = null;
            }

            if (m_TitleColorDepreciated != null)
            {
                if (base.TitleColor == null)
                {
                    base.TitleColor = new PropBrush() { SelectedBrush = m_TitleColorDepreciated.SelectedBrush };
                }
                m_TitleColorDepreciated = null;
            }

            if (m_LegendColorDepreciated != null)
            {
                if (base.LegendColor == null)
                {
                    base.LegendColor = new PropBrush() { SelectedBrush = m_LegendColorDepreciated.SelectedBrush };
                }
                m_LegendColorDepreciated = null;
            }
            #endregion

            #region Subtype
            // The sub-type is built only when the stream had none, and loadSubTypes then reads
            // m_bShowLine. This has to happen after base.ChartType has been deserialized, because
            // its index picks the options.
            if (m_subType == null)
            {
                m_subType = new GPropCombo();
                loadSubTypes(base.ChartType.SelectedIndex);
            }
            #endregion
            #endregion
        }
        #endregion

        #region Delegates

        /// <summary>
        /// Signature of ScreenTagChangedEvent. It carries no tag name.
        /// </summary>
        public delegate void ScreenTagChanged();

        /// <summary>
        /// Signature of getScreenTag. It returns a dictionary of string keys and values.
        /// </summary>
        public delegate Dictionary<string, string> ScreenTags();

        #endregion
        
        /// <summary>
        /// Reads through SubType. It gives -1 or another out-of-range index only if the combo's own
        /// SelectedIndex does.
        /// </summary>
        public override int getSubTypeIndex()
        {
            return SubType.SelectedIndex;
        }
        
        /// <summary>
        /// Fills the sub-type combo for a chart type: index 4 gets Scatter, Line and Area, index 3
        /// gets Bar and Column. Any other type leaves the options empty.
        /// </summary>
        public void loadSubTypes(int type)
        {
            // Does nothing when the options are already filled, so calling it again cannot add
            // duplicate entries or reset the selection.
            if (m_subType.Options.Count == 0)
            {
                if (type == 4) //scatter
                {
                    m_subType.Options.Add("Scatter");
                    m_subType.Options.Add("Line");
                    m_subType.Options.Add("Area");

                    // When no ShowLine value was stored, the scatter sub-type starts at index 0
                    // (Scatter).
                    if (m_bShowLine is null)
                    {
                        m_subType.SelectedIndex = 0;
                    }
                    else
                    {
                        // A stored ShowLine of true selects index 1 (Line). False selects index 0.
                        m_subType.SelectedIndex = (m_bShowLine.Value == true) ? 1 : 0;
                    }
                    // Cleared only on the scatter path. For other chart types m_bShowLine keeps
                    // its value.
                    m_bShowLine = null;
                }
                else if (type == 3)
                {
                    // Bar and Column charts always start at index 0 (Bar).
                    m_subType.Options.Add("Bar");
                    m_subType.Options.Add("Column");
                    m_subType.SelectedIndex = 0;
                }
            }
        }
    }
}
