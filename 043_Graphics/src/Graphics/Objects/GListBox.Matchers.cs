using System;
using System.Windows.Controls;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    /// <summary>
    /// The small state holders the item handling of the list box searches its lists with (as
    /// GComboBox.Matchers).
    /// </summary>
    partial class GListBox
    {
        /// <summary>The selected text; matches the fixed item showing it.</summary>
        private sealed class ItemMatcher
        {
            public string selectedTextExpression;

            public bool MatchesSelectedText(GText item) => item?.Text != null && item.Text.Expression == selectedTextExpression;
        }

        /// <summary>A tag list entry; matches the list item built from it.</summary>
        private sealed class TagItemMatcher
        {
            public GListBoxTagItem cbTagItem;

            public bool MatchesItemTag(ListBoxItem item) => item?.Tag is GListBoxTagItem tagItem && tagItem.Equals(cbTagItem);
        }

        /// <summary>A tag list entry; matches the subscribed tag it came from.</summary>
        private sealed class SubscribedTagNameFilter
        {
            public GListBoxTagItem property;

            public bool MatchesTagName(GListBoxTag tag) => tag.CompareTo(property) == 0;
        }

        /// <summary>The member and position in the tag that a subscription reads the item names from.</summary>
        private sealed class MemberIndexKey
        {
            public string member;
            public int index;
        }

        /// <summary>Matches the subscribed tag of one item tag at one binding.</summary>
        private sealed class TagMemberMatcher
        {
            public MemberIndexKey MemberKey;
            public string tag;

            public bool MatchesTagAndMember(GListBoxTag listTag)
            {
                return string.Equals(listTag.TagName as string, tag, StringComparison.CurrentCultureIgnoreCase)
                    && string.Equals(listTag.MemberName as string, MemberKey.member, StringComparison.CurrentCultureIgnoreCase)
                    && listTag.Index == MemberKey.index;
            }
        }
    }
}
