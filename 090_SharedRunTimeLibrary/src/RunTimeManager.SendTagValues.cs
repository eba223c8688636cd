/*
 * Builds a snapshot of tags as a map from tag name to a map of property name to string value, then
 * passes it to Client.ProcessTagValues in a single call. For each tag returned by
 * TagManager.RetrieveAllTags(true), alarm properties are collected first through GetAlarmProps:
 * seven levels for numeric tags, TRUE and FALSE for boolean tags. The tag's reflected properties
 * are then added as text.
 */
using Kernel;
using System;
using System.Collections.Generic;
using System.Windows;
using Kernel.AppClient;
using GrpcService;
using Kernel.Tag;
using Kernel.Helpers;
using VXLEngine;

namespace SharedRunTimeLibrary
{
    public partial class RunTimeManager
    {
        void SendTagValues()
        {
            Dictionary<string, Dictionary<string, string>> tagsPack = new Dictionary<string, Dictionary<string, string>>();
            Dictionary<string, string> tagProps;

            foreach (ITag tag in TagManager.RetrieveAllTags(true))
            {
                // These two activation-time system tags are left out, so they never appear in the
                // pack.
                if((string)tag.Name.Value == "SystemTags/ActivatedTime" || (string)tag.Name.Value == "SystemTags/RuntimeActivatedTime")
                {
                    continue;
                }

                // A new dictionary is made for each tag, so no tag's entries carry over to the
                // next.
                tagProps = new Dictionary<string, string>();
                List<string> propertyNames = new ObjectReflector(tag).GetPropertyNames();

                // The levels are queried in a fixed order. A null result means that level
                // contributes nothing. Keys from all levels share one dictionary, so
                // Dictionary.Add throws if two levels return the same key.
                if (tag is ITagNumeric tn)
                {
                    Dictionary<string, string> lololAlmProps = GetAlarmProps(tn, "LOLO");

                    if (lololAlmProps != null)
                        foreach (var item in lololAlmProps)
                            tagProps.Add(item.Key, item.Value);

                    Dictionary<string, string> loAlmProps = GetAlarmProps(tn, "LO");

                    if (loAlmProps != null)
                        foreach (var item in loAlmProps)
                            tagProps.Add(item.Key, item.Value);

                    Dictionary<string, string> hiAlmProps = GetAlarmProps(tn, "HI");

                    if (hiAlmProps != null)
                        foreach (var item in hiAlmProps)
                            tagProps.Add(item.Key, item.Value);

                    Dictionary<string, string> hihiAlmProps = GetAlarmProps(tn, "HIHI");

                    if (hihiAlmProps != null)
                        foreach (var item in hihiAlmProps)
                            tagProps.Add(item.Key, item.Value);

                    Dictionary<string, string> devAlmProps = GetAlarmProps(tn, "DEVIATION");

                    if (devAlmProps != null)
                        foreach (var item in devAlmProps)
                            tagProps.Add(item.Key, item.Value);

                    Dictionary<string, string> frzAlmProps = GetAlarmProps(tn, "FREEZE");

                    if (frzAlmProps != null)
                        foreach (var item in frzAlmProps)
                            tagProps.Add(item.Key, item.Value);

                    Dictionary<string, string> watdgAlmProps = GetAlarmProps(tn, "WATCHDOG");

                    if (watdgAlmProps != null)
                        foreach (var item in watdgAlmProps)
                            tagProps.Add(item.Key, item.Value);
                }
                else if (tag is ITagBool tb)
                {
                    // Boolean tags only check the TRUE and FALSE alarm levels; other tag types get
                    // no alarm entries.
                    Dictionary<string, string> tAlmProps = GetAlarmProps(tb, "TRUE");

                    if (tAlmProps != null)
                        foreach (var item in tAlmProps)
                            tagProps.Add(item.Key, item.Value);

                    Dictionary<string, string> fAlmProps = GetAlarmProps(tb, "FALSE");

                    if(fAlmProps != null)
                        foreach (var item in fAlmProps)
                            tagProps.Add(item.Key, item.Value);
                }

                // Each reflected name is resolved through the tag's own index. An index of -1 or a
                // null property skips the name, so only properties the tag can resolve are sent.
                foreach (string propName in propertyNames)
                {
                    int propIndex = tag.GetPropertyIndex(propName);
                    if (propIndex == -1)
                        continue;

                    ITagProperty property = tag.GetProperty(propIndex);
                    if (property == null)
                        continue;

                    var propValue = property.Value;
                    // Convert.ToString turns a null value into an empty string. Add throws if this
                    // name was already added by an alarm level.
                    tagProps.Add(propName, Convert.ToString(propValue));
                }

                // Add throws if two tags share a name.
                tagsPack.Add((string)tag.Name.Value, tagProps);
            }

            // This runs only after every tag has been packed, so any exception above means nothing
            // is sent.
            Client.ProcessTagValues(tagsPack);
        }
    }
}
