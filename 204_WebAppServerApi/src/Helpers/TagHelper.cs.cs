/*
 * TagHelper turns runtime tags (single tags, tag managers and vectors) into strings for the web
 * API, and subscribes web pages to changes in tag properties. The name and value readers check
 * which kind of tag they were given, recurse into containers, and join each child's text with
 * "</>". Each level trims its own trailing separator. SubscribeTags resolves each requested tag
 * and property index and builds a "NAME;property" key. It registers change events in the server's
 * shared IndexToEvent map the first time a key is seen, records the page guid under that key in
 * IndexToId, and returns the current values. CheckRemovedTags, CheckNeedsReload and
 * CheckDataWithType poll per-viewer state, and each one clears or updates what it reads.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Globalization;
using System.Linq;
using Editors;
using ConfigSuite.ProjectSettings;
using WebAppServerApi.Classes;

using ChangedItemWithType = ServiceCommonTypes.Tags.ChangedItemWithType;
using EnumTagType = Kernel.Tag.EnumTagType;
using TagKey = ServiceCommonTypes.Tags.TagKey;

namespace WebAppServerApi.Helpers;

public class TagHelper
{
    /// <summary>
    /// Shared server instance; in this class it is used to create the value and quality events that
    /// SubscribeTags registers.
    /// </summary>
    public static WebApiServer engine = new();

    /// <summary>
    /// The ITag check comes first, so a tag matching several kinds is read as a single tag; a tag
    /// matching none of the three kinds yields "". Recursion means a manager holding tags A and B
    /// returns "A&lt;/&gt;B".
    /// </summary>
    public static string GetTagNames(Kernel.Tag.ITypeString tag)
    {
        var s = "";
        if (tag is Kernel.Tag.ITag)
            s = GetTagName(tag);
        else if (tag is Kernel.Tag.TagManager)
            s = GetTagManagerNames(tag);
        else if (tag is Kernel.Tag.AbstractVector)
            s = GetVectorTagNames(tag);
        //Remove last separator '</>'
        if (s.EndsWith("</>")) s = s[..^3];
        return s.Replace("\\", $"{'/'}");
    }

    /// <summary>
    /// Keeps only the last path segment and strips spaces, e.g. "Area\Pump 1" becomes "Area/Pump
    /// 1", then "Pump 1", then "Pump1".
    /// </summary>
    private static string GetTagName(object tag)
    {
        var s = (string)(tag as Kernel.Tag.ITag).Name.Value;
        s = s.Replace("\\", "/");
        if (s.Contains('/')) s = s.Split('/')[^1];
        return s.Replace(" ", "");
    }

    private static string GetTagManagerNames(object tagManager)
    {
        string s = "";
        // Children that are not ITypeString are skipped; every other child's text is followed by
        // "</>", which the caller trims once at the end.
        foreach (var tag in (tagManager as Kernel.Tag.TagManager).Tags)
            if (tag is Kernel.Tag.ITypeString)
                s += GetTagNames(tag as Kernel.Tag.ITypeString) + "</>";
        return s;
    }

    private static string GetVectorTagNames(object vector)
    {
        string s = "";
        var abstractVector = vector as Kernel.Tag.AbstractVector;
        // Reset is called before MoveNext so the walk always starts at the first element, whatever
        // position an earlier enumeration left behind.
        abstractVector.Reset();
        while (abstractVector.MoveNext())
            s += GetTagNames(abstractVector.Current) + "</>";
        return s;
    }

    /// <summary>
    /// Vectors are matched here only as Vector1Dim, so any other vector kind falls through and
    /// returns an empty string.
    /// </summary>
    public static string GetValuesFromTag(Kernel.Tag.ITypeString tag, string member)
    {
        string result = "";
        if (tag is Kernel.Tag.ITag)
            result = GetValuesFromTag(tag as Kernel.Tag.ITag, member);
        else if (tag is Kernel.Tag.TagManager)
            result = GetValuesFromTagManager(tag, member);
        else if (tag is Kernel.Tag.Vector1Dim)
            result = GetValuesFromVector(tag, member);
        if (result.EndsWith("</>"))
            result = result.Substring(0, result.Length - "</>".Length);
        return result;
    }

    /// <summary>
    /// Get the values from the tag depending on a member.
    /// </summary>
    /// <param name="tag"></param>
    /// <param name="member"></param>
    /// <returns></returns>
    public static string GetValuesFromTag(Kernel.Tag.ITag tag, string member)
    {
        // Starting at 0 means an empty or null member reads property 0. A negative index from
        // GetPropertyIndex skips the lookup, and a null property from either path falls back to
        // tag.Value.
        int memberIndex = 0;
        Kernel.Tag.ITagProperty memberTagProperty = null;
        if (!string.IsNullOrEmpty(member))
            memberIndex = tag.GetPropertyIndex(member);
        if (memberIndex >= 0)
            memberTagProperty = tag.GetProperty(memberIndex);
        if (memberTagProperty is null)
            memberTagProperty = tag.Value;

        return memberTagProperty.ValueString;
    }

    /// <summary>
    /// Get the values for all the tags in the tagManager depending on a member.
    /// </summary>
    /// <param name="tagManager"></param>
    /// <param name="member"></param>
    /// <returns></returns>
    private static string? GetValuesFromTagManager(object? tagManager, object? member)
    {
        string? result = "";
        // A non-empty member selects the first child whose AtomicName equals it exactly (ordinal,
        // case-sensitive) and stops the loop. An empty string selects every child. Matched
        // children are always read with a null member, so each one gives its default property.
        bool hasMember = !string.IsNullOrEmpty((string)member);
        foreach (var item in (tagManager as Kernel.Tag.TagManager).Tags)
        {
            var tag = item as Kernel.Tag.ITypeString;
            if (tag == null)
                continue;
            if (tag.AtomicName == (string)member || (string)member == "")
            {
                result += GetValuesFromTag(tag, null) + "</>";
                if (hasMember)
                    break;
            }
        }
        return result;
    }

    private static string? GetValuesFromVector(object? vector, object? member)
    {
        // Unlike the manager case, the member is passed down to every element, so each element
        // reports the same property.
        string? p = "";
        var abstractVector = vector as Kernel.Tag.AbstractVector;
        Kernel.Tag.ITypeString bv = default;
        abstractVector.Reset();
        while (abstractVector.MoveNext())
        {
            bv = abstractVector.Current;
            p += GetValuesFromTag(bv, (string)member) + "</>";
        }
        return p;
    }

    /// <summary>
    /// Get the tag name from the full name path
    /// </summary>
    /// <param name="tag"></param>
    /// <param name="member"></param>
    /// <returns></returns>
    public static string GetNameFromTag(Kernel.Tag.ITypeString tag, string member)
    {
        string s = string.Empty;
        if (tag is Kernel.Tag.ITag)
            s = GetFullName(tag, member);
        else if (tag is Kernel.Tag.TagManager)
            s = GetNamesFromTagManager(tag, member);
        else if (tag is Kernel.Tag.Vector1Dim)
            s = GetNamesFromVector(tag, member);
        if (s.EndsWith("</>"))
            s = s[..^3];
        return s;
    }

    private static string? GetFullName(object? tag, object? member)
    {
        string? s = "";
        s = (string)(tag as Kernel.Tag.ITag).Name.Value;
        return s;
    }

    private static string? GetNamesFromTagManager(object? tagManager, object? member)
    {
        string p = "";
        // Mirrors GetValuesFromTagManager: one matching child when member is non-empty, every
        // child when it is "", each child resolved with a null member.
        bool hasMember = !string.IsNullOrEmpty((string)member);
        foreach (var item in (tagManager as Kernel.Tag.TagManager).Tags)
        {
            var tag = item as Kernel.Tag.ITypeString;
            if (tag == null)
                continue;
            if (tag.AtomicName == (string)member || (string)member == "")
            {
                p += GetNameFromTag(tag, null) + "</>";
                if (hasMember)
                    break;
            }
        }
        return p;
    }

    private static string? GetNamesFromVector(object? vector, object? member)
    {
        string? p = "";
        var abstractVector = vector as Kernel.Tag.AbstractVector;
        Kernel.Tag.ITypeString bv = default;
        abstractVector.Reset();
        while (abstractVector.MoveNext())
        {
            bv = abstractVector.Current;
            p += GetNameFromTag(bv, (string)member) + "</>";
        }
        return p;
    }

    /// <summary>
    /// tags and properties are parallel arrays, so properties needs at least tags.Length entries.
    /// Every branch increments index exactly once, which keeps result[index] aligned with tags[i].
    /// An entry whose Key is "" marks a request that could not be resolved.
    /// </summary>
    public static ChangedItemWithType[] SubscribeTags(string[] tags, int[] properties, string pageGuid,
        ref WebViewer viewer)
    {
        ChangedItemWithType[] result = new ChangedItemWithType[tags.Length];
        int index = 0;
        string[] links = tags;
        for (int i = 0; i < links.Length; i++)
        {
            string tag_name = links[i];
            result[index] = new ChangedItemWithType();
            Kernel.Tag.ITagProperty property = null;
            // The first character of the formatted name is dropped before it is used for the
            // viewer and runtime lookups.
            string formatted_name = Kernel.Tag.TagManager.FormatName(tag_name).Substring(1);

            ViewerTagItem viewer_tag = null;
            // Viewer-local values are consulted only for property 0; a hit is returned at once
            // without any event subscription.
            if (viewer != null && properties[index] == 0)
                viewer_tag = viewer.GetViewerTagValue(formatted_name);
            if (viewer_tag != null)
            {
                result[index].Key = $"{formatted_name.ToUpper()};{properties[index]}";
                result[index].Value = viewer_tag.Value.ToString();
                result[index].Type = viewer_tag.Type;
                index++;
                continue;
            }

            /* get tag or vector */
            Kernel.Tag.ITypeString tag = Kernel.Tag.TagManager.GetRuntimeTagFromTagName(Kernel.Tag.ScreenTagItem.NormalizeRuntimeCall(formatted_name));
            Kernel.Tag.DynamicVector dynamicVector = tag as Kernel.Tag.DynamicVector;
            // When the requested index equals a dynamic vector's Size1 index, the size property
            // itself is what gets subscribed.
            if (dynamicVector != null && properties[index] == ((Kernel.Tag.Vector1Dim)dynamicVector).Size1.Index)
                property = ((Kernel.Tag.Vector1Dim)dynamicVector).Size1;

            if (property == null)
            {
                Kernel.Tag.ITag property_tag;
                // Managers and dynamic vectors are not ITag themselves, so the original path is
                // resolved again to find an ITag that can supply the property.
                if (tag is Kernel.Tag.TagManager || tag is Kernel.Tag.DynamicVector)
                    property_tag = Kernel.Tag.TagManager.GetFromFullPath(tag_name, false) as Kernel.Tag.ITag;
                else
                    property_tag = tag as Kernel.Tag.ITag;

                // Dummy tags are handled the same way as unresolved ones, in the else branch.
                if (property_tag != null && !Kernel.Tag.TagManager.IsDummyTag((Kernel.Tag.ITypeString)property_tag))
                {
                    property = property_tag.GetProperty(properties[index]);
                    if (property == null)
                    {
                        result[index].Key = "";
                        index++;
                        continue;
                    }
                }
                else
                {
                    // Property 1 on an unresolved tag, manager or vector only returns a name and
                    // never subscribes. Split('/')[1] takes the second segment, e.g. "Root/Child"
                    // gives "Child".
                    if (properties[index] == 1)
                    {
                        result[index].Key = tag_name.ToUpper();
                        if (tag is Kernel.Tag.AbstractVector)
                            result[index].Value = Kernel.Tag.TagManager.GetVectorFullName(tag as Kernel.Tag.DynamicVector);
                        else if (tag is Kernel.Tag.TagManager)
                            result[index].Value = (tag as Kernel.Tag.TagManager).Name;
                        if (result[index].Value != null && result[index].Value.Contains('/'))
                            result[index].Value = result[index].Value.Split('/')[1];
                    }
                    else
                        result[index].Key = "";
                    index++;
                    continue;
                }
            }

            // For example, tag "Tank1" with property 0 gives the key "TANK1;0", assuming
            // FormatTagName leaves the name as it is.
            var name_index = string.Format("{0};{1}", TagKey.FormatTagName(tag_name), properties[index]).ToUpper();
            Kernel.Tag.ITagProperty quality = null;
            // Quality is tracked only for property 0, and only when the owning tag does not keep
            // showing its value on bad quality.
            if (property.Index == 0)
            {
                var owner = property.Tag as Kernel.Tag.ITag;
                if (owner != null && !owner.ValueOnBadQuality.ValueBool)
                    quality = owner.Quality;
            }

            // subscribe the events 
            if (!WebApiServer.IndexToEvent.ContainsKey(name_index))
            {
                // Events are created only when a key is first seen; later pages asking for the
                // same key reuse the event and just add their guid below.
                var event_value = engine.CreateEvent(Kernel.Engine.EngEventType.VALUE_CHANGED, Kernel.Tag.TagEventType.VALUE_CHANGED);
                event_value.Info = property;
                property.Subscribe(event_value, true, false);
                WebApiServer.IndexToEvent.Add(name_index, event_value);

                if (quality != null && name_index.Contains(";0"))
                {
                    // The quality key swaps the first ";0" for ";4", e.g. "TANK1;0" becomes
                    // "TANK1;4". It is registered only when the value event is first created.
                    var quality_index = $"{name_index.Substring(0, name_index.IndexOf(";0"))};{4}";
                    if (!WebApiServer.IndexToEvent.ContainsKey(quality_index))
                    {
                        var event_quality = engine.CreateEvent(Kernel.Engine.EngEventType.VALUE_CHANGED,
                            Kernel.Tag.TagEventType.VALUE_CHANGED);
                        event_quality.Info = quality;
                        quality.Subscribe(event_quality, true, false);
                        WebApiServer.IndexToEvent.Add(quality_index, event_quality);
                    }
                }
            }

            result[index].Key = name_index;
            if (property.Type == EnumTagType.DateTime)
            {
                // Dates are formatted with the project format in the invariant culture. If the
                // format asks for "tt" but no AM/PM text appears, the designator is appended. The
                // result is wrapped in double quotes.
                string format = ProjectSettingsHandler.DateTimeFormatWithSeparator;
                DateTime date_time = property.ValueDateTime;
                string text = date_time.ToString(format, CultureInfo.InvariantCulture);
                if (format.Contains("tt") && !text.Contains("AM", StringComparison.OrdinalIgnoreCase) &&
                    !text.Contains("PM", StringComparison.OrdinalIgnoreCase))
                    text += property.ValueDateTime.ToString("tt", CultureInfo.InvariantCulture);
                result[index].Value = $"\"{text}\"";
            }
            else if (property.Value == null)
                result[index].Value = "";
            else if (property.Type == EnumTagType.Float)
            {
                // Any quality other than 192 shows "----". Commas are otherwise turned into dots,
                // so "3,5" is sent as "3.5".
                if (quality != null && quality.ValueInt != 192)
                    result[index].Value = "----";
                else if (property.ValueString.Contains(','))
                    result[index].Value = property.ValueString.Replace(',', '.');
                else
                    result[index].Value = property.ValueString;
            }
            else if (property.Type == EnumTagType.String)
                result[index].Value = Convert.ToString(property.Value) + "#";
            else if (tag is Kernel.Tag.TagManager)
            {
                // Managers report the last segment of their name, with backslashes treated as '/'.
                var name = (tag as Kernel.Tag.TagManager).Name.Replace("\\", "/");
                if (name.Contains('/'))
                    name = name.Split('/')[^1];
                result[index].Value = name;
            }
            else if (tag is Kernel.Tag.DynamicVector)
                result[index].Value = TagKey.FormatTagName(tag_name);
            else
                result[index].Value = quality == null || quality.ValueInt == 192
                    ? Convert.ToString(property.Value)
                    : "----";
            // The numeric EnumTagType value is sent so the page can tell how to read Value.
            result[index].Type = (int)property.Type;

            // Add to for the event to know for what it has to be alarmed
            lock (WebApiServer.IndexToId)
            {
                // IndexToId maps each key to the page guids it notifies; the lock guards both the
                // check-then-add of the list and the duplicate-free guid insert.
                if (!WebApiServer.IndexToId.ContainsKey(name_index))
                    WebApiServer.IndexToId.Add(name_index, new List<string>());
                if (!WebApiServer.IndexToId[name_index].Contains(pageGuid))
                    WebApiServer.IndexToId[name_index].Add(pageGuid);
            }

            if (viewer != null)
            {
                HashSet<string>? propertyIndexes = viewer.PropertyIndexes;
                bool lockTaken = false;
                try
                {
                    // Monitor.Enter with lockTaken followed by a guarded Exit behaves like a lock
                    // block: the monitor is released only if it was acquired.
                    System.Threading.Monitor.Enter(propertyIndexes, ref lockTaken);
                    viewer.PropertyIndexes.Add(name_index);
                }
                finally
                {
                    if (lockTaken)
                        System.Threading.Monitor.Exit(propertyIndexes);
                }
            }
            index++;
        }
        return result;
    }

    /// <summary>
    /// Returns the viewer's removed keys and empties the set, so each removal is reported once. A
    /// null viewer or an empty set gives an empty array.
    /// </summary>
    public static string[] CheckRemovedTags(WebViewer viewer)
    {
        string[] result = new string[] { };
        if (viewer != null)
        {
            if (viewer.RemovedProperties.Count > 0)
            {
                result = viewer.RemovedProperties.ToArray();
                viewer.RemovedProperties.Clear();
            }
        }
        return result;
    }

    /// <summary>
    /// Checks for the current Session that is rendering the page that the
    /// screen needs to be reload because if it is reloaded it will create a 
    /// new screen for the current session of the page.
    /// </summary>
    /// <returns></returns>
    public static bool CheckNeedsReload(WebViewer viewer,string docName)
    {
        // The first call for a document stores the current SavedVersion and returns false. Later
        // calls return true once after the version moves (e.g. stored 3, current 4), then store
        // the new value, so the next call returns false again.
        if (viewer == null)
        {
            return false;
        }

        int currentCount;

        if (!viewer.TagManagerVersion.TryGetValue(docName, out currentCount))
        {
            viewer.TagManagerVersion.Add(docName, Kernel.Tag.TagManager.SavedVersion);
            return false;
        }

        var result = currentCount != Kernel.Tag.TagManager.SavedVersion;
        viewer.TagManagerVersion[docName] = Kernel.Tag.TagManager.SavedVersion;

        return result;
    }

    /// <summary>
    /// Requests for the current page session all the values
    /// </summary>
    /// <returns></returns>
    public static ChangedItemWithType[] CheckDataWithType(WebViewer viewer,string docName, string screenPath)
    {
        ChangedItemWithType[] changedItemWithTypes = null;
        if (viewer != null)
        {
            // Both the overall counter and the per-document counter are bumped on every poll, even
            // when no items are queued.
            viewer.IncrementCount();
            viewer.IncrementCount(docName);
            lock (viewer.Items)
            {
                /* get the tag events of the current session*/
                List<ChangedItemWithType> changedItems;
                // Items are keyed by screenPath and docName joined with no separator. A null
                // result means there is no viewer or no queue for that key.
                if (viewer.Items.TryGetValue(screenPath+docName, out changedItems))
                {
                    // The queue is copied and then cleared while the Items lock is held, so each
                    // change is handed out once and none can be added between the copy and the
                    // clear.
                    changedItemWithTypes = new ChangedItemWithType[changedItems.Count];
                    for (int i = 0; i < changedItems.Count; i++)
                    {
                        changedItemWithTypes[i] = changedItems[i];
                    }
                    // after fetching the result just delete the changed tags
                    changedItems.Clear();
                }
            }
        }
        return changedItemWithTypes;
    }
}
