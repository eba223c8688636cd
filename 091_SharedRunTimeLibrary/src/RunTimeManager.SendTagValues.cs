/*
 * Collects the current values of every tag into one snapshot and passes it to the client in a
 * single call. Each tag becomes an inner dictionary of string values keyed by property name,
 * stored under the tag's name in an outer dictionary. Alarm settings go in first: numeric tags get
 * seven alarm groups and boolean tags get two, all through GetAlarmProps. The property values
 * found by reflection go in after them.
 */
using System;
using System.Collections.Generic;
using Kernel.Security;
using Kernel.Helpers;
using Kernel.AppClient;
using Kernel.Tag;
using ConfigSuite;
using Kernel;
using RuleBasedSystemEngineLnx;
using RuleBasedSystemAdvancedEngineLnx;
using Kernel.History;
using System.Reflection;
using Kernel.License;
using ScriptEngine.HighLevelScriptEngine;
using System.Resources;
using ScriptEngine.Scripting;

namespace SharedRunTimeLibrary
{
    public partial class RunTimeManager
    {
        /// <summary>
        /// Builds the whole snapshot before anything is sent, so the client never receives a
        /// partial set of tags.
        /// </summary>
        void SendTagValues()
        {
            // Keyed by tag name; Add throws ArgumentException if two tags return the same name.
            Dictionary<string, Dictionary<string, string>> tagValues = new Dictionary<string, Dictionary<string, string>>();

            foreach (ITag tag in TagManager.RetrieveAllTags(true))
            {
                // ActivatedTime and RuntimeActivatedTime are not sent
                if ((string)tag.Name.Value == "SystemTags/RuntimeActivatedTime" || (string)tag.Name.Value == "SystemTags/ActivatedTime")
                    continue;

                // Every entry is added with Add, so a key returned by GetAlarmProps that matches a
                // reflected property name throws. The same happens if two alarm groups return the
                // same key.
                Dictionary<string, string> tagVal = new Dictionary<string, string>();
                List<string> propNames = new ObjectReflector(tag).GetPropertyNames();

                // Alarms
                ITagNumeric NumericAlarm = tag as ITagNumeric;
                ITagBool BoolAlarm = null;

                // A boolean tag is checked only when the as-cast to numeric fails. A tag that
                // implements both interfaces therefore gets only the numeric alarm groups.
                if (NumericAlarm != null)
                {
                    Dictionary<string, string> LOLO = GetAlarmProps(NumericAlarm, "LOLO");
                    // A null result means this alarm kind adds no entries; the same check guards
                    // each group below.
                    if (LOLO != null)
                    {
                        foreach (KeyValuePair<string, string> kvp in LOLO)
                            tagVal.Add(kvp.Key, kvp.Value);
                    }

                    Dictionary<string, string> LO = GetAlarmProps(NumericAlarm, "LO");
                    if (LO != null)
                    {
                        foreach (KeyValuePair<string, string> kvp in LO)
                            tagVal.Add(kvp.Key, kvp.Value);
                    }

                    Dictionary<string, string> HI = GetAlarmProps(NumericAlarm, "HI");
                    if (HI != null)
                    {
                        foreach (KeyValuePair<string, string> kvp in HI)
                            tagVal.Add(kvp.Key, kvp.Value);
                    }

                    Dictionary<string, string> HIHI = GetAlarmProps(NumericAlarm, "HIHI");
                    if (HIHI != null)
                    {
                        foreach (KeyValuePair<string, string> kvp in HIHI)
                            tagVal.Add(kvp.Key, kvp.Value);
                    }

                    Dictionary<string, string> DEV = GetAlarmProps(NumericAlarm, "DEVIATION");
                    if (DEV != null)
                    {
                        foreach (KeyValuePair<string, string> kvp in DEV)
                            tagVal.Add(kvp.Key, kvp.Value);
                    }

                    Dictionary<string, string> FRZ = GetAlarmProps(NumericAlarm, "FREEZE");
                    if (FRZ != null)
                    {
                        foreach (KeyValuePair<string, string> kvp in FRZ)
                            tagVal.Add(kvp.Key, kvp.Value);
                    }

                    Dictionary<string, string> WDG = GetAlarmProps(NumericAlarm, "WATCHDOG");
                    if (WDG != null)
                    {
                        foreach (KeyValuePair<string, string> kvp in WDG)
                            tagVal.Add(kvp.Key, kvp.Value);
                    }
                }
                else
                {
                    BoolAlarm = tag as ITagBool;
                    // A tag that is neither numeric nor boolean gets no alarm entries, only its
                    // reflected properties.
                    if (BoolAlarm != null)
                    {
                        Dictionary<string, string> TRUE = GetAlarmProps(BoolAlarm, "TRUE");
                        if (TRUE != null)
                        {
                            foreach (KeyValuePair<string, string> kvp in TRUE)
                                tagVal.Add(kvp.Key, kvp.Value);
                        }

                        Dictionary<string, string> FALSE = GetAlarmProps(BoolAlarm, "FALSE");
                        if (FALSE != null)
                        {
                            foreach (KeyValuePair<string, string> kvp in FALSE)
                                tagVal.Add(kvp.Key, kvp.Value);
                        }
                    }
                }

                foreach (string name in propNames)
                {
                    int iP = tag.GetPropertyIndex(name);
                    // -1 marks a reflected name that has no matching tag property, so that name is
                    // skipped.
                    if (iP != -1)
                    {
                        ITagProperty tp = tag.GetProperty(iP);
                        if (tp != null)
                        {
                            object o = tp.Value;
                            // Convert.ToString turns a null value into an empty string, so the key
                            // is still present for a property with no value.
                            tagVal.Add(name, Convert.ToString(o));
                        }
                    }
                }
                tagValues.Add((string)tag.Name.Value, tagVal);
            }

            // Called once, after all tags have been processed.
            Client.ProcessTagValues(tagValues);
        }
    }
}
