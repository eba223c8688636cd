/*
 * Presents a numeric tag in a property grid as editors for its minimum, maximum, engineering units
 * and set point, plus expandable alarm objects, all built from the tag in the constructor. Edits
 * flow both ways. Editor change events reach ProcessPropertyChanged, which writes the new value
 * into the tag and raises SetChanged. Changes made on the tag's own properties reach
 * ProcessTagPropertyChanging, which copies them back into the editors. Minimum, maximum and the
 * inherited initial value are cross-checked by ValidateIntValue or ValidateDoubleValue, chosen by
 * whether the initial value editor is integer or double. SetNotificationChanges wires the handlers
 * after construction, Dispose removes them, and copiaDados mutes change handling while it copies
 * from another instance.
 */
using ConfigSuite;
using ConfigSuite.Internationalization;
using Editors.PropertyObjects;
using Kernel;
using Kernel.Alarm;
using Kernel.Tag;
using Microsoft.Windows.Controls.PropertyGrid.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Media;
using ConfigSuite.AttributeHelper;

namespace TagsEditor.PropertyObjects
{
    /// <summary>
    /// Wraps the tag that the base class keeps as m_Tag and TagObject, and casts it to ITagNumeric
    /// in its setters and handlers. The editor kind chosen for minimum and maximum follows
    /// InitialValue, so the base constructor must already have created InitialValue when this
    /// constructor body runs.
    /// </summary>
    public class TPropertyTagNumeric : TPropertyTag
    {
        /// <summary>
        /// Holds a ValidatedPropEditDouble or a ValidatedPropEditInt, matching the kind of
        /// InitialValue, which is why it is typed object. It stays null if InitialValue is neither
        /// kind or the tag is not numeric.
        /// </summary>
        object m_MaxValue;
        /// <summary>
        /// Same typing rule as m_MaxValue. The constructor creates both bounds together with the
        /// same kind, and copiaDados relies on that by checking only the minimum's kind.
        /// </summary>
        object m_MinValue;
        /// <summary>
        /// Text editor for the engineering units, created with ShowAcPopup off and seeded from the
        /// tag's EngUnits.ValueString.
        /// </summary>
        PropEdit m_EngUnits;
        #region Properties

        #region TAG CATEGORY

        /// <summary>
        /// Shown in the Tag category at order 40, so it follows MinValue at 30. The getter hands
        /// the grid the editor object itself, not a bare number.
        /// </summary>
        [AttributeCategory("Category_Tag")]
        [OrderCategory(AttributeHelper.CategoryIndex.Tag)]
        [AttributeDisplayName("DisplayName_MaxValue")]
        [AttributeDescription("Description_MaxValue")]
        [AttributeTooltip("PropertyGrid_Tag_MaxValue")]
        [OrderAttribute(40)]
        public object MaxValue
        {
            get
            {
                return m_MaxValue;
            }
            set
            {
                // The new object is stored before the tag is touched. A value of any other type is
                // kept here but leaves the tag's MaxValue unchanged, because neither branch below
                // matches it.
                m_MaxValue = value;

                // Copies the editor's numeric Value into the tag's MaxValue.Value, with double or
                // int depending on which editor kind was assigned.
                if (value is ValidatedPropEditDouble)
                    (m_Tag as ITagNumeric).MaxValue.Value = (m_MaxValue as ValidatedPropEditDouble).Value;
                else if (value is ValidatedPropEditInt)
                    (m_Tag as ITagNumeric).MaxValue.Value = (m_MaxValue as ValidatedPropEditInt).Value;

                // Raised after the tag update, whichever branch ran or if none did.
                SetChanged("MaxValue");
            }
        }

        /// <summary>
        /// Shown in the Tag category at order 30, ahead of MaxValue, so the lower bound appears
        /// first.
        /// </summary>
        [AttributeCategory("Category_Tag")]
        [OrderCategory(AttributeHelper.CategoryIndex.Tag)]
        [AttributeDisplayName("DisplayName_MinValue")]
        [AttributeDescription("Description_MinValue")]
        [AttributeTooltip("PropertyGrid_Tag_MinValue")]
        [OrderAttribute(30)]
        public object MinValue
        {
            get
            {
                return m_MinValue;
            }
            set
            {
                // Mirrors the MaxValue setter: store, copy into the tag's MinValue by editor kind,
                // then raise SetChanged. Assigning a new editor here does not attach
                // ProcessPropertyChanged or the validator to it; those are attached only by
                // SetNotificationChanges to the editors present when it runs.
                m_MinValue = value;

                if (value is ValidatedPropEditDouble)
                    (m_Tag as ITagNumeric).MinValue.Value = (m_MinValue as ValidatedPropEditDouble).Value;
                else if (value is ValidatedPropEditInt)

                    (m_Tag as ITagNumeric).MinValue.Value = (m_MinValue as ValidatedPropEditInt).Value;

                SetChanged("MinValue");
            }
        }

        [AttributeCategory("Category_Tag")]
        [OrderCategory(AttributeHelper.CategoryIndex.Tag)]
        [AttributeDisplayName("TagNumeric_Header_EngUnits")]
        [AttributeDescription("TagNumeric_Description_EngUnits")]
        [AttributeTooltip("PropertyGrid_Tag_EngUnits")]
        [OrderAttribute(45)]
        public virtual PropEdit EngUnits
        {
            get { return m_EngUnits; }
            set
            {
                // The value must be non-null, because its Text is read right after storing it.
                // That text goes to the tag's EngUnits.ValueString before SetChanged names the
                // property.
                m_EngUnits = value;
                (m_Tag as ITagNumeric).EngUnits.ValueString = m_EngUnits.Text;
                SetChanged("EngUnits");
            }
        }

        [AttributeCategory("Category_Tag")]
        [OrderCategory(AttributeHelper.CategoryIndex.Tag)]
        [AttributeDisplayName("DisplayName_SetPoint")]
        [AttributeDescription("Description_SetPoint")]
        [AttributeTooltip("PropertyGrid_Tag_SetPoint")]
        [OrderAttribute(45)]
        public virtual PropEdit SetPoint
        {
            get
            {
                return this.m_SetPoint;
            }
            set
            {
                // Same pattern as EngUnits: store, push Text into the tag's SetPoint.ValueString,
                // then raise SetChanged. A null value throws at the Text read.
                this.m_SetPoint = value;
                (this.m_Tag as ITagNumeric).SetPoint.ValueString = this.m_SetPoint.Text;
                this.SetChanged("SetPoint");
            }
        }
        #endregion

        #region ALARM CATEGORY

        /// <summary>
        /// The alarm children are hidden from the grid by Browsable(false), and their setters
        /// discard every assignment. Each child object therefore lives from the constructor until
        /// Dispose. Edits made inside a child reach this class through ProcessPropertyChanged, with
        /// the child as sender.
        /// </summary>
        [AttributeCategory("Category_Alarm")]
        [OrderCategory(AttributeHelper.CategoryIndex.TagAlarms)]
        [AttributeDisplayName("DisplayName_LoLo")]
        [AttributeDescription("Description_LoLo")]
        [ExpandableObject]
        [IsChildCategorized(false)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [OrderAttribute(90)]
        [Browsable(false)]
        public TPropertyLimitAlarm LoLo
        {
            get
            {
                // Returns the LoLo limit alarm built in the constructor, or null when the tag was
                // not numeric.
                return this.m_LoLo; 
            }
            set { }
        }

        [AttributeCategory("Category_Alarm")]
        [OrderCategory(AttributeHelper.CategoryIndex.TagAlarms)]
        [AttributeDisplayName("DisplayName_Lo")]
        [AttributeDescription("Description_Lo")]
        [ExpandableObject]
        [IsChildCategorized(false)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [OrderAttribute(100)]
        [Browsable(false)]
        public TPropertyLimitAlarm Lo
        {
            get
            {
                // Returns the Lo limit alarm built in the constructor, or null when the tag was
                // not numeric.
                return this.m_Lo; 
            }
            set { }
        }

        [AttributeCategory("Category_Alarm")]
        [OrderCategory(AttributeHelper.CategoryIndex.TagAlarms)]
        [AttributeDisplayName("DisplayName_Hi")]
        [AttributeDescription("Description_Hi")]
        [ExpandableObject]
        [IsChildCategorized(false)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [OrderAttribute(110)]
        [Browsable(false)]
        public TPropertyLimitAlarm Hi
        {
            get
            {
                // Returns the Hi limit alarm built in the constructor, or null when the tag was
                // not numeric.
                return this.m_Hi; 
            }
            set { }
        }

        [AttributeCategory("Category_Alarm")]
        [OrderCategory(AttributeHelper.CategoryIndex.TagAlarms)]
        [AttributeDisplayName("DisplayName_HiHi")]
        [AttributeDescription("Description_HiHi")]
        [ExpandableObject]
        [IsChildCategorized(false)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [OrderAttribute(120)]
        [Browsable(false)]
        public TPropertyLimitAlarm HiHi
        {
            get
            {
                // Returns the HiHi limit alarm built in the constructor, or null when the tag was
                // not numeric.
                return this.m_HiHi; 
            }
            set { }
        }

        [AttributeCategory("Category_Alarm")]
        [OrderCategory(AttributeHelper.CategoryIndex.TagAlarms)]
        [AttributeDisplayName("DisplayName_Deviation")]
        [AttributeDescription("Description_Deviation")]
        [ExpandableObject]
        [IsChildCategorized(false)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [OrderAttribute(130)]
        [Browsable(false)]
        public TPropertyDeviationAlarm Deviation
        {
            get
            {
                // Deviation alarm child. Unlike the four limit alarms, it is built without an
                // AlarmFields entry.
                return this.m_Deviation; 
            }
            set { }
        }

        [AttributeCategory("Category_Alarm")]
        [OrderCategory(AttributeHelper.CategoryIndex.TagAlarms)]
        [AttributeDisplayName("DisplayName_Freeze")]
        [AttributeDescription("Description_Freeze")]
        [ExpandableObject]
        [IsChildCategorized(false)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [OrderAttribute(140)]
        [Browsable(false)]
        public TPropertyFreezeAlarm Freeze
        {
            get
            {
                // Freeze alarm child, built from the tag alone.
                return this.m_Freeze; 
            }
            set { }
        }

        [AttributeCategory("Category_Alarm")]
        [OrderCategory(AttributeHelper.CategoryIndex.TagAlarms)]
        [AttributeDisplayName("DisplayName_WatchDog")]
        [AttributeDescription("Description_WatchDog")]
        [ExpandableObject]
        [IsChildCategorized(false)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [OrderAttribute(150)]
        [Browsable(false)]
        public TPropertyWatchDogAlarm WatchDog
        {
            get
            {
                // WatchDog alarm child, built from the tag alone. It is the last child registered
                // and the last one disposed.
                return this.m_WatchDog; 
            }
            set { }
        }
        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// The alarm and set point backing fields are assigned only in the constructor's
        /// numeric-tag branch and nulled by Dispose. SetNotificationChanges and Dispose test each
        /// one for null, and the change handlers match them against sender by reference.
        /// </summary>
        private TPropertyLimitAlarmHiHi m_HiHi;
        private TPropertyLimitAlarmHi m_Hi;
        private TPropertyDeviationAlarm m_Deviation;
        private TPropertyFreezeAlarm m_Freeze;
        private TPropertyLimitAlarmLo m_Lo;
        private TPropertyLimitAlarmLoLo m_LoLo;
        private PropEdit m_SetPoint;
        private TPropertyWatchDogAlarm m_WatchDog;

        /// <summary>
        /// Builds every editor from the tag's current values. m_Tag is set by the base constructor,
        /// so the cast below checks what the base stored. If it is not ITagNumeric, every editor
        /// and alarm field here stays null, but SetNotificationChanges still runs.
        /// </summary>
        public TPropertyTagNumeric(string sTagName, ITagNumeric tagNumeric, bool IsUDT)
            : base(sTagName, tagNumeric, IsUDT)
        {
            ITagNumeric tag = m_Tag as ITagNumeric;

            if (tag != null)
            {
                // Picks the editor kind from InitialValue, which the base class created. If
                // InitialValue is neither validated kind, m_MinValue and m_MaxValue stay null
                // while the remaining fields are still built.
                if (InitialValue is ValidatedPropEditDouble)
                {
                    m_MaxValue = new ValidatedPropEditDouble(true);
                    m_MinValue = new ValidatedPropEditDouble(true);
                    (m_MinValue as ValidatedPropEditDouble).Name = "MinValue";
                    (m_MinValue as ValidatedPropEditDouble).Value = (double)tag.MinValue.ValueReal;
                    (m_MaxValue as ValidatedPropEditDouble).Name = "MaxValue";
                    (m_MaxValue as ValidatedPropEditDouble).Value = (double)tag.MaxValue.ValueReal;

                    // A minimum equal to float.MinValue, the lowest float, is drawn in gray and
                    // anything else in black. The double read from ValueReal is compared with that
                    // float constant widened to double, so only that exact extreme matches.
                    if ((m_MinValue as PropEditDouble).Value == float.MinValue)
                        (m_MinValue as ValidatedPropEditDouble).Foreground = Brushes.Gray;
                    else
                        (m_MinValue as ValidatedPropEditDouble).Foreground = Brushes.Black;

                    // Same rule for the maximum: gray only when it equals float.MaxValue widened
                    // to double, black otherwise.
                    if ((m_MaxValue as PropEditDouble).Value == float.MaxValue)
                        (m_MaxValue as ValidatedPropEditDouble).Foreground = Brushes.Gray;
                    else
                        (m_MaxValue as ValidatedPropEditDouble).Foreground = Brushes.Black;
                }
                else if (InitialValue is ValidatedPropEditInt)
                {
                    m_MaxValue = new ValidatedPropEditInt();
                    (m_MaxValue as ValidatedPropEditInt).Name = "MaxValue";
                    // Int editors take the real bounds through Convert.ToInt32. That call rounds
                    // ties to even (2.5 becomes 2, 3.5 becomes 4) and throws OverflowException
                    // when the real value lies outside the Int32 range.
                    m_MinValue = new ValidatedPropEditInt();
                    (m_MinValue as ValidatedPropEditInt).Name = "MinValue";
                    (m_MinValue as ValidatedPropEditInt).Value = Convert.ToInt32(tag.MinValue.ValueReal);
                    (m_MaxValue as ValidatedPropEditInt).Value = Convert.ToInt32(tag.MaxValue.ValueReal);

                    // Gray marks a bound sitting at Int32.MinValue, the integer counterpart of the
                    // float extreme used in the double branch.
                    if ((this.m_MinValue as ValidatedPropEditInt).Value == Int32.MinValue)
                        (m_MinValue as ValidatedPropEditInt).Foreground = Brushes.Gray;
                    else
                        (m_MinValue as ValidatedPropEditInt).Foreground = Brushes.Black;

                    // The maximum turns gray only at Int32.MaxValue.
                    if ((this.m_MaxValue as ValidatedPropEditInt).Value == Int32.MaxValue)
                        (m_MaxValue as ValidatedPropEditInt).Foreground = Brushes.Gray;
                    else
                        (m_MaxValue as ValidatedPropEditInt).Foreground = Brushes.Black;
                }

                // Units and set point are plain text editors seeded from the tag's ValueString,
                // each with ShowAcPopup switched off.
                m_EngUnits = new PropEdit();
                m_EngUnits.PropertyName = "EngUnits";
                m_EngUnits.ShowAcPopup = false;
                m_EngUnits.Text = tag.EngUnits.ValueString;

                m_SetPoint = new PropEdit();
                m_SetPoint.PropertyName = "SetPoint";
                m_SetPoint.ShowAcPopup = false;
                m_SetPoint.Text = tag.SetPoint.ValueString;

                // Each alarm child receives the same tag, and the four limit alarms are also told
                // which AlarmFields entry they stand for.
                m_Freeze = new TPropertyFreezeAlarm(tag);
                m_WatchDog = new TPropertyWatchDogAlarm(tag);

                m_LoLo = new TPropertyLimitAlarmLoLo(tag, AlarmFields.LoLo);
                m_Lo = new TPropertyLimitAlarmLo(tag, AlarmFields.Lo);
                m_Hi = new TPropertyLimitAlarmHi(tag, AlarmFields.Hi);
                m_HiHi = new TPropertyLimitAlarmHiHi(tag, AlarmFields.HiHi);
                m_Deviation = new TPropertyDeviationAlarm(tag);
            }

            // Wiring runs last so that handlers are attached to fully built editors.
            // SetNotificationChanges skips every field that is still null when it runs.
            this.SetNotificationChanges();
        }

        /// <summary>
        /// Accept-value validator shared by the min, max and initial value int editors. The editor
        /// argument tells which one is asking. It returns false, with errorMessage filled, when the
        /// candidate breaks min &lt;= initial &lt;= max. Example: with min 0, max 100 and initial
        /// 50, entering 40 as max passes the min check (40 &gt;= 0) but fails the initial check (40
        /// &lt; 50), giving Error_MaxValueLessThanInitialValue formatted with 50.
        /// </summary>
        private bool ValidateIntValue(ValidatedPropEditInt editor, int value, ref string errorMessage)
        {
            // m_MaxValue is typed object, so == compares identity with the calling editor.
            if (editor == this.m_MaxValue)
            {
                // The minimum check comes before the initial value check, so when both fail the
                // message names the minimum. Equality with the minimum is accepted.
                if (value < (m_MinValue as PropEditInt).Value)
                {
                    errorMessage = String.Format(StringTable.Error_MaxValueLessThanMinValue, (m_MinValue as PropEditInt).Value);
                    return false;
                }

                if (value < (this.m_InitialValue as PropEditInt).Value)
                {
                    errorMessage = String.Format(StringTable.Error_MaxValueLessThanInitialValue, (this.m_InitialValue as PropEditInt).Value);
                    return false;
                }

                // On success errorMessage is set to null rather than left as passed in.
                errorMessage = null;
                return true;
            }
            else if (editor == this.m_MinValue)
            {
                // Symmetric rules for the minimum: it may equal, but not exceed, the maximum or
                // the initial value.
                if (value > (m_MaxValue as PropEditInt).Value)
                {
                    errorMessage = String.Format(StringTable.Error_MinValueGreaterThanMaxValue, (m_MaxValue as PropEditInt).Value);
                    return false;
                }

                if (value > (this.m_InitialValue as PropEditInt).Value)
                {
                    errorMessage = String.Format(StringTable.Error_MinValueGreaterThanInitialValue, (this.m_InitialValue as PropEditInt).Value);
                    return false;
                }

                errorMessage = null;
                return true;
            }

            // Any other editor is the initial value editor, the only remaining one given this
            // validator. Its value must lie within min..max inclusive; with bounds 0 and 100, 101
            // fails and 100 passes. The casts to double do not change the outcome of the int
            // comparison.
            if ((double)value < (double)((this.m_MinValue as PropEditInt).Value) || (double)value > (double)((this.m_MaxValue as PropEditInt).Value))
            {
                errorMessage = String.Format(StringTable.Error_InitialValueOutOfRange, (m_MinValue as PropEditInt).Value, (m_MaxValue as PropEditInt).Value);
                return false;
            }

            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Double counterpart of ValidateIntValue, with the same ordering rules and the same order
        /// of messages, plus a nullable candidate. A null candidate is rejected first with
        /// DoubleValidationRules_InvalidDouble, formatted with the argument 1.
        /// </summary>
        private bool ValidateDoubleValue(ValidatedPropEditDouble editor, double? value, ref string errorMessage)
        {
            // entered and bound are reused for each comparison. The GetValueOrDefault test plus
            // both HasValue checks reproduce a lifted nullable comparison, which is false whenever
            // either side is null, so a null bound never rejects a value.
            double? entered;
            double? bound;

            if (!value.HasValue)
            {
                errorMessage = string.Format(StringTable.DoubleValidationRules_InvalidDouble, 1);
                return false;
            }

            if (editor == this.m_MaxValue)
            {
                entered = value;
                bound = (m_MinValue as PropEditDouble).Value;
                // Example: with min 10.5, a max candidate of 10.4 makes 10.4 < 10.5 true with both
                // values present, so the max is refused and the message shows 10.5.
                if ((entered.GetValueOrDefault() < bound.GetValueOrDefault()) && entered.HasValue && bound.HasValue)
                {
                    errorMessage = String.Format(StringTable.Error_MaxValueLessThanMinValue, (m_MinValue as PropEditDouble).Value);
                    return false;
                }

                entered = value;
                // Second check, against the initial value; it is reached only when the minimum
                // check passed.
                bound = (this.m_InitialValue as PropEditDouble).Value;
                if ((entered.GetValueOrDefault() < bound.GetValueOrDefault()) && entered.HasValue && bound.HasValue)
                {
                    errorMessage = String.Format(StringTable.Error_MaxValueLessThanInitialValue, (this.m_InitialValue as PropEditDouble).Value);
                    return false;
                }

                errorMessage = null;
                return true;
            }
            else if (editor == this.m_MinValue)
            {
                entered = value;
                // For the minimum editor the bound is the current maximum. The candidate may equal
                // it but not exceed it.
                bound = (m_MaxValue as PropEditDouble).Value;
                if ((entered.GetValueOrDefault() > bound.GetValueOrDefault()) && entered.HasValue && bound.HasValue)
                {
                    errorMessage = String.Format(StringTable.Error_MinValueGreaterThanMaxValue, (m_MaxValue as PropEditDouble).Value);
                    return false;
                }

                entered = value;
                // Then the initial value is the bound. A minimum above the current initial value
                // is refused even when it is still below the maximum.
                bound = (this.m_InitialValue as PropEditDouble).Value;
                if ((entered.GetValueOrDefault() > bound.GetValueOrDefault()) && entered.HasValue && bound.HasValue)
                {
                    errorMessage = String.Format(StringTable.Error_MinValueGreaterThanInitialValue, (this.m_InitialValue as PropEditDouble).Value);
                    return false;
                }

                errorMessage = null;
                return true;
            }

            // For the initial value editor, outOfRange first tests below the minimum, and only if
            // that is false tests above the maximum. One flag covers both ends and yields a single
            // message naming both bounds.
            entered = value;
            bound = (this.m_MinValue as PropEditDouble).Value;
            // Example: with min 0 and max 1, a value of -0.5 sets outOfRange here, so the maximum
            // test is skipped.
            bool outOfRange = (entered.GetValueOrDefault() < bound.GetValueOrDefault()) && entered.HasValue && bound.HasValue;

            if (!outOfRange)
            {
                entered = value;
                bound = (m_MaxValue as PropEditDouble).Value;
                outOfRange = (entered.GetValueOrDefault() > bound.GetValueOrDefault()) && entered.HasValue && bound.HasValue;
            }

            if (outOfRange)
            {
                errorMessage = String.Format(StringTable.Error_InitialValueOutOfRange, (m_MinValue as PropEditDouble).Value, (m_MaxValue as PropEditDouble).Value);
                return false;
            }

            errorMessage = null;
            return true;
        }
        #endregion

        #region Eventos
        #region Property Changed

        /// <summary>
        /// Central change handler registered on every child editor and alarm object. It tells them
        /// apart by reference on sender, copies editor values into the tag and raises SetChanged
        /// with the matching property name. Senders it does not recognise go to the base class.
        /// </summary>
        public override void ProcessPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            double? nullable;

            // IsCommonPropertyEqual notifications are dropped before anything else, even for
            // unrecognised senders, so the base class never receives them from here.
            if (e.PropertyName == "IsCommonPropertyEqual")
                return;

            // copiaDados clears this flag while it copies, so those writes neither reach the tag
            // through this handler nor raise SetChanged.
            if (!this.m_bNotifyPropertyChanges)
                return;

            // Alarm children only raise SetChanged under their own name; this handler makes no tag
            // write for them.
            if (sender == this.m_WatchDog)
                SetChanged("WatchDog");
            else if (sender == this.m_Freeze)
                SetChanged("Freeze");
            else if (sender == this.m_Deviation)
                SetChanged("Deviation");
            else if (sender == this.m_HiHi)
                SetChanged("HiHi");
            else if (sender == this.m_Hi)
                SetChanged("Hi");
            else if (sender == this.m_Lo)
                SetChanged("Lo");
            else if (sender == this.m_LoLo)
                SetChanged("LoLo");
            else if (sender == this.m_EngUnits)
            {
                // Any property change on the units editor, not only Text, copies its full Text
                // into the tag's EngUnits.Value.
                this.SetChanged("EngUnits");
                (this.m_Tag as ITagNumeric).EngUnits.Value = this.m_EngUnits.Text;
            }
            else if (sender == this.m_SetPoint)
            {
                // Likewise, any change on the set point editor copies its Text into the tag's
                // SetPoint.Value.
                this.SetChanged("SetPoint");
                (this.m_Tag as ITagNumeric).SetPoint.Value = this.m_SetPoint.Text;
            }
            else if (sender == this.m_MinValue)
            {
                // For min and max only the Value property counts. Other property names from these
                // two editors are ignored here and are not passed to the base.
                if (e.PropertyName == "Value")
                {
                    SetChanged("MinValue");

                    // The int branch writes the tag first and then recolors, using the same gray
                    // rule as the constructor: gray only at Int32.MinValue.
                    if (sender is ValidatedPropEditInt)
                    {
                        (this.m_Tag as ITagNumeric).MinValue.Value = (this.m_MinValue as PropEditInt).Value;

                        if ((this.m_MinValue as PropEditInt).Value == Int32.MinValue)
                            (this.m_MinValue as ValidatedPropEditInt).Foreground = Brushes.Gray;
                        else
                            (this.m_MinValue as ValidatedPropEditInt).Foreground = Brushes.Black;
                    }
                    else if (sender is ValidatedPropEditDouble)
                    {
                        (this.m_Tag as ITagNumeric).MinValue.Value = (this.m_MinValue as PropEditDouble).Value;

                        nullable = (this.m_MinValue as PropEditDouble).Value;
                        // A null Value fails HasValue and turns black. Only exactly
                        // float.MinValue, widened to double, turns gray.
                        if ((nullable.GetValueOrDefault() == float.MinValue) && nullable.HasValue)
                            (this.m_MinValue as ValidatedPropEditDouble).Foreground = Brushes.Gray;
                        else
                            (this.m_MinValue as ValidatedPropEditDouble).Foreground = Brushes.Black;
                    }
                }
            }
            else if (sender == this.m_MaxValue)
            {
                // Mirror of the minimum branch, using the upper extremes Int32.MaxValue and
                // float.MaxValue for the gray color.
                if (e.PropertyName == "Value")
                {
                    SetChanged("MaxValue");

                    if (sender is ValidatedPropEditInt)
                    {
                        (this.m_Tag as ITagNumeric).MaxValue.Value = (this.m_MaxValue as PropEditInt).Value;

                        if ((this.m_MaxValue as PropEditInt).Value == Int32.MaxValue)
                            (this.m_MaxValue as ValidatedPropEditInt).Foreground = Brushes.Gray;
                        else
                            (this.m_MaxValue as ValidatedPropEditInt).Foreground = Brushes.Black;
                    }
                    else if (sender is ValidatedPropEditDouble)
                    {
                        (this.m_Tag as ITagNumeric).MaxValue.Value = (this.m_MaxValue as PropEditDouble).Value;

                        nullable = (this.m_MaxValue as PropEditDouble).Value;
                        // A null maximum is written to the tag as null and shown in black.
                        if ((nullable.GetValueOrDefault() == float.MaxValue) && nullable.HasValue)
                            (this.m_MaxValue as ValidatedPropEditDouble).Foreground = Brushes.Gray;
                        else
                            (this.m_MaxValue as ValidatedPropEditDouble).Foreground = Brushes.Black;
                    }
                }
            }
            else
                base.ProcessPropertyChanged(sender, e);
        }

        #endregion

        #region Property Changing

        /// <summary>
        /// Before-change counterpart of ProcessPropertyChanged: it maps the sender to a property
        /// name and calls SetChanging. Unlike the changed handler, it does not check
        /// m_bNotifyPropertyChanges or filter IsCommonPropertyEqual.
        /// </summary>
        public override void ProcessPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // Min and max forward only changes to their Value. Units, set point and the alarm
            // children forward every property name.
            if (sender == this.m_MinValue && e.PropertyName == "Value")
                SetChanging("MinValue");
            else if (sender == this.m_MaxValue && e.PropertyName == "Value")
                SetChanging("MaxValue");
            else if (sender == this.m_EngUnits)
                SetChanging("EngUnits");
            else if (sender == this.m_SetPoint)
                SetChanging("SetPoint");
            else if (sender == this.m_Lo)
                SetChanging("Lo");
            else if (sender == this.m_LoLo)
                SetChanging("LoLo");
            else if (sender == this.m_Hi)
                SetChanging("Hi");
            else if (sender == this.m_HiHi)
                SetChanging("HiHi");
            else if (sender == this.m_Deviation)
                SetChanging("Deviation");
            else if (sender == this.m_Freeze)
                SetChanging("Freeze");
            else if (sender == this.m_WatchDog)
                SetChanging("WatchDog");
            else
                base.ProcessPropertyChanging(sender, e);
        }
        #endregion

        #region Struct Notification
        /// <summary>
        /// Registra os tratadores de mudança das propriedades.
        /// </summary>
        public override void SetNotificationChanges()
        {
            // The base registrations run first. Min and max each get both change handlers and the
            // accept-value validator matching their kind. The initial value editor gets only the
            // validator, which is how ValidateIntValue and ValidateDoubleValue reach their third
            // branch.
            base.SetNotificationChanges();

            if (this.m_MinValue is ValidatedPropEditInt)
            {
                (this.m_MinValue as ValidatedPropEditInt).RegisterOnPropertyChanged(ProcessPropertyChanged);
                (this.m_MinValue as ValidatedPropEditInt).RegisterOnPropertyChanging(ProcessPropertyChanging);
                (this.m_MinValue as ValidatedPropEditInt).RegisteAcceptValueIntEvent(ValidateIntValue);
            }
            else if (this.m_MinValue is ValidatedPropEditDouble)
            {
                (this.m_MinValue as ValidatedPropEditDouble).RegisterOnPropertyChanged(ProcessPropertyChanged);
                (this.m_MinValue as ValidatedPropEditDouble).RegisterOnPropertyChanging(ProcessPropertyChanging);
                (this.m_MinValue as ValidatedPropEditDouble).RegisteAcceptValueDoubleEvent(ValidateDoubleValue);
            }

            if (this.m_MaxValue is ValidatedPropEditInt)
            {
                (this.m_MaxValue as ValidatedPropEditInt).RegisterOnPropertyChanged(ProcessPropertyChanged);
                (this.m_MaxValue as ValidatedPropEditInt).RegisterOnPropertyChanging(ProcessPropertyChanging);
                (this.m_MaxValue as ValidatedPropEditInt).RegisteAcceptValueIntEvent(ValidateIntValue);
            }
            else if (this.m_MaxValue is ValidatedPropEditDouble)
            {
                (this.m_MaxValue as ValidatedPropEditDouble).RegisterOnPropertyChanged(ProcessPropertyChanged);
                (this.m_MaxValue as ValidatedPropEditDouble).RegisterOnPropertyChanging(ProcessPropertyChanging);
                (this.m_MaxValue as ValidatedPropEditDouble).RegisteAcceptValueDoubleEvent(ValidateDoubleValue);
            }

            // The initial value validator is chosen by the initial value's own kind, which in the
            // constructor also decided the kind of min and max.
            if (this.m_InitialValue is ValidatedPropEditInt)
                (this.m_InitialValue as ValidatedPropEditInt).RegisteAcceptValueIntEvent(ValidateIntValue);
            else if (this.m_InitialValue is ValidatedPropEditDouble)
                (this.m_InitialValue as ValidatedPropEditDouble).RegisteAcceptValueDoubleEvent(ValidateDoubleValue);

            (this.TagObject as ITagNumeric).MaxValue.RegisterOnChanging(ProcessTagPropertyChanging);
            (this.TagObject as ITagNumeric).MinValue.RegisterOnChanging(ProcessTagPropertyChanging);

            // The units editor gets both change handlers, and the tag's own EngUnits property gets
            // a change hook that feeds ProcessTagPropertyChanging.
            if (this.m_EngUnits != null)
            {
                this.m_EngUnits.RegisterOnPropertyChanged(ProcessPropertyChanged);
                this.m_EngUnits.RegisterOnPropertyChanging(ProcessPropertyChanging);

                (this.TagObject as ITagNumeric).EngUnits.RegisterOnChanging(ProcessTagPropertyChanging);
            }

            if (this.m_SetPoint != null)
            {
                this.m_SetPoint.RegisterOnPropertyChanged(ProcessPropertyChanged);
                this.m_SetPoint.RegisterOnPropertyChanging(ProcessPropertyChanging);
                // Set point text is checked by ValidateSetPointValue before it is accepted, using
                // the tag's type to choose between integer and real parsing.
                this.m_SetPoint.RegisteAcceptValueEvent(this.ValidateSetPointValue);

                (this.TagObject as ITagNumeric).SetPoint.RegisterOnChanging(ProcessTagPropertyChanging);
            }

            // Alarm children need only the two change handlers; no accept-value validator is
            // registered for them.
            if (m_LoLo != null)
            {
                m_LoLo.RegisterOnPropertyChanged(ProcessPropertyChanged);
                m_LoLo.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }

            if (m_Lo != null)
            {
                m_Lo.RegisterOnPropertyChanged(ProcessPropertyChanged);
                m_Lo.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }

            if (m_Hi != null)
            {
                m_Hi.RegisterOnPropertyChanged(ProcessPropertyChanged);
                m_Hi.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }

            if (m_HiHi != null)
            {
                m_HiHi.RegisterOnPropertyChanged(ProcessPropertyChanged);
                m_HiHi.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }

            if (m_Deviation != null)
            {
                m_Deviation.RegisterOnPropertyChanged(ProcessPropertyChanged);
                m_Deviation.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }

            if (m_Freeze != null)
            {
                m_Freeze.RegisterOnPropertyChanged(ProcessPropertyChanged);
                m_Freeze.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }

            if (m_WatchDog != null)
            {
                m_WatchDog.RegisterOnPropertyChanged(ProcessPropertyChanged);
                m_WatchDog.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }
        }
        #endregion

        #region Unit Accept Value
        /// <summary>
        /// Valida o valor digitado no set point conforme o tipo do tag.
        /// </summary>
        private bool ValidateSetPointValue(PropEdit editor, string text, ref string errorMessage)
        {
            // Returns whether text parses as a number of the tag's type, leaving errorMessage as
            // passed in. With no tag every entry is refused. An Integer tag is parsed by
            // int.TryParse under the current culture, so "1.5" is refused.
            if (this.m_Tag == null)
                return false;

            int convertido;
            if (this.m_Tag.Type == EnumTagType.Integer)
                return int.TryParse(text, out convertido);

            // For other types the decimal separator is normalised to the current culture's before
            // parsing. Under a comma culture "1.5" becomes "1,5"; under a dot culture "1,5"
            // becomes "1.5". Cultures with any other separator parse the text as typed.
            if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
            {
                if (text.Contains("."))
                    text = text.Replace(".", ",");
            }
            else
            {
                if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
                {
                    if (text.Contains(","))
                        text = text.Replace(",", ".");
                }
            }

            double convert;
            // double.TryParse uses the current culture and its default number styles, so the
            // normalised text decides acceptance and the parsed value is discarded.
            return double.TryParse(text, out convert);
        }
        #endregion

        #region Tag Property Changed
        /// <summary>
        /// Trata mudança de propriedade na Tag.
        /// </summary>
        private bool ProcessTagPropertyChanging(ITagProperty property, int propertyIndex, object newValue)
        {
            // Called when the tag's MinValue, MaxValue, EngUnits or SetPoint property is about to
            // change. GetPropertyName turns propertyIndex into the upper-case name the cases
            // match, and any other name falls through untouched.
            switch (this.m_Tag.GetPropertyName(propertyIndex))
            {
                case "MINVALUE":
                    {
                        if (this.m_MinValue != newValue)
                        {
                            // The incoming value is converted to the editor's kind. As in the
                            // constructor, Convert.ToInt32 rounds ties to even and throws on
                            // values outside Int32. If setting Value raises the editor's Value
                            // change, ProcessPropertyChanged then writes it into the tag's
                            // MinValue, unless notification is off.
                            if (this.m_MinValue is ValidatedPropEditDouble)
                                (this.m_MinValue as ValidatedPropEditDouble).Value = Convert.ToDouble(newValue);
                            else if (this.m_MinValue is ValidatedPropEditInt)
                                (this.m_MinValue as ValidatedPropEditInt).Value = Convert.ToInt32(newValue);
                        }
                        break;
                    }
                case "MAXVALUE":
                    {
                        if (this.m_MaxValue != newValue)
                        {
                            if (this.m_MaxValue is ValidatedPropEditDouble)
                                (this.m_MaxValue as ValidatedPropEditDouble).Value = Convert.ToDouble(newValue);
                            else if (this.m_MaxValue is ValidatedPropEditInt)
                                (this.m_MaxValue as ValidatedPropEditInt).Value = Convert.ToInt32(newValue);
                        }
                        break;
                    }
                case "ENGUNITS":
                    {
                        // newValue becomes text through ToString, so a null newValue throws here.
                        if (this.m_EngUnits != newValue)
                            this.m_EngUnits.Text = newValue.ToString();
                        break;
                    }
                case "SETPOINT":
                    {
                        // The set point editor receives the new value's text; its own change
                        // event, if raised, is handled by ProcessPropertyChanged.
                        if (this.m_SetPoint != newValue)
                            this.m_SetPoint.Text = newValue.ToString();
                        break;
                    }
            }

            // true is returned for every name, including those not handled above.
            return true;
        }
        #endregion
        #endregion

        #region Copia dados
        /// <summary>
        /// Cópia valores da variável para variável.
        /// </summary>
        /// <param name="tProp">Variável com os dados a serem copiados.</param>
        public override void copiaDados(TProperty tProp)
        {
            // Base fields are copied first. The numeric part runs only when the source is also a
            // TPropertyTagNumeric; otherwise only the base copy happens.
            base.copiaDados(tProp);

            if (tProp is TPropertyTagNumeric)
            {
                TPropertyTagNumeric source = (TPropertyTagNumeric)tProp;

                // Mutes ProcessPropertyChanged while copying, so the editors change without
                // writing into this tag or raising SetChanged. ProcessPropertyChanging does not
                // check this flag.
                this.m_bNotifyPropertyChanges = false;

                // Only the minimum's kind is tested on both sides; the maximum is taken to match
                // it, as the constructor creates both with the same kind. If the kinds differ, for
                // example an int tag copied onto a double one, both bounds are left as they were.
                if (this.m_MinValue is ValidatedPropEditDouble && source.MinValue is ValidatedPropEditDouble)
                {
                    (this.m_MinValue as ValidatedPropEditDouble).Value = (source.m_MinValue as ValidatedPropEditDouble).Value;
                    (this.m_MaxValue as ValidatedPropEditDouble).Value = (source.m_MaxValue as ValidatedPropEditDouble).Value;
                }
                else if (this.m_MinValue is ValidatedPropEditInt && source.MinValue is ValidatedPropEditInt)
                {
                    (this.m_MinValue as ValidatedPropEditInt).Value = (source.m_MinValue as ValidatedPropEditInt).Value;
                    (this.m_MaxValue as ValidatedPropEditInt).Value = (source.m_MaxValue as ValidatedPropEditInt).Value;
                }

                // Units and set point text are copied with no kind test, so both instances need
                // these editors; they are null when the tag was not numeric.
                this.m_EngUnits.Text = source.m_EngUnits.Text;
                m_SetPoint.Text = source.m_SetPoint.Text;

                // Change handling resumes only after all copies are made. No change event is
                // replayed for what was copied.
                this.m_bNotifyPropertyChanges = true;
            }
        }
        #endregion

        #region Layout Value
        /// <summary>
        /// Layout do Tag no FGE
        /// </summary>
        [Browsable(false)]
        public string LayoutValue { set { } get { return null; } }
        #endregion

        #region index
        /// <summary>
        /// Recupera tipo variável do tag Analog.
        /// </summary>
        /// <returns>integer caso o tag seja inteiro. Float para qualquer outro valor.</returns>
        public override string getIndex()
        {
            // Any int editor, validated or not, yields "integer". Double editors and anything
            // else, including a null InitialValue, yield "float".
            if (this.InitialValue is PropEditInt)
                return "integer";

            return "float";
        }
        #endregion

        #region Dispose Methods
        /// <summary>
        /// Remove os tratadores registrados e libera os objetos das propriedades.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Returns at once once _disposed is set, so a repeated call removes nothing twice.
            if (_disposed)
                return;

            // Managed cleanup undoes SetNotificationChanges step by step. Each editor first loses
            // the handlers and validator registered on it, then is disposed and its field nulled,
            // so no handler of this instance stays attached to it.
            if (disposing)
            {
                if (this.m_MinValue is ValidatedPropEditInt)
                {
                    (this.m_MinValue as ValidatedPropEditInt).UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    (this.m_MinValue as ValidatedPropEditInt).UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    (this.m_MinValue as ValidatedPropEditInt).UnregisterAcceptValueIntEvent(ValidateIntValue);
                    (this.m_MinValue as ValidatedPropEditInt).Dispose();
                    m_MinValue = null;
                }
                else if (m_MinValue is ValidatedPropEditDouble)
                {
                    (m_MinValue as ValidatedPropEditDouble).UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    (m_MinValue as ValidatedPropEditDouble).UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    (m_MinValue as ValidatedPropEditDouble).UnregisterAcceptValueDoubleEvent(ValidateDoubleValue);
                    (m_MinValue as ValidatedPropEditDouble).Dispose();
                    m_MinValue = null;
                }

                // The maximum is released the same way, chosen by its own kind rather than by the
                // minimum's.
                if (m_MaxValue is ValidatedPropEditInt)
                {
                    (m_MaxValue as ValidatedPropEditInt).UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    (m_MaxValue as ValidatedPropEditInt).UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    (m_MaxValue as ValidatedPropEditInt).UnregisterAcceptValueIntEvent(ValidateIntValue);
                    (m_MaxValue as ValidatedPropEditInt).Dispose();
                    m_MaxValue = null;
                }
                else if (m_MaxValue is ValidatedPropEditDouble)
                {
                    (m_MaxValue as ValidatedPropEditDouble).UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    (m_MaxValue as ValidatedPropEditDouble).UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    (m_MaxValue as ValidatedPropEditDouble).UnregisterAcceptValueDoubleEvent(ValidateDoubleValue);
                    (m_MaxValue as ValidatedPropEditDouble).Dispose();
                    m_MaxValue = null;
                }

                // The initial value editor belongs to the base class, so only the validator is
                // removed here and it is not disposed.
                if (this.m_InitialValue is ValidatedPropEditInt)
                    (this.m_InitialValue as ValidatedPropEditInt).UnregisterAcceptValueIntEvent(ValidateIntValue);
                else if (this.m_InitialValue is ValidatedPropEditDouble)
                    (this.m_InitialValue as ValidatedPropEditDouble).UnregisterAcceptValueDoubleEvent(ValidateDoubleValue);

                // The tag's MaxValue and MinValue hooks are removed only while TagObject is still
                // ITagNumeric and its MaxValue is not null.
                if (TagObject is ITagNumeric)
                {
                    if ((TagObject as ITagNumeric).MaxValue != null)
                    {
                        (TagObject as ITagNumeric).MaxValue.UnregisterOnChanging(ProcessTagPropertyChanging);

                        (TagObject as ITagNumeric).MinValue.UnregisterOnChanging(ProcessTagPropertyChanging);
                    }
                }

                // Units editor: both handlers are removed before it is disposed and its field set
                // to null.
                if (this.m_EngUnits != null)
                {
                    this.m_EngUnits.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    this.m_EngUnits.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    this.m_EngUnits.Dispose();
                    m_EngUnits = null;
                }

                // The set point editor also loses ValidateSetPointValue, which
                // SetNotificationChanges registered on it.
                if (this.m_SetPoint != null)
                {
                    this.m_SetPoint.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    this.m_SetPoint.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    this.m_SetPoint.UnregisterAcceptValueEvent(ValidateSetPointValue);
                    this.m_SetPoint.Dispose();
                    m_SetPoint = null;
                }

                // The EngUnits and SetPoint hooks on the tag are detached separately from their
                // editors, each after its own null check.
                if ((TagObject as ITagNumeric) != null)
                {
                    if ((TagObject as ITagNumeric).EngUnits != null)
                        (TagObject as ITagNumeric).EngUnits.UnregisterOnChanging(ProcessTagPropertyChanging);

                    if ((TagObject as ITagNumeric).SetPoint != null)
                        (TagObject as ITagNumeric).SetPoint.UnregisterOnChanging(ProcessTagPropertyChanging);
                }

                // Alarm children are detached and disposed in the same order they were registered.
                if (m_LoLo != null)
                {
                    m_LoLo.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    m_LoLo.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    m_LoLo.Dispose(); m_LoLo = null;
                }

                if (m_Lo != null)
                {
                    m_Lo.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    m_Lo.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    m_Lo.Dispose(); m_Lo = null;
                }

                if (m_Hi != null)
                {
                    m_Hi.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    m_Hi.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    m_Hi.Dispose(); m_Hi = null;
                }

                if (m_HiHi != null)
                {
                    m_HiHi.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    m_HiHi.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    m_HiHi.Dispose(); m_HiHi = null;
                }

                if (m_Deviation != null)
                {
                    m_Deviation.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    m_Deviation.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    m_Deviation.Dispose(); m_Deviation = null;
                }

                if (m_Freeze != null)
                {
                    m_Freeze.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    m_Freeze.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    m_Freeze.Dispose(); m_Freeze = null;
                }

                if (m_WatchDog != null)
                {
                    m_WatchDog.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    m_WatchDog.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    m_WatchDog.Dispose(); m_WatchDog = null;
                }
            }

            // The base dispose runs last, also when disposing is false, so it runs after the
            // cleanup above.
            base.Dispose(disposing);
        }
        #endregion
    }
}
