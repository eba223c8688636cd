/*
 * Implements a boolean alarm that fires when its parent tag's boolean value matches the configured
 * level (True or False). It also holds an enable flag, stored as a tag property, which is
 * serialized by DataContract and exported and imported as one StringLine column after the base
 * parameters. Check compares the tag value and calls setAlarm. updateBooleanAlarm registers the
 * alarm with updateAlarm or clears it, depending on the enable flag. initProperties, SetTag and
 * setProperties attach the parent tag and can copy the enable value from a TagBool.
 */
using System;
using System.Runtime.Serialization;

using System.Windows.Forms;

using Kernel.Tag;

using Kernel.Helpers;
using ConfigSuite.Internationalization;



namespace Kernel.Alarm
{
    [DataContract(Name = "BooleanAlarm", Namespace = "Kernel.Alarm")]
    public class BooleanAlarm : AbstractAlarm, IBooleanAlarm
    {
        /// <summary>
        /// Only the enable flag is serialized here, so after deserialization parentTag stays null
        /// until SetTag or initProperties assigns it.
        /// </summary>
        [DataMember(Name = "IsEnabled", Order = 2)]
        private TagProperty isEnabled;

        private ITag parentTag;

        private bool canPush = true;
        private bool disposed = false;

        public BooleanAlarm()
        {

        }

        public BooleanAlarm(ITag tag, AlarmFields alarmType, bool isEnabled)
            : base(tag)
        {
            this.AlarmType = alarmType;
            this.isEnabled = new TagProperty(tag);
            // The property takes index base.NumParams, the same column that GetParams writes and
            // SetParams reads for the enable flag.
            this.isEnabled.Init(EnumTagType.Boolean, base.NumParams);
            this.isEnabled.ValueBool = isEnabled;
            this.parentTag = tag;
        }

        public override String Type
        {
            get
            {
                // Any AlarmType other than True reports "False".
                if (AlarmType == AlarmFields.True)
                    return "True";
                else
                    return "False";
            }
        }

        public ITag ParentTag
        {
            get { return parentTag; }
            set { parentTag = value; }
        }

        public override void Check()
        {
            try
            {
                // With no parent tag, Check does nothing and the alarm state is left as it was.
                if (parentTag != null)
                {
                    // Example: with AlarmType True, a tag value of true calls setAlarm(true,
                    // "True"), and a value of false calls setAlarm(false, null), which clears it.
                    if (AlarmType == AlarmFields.True && parentTag.Value.ValueBool == true)
                    {
                        setAlarm(true, parentTag.Value.ValueBool.ToString());
                    }
                    else if (AlarmType == AlarmFields.False && parentTag.Value.ValueBool == false)
                    {
                        setAlarm(true, parentTag.Value.ValueBool.ToString());
                    }
                    else
                    {
                        setAlarm(false, null);
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions from reading the tag value or from setAlarm are logged at Debug level
                // and not rethrown.
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Debug, Kernel.Messages.RuntimeSource.Alarm, "Boolean Alarm Check(): " + e.Message, e);
            }
        }

        internal override byte NumParams
        {
            get
            {
                // Example: if the base reports 3 parameters, this returns 4, and the extra one is
                // the enable column.
                return (byte)(base.NumParams + 1);
            }
        }

        internal override void GetHeader(StringLine sl)
        {
            base.GetHeader(sl);
            // The header is appended after the base headers, in the same order that GetParams
            // appends values.
            sl.Add(StringTable.BooleanAlarm_Header_Enable);
        }

        internal override void GetParams(StringLine sl)
        {
            base.GetParams(sl);
            sl.Add(isEnabled.ValueString);
        }

        internal override void SetParams(StringLine sl, int offSet)
        {
            base.SetParams(sl, offSet);
            // Example: with 3 base parameters and offSet 2, the enable flag is read from element
            // 5.
            isEnabled.ValueString = sl.GetElement(base.NumParams + offSet);
        }

        public override void initProperties(ITag tag)
        {
            base.initProperties(tag);
            parentTag = tag;
            // The base initialization runs first, and parentTag is set before setProperties reads
            // the tag.
            setProperties(tag);
        }

        public override void SetTag(ITag tag)
        {
            // Only missing references are filled in, so an existing parent tag or enable-property
            // tag is kept.
            if (parentTag == null)
            {
                parentTag = tag;
            }
            if (isEnabled != null && isEnabled.Tag == null)
            {
                isEnabled.Tag = tag;
            }
            base.SetTag(tag);
        }

        private void setProperties(ITag tag)
        {
            if (isEnabled == null)
            {
                return;
            }
            if (isEnabled.Tag == null)
            {
                isEnabled.Index = base.NumParams;
                isEnabled.Tag = tag;
            }
            // For tags that are not TagBool, the enable flag keeps its current value.
            if (tag is TagBool tagBool)
            {
                if (AlarmType == AlarmFields.True)
                {
                    isEnabled.ValueBool = tagBool.IsBooleanAlarmTrueEnabled;
                }
                else if (AlarmType == AlarmFields.False)
                {
                    isEnabled.ValueBool = tagBool.IsBooleanAlarmFalseEnabled;
                }
            }
        }

        public void updateBooleanAlarm()
        {
            if (isEnabled.ValueBool)
            {
                // When enabled, the parent tag is passed in. When disabled, null and false are
                // passed instead.
                updateAlarm(parentTag, true);
            }
            else
            {
                updateAlarm(null, false);
            }
        }

        public bool CanPush
        {
            get
            {
                return canPush;
            }
            set
            {
                canPush = value;
            }
        }

        public ITagProperty IsEnabled
        {
            get
            {
                return isEnabled;
            }
        }

        public override void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            // When disposing is false, only the base cleanup runs before the object is marked
            // disposed.
            if (disposing)
            {
                if (isEnabled != null)
                {
                    isEnabled.Dispose();
                    isEnabled = null;
                }
                parentTag = null;
            }
            base.Dispose(disposing);
            // The flag is set last, so any later call returns at the top without repeating the
            // cleanup.
            disposed = true;
        }

        /// <summary>
        /// Clone object BooleanAlarm, use:Object.Clone();
        /// </summary>
        /// <param name="tag">Tag/Node to object BooleanAlarm</param>
        /// <returns>Object</returns>
        public override object Clone(object tag)
        {
            BooleanAlarm vClone = base.Clone(tag) as BooleanAlarm;
            if (isEnabled == null)
                return vClone;
            // The clone gets its own enable property from isEnabled.Clone(tag) instead of the
            // reference left by base.Clone.
            vClone.isEnabled = isEnabled.Clone(tag) as TagProperty;
            return vClone;
        }
    }
}
