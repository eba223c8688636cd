using System;
using System.Collections.Generic;
using System.Linq;

using Kernel.Alarm;
using Kernel.DataBaseHelper;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;

using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;


namespace AlarmsEditor.Util
{
    public partial class AlarmsUtil
    {

        #region Alarm Enumeration
        /// <summary>
        /// Method to get the Alarm Enumeration Type of tag with enumeration config.
        /// </summary>
        /// <param name="tagName">Name of tag.</param>
        /// <returns>Always null, the type is rebuilt by the alarms export window.</returns>
        public static string GetEnumerationTypeByTagName(string tagName)
        {
            // this needs to be rebuildt by the AlarmsExport window upon a entering it.
            return null;
        }

        /// <summary>
        /// Method to get the Alarm Enumeration Type.
        /// </summary>
        /// <param name="enumName">Name of enumeration.</param>
        /// <returns>Type.Alarm_Enumeration_type.</returns>
        public static AlarmEnumeration GetAlarmEnumeration(string enumName)
        {
            if (string.IsNullOrEmpty(enumName))
                return null;

            // The cache is never cleared, so an enumeration changed in the project settings keeps
            // its first resolved value.
            if (AlarmEnumerationDictionary == null)
                AlarmEnumerationDictionary = new Dictionary<string, AlarmEnumeration>();

            AlarmEnumeration result;
            // Names are looked up case-sensitively, and names that are not found are not cached,
            // so each miss scans the settings again.
            if (AlarmEnumerationDictionary.TryGetValue(enumName, out result))
                return result;

            // Get the item configuration.
            foreach (var item in ProjectSettingsHandler.AlarmEnumerationConfig)
            {
                AlarmEnumeration alarmEnumeration = AlarmEnumeration.Deserialize(item);

                if (alarmEnumeration == null || alarmEnumeration.Name != enumName)
                    continue;

                result = alarmEnumeration;
                AlarmEnumerationDictionary.Add(enumName, result);
                break;
            }

            return result;
        }

        /// <summary>
        /// Method to get the Alarm Enumeration Type.
        /// </summary>
        /// <param name="enumName">Name of enumeration.</param>
        /// <param name="tagValue">Value of Tag</param>
        /// <returns>Type.Alarm_Enumeration_type.</returns>
        public static string GetEnumerationType(string enumName, string tagValue)
        {
            AlarmEnumeration alarmEnumeration = GetAlarmEnumeration(enumName);

            return GetEnumerationType(alarmEnumeration, tagValue);
        }

        /// <summary>
        /// Method to get the Alarm Enumeration Type.
        /// </summary>
        /// <param name="alarmEnumeration">The AlarmEnumeration engineering configuration.</param>
        /// <param name="tagValue">Value of Tag</param>
        /// <returns>Type.Alarm_Enumeration_type.</returns>
        public static string GetEnumerationType(AlarmEnumeration alarmEnumeration, string tagValue)
        {
            if (alarmEnumeration == null || tagValue == null)
                return null;

            // Get the item configuration.
            AlarmEnumerationConfig config;
            if (alarmEnumeration.IntAsHex)
                config = alarmEnumeration.Items.FirstOrDefault(i => i.Value.StartsWith("0x", StringComparison.InvariantCultureIgnoreCase) && Convert.ToUInt32(i.Value, 16).ToString() == tagValue);
            else
                config = alarmEnumeration.Items.FirstOrDefault(i => i.Value == tagValue);

            if (config != null)
            {
                // When the item has no type, a generic label built from the enumeration name is
                // returned.
                if (!string.IsNullOrEmpty(config.Type))
                    return config.Type;
                else
                    return string.Format("Enumeration({0})", alarmEnumeration.Name);
            }

            return null;
        }
        #endregion

    }
}
