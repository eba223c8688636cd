/*
 * Keeps a per-item store, alarmProperties, that maps an alarm-type key to a list of ten named
 * alarm properties (State through IsEnabled), each holding a tag property index. Entries come
 * either from a caller-supplied index array under a power-of-two key, or from name lookups on a
 * boolean tag under keys 128 and 256. ResetAlarmsProperties empties the store, and
 * GetAlarmProperty turns a stored index back into a live tag property through ViewerTagManager.
 * Validate checks the item's tag name, or group name, and appends any problem to the caller's
 * error list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Kernel.Messages;
using Kernel.Tag;
using Kernel.Helpers;

namespace Graphics.Objects.Properties
{
    public partial class GAlarmItem : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IDisposable, ScreenTagDic
    {
        /// <summary>
        /// Stores ten alarm properties under one key, taking their tag property indexes from the
        /// array by position.
        /// </summary>
        public void AddAlarmProperties(int prop, int[] indexes)
        {
            #region Basic Validations
            // A null array leaves the store unchanged, and so does one with fewer than ten
            // entries, because each of the ten properties reads its own slot.
            if (indexes == null)
                return;

            // Add all or none
            if (indexes.Length < 10)
                return;
            #endregion

            // Slot order fixes the meaning: indexes[0] is State and indexes[9] is IsEnabled, and
            // any entries past the tenth are ignored. Group through IsEnabled pass true as the
            // third argument, and the last three also pass false as a fourth.
            var alarmProp = new List<GAlarmTagProperty>()
            {
                new GAlarmTagProperty(indexes[0], "State", false),
                new GAlarmTagProperty(indexes[1], "LastState", false),
                new GAlarmTagProperty(indexes[2], "StartTime", false),
                new GAlarmTagProperty(indexes[3], "ReturnTime", false),
                new GAlarmTagProperty(indexes[4], "AckTime", false),
                new GAlarmTagProperty(indexes[5], "Ack", false),
                new GAlarmTagProperty(indexes[6], "Group", true),
                new GAlarmTagProperty(indexes[7], "Priority", true, false),
                new GAlarmTagProperty(indexes[8], "Message", true, false),
                new GAlarmTagProperty(indexes[9], "IsEnabled", true, false)
            };

            // Only 2, 4, 8 and so on up to 512 get their own key; any other value, such as prop =
            // 3 or prop = 0, falls to the default and is stored under key 1.
            switch (prop)
            {
                    case 2:
                    this.alarmProperties.Add(2, alarmProp);
                    break;
                    case 4:
                    this.alarmProperties.Add(4, alarmProp);
                    break;
                    case 8:
                    this.alarmProperties.Add(8, alarmProp);
                    break;
                    case 16:
                    this.alarmProperties.Add(16, alarmProp);
                    break;
                    case 32:
                    this.alarmProperties.Add(32, alarmProp);
                    break;
                    case 64:
                    this.alarmProperties.Add(64, alarmProp);
                    break;
                    case 128:
                    this.alarmProperties.Add(128, alarmProp);
                    break;
                    case 256:
                    this.alarmProperties.Add(256, alarmProp);
                    break;
                    case 512:
                    this.alarmProperties.Add(512, alarmProp);
                    break;
                    default:
                    this.alarmProperties.Add(1, alarmProp);
                    break;
            }
        }

        /// <summary>
        /// Empties the store in place; a null store stays null rather than being created.
        /// </summary>
        public void ResetAlarmsProperties()
        {
            if (this.alarmProperties == null)
                return;

            this.alarmProperties.Clear();
        }

        /// <summary>
        /// Items without alarms leave the tag alone. For an alarmed item whose tag reports
        /// uninitialized properties, InitOptional(null) is called and nothing more, so this method
        /// never adds entries to the store.
        /// </summary>
        public void InitializeNumericAlarmProperties(ITagNumeric oTagNumeric)
        {
            #region Basic Validations

            // No alarms in items
            if (!HasAlarmSet)
                return;

            // Tag is not valid
            if (!oTagNumeric.IsPropertiesInitialized)
            {
                oTagNumeric.InitOptional(null);
                return;
            }

            #endregion
        }

        /// <summary>
        /// Fills key 128 from the tag's BooleanAlarm and key 256 from its BooleanAlarmFalse, the
        /// same keys AddAlarmProperties accepts for these slots.
        /// </summary>
        private void AddBooleanAlarmProperties(ITagBool oTagBool)
        {
            if (oTagBool == null)
                return;

            // Runs before any index lookup, so an uninitialized tag has already had InitOptional
            // called by the time GetPropertyIndex is used.
            this.InitializeBooleanAlarmProperties(oTagBool);

            // True must hold a value here, because reading Value on an empty nullable throws
            // InvalidOperationException.
            bool? bTrue = this.True;
            if (bTrue.Value && oTagBool.BooleanAlarm != null)
            {
                // Each index is found by name as "<Type>.<Property>"; for a Type that formats as
                // T, the lookups are T.State, T.LastState and so on through T.IsEnabled.
                var alarmPropTrue = new List<GAlarmTagProperty>()
                {
                    new GAlarmTagProperty(oTagBool.GetPropertyIndex(string.Format("{0}.State", oTagBool.BooleanAlarm.Type)), "State"),
                    new GAlarmTagProperty(oTagBool.GetPropertyIndex(string.Format("{0}.LastState", oTagBool.BooleanAlarm.Type)), "LastState"),
                    new GAlarmTagProperty(oTagBool.GetPropertyIndex(string.Format("{0}.StartTime", oTagBool.BooleanAlarm.Type)), "StartTime"),
                    new GAlarmTagProperty(oTagBool.GetPropertyIndex(string.Format("{0}.ReturnTime", oTagBool.BooleanAlarm.Type)), "ReturnTime"),
                    new GAlarmTagProperty(oTagBool.GetPropertyIndex(string.Format("{0}.AckTime", oTagBool.BooleanAlarm.Type)), "AckTime"),
                    new GAlarmTagProperty(oTagBool.GetPropertyIndex(string.Format("{0}.Ack", oTagBool.BooleanAlarm.Type)), "Ack"),
                    new GAlarmTagProperty(oTagBool.GetPropertyIndex(string.Format("{0}.Group", oTagBool.BooleanAlarm.Type)), "Group", true),
                    new GAlarmTagProperty(oTagBool.GetPropertyIndex(string.Format("{0}.Priority", oTagBool.BooleanAlarm.Type)), "Priority", true, false),
                    new GAlarmTagProperty(oTagBool.GetPropertyIndex(string.Format("{0}.Message", oTagBool.BooleanAlarm.Type)), "Message", true, false),
                    new GAlarmTagProperty(oTagBool.GetPropertyIndex(string.Format("{0}.IsEnabled", oTagBool.BooleanAlarm.Type)), "IsEnabled", true, false)
                };

                this.alarmProperties.Add(128, alarmPropTrue);
            }

            // The False half runs whatever True was, so one call can fill both 128 and 256; False
            // must likewise hold a value.
            bool? bFalse = this.False;
            if (!bFalse.Value)
                return;

            if (oTagBool.BooleanAlarmFalse == null)
                return;

            // Same ten names as the True list, but prefixed with BooleanAlarmFalse.Type.
            var alarmPropFalse = new List<GAlarmTagProperty>()
            {
                new GAlarmTagProperty(oTagBool.GetPropertyIndex(string.Format("{0}.State", oTagBool.BooleanAlarmFalse.Type)), "State"),
                new GAlarmTagProperty(oTagBool.GetPropertyIndex(string.Format("{0}.LastState", oTagBool.BooleanAlarmFalse.Type)), "LastState"),
                new GAlarmTagProperty(oTagBool.GetPropertyIndex(string.Format("{0}.StartTime", oTagBool.BooleanAlarmFalse.Type)), "StartTime"),
                new GAlarmTagProperty(oTagBool.GetPropertyIndex(string.Format("{0}.ReturnTime", oTagBool.BooleanAlarmFalse.Type)), "ReturnTime"),
                new GAlarmTagProperty(oTagBool.GetPropertyIndex(string.Format("{0}.AckTime", oTagBool.BooleanAlarmFalse.Type)), "AckTime"),
                new GAlarmTagProperty(oTagBool.GetPropertyIndex(string.Format("{0}.Ack", oTagBool.BooleanAlarmFalse.Type)), "Ack"),
                new GAlarmTagProperty(oTagBool.GetPropertyIndex(string.Format("{0}.Group", oTagBool.BooleanAlarmFalse.Type)), "Group", true),
                new GAlarmTagProperty(oTagBool.GetPropertyIndex(string.Format("{0}.Priority", oTagBool.BooleanAlarmFalse.Type)), "Priority", true, false),
                new GAlarmTagProperty(oTagBool.GetPropertyIndex(string.Format("{0}.Message", oTagBool.BooleanAlarmFalse.Type)), "Message", true, false),
                new GAlarmTagProperty(oTagBool.GetPropertyIndex(string.Format("{0}.IsEnabled", oTagBool.BooleanAlarmFalse.Type)), "IsEnabled", true, false)
            };

            this.alarmProperties.Add(256, alarmPropFalse);
        }

        public void InitializeBooleanAlarmProperties(ITagBool oTagBool )
        {
            #region Basic Validations

            // No alarms in items
            if (!HasAlarmSet)
                return;

            // Tag is not valid
            if (!oTagBool.IsPropertiesInitialized)
            {
                oTagBool.InitOptional(null);
                return;
            }

            #endregion
        }

        /// <summary>
        /// Returns null when the key has no list or the list has no entry with that name; otherwise
        /// it resolves the entry's index against this item's tag.
        /// </summary>
        public ITagProperty GetAlarmProperty(int alarmType, string propertyName)
        {
            if (!this.alarmProperties.ContainsKey(alarmType))
                return null;

            var oAlarmProp = alarmProperties[alarmType].FirstOrDefault(p => p.Name == propertyName);
            // An unmatched name is detected by checking the returned entry's Name for null.
            if (oAlarmProp.Name == null)
                return null;

            // For example, GetAlarmProperty(128, "Ack") reads the Ack entry stored from the True
            // alarm and asks ViewerTagManager for that property index on tagFullName.
            return ViewerTagManager.GetTagProperty(tagFullName, oAlarmProp.Index, true);
        }

        /// <summary>
        /// Returns false only when the tag string itself reports an error. Messages are appended to
        /// the caller's list, so errors must be non-null whenever a message is added.
        /// </summary>
        public bool Validate(ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "")
        {
            // Null or empty tags are valid
            if (string.IsNullOrEmpty(tagFullName))
                return true;

            if (isGroup)
            {
                // Names are compared after ToUpper, so "pumps" matches a group named "PUMPS"; the
                // first match ends the method with true.
                foreach (string sTagGroup in TagManager.GetTagsGroup("").Where(sTagGroup => sTagGroup.ToUpper() == this.tagFullName.ToUpper()))
                {
                    return true;
                }

                // A missing group is recorded, yet the result stays true, so callers see it only
                // through the error list.
                errors.Add(new MessageData(string.Format("There is no tags group with the name '{0}'", this.tagFullName), fileName));
                return true;
            }

            // Every '@' is removed before one is prefixed, so "@@Pump1" becomes "@Pump1" and
            // "Pump@1" also becomes "@Pump1".
            TagEnumerator tEnum = new TagEnumerator("@" + this.tagFullName.Replace("@", ""), null);
            // Every path through the loop body either breaks or returns, so only the first
            // enumerated item decides the result.
            while (tEnum.MoveNext())
            {
                if (tEnum.Current == null)
                    break;

                KeyValuePair<EnumTagStringErrors, string> tagError = tEnum.Current.ErrorCode;
                if (tagError.Key == EnumTagStringErrors.NoError)
                    break;

                // The string table's format gets "Key - Value" from the error, then objectName and
                // propertyName.
                errors.Add(new MessageData(
                    string.Format(
                        ConfigSuite.Internationalization.StringTable.GeneralValidation_Error,
                        string.Format("{0} - {1}", tagError.Key, tagError.Value),
                        objectName, propertyName), fileName));
                return false;
            }

            // The enumerator is disposed only on the paths that leave the loop by break or by
            // running out of items.
            tEnum.Dispose();
            tEnum = null;

            return true;
        }

        public void Dispose()
        {
            // Dispose(true) runs the disposal for an explicit call, and SuppressFinalize then
            // tells the runtime that this object's finalizer need not run.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
