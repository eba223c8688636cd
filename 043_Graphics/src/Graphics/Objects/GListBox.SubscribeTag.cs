/*
 * Subscribes a list box to one tag name and the concrete tags it expands to, building one list
 * item per tag property. Each expanded name is skipped if marked removed, then matched against or
 * added to the shared m_lSubscribedTags list, whose changes are made under a lock on that list.
 * Its properties become GListBoxTagItem entries, kept in step with a list of their tag names.
 * Properties fetched for those names are finally paired with the items by position and passed to
 * AddListBoxTagItem.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Xml.Linq;
using System.Xml.Serialization;
using Kernel.Tag;
using Kernel.Engine;
using ServiceCommonTypes.Tags;

namespace Graphics.Objects // inherit from GObject
{
    internal partial class GListBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, Properties.INumberOfDecimals
    {
        public void SubscribeTag(IEngine e, Boolean activate, String tagName, int index, IEventHandler handler, string member = "")
        {
            // One key holds the member and index, and every expanded name below shares it.
            MemberIndexKey re = new MemberIndexKey();
            re.member = member;
            re.index = index;

            //prepare list when first tag is subscribing
            if(m_lSubscribedItems == null)
                m_lSubscribedItems = new List<GListBoxTagItem>();
            if (m_lSubscribedTags == null)
                m_lSubscribedTags = new List<GListBoxTag>();

            // All "@" characters are removed, and names containing '#' are resolved first; an
            // empty result returns after the lists are prepared.
            tagName = tagName.Replace("@", "");
            if (tagName.Contains('#'))
                tagName = GetScreenTagName(tagName, true);
            if (String.IsNullOrEmpty(tagName))
                return;

            // An empty array here means no items are added.
            String[] names = ViewerTagManager.GetTagValues(tagName, re.member);

            List<GListBoxTagItem> lti = new List<GListBoxTagItem>();
            List<String> lts = new List<String>();

            foreach(String name in names)
            {
                TagMemberMatcher tagInfo = new TagMemberMatcher();
                tagInfo.MemberKey = re;
                tagInfo.tag = name;

                GListBoxRuntimeItem rt = new GListBoxRuntimeItem();
                rt.TagName = tagInfo.tag;
                rt.Index = tagInfo.MemberKey.index;
                // Items that IsItemRemoved reports are skipped only when activating, while
                // _removedRuntimeItems is checked in both cases.
                if (activate)
                {
                    if (IsItemRemoved(rt))
                        continue;
                }
                if (_removedRuntimeItems.Contains(rt))
                    continue;

                GListBoxTag tag = m_lSubscribedTags.FirstOrDefault(tagInfo.MatchesTagAndMember);

                String[] props = null;
                // Only the text before the first ';' is queried, so "Pump1;x" uses "Pump1".
                if (tagInfo.tag.Contains(";"))
                    props = ViewerTagManager.GetTagValues(tagInfo.tag.Split(';')[0], tagInfo.MemberKey.member);
                else
                    props = ViewerTagManager.GetTagValues(tagInfo.tag, tagInfo.MemberKey.member);

                if (tag == null)
                {
                    tag = new GListBoxTag();
                    tag.TagName = tagInfo.tag;
                    tag.MemberName = tagInfo.MemberKey.member;
                    tag.Properties = props;
                    tag.Index = tagInfo.MemberKey.index;

                    try
                    {
                        Monitor.Enter(m_lSubscribedTags);
                        m_lSubscribedTags.Add(tag);
                    }
                    finally
                    {
                        Monitor.Exit(m_lSubscribedTags);
                    }
                }
                else
                {
                    tag.Properties = props;

                    try
                    {
                        Monitor.Enter(m_lSubscribedTags);
                        // When deactivating, an existing entry is dropped from the list, but its
                        // items are still built below.
                        if (!activate)
                            m_lSubscribedTags.Remove(tag);
                    }
                    finally
                    {
                        Monitor.Exit(m_lSubscribedTags);
                    }
                }

                foreach (String prop in props)
                {
                    GListBoxTagItem item = new GListBoxTagItem();

                    item.TagName = tagInfo.tag;
                    item.MemberName = tagInfo.MemberKey.member;
                    item.Property = prop;
                    item.TagIndex = tagInfo.MemberKey.index;
                    // The index is that of the first equal property, so ["A","B","A"] gives 0, 1,
                    // 0.
                    item.Index = props.ToList().IndexOf(prop);

                    // The tag name is added once per property, so lts stays parallel to lti.
                    lts.Add(tagInfo.tag);
                    lti.Add(item);
                }
            }

            Dictionary<TagKey, ITagProperty> dict = ViewerTagManager.GetTagsProperties(lts);
            int itemIndex = 0;
            // Entries are matched to lti by enumeration position; those beyond lti's count are
            // ignored.
            foreach (KeyValuePair<TagKey, ITagProperty> pair in dict)
            {
                if (lti.Count > itemIndex)
                {
                    AddListBoxTagItem(activate, pair.Value, lti[itemIndex], handler);
                    itemIndex++;
                }
            }
        }
    }
}
