/*
 * Expands a tag name into the tag names it resolves to, keeps the shared tagList in step with
 * them, and builds one combo-box item for each property value of each name. The items are then
 * paired by position with property data fetched for their tag names, and each pair is passed to
 * SyncTagItem together with the handler. The activate flag decides whether already-known items are
 * skipped and whether matched tagList entries are removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using System.Threading;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using Kernel.Engine;
using Kernel.Tag;
using Microsoft.Win32;
using ServiceCommonTypes.Tags;

namespace Graphics.Objects;

public partial class GComboBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
{
    #region Methods

    /// <summary>
    ///     Subscribe a tag to a managed object
    /// </summary>
    /// <param name="e">Engine instance</param>
    /// <param name="activate">Determine whether we want to activate or to deactivate</param>
    /// <param name="tagName">Tag name</param>
    /// <param name="index">index in the tag</param>
    /// <param name="member">member name in the tag</param>
    /// <param name="handler">Tag event handler</param>
    public void SubscribeTag(IEngine e, bool activate, string tagName, int index, IEventHandler handler,
        string member = "")
    {
        // One binding is shared by every filter below, so all resolved names use the same member
        // and index.
        var binding = new TagBinding
        {
            MemberName = member,
            Index = index
        };

        // Both lists are created lazily so the lookups further down never see null.
        tagItems ??= new List<GComboBoxTagItem>();

        if (tagList == null) tagList = new List<GComboBoxTag>();

        tagName = tagName.Replace("@", "");

        if (tagName.Contains('#')) tagName = GetScreenTagName(tagName, true);

        // Subscribe from one to N keys
        if (string.IsNullOrEmpty(tagName)) return;

        // Each value returned here is treated as a separate tag name and handled on its own.
        var content = ViewerTagManager.GetTagValues(tagName, binding.MemberName);
        var items = new List<GComboBoxTagItem>();
        var keys = new List<string>();

        foreach (var name in content)
        {
            var filter = new TagMatchFilter
            {
                Key = binding,
                TagName = name
            };

            var gTag = new GComboBoxRuntimeItem
            {
                TagName = filter.TagName,
                Index = filter.Key.Index
            };

            if (activate)
            {
                if (ContainsItem(gTag))
                {
                    //We had already subscribed
                    continue;
                }
            }

            // Unlike the ContainsItem check, this skip applies both when activating and when
            // deactivating.
            if (runtimeItems.Contains(gTag)) continue;

            var t = tagList.FirstOrDefault(filter.Matches);

            string[] l;
            // For names containing ';', values are fetched using only the part before the first
            // ';', while TagName keeps the full string.
            if (filter.TagName.Contains(";"))
                l = ViewerTagManager.GetTagValues(filter.TagName.Split(';')[0], filter.Key.MemberName);
            else
                l = ViewerTagManager.GetTagValues(filter.TagName, filter.Key.MemberName);

            var locked = false;

            // An existing entry has its properties refreshed and is removed from tagList only when
            // deactivating.
            if (t != null)
            {
                t.Properties = l;

                try
                {
                    // The locked flag makes sure Monitor.Exit runs only if Enter actually took the
                    // lock.
                    Monitor.Enter(tagList, ref locked);
                    if (!activate) tagList.Remove(t);
                }
                finally
                {
                    if (locked) Monitor.Exit(tagList);
                }
            }
            else
            {
                // When no entry matches, a new one is added whatever the value of activate.
                t = new GComboBoxTag
                {
                    TagName = filter.TagName,
                    MemberName = filter.Key.MemberName,
                    Properties = l,
                    Index = filter.Key.Index
                };

                try
                {
                    Monitor.Enter(tagList, ref locked);
                    tagList.Add(t);
                }
                finally
                {
                    if (locked) Monitor.Exit(tagList);
                }
            }

            // IndexOf returns the first occurrence, so duplicate values share one index, for
            // example ["a","b","a"] gives 0, 1, 0.
            foreach (var k in l)
            {
                var tagItem = new GComboBoxTagItem
                {
                    TagName = filter.TagName,
                    MemberName = filter.Key.MemberName,
                    Property = k,
                    TagIndex = filter.Key.Index
                };

                // Order
                tagItem.Index = l.ToList().IndexOf(k);
                // keys stays parallel to items, one tag name per item, so the same name repeats
                // once for each of its properties.
                keys.Add(filter.TagName);
                items.Add(tagItem);
            }
        }

        var properties = ViewerTagManager.GetTagsProperties(keys);

        var i = 0;
        // Pairing is by position, so once items run out, any remaining properties are ignored.
        foreach (var prop in properties)
            if (items.Count > i)
            {
                var data = items[i];
                SyncTagItem(activate, prop.Value, data, handler);
                i++;
            }
    }

    #endregion
}
