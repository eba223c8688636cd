/*
 * TView gathers a tag's current property values (limit, boolean and enumeration alarm settings,
 * initial and retentive values, on/off messages, min/max, engineering units, set point) into
 * memento objects and passes each one to PushTagMemento. Every public method follows the same
 * path: it reads the tag through its Kernel.Tag interface, takes the short name from the tag's
 * full name, builds one memento type per property and pushes it. The row index iIndex, and for
 * alarms tagAlarmIndex, are passed through unchanged so the memento can be tied back to the edited
 * row. Mementos only carry values read at call time, so calls must come before the tag is changed.
 */
using Kernel.Tag;
using System.Windows.Controls;

namespace TagsEditor
{
    public partial class TView : Grid
    {
        #region AI

        #region Alarm

        #region LimitAlarmHi

        /// <summary>
        /// Records the high-limit alarm of a numeric tag. The name argument is the second
        /// '/'-separated segment of the tag name, so "Area/Pump1/Speed" yields "Pump1", and a name
        /// without any '/' makes Split return one element and index 1 throws
        /// IndexOutOfRangeException; every method in this file shares that rule. tagAlarmIndex
        /// defaults to -1 when the caller has no alarm index.
        /// </summary>
        public void PushTagHiMemento(ITagNumeric oTag, int iIndex, int tagAlarmIndex = -1)
        {
            LimitHiAlarmMementos.LimitHiAlarmMemento oMemento;
            // LimitAlarmHi is only read when the tag reports the alarm as enabled; otherwise
            // nothing from the alarm object is touched.
            if (oTag.IsLimitAlarmHiEnabled)
            {
                oMemento = new LimitHiAlarmMementos.LimitHiAlarmMemento(iIndex,
                    tagAlarmIndex,
                    oTag.Name.ValueString.Split('/')[1],
                    oTag.LimitAlarmHi.IsEnabled.ValueBool,
                    oTag.LimitAlarmHi.Message.ValueString,
                    oTag.LimitAlarmHi.Priority.ValueInt,
                    oTag.LimitAlarmHi.Limit.ValueString);
            }
            else
            {
                // Disabled case stores fixed defaults: not enabled, empty message, priority 0 and
                // limit "0" kept as text, matching the string form the enabled branch reads from
                // Limit.ValueString.
                oMemento = new LimitHiAlarmMementos.LimitHiAlarmMemento(iIndex,
                    tagAlarmIndex,
                    oTag.Name.ValueString.Split('/')[1],
                    false,
                    "",
                    0,
                    "0");
            }

            PushTagMemento(oMemento);
        }

        #endregion

        #region LimitAlarmHiHi

        /// <summary>
        /// Same pattern as the high alarm, but gated by IsLimitAlarmHiHiEnabled and reading
        /// LimitAlarmHiHi, with the same false/""/0/"0" defaults when disabled.
        /// </summary>
        public void PushTagHiHiMemento(ITagNumeric oTag, int iIndex, int tagAlarmIndex = -1)
        {
            LimitHiHiAlarmMementos.LimitHiHiAlarmMemento oMemento;
            if (oTag.IsLimitAlarmHiHiEnabled)
            {
                oMemento = new LimitHiHiAlarmMementos.LimitHiHiAlarmMemento(iIndex,
                    tagAlarmIndex,
                    oTag.Name.ValueString.Split('/')[1],
                    oTag.LimitAlarmHiHi.IsEnabled.ValueBool,
                    oTag.LimitAlarmHiHi.Message.ValueString,
                    oTag.LimitAlarmHiHi.Priority.ValueInt,
                    oTag.LimitAlarmHiHi.Limit.ValueString);
            }
            else
            {
                oMemento = new LimitHiHiAlarmMementos.LimitHiHiAlarmMemento(iIndex,
                    tagAlarmIndex,
                    oTag.Name.ValueString.Split('/')[1],
                    false,
                    "",
                    0,
                    "0");
            }

            PushTagMemento(oMemento);
        }

        #endregion

        #region LimitAlarmLo

        /// <summary>
        /// Low-limit counterpart: gated by IsLimitAlarmLoEnabled and reading LimitAlarmLo,
        /// producing a LowLimitAlarmMemento with identical argument order (index, alarm index,
        /// short name, enabled, message, priority, limit).
        /// </summary>
        public void PushTagLoMemento(ITagNumeric oTag, int iIndex, int tagAlarmIndex = -1)
        {
            LowLimitAlarm.LowLimitAlarmMemento oMemento;
            if (oTag.IsLimitAlarmLoEnabled)
            {
                oMemento = new LowLimitAlarm.LowLimitAlarmMemento(iIndex,
                    tagAlarmIndex,
                    oTag.Name.ValueString.Split('/')[1],
                    oTag.LimitAlarmLo.IsEnabled.ValueBool,
                    oTag.LimitAlarmLo.Message.ValueString,
                    oTag.LimitAlarmLo.Priority.ValueInt,
                    oTag.LimitAlarmLo.Limit.ValueString);
            }
            else
            {
                oMemento = new LowLimitAlarm.LowLimitAlarmMemento(iIndex,
                    tagAlarmIndex,
                    oTag.Name.ValueString.Split('/')[1],
                    false,
                    "",
                    0,
                    "0");
            }

            PushTagMemento(oMemento);
        }

        #endregion

        #region LimitAlarmLoLo

        /// <summary>
        /// Low-low counterpart, gated by IsLimitAlarmLoLoEnabled; when disabled the memento gets
        /// the same defaults as the other limit alarms.
        /// </summary>
        public void PushTagLoLoMemento(ITagNumeric oTag, int iIndex, int tagAlarmIndex = -1)
        {
            LowLowLimitAlarm.LowLowLimitAlarmMemento oMemento;
            if (oTag.IsLimitAlarmLoLoEnabled)
            {
                oMemento = new LowLowLimitAlarm.LowLowLimitAlarmMemento(iIndex,
                    tagAlarmIndex,
                    oTag.Name.ValueString.Split('/')[1],
                    oTag.LimitAlarmLoLo.IsEnabled.ValueBool,
                    oTag.LimitAlarmLoLo.Message.ValueString,
                    oTag.LimitAlarmLoLo.Priority.ValueInt,
                    oTag.LimitAlarmLoLo.Limit.ValueString);
            }
            else
            {
                oMemento = new LowLowLimitAlarm.LowLowLimitAlarmMemento(iIndex,
                    tagAlarmIndex,
                    oTag.Name.ValueString.Split('/')[1],
                    false,
                    "",
                    0,
                    "0");
            }

            PushTagMemento(oMemento);
        }

        #endregion

        #region BooleanAlarmFalse

        /// <summary>
        /// Boolean alarms carry no limit, so the memento takes only enabled flag, message and
        /// priority; when IsBooleanAlarmFalseEnabled is false these become false, "" and 0.
        /// </summary>
        public void PushTagAlarmFalseMemento(ITagBool oTag, int iIndex, int tagAlarmIndex = -1)
        {
            BooleanFalseAlarm.BooleanFalseAlarmMemento oMemento;
            if (oTag.IsBooleanAlarmFalseEnabled)
            {
                oMemento = new BooleanFalseAlarm.BooleanFalseAlarmMemento(iIndex,
                    tagAlarmIndex,
                    oTag.Name.ValueString.Split('/')[1],
                    oTag.BooleanAlarmFalse.IsEnabled.ValueBool,
                    oTag.BooleanAlarmFalse.Message.ValueString,
                    oTag.BooleanAlarmFalse.Priority.ValueInt);
            }
            else
            {
                oMemento = new BooleanFalseAlarm.BooleanFalseAlarmMemento(iIndex,
                    tagAlarmIndex,
                    oTag.Name.ValueString.Split('/')[1],
                    false,
                    "",
                    0);
            }

            PushTagMemento(oMemento);
        }

        #endregion

        #region BooleanAlarmTrue

        /// <summary>
        /// Gated by IsBooleanAlarmTrueEnabled; in the enabled branch the flag, message and priority
        /// are read from the tag's BooleanAlarm property.
        /// </summary>
        public void PushTagAlarmTrueMemento(ITagBool oTag, int iIndex, int tagAlarmIndex = -1)
        {
            BooleanTrueAlarm.BooleanTrueAlarmMemento oMemento;
            if (oTag.IsBooleanAlarmTrueEnabled)
            {
                oMemento = new BooleanTrueAlarm.BooleanTrueAlarmMemento(iIndex,
                    tagAlarmIndex,
                    oTag.Name.ValueString.Split('/')[1],
                    oTag.BooleanAlarm.IsEnabled.ValueBool,
                    oTag.BooleanAlarm.Message.ValueString,
                    oTag.BooleanAlarm.Priority.ValueInt);
            }
            else
            {
                oMemento = new BooleanTrueAlarm.BooleanTrueAlarmMemento(iIndex,
                    tagAlarmIndex,
                    oTag.Name.ValueString.Split('/')[1],
                    false,
                    "",
                    0);
            }

            PushTagMemento(oMemento);
        }

        #endregion

        #region EnumerationAlarm

        /// <summary>
        /// Accepts any ITag but acts only on the concrete TagNumeric class; for any other tag type
        /// the method returns without pushing anything.
        /// </summary>
        public void PushTagEnumerationMemento(ITag oTag, int iIndex, int tagAlarmIndex = -1)
        {
            // Pattern match both tests the runtime type and binds oItag, which is then used for
            // the enumeration-alarm members, while the name still comes from oTag.
            if (oTag is TagNumeric oItag)
            {
                EnumerationAlarm.EnumerationAlarmMemento oMemento;
                if (oItag.IsEnumerationAlarmEnabled)
                {
                    // Enumeration alarm memento stores only the enabled flag and the alarm's name
                    // string, not a message or priority.
                    oMemento = new EnumerationAlarm.EnumerationAlarmMemento(iIndex,
                        tagAlarmIndex,
                        oTag.Name.ValueString.Split('/')[1],
                        oItag.EnumerationAlarm.IsEnabled.ValueBool,
                        oItag.EnumerationAlarm.Name.ValueString);
                }
                else
                {
                    // Disabled enumeration alarm is recorded as not enabled with an empty name.
                    oMemento = new EnumerationAlarm.EnumerationAlarmMemento(iIndex,
                        tagAlarmIndex,
                        oTag.Name.ValueString.Split('/')[1],
                        false,
                        "");
                }

                PushTagMemento(oMemento);
            }
        }

        #endregion

        /// <summary>
        /// Builds an AlarmHistoryMemento from values supplied by the caller rather than from a tag,
        /// so no short name is extracted here.
        /// </summary>
        private void PushTagDescriptionMemento2(int iIndex, int tagAlarmIndex, bool bIsEnabled, string sValue)
        {
            DescriptionMementos.AlarmHistoryMemento oMemento;
            oMemento = new DescriptionMementos.AlarmHistoryMemento(iIndex, tagAlarmIndex, bIsEnabled, sValue);
            PushTagMemento(oMemento);
        }

        #endregion

        #region InitialValue

        /// <summary>
        /// Passes this grid into the memento together with the index and value, so the memento
        /// holds a reference back to this TView.
        /// </summary>
        private void PushTagDelegateMemento(int iIndex, string sValue)
        {
            DelegateMementos.ConnectionMemento oMemento;
            oMemento = new DelegateMementos.ConnectionMemento(this, iIndex, sValue);
            PushTagMemento(oMemento);
        }

        /// <summary>
        /// Initial value is recorded as its string form, whatever the tag's data type.
        /// </summary>
        public void PushTagInitialValueMemento(int iIndex, ITag oTag)
        {
            InitialValueMementos.InitialValueMemento oMemento;
            oMemento = new InitialValueMementos.InitialValueMemento(iIndex,
                oTag.Name.ValueString.Split('/')[1],
                oTag.InitialValue.ValueString);
            PushTagMemento(oMemento);
        }

        #endregion

        #region RetentiveValue

        /// <summary>
        /// Retentive setting is stored as a bool read from RetentiveValue.ValueBool.
        /// </summary>
        public void PushTagRetentiveValueMemento(int iIndex, ITag oTag)
        {
            RetentiveValueMementos.RetentiveValueMemento oMemento;
            oMemento = new RetentiveValueMementos.RetentiveValueMemento(iIndex,
                oTag.Name.ValueString.Split('/')[1],
                oTag.RetentiveValue.ValueBool);
            PushTagMemento(oMemento);
        }

        #endregion

        #region OnMsg

        /// <summary>
        /// Takes an ITagBool because OnMsg is read from the boolean tag interface; the message is
        /// kept as text.
        /// </summary>
        public void PushTagOnMsgMemento(int iIndex, ITagBool oTag)
        {
            OnMessageMementos.OnMessageMemento oMemento;
            oMemento = new OnMessageMementos.OnMessageMemento(
                iIndex,
                oTag.Name.ValueString.Split('/')[1],
                oTag.OnMsg.ValueString);
            PushTagMemento(oMemento);
        }

        #endregion

        #region OffMsg

        /// <summary>
        /// Mirror of the on-message method, reading OffMsg into an OffMessageMemento.
        /// </summary>
        public void PushTagOffMsgMemento(int iIndex, ITagBool oTag)
        {
            TagOffMessageUndo.OffMessageMemento oMemento;
            oMemento = new TagOffMessageUndo.OffMessageMemento(iIndex,
                oTag.Name.ValueString.Split('/')[1],
                oTag.OffMsg.ValueString);
            PushTagMemento(oMemento);
        }

        #endregion

        #region MinValue

        /// <summary>
        /// Minimum is read through MinValue.Value, whereas the max method reads MaxValue.ValueReal;
        /// the memento receives whatever type each accessor returns.
        /// </summary>
        public void PushTagMinValueMemento(int iIndex, ITagNumeric oTag)
        {
            TagMinValueUndo.MinValueMemento oMemento;
            oMemento = new TagMinValueUndo.MinValueMemento(iIndex,
                oTag.Name.ValueString.Split('/')[1],
                oTag.MinValue.Value);
            PushTagMemento(oMemento);
        }

        #endregion

        #region MaxValue

        /// <summary>
        /// Records the numeric tag's maximum from MaxValue.ValueReal together with the index and
        /// short name.
        /// </summary>
        public void PushTagMaxValueMemento(int iIndex, ITagNumeric oTag)
        {
            TagMaxValueUndo.MaxValueMemento oMemento;
            oMemento = new TagMaxValueUndo.MaxValueMemento(iIndex,
                oTag.Name.ValueString.Split('/')[1],
                oTag.MaxValue.ValueReal);
            PushTagMemento(oMemento);
        }

        #endregion

        #region EngUnits

        /// <summary>
        /// Engineering units are stored as the string from EngUnits.ValueString.
        /// </summary>
        public void PushTagEngUnitsMemento(int iIndex, ITagNumeric oTag)
        {
            TagEngUnitsUndo.EngUnitsMemento oMemento;
            oMemento = new TagEngUnitsUndo.EngUnitsMemento(iIndex,
                oTag.Name.ValueString.Split('/')[1],
                oTag.EngUnits.ValueString);
            PushTagMemento(oMemento);
        }

        #endregion

        #region SetPoint

        /// <summary>
        /// Set point is captured as a string through SetPoint.ValueString, not as a number.
        /// </summary>
        public void PushTagSetPointMemento(int iIndex, ITagNumeric oTag)
        {
            TagSetPointUndo.SetPointMemento oMemento;
            oMemento = new TagSetPointUndo.SetPointMemento(iIndex,
                oTag.Name.ValueString.Split('/')[1],
                oTag.SetPoint.ValueString);
            PushTagMemento(oMemento);
        }

        #endregion

        #endregion
    }
}
