/*
 * Turns runtime tags (single tags, tag groups and vectors) into strings for the web API, and
 * subscribes tags so that later value changes can be sent to pages. The name and value readers
 * dispatch on the tag's runtime type and recurse through groups and vectors. They join child
 * results with "</>" and trim the last separator at each level. SubscribeTags builds one result
 * entry per requested tag and property. It creates one engine event per key in the static
 * WebApiServer.IndexToEvent, and records which page GUIDs want each key in WebApiServer.IndexToId.
 * The remaining methods let a polling viewer drain removed properties, detect a new saved tag
 * version, and take its cached changed items.
 */
using Kernel.Tag;
using System;
using System.Threading;
using WebAppServerApi.Classes;

namespace WebAppServerApi.Helpers
{
    
    public class TagHelper
    {
        /// <summary>
        /// A single static engine instance shared by every call; SubscribeTags uses it to create
        /// the events that tag properties are subscribed to.
        /// </summary>
        public static WebApiServer engine = new WebApiServer();

        /// <summary>
        /// Gets the tag names from a tag of any type
        /// </summary>
        public static string GetTagNames(ITypeString tag)
        {
            // Types are tested in this order, so an object matching ITag is read as a single tag
            // even if it also matches a later type. An object matching none of the three types
            // yields an empty string.
            string result = "";

            if (tag is ITag)
            {
                result = GetSingleTagName((ITag)tag);
            }
            else if (tag is TagManager)
            {
                result = GetNameFromTagGroup(tag);
            }
            else if (tag is AbstractVector)
            {
                result = GetNamesFromVectorTag((AbstractVector)tag);
            }

            // Children each append "</>", so only the final one is trimmed here. For example, a
            // group holding tags x and y gives "x</>y</>", which becomes "x</>y". Nested calls
            // trim their own result before the parent appends its separator.
            if (result.EndsWith("</>"))
                result = result.Substring(0, result.Length - "</>".Length);

            // Single names are already normalised; this also covers backslashes in names that came
            // back through nested groups and vectors.
            result = result.Replace("\\", "/");

            return result;

        }

        /// <summary>
        /// Gets a single tag name from an ITag
        /// </summary>
        private static string GetSingleTagName(object d)
        {
            string name = (string)((ITag)d).Name.Value;

            // Path separators \ are replaced by / and only the last part of the path is kept.

            name = name.Replace("\\", "/");

            // For example, "Plant\Line\Pump 1" becomes "Plant/Line/Pump 1". Only the segment after
            // the last slash, "Pump 1", is kept, and the return strips spaces to give "Pump1".
            if (name.Contains('/'))
            {
                name = name.Split('/')[name.Split('/').Length - 1];
            }

            return name.Replace(" ", "");
        }
        /// <summary>
        /// Gets multiple tag names from a vector tag
        /// </summary>
        private static string GetNamesFromVectorTag(object d)
        {
            string result = "";
            AbstractVector vector = (AbstractVector)d;

            // The vector holds its own cursor, so Reset is needed before MoveNext. Otherwise an
            // earlier enumeration would leave it at the end and nothing would be read.
            vector.Reset();

            while (vector.MoveNext())
            {
                // Each element goes back through GetTagNames, so an element may itself be a group
                // or vector whose names are already joined.
                result += GetTagNames(vector.Current) + "</>";
            }

            return result;
        }

        /// <summary>
        /// Gets the names of the tags from a tag group
        /// </summary>
        private static string GetNameFromTagGroup(object d)
        {
            string res = "";
            ITypeString i;

            foreach (object o in ((TagManager)d).Tags)

            {
                // Entries of Tags that are not ITypeString are skipped without adding a separator.
                i = o as ITypeString;
                if (i != null)
                    res = res + GetTagNames(i) + "</>";
            }

            return res;
        }

        /// <summary>
        /// Gets the tag values from a tag of any type
        /// </summary>
        /// <returns>The tag value.</returns>
        /// <param name="tag">Tag.</param>
        public static string GetValuesFromTag(ITypeString tag, string member)
        {
            // Only Vector1Dim is matched here, not AbstractVector in general, so other vector
            // kinds return an empty string.
            string res = "";

            if (tag is ITag)
            {
                // The cast to ITag makes the compiler pick the ITag overload below rather than
                // calling this method again.
                res = GetValuesFromTag((ITag)tag, member);

            }
            else if (tag is TagManager)
            {

                res = GetValuesFromTagManager(tag, member);

            }
            else if (tag is Vector1Dim)
            {
                res = GetValueFromVectorTag((Vector1Dim)tag, member);

            }


            if (res.EndsWith("</>"))
                return res.Substring(0, res.Length - "</>".Length);

            return res;

        }

        /// <summary>
        /// Gets the tag value from ITag object.
        /// </summary>
        /// <returns>The tag value.</returns>
        /// <param name="tag">Tag.</param>
        public static string GetValuesFromTag(ITag tag, string member)
        {
            int index;
            ITagProperty prop;

            // A named member is turned into a property index. A null or empty member means index
            // 0.
            if (!String.IsNullOrEmpty(member))
            {
                index = tag.GetPropertyIndex(member);

            }
            else
            {
                index = 0;
            }

            prop = null;

            // A negative index skips the lookup. When no property is found, the main Value is
            // used, so an unknown member still returns the tag's value rather than failing.
            if (index >= 0)
            {
                prop = tag.GetProperty(index);

            }

            if (prop == null)
            {
                prop = tag.Value;
                
            }

            return prop.ValueString;

        }

         /// <summary>
        /// Gets the value from a tag group.
        /// </summary>
        /// <returns>The value.</returns>
        /// <param name="d">D.</param>
        /// <param name="h">The h component.</param>
        private static string GetValuesFromTagManager(object d, object h)
        {
            string res = "";
            ITypeString t;
            // Null and empty differ in the test below. An empty member takes every child, while a
            // null member matches only a child whose AtomicName is null.
            bool hasMember = !String.IsNullOrEmpty((string)h);
            
            foreach (object i in ((TagManager)d).Tags)
            {
                t = i as ITypeString;
                // When a member is given, only the first matching tag is used; an empty member takes every tag.
                
                if (t != null)
                {
                    if (t.AtomicName == (string)h || (string)h == "")
                    {
                        // Each matched child is read with a null member, so a plain tag child
                        // contributes its main value at index 0.
                        res = res + GetValuesFromTag(t, null) + "</>";

                        if (hasMember)
                            break;
                    }
                }


            }
            return res;
        }

        /// <summary>
        /// Gets the value from a vector1dim.
        /// </summary>
        /// <returns>The value.</returns>
        /// <param name="d">D.</param>
        /// <param name="h">The h component.</param>
        private static string GetValueFromVectorTag(object d, object h)
        {
            string res = "";
            ITypeString t;
            AbstractVector vector = (AbstractVector)d;

            // The vector is rewound before walking it. Every element is then read with the same
            // member, so one property is collected across all elements.
            vector.Reset();

            while (vector.MoveNext())
            {
                t = vector.Current;
                res = res + GetValuesFromTag(t, (string)h) + "</>";
            }

            return res;
        }

        /// <summary>
        /// Gets the name from tag.
        /// </summary>
        /// <returns>The name from tag.</returns>
        /// <param name="tag">Tag.</param>
        public static string GetNameFromTag(ITypeString tag, string member)
        {
            string res = "";

            // Unlike GetTagNames, this path returns names as stored. Paths are not shortened,
            // spaces are kept, and backslashes are not replaced.
            if (tag is ITag)
            {
                res = GetSingleNameFromTag((ITag)tag, member);
            }
            else if (tag is TagManager)
            {
                res = GetNameFromTagManager(tag, member);
            }
            else if (tag is Vector1Dim)
            {
                res = GetNameFromVectorTag((Vector1Dim)tag, member);
            }

            if (res.EndsWith("</>"))
                return res.Substring(0, res.Length - "</>".Length);

            return res;
        }

        /// <summary>
        /// Gets the single name from tag.
        /// </summary>
        /// <returns>The tag name.</returns>
        /// <param name="d">D.</param>
        private static string GetSingleNameFromTag(object d, object h)
        {
            // Returns the full stored name unchanged.
            return (string)((ITag)d).Name.Value;
        }

        /// <summary>
        /// Gets the names from a tag group.
        /// </summary>
        /// <returns>The names.</returns>
        /// <param name="d">D.</param>
        private static string GetNameFromTagManager(object d, object h)
        {
            string res = "";
            ITypeString t;
            bool hasMember = !String.IsNullOrEmpty((string)h);

            foreach (object i in ((TagManager)d).Tags)
            {
                t = i as ITypeString;
                if (t != null)
                {
                    // Uses the same matching as GetValuesFromTagManager: empty takes every child,
                    // and a non-empty member stops after the first child with that AtomicName.
                    if (t.AtomicName == (string)h || (string)h == "")
                    {
                        res = res + GetNameFromTag(t, null) + "</>";

                        if (hasMember)
                            break;
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Gets the name from vector tag.
        /// </summary>
        /// <returns>The name from vector tag.</returns>
        /// <param name="d">D.</param>
        private static string GetNameFromVectorTag(object d, object h)
        {
            string res = "";
            ITypeString t;
            AbstractVector vector = (AbstractVector)d;

            vector.Reset();

            while (vector.MoveNext())
            {
                t = vector.Current;
                // Elements are read with the caller's member, and each result is followed by the
                // separator that GetNameFromTag trims at the end.
                res = res + GetNameFromTag(t, (string)h) + "</>";
            }

            return res;
        }

       /// <summary>
       /// Subscribe tags with changed types.
       /// </summary>
        public static ServiceCommonTypes.Tags.ChangedItemWithType[] SubscribeTags(string[] tags, int[] properties, string pageGuid, ref WebViewer viewer)
        {
            // tags and properties are parallel arrays read at the same index, so properties must
            // be at least as long as tags. Each entry is filled in order, and an entry whose Key
            // is "" marks a tag or property that could not be resolved.
            ServiceCommonTypes.Tags.ChangedItemWithType[] changedItems = new ServiceCommonTypes.Tags.ChangedItemWithType[tags.Length];
            int i;

            string tagname;
            ITagProperty prop;

            string key;

            ViewerTagItem viewerTag;

            ITypeString t;

            string tagFormatted;

            ITagProperty quality;

            ITag tagObj;

            ITag runtimeTag;

            DynamicVector vect;

            IEvent ev;
            string evId;

            IEvent evAlt;

            DateTime d;

            string format;
            string tempValues;
            string name;

            bool lockTaken;
            // Iterate through the tags array to subscribe them one by one

            for (i = 0; i < tags.Length; i++)
            {
                tagname = tags[i];

                changedItems[i] = new ServiceCommonTypes.Tags.ChangedItemWithType();

                prop = null;

                // Whatever FormatName returns, its first character is dropped. The result is used
                // both for the viewer lookup and for resolving the runtime tag.
                tagFormatted = TagManager.FormatName(tagname).Substring(1);

                // Values stored in the viewer are only looked up for the main property.

                if (viewer != null && properties[i] == 0)
                {
                    // A value held by the viewer wins and skips subscription entirely. Its key is
                    // the upper-cased formatted name, a semicolon and the property index.
                    viewerTag = viewer.GetViewerTagValue(tagFormatted);
                }
                else
                {
                    viewerTag = null;
                }

                if (viewerTag != null)
                {
                    changedItems[i].Key = tagFormatted.ToUpper() + ";" + properties[i].ToString();
                    changedItems[i].Value = viewerTag.Value.ToString();
                    changedItems[i].Type = viewerTag.Type;
                    continue;
                }

                t = TagManager.GetRuntimeTagFromTagName(ScreenTagItem.NormalizeRuntimeCall(tagFormatted));

                // For dynamic vectors the size property can be requested directly.

                vect = t as DynamicVector;

                // If the requested index is the vector's Size1 index, that property is used
                // directly, without resolving an individual tag.
                if (vect != null && properties[i] == vect.Size1.Index)
                {
                    prop = vect.Size1;
                }

                if (prop == null)
                {
                    if (t is TagManager || t is DynamicVector)
                    {
                        // Groups and dynamic vectors are resolved again from the raw tag name, so
                        // that a concrete ITag can supply the requested property.
                        runtimeTag = TagManager.GetFromFullPath(tagname, false);
                    }
                    else
                    {
                        runtimeTag = t as ITag;
                    }

                    if (runtimeTag != null && !Kernel.Tag.TagManager.IsDummyTag(runtimeTag))
                    {
                        prop = runtimeTag.GetProperty(properties[i]);

                        // The property does not exist on this tag, so the entry is marked with an
                        // empty Key and no subscription is made.
                        if (prop == null)
                        {
                            changedItems[i].Key = "";
                            continue;
                        }
                    }
                    else
                    {
                        // With no real tag, only property 1 is answered. Its key is just the
                        // upper-cased raw name, with no ";index" suffix, and its value is the
                        // vector's full name or the group's name.
                        if (properties[i] != 1)
                        {
                            changedItems[i].Key = "";
                            continue;
                        }

                        changedItems[i].Key = tagname.ToUpper();

                        if (t is AbstractVector)
                        {
                            changedItems[i].Value = TagManager.GetVectorFullName(t as DynamicVector);
                        }
                        else if (t is TagManager)
                        {
                            changedItems[i].Value = ((TagManager)t).Name;
                        }

                        // If tag is read from another server, the syntax of the Tag uses / instead of \, therefore
                        // we need to replace the value.

                        if (changedItems[i].Value != null && changedItems[i].Value.Contains('/'))
                        {
                            // Only the second slash-separated segment is kept. For example,
                            // "Remote/Group" gives "Group", and "A/B/C" gives "B".
                            changedItems[i].Value = changedItems[i].Value.Split('/')[1];
                        }

                        continue;
                    }
                }

                // For example, if FormatTagName returned "pump1" for property 0, the key would be
                // "PUMP1;0". The same key is used in both static dictionaries and in the viewer's
                // PropertyIndexes.
                key = string.Format("{0};{1}", ServiceCommonTypes.Tags.TagKey.FormatTagName(tagname), properties[i]).ToUpper();

                // The quality of the tag is only tracked for the main property, unless the tag keeps its value on bad quality.

                quality = null;

                // When quality stays null, the value formatting below skips the quality check and
                // always shows the value.
                if (prop.Index == 0)
                {
                    tagObj = prop.Tag as ITag;

                    if (tagObj != null && !tagObj.ValueOnBadQuality.ValueBool)
                    {
                        quality = tagObj.Quality;
                    }
                }

                // One event per key is shared by every page and viewer. Later subscriptions to the
                // same key reuse it and only register their page GUID. Info holds the property, so
                // whatever receives the event can read the changed value from it.
                if (!WebApiServer.IndexToEvent.ContainsKey(key))
                {
                    ev = engine.CreateEvent(Kernel.Engine.EngEventType.Simple, Kernel.Tag.TagEventType.Asynchronous);
                    ev.Info = prop;

                    prop.Subscribe(ev, true, false);

                    // Dictionary allow us to find the event faster when a tag change and a message is raised.
                    WebApiServer.IndexToEvent.Add(key, ev);

                    // A main-property key also gets a companion event for the quality property,
                    // stored under index 4. For example, "PUMP1;0" gives "PUMP1;4", created only
                    // once.
                    if (quality != null && key.Contains(";0"))
                    {
                        evId = key.Substring(0, key.IndexOf(";0")) + ";" + 4;

                        if (!WebApiServer.IndexToEvent.ContainsKey(evId))
                        {
                            evAlt = engine.CreateEvent(Kernel.Engine.EngEventType.Simple, Kernel.Tag.TagEventType.Asynchronous);
                            evAlt.Info = quality;

                            quality.Subscribe(evAlt, true, false);

                            WebApiServer.IndexToEvent.Add(evId, evAlt);
                        }
                    }
                }

                changedItems[i].Key = key;

                // DateTime values use the project's format with the invariant culture and are
                // wrapped in double quotes. The DateTime check comes before the null check.
                if (prop.Type == EnumTagType.DateTime)
                {
                    format = ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateTimeFormatWithSeparator;

                    d = prop.ValueDateTime;
                    tempValues = d.ToString(format, System.Globalization.CultureInfo.InvariantCulture);

                    // If the format asks for the AM/PM designator but it is missing, it is appended.

                    if (format.Contains("tt")
                        && !tempValues.Contains("AM", StringComparison.OrdinalIgnoreCase)
                        && !tempValues.Contains("PM", StringComparison.OrdinalIgnoreCase))
                    {
                        d = prop.ValueDateTime;
                        // The designator is appended directly after the formatted text, with no
                        // separator.
                        tempValues = tempValues + d.ToString("tt", System.Globalization.CultureInfo.InvariantCulture);
                    }

                    changedItems[i].Value = "\"" + tempValues + "\"";
                }
                else if (prop.Value == null)
                {
                    // A null value becomes an empty string for every type tested after DateTime.
                    changedItems[i].Value = "";
                }
                else if (prop.Type == EnumTagType.Float)
                {
                    // 192 is the good quality value.

                    if (quality != null && quality.ValueInt != 192)
                    {
                        // A float with a tracked quality other than 192 is shown as "----".
                        // Otherwise a decimal comma is turned into a point, so "3,5" becomes
                        // "3.5".
                        changedItems[i].Value = "----";
                    }
                    else if (prop.ValueString.Contains(','))
                    {
                        changedItems[i].Value = prop.ValueString.Replace(',', '.');
                    }
                    else
                    {
                        changedItems[i].Value = prop.ValueString;
                    }
                }
                else if (prop.Type == EnumTagType.String)
                {
                    // A trailing "#" sets string values apart from other text, e.g. "abc#".
                    changedItems[i].Value = Convert.ToString(prop.Value) + "#";
                }
                else if (t is TagManager)
                {
                    // Group names are shortened to their last segment like GetSingleTagName, but
                    // spaces are kept. For example, "Area\Tank A" gives "Tank A".
                    name = ((TagManager)t).Name.Replace("\\", "/");

                    if (name.Contains('/'))
                    {
                        name = name.Split('/')[name.Split('/').Length - 1];
                    }

                    changedItems[i].Value = name;
                }
                else if (t is DynamicVector)
                {
                    changedItems[i].Value = ServiceCommonTypes.Tags.TagKey.FormatTagName(tagname);
                }
                else
                {
                    // Any other type shows its value unless a tracked quality is present and
                    // differs from 192.
                    changedItems[i].Value = quality == null || quality.ValueInt == 192 ? Convert.ToString(prop.Value) : "----";
                }

                changedItems[i].Type = (Int32)prop.Type;

                lockTaken = false;
                try
                {
                    // IndexToId maps each key to the GUIDs of pages that subscribed it, and a GUID
                    // is added only once per key. It is locked on the dictionary object itself.
                    // The ref lockTaken form lets the finally block release the lock only if it
                    // was really acquired.
                    Monitor.Enter(WebApiServer.IndexToId, ref lockTaken);
                    if (!WebApiServer.IndexToId.ContainsKey(key))
                    {
                        WebApiServer.IndexToId.Add(key, new System.Collections.Generic.List<string>());
                    }

                    if (!WebApiServer.IndexToId[key].Contains(pageGuid))
                    {
                        WebApiServer.IndexToId[key].Add(pageGuid);
                    }
                }
                finally
                {
                    if (lockTaken)
                        Monitor.Exit(WebApiServer.IndexToId);
                }

                lockTaken = false;
                try
                {
                    // Only fully subscribed keys reach this point. Entries served from the viewer
                    // or marked with an empty Key have already moved to the next tag.
                    Monitor.Enter(viewer.PropertyIndexes, ref lockTaken);
                    viewer.PropertyIndexes.Add(key);
                }
                finally
                {
                    if (lockTaken)
                        Monitor.Exit(viewer.PropertyIndexes);
                }

            }

            return changedItems;
            
        }

        /// <summary>
        /// When a tag is rewmoeved from backend symbolic file, funtions compares and notifies FO.
        /// </summary>
        public static string[] CheckRemovedTags(WebAppServerApi.Classes.WebViewer viewer)
        {
            // Returns an empty array for a null viewer or when nothing was removed.
            string[] tags = new string[] { };

            if (viewer == null)
                return tags;

            if (viewer.RemovedProperties.Count > 0)
            {
                // The list is copied, then cleared, so each removed property is returned to one
                // call only.
                tags = viewer.RemovedProperties.ToArray();
                viewer.RemovedProperties.Clear();
            }

            return tags;
        }

        public static bool CheckNeedsReload(WebAppServerApi.Classes.WebViewer viewer, string docName)
        {
            // The last SavedVersion seen is stored per document name. The first call for a
            // document only records it and returns false. For example, if 3 is stored and
            // SavedVersion is 4, the call returns true and stores 4, and the next call returns
            // false until the version changes again.
            if (viewer == null)
                return false;

            int previousVersion;
            if (viewer.TagManagerVersion.TryGetValue(docName, out previousVersion))
            {
                bool needsReload = previousVersion != Kernel.Tag.TagManager.SavedVersion;
                viewer.TagManagerVersion[docName] = Kernel.Tag.TagManager.SavedVersion;
                return needsReload;
            }
            else
            {
                viewer.TagManagerVersion.Add(docName, Kernel.Tag.TagManager.SavedVersion);
            }
         
            return false;
        }

        public static ServiceCommonTypes.Tags.ChangedItemWithType[] CheckDataWithType(WebAppServerApi.Classes.WebViewer viewer, string docName, string screenPath)
        {
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<ServiceCommonTypes.Tags.ChangedItemWithType>> items;
            System.Collections.Generic.List<ServiceCommonTypes.Tags.ChangedItemWithType> cachedItems;
            ServiceCommonTypes.Tags.ChangedItemWithType[] changedItems;
            int i;

            bool lockTaken = false;

            if (viewer == null)
            {
                return null;
            }

            // Both the overall and the per-document counters are raised on every poll, even when
            // no cached items are found.
            viewer.IncrementCount();
            viewer.IncrementCount(docName);

            items = viewer.Items;
            try
            {
                // The lookup key is screenPath and docName joined with nothing between, so
                // "Screens/" and "Main" give "Screens/Main". A missing key returns null, while an
                // existing empty list returns an empty array.
                Monitor.Enter(items, ref lockTaken);

                if (!viewer.Items.TryGetValue(screenPath + docName, out cachedItems))
                {
                    changedItems = null;
                    return changedItems;
                }

                changedItems = new ServiceCommonTypes.Tags.ChangedItemWithType[cachedItems.Count];

                i = 0;

                // Items are copied and the list is cleared while the same lock is held. An item
                // added by code that locks this dictionary cannot fall between the copy and the
                // clear, and each item is returned once.
                while (true)
                {
                    if (i >= cachedItems.Count)
                    {
                        cachedItems.Clear();
                        break;
                    }

                    changedItems[i] = cachedItems[i];

                    i++;
                }
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(items);
            }

            return changedItems;

        }

    }
}
