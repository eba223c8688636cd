using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Graphics.Objects.Properties;
using Kernel.Engine;
using Kernel.Tag;

namespace Graphics.Objects
{
    /// <summary>
    /// The small state holders the item handling of the combo box searches its lists with, and
    /// the watch on the array size of the tags that fill the list.
    /// </summary>
    public partial class GComboBox
    {
        /// <summary>The item being removed; matches the hooked runtime entry shown by that item.</summary>
        private sealed class ComboItemScope
        {
            public ComboBoxItem ComboItem;

            public bool Matches(GComboBoxRuntimeItem runtimeItem)
            {
                return ComboItem?.Content is GComboBoxRuntimeItem shown && runtimeItem.Equals(shown);
            }
        }

        /// <summary>Matches the tag list entry an item of a tag came from.</summary>
        private sealed class PropertyTagMatcher
        {
            public GComboBoxTagItem Item;

            public bool NVAL0sOlyh8(GComboBoxTag tag) => tag.CompareTo(Item) == 0;
        }

        private sealed class PropertyNameFilter
        {
            public GComboBoxTagItem Tag;

            public bool Matches(GComboBoxTag tag) => tag.CompareTo(Tag) == 0;
        }

        /// <summary>The member and position in the tag that a subscription reads the option names from.</summary>
        private sealed class TagBinding
        {
            public string MemberName;
            public int Index;
        }

        /// <summary>Matches the tag list entry of one option tag at one binding.</summary>
        private sealed class TagMatchFilter
        {
            public TagBinding Key;
            public string TagName;

            public bool Matches(GComboBoxTag tag)
            {
                return string.Equals(tag.TagName, TagName, StringComparison.CurrentCultureIgnoreCase)
                    && string.Equals(tag.MemberName, Key.MemberName, StringComparison.CurrentCultureIgnoreCase)
                    && tag.Index == Key.Index;
            }
        }

        /// <summary>The selected text; matches the fixed item showing it.</summary>
        private sealed class ExpressionState
        {
            public string Value;

            public bool Matches(GText item) => item?.Text != null && item.Text.Expression == Value;
        }

        private Dictionary<GComboBoxRuntimeItem, ITagProperty> sizeProperties;
        private Dictionary<GComboBoxRuntimeItem, IEvent> sizeEvents;

        /// <summary>
        /// Replaces the watch on the array size of one tag member at one list position (an event
        /// with Id 2, which rebuilds the list); with activate false it only removes the old watch.
        /// </summary>
        private void SubscribeTagSize(string tagName, int index, bool activate, string member = "")
        {
            if (string.IsNullOrEmpty(tagName))
                return;
            if (tagName.Contains('#'))
                tagName = GetScreenTagName(tagName, true);
            if (string.IsNullOrEmpty(tagName))
                return;
            tagName = tagName.Replace("@", "").ToUpper();

            sizeProperties ??= new Dictionary<GComboBoxRuntimeItem, ITagProperty>();
            sizeEvents ??= new Dictionary<GComboBoxRuntimeItem, IEvent>();

            var key = new GComboBoxRuntimeItem { TagName = string.Format("{0};{1}", tagName, member).ToUpper(), Index = index };
            if (sizeProperties.TryGetValue(key, out ITagProperty old))
            {
                if (sizeEvents.TryGetValue(key, out IEvent oldEvent))
                {
                    old.Subscribe(oldEvent, false, false);
                    lock (sizeEvents)
                        sizeEvents.Remove(key);
                }
                sizeProperties.Remove(key);
            }

            if (!activate || _engine == null)
                return;

            ITagProperty size = ViewerTagManager.GetDynamicVectorSize(tagName);
            if (size == null)
                return;

            IEvent ev = _engine.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
            ev.Id = 2;
            ev.Info = size;
            ev.Handler = this;
            sizeProperties.Add(key, size);
            lock (sizeEvents)
                sizeEvents.Add(key, ev);
            size.Subscribe(ev, true, false);
        }
    }
}
