/*
 * Filters a collection view of list box items by the text in a search box and by tag type. The
 * constructor parses the box's text into a search string and two wildcard flags, stores them with
 * the view in a FilterContext, sets the view's filter to its Matches method and subscribes to
 * TextChanged. Each text change parses the text again and refreshes the view, which runs Matches
 * on every item again. An item passes only if its text is non-empty, its feeder entry has the
 * requested type (unless the type is "All"), and the text fits the wildcard pattern.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;

namespace Editors.Controls_Old.Filters_Old
{
    class TagListFilter
    {
        public TagListFilter(ICollectionView iCollectionView, TextBox textBox, string v)
        {
            FilterContext context = new FilterContext();
            context.TagType = v;
            context.SearchBox = textBox;
            context.View = iCollectionView;
            context.SearchText = context.SearchBox.Text;


            context.LeadingWildcard = false;
            context.TrailingWildcard = false;

            // A lone "*" becomes the empty string, which matches every non-empty item because
            // IndexOf of an empty string returns 0.
            if (context.SearchText.Equals("*"))
            {
                context.SearchText = "";
            }

            if (context.SearchText.Contains("*"))
            {
                if (context.SearchText.IndexOf("*") == 0)
                {
                    context.LeadingWildcard = true;
                }
                if (context.SearchText.LastIndexOf("*") == context.SearchText.Length - 1)
                {
                    context.TrailingWildcard = true;
                }
                // Stars are removed only when one sits at an edge, so a star only in the middle,
                // as in "a*b", stays and is searched for as a literal character.
                if (context.TrailingWildcard || context.LeadingWildcard)
                {
                    context.SearchText = context.SearchText.Replace("*", "");
                }
            }

            context.View.Filter = new Predicate<object>(context.Matches);
            context.SearchBox.TextChanged += new TextChangedEventHandler(context.OnSearchTextChanged);

        }

        /// <summary>
        /// Holds the state shared by the view's filter predicate and the text-change handler.
        /// </summary>
        private sealed class FilterContext
        {
            public string TagType;
            public TextBox SearchBox;
            public ICollectionView View;
            public string SearchText;
            public bool LeadingWildcard;
            public bool TrailingWildcard;

            internal bool Matches(object obj)
            {
                ItemContext item;
                TextBlock textBlock;
                string theString;
                ServiceCommonTypes.Tags.TagPickerFeederItem selectFilter;
                int index;

                item = new ItemContext();
                item.Value = obj;
                // Each item must be a ListBoxItem whose Content is a TextBlock.
                textBlock = ((ListBoxItem)item.Value).Content as TextBlock;
                item.Value = textBlock.Text.ToString();
                theString = item.Value as string;
                if (string.IsNullOrEmpty(theString))
                {
                    return false;
                }
                // Finds the first feeder entry whose Name equals the item text; an item with no
                // entry skips the type check.
                selectFilter = Editors.Controls.TagPickerFeeder.Instance.Feeder.FirstOrDefault(new Func<ServiceCommonTypes.Tags.TagPickerFeederItem, bool>(item.HasName));
                if (selectFilter != null && !TagType.Equals("All"))
                {
                    if (!selectFilter.Type.Equals(TagType))
                    {
                        return false;
                    }
                }
                index = theString.IndexOf(SearchText, 0, StringComparison.InvariantCultureIgnoreCase);
                // "*bar" needs the text to occur after the first character: "foobar" gives a last
                // index of 3 and passes, while "bar" gives 0 and fails.
                if (LeadingWildcard && !TrailingWildcard)
                {
                    index = theString.LastIndexOf(SearchText, StringComparison.InvariantCultureIgnoreCase);
                    return index > 0;
                }
                // "foo*" needs at least one character after the first occurrence: "foobar" gives
                // 0+3<6 and passes, while "foo" gives 3<3 and fails.
                if (!LeadingWildcard && TrailingWildcard)
                {
                    if (index <= -1)
                    {
                        return false;
                    }
                    return (index + SearchText.Length) < theString.Length;
                }
                // With both wildcards, characters are needed on both sides: "*oo*" on "foobar"
                // passes with last index 1 and 1+2<6.
                if (LeadingWildcard && TrailingWildcard)
                {
                    if (theString.LastIndexOf(SearchText, StringComparison.InvariantCultureIgnoreCase) <= 0)
                    {
                        return false;
                    }
                    return (index + SearchText.Length) < theString.Length;
                }
                // Without wildcards, any case-insensitive occurrence matches.
                return (index > -1);
            }
            internal void OnSearchTextChanged(object v, TextChangedEventArgs e)
            {
                // Wildcard flags are recomputed from the new text, as in the constructor.
                SearchText = SearchBox.Text;
                LeadingWildcard = false;
                TrailingWildcard = false;
                if (SearchText.Equals("*"))
                {
                    SearchText = "";
                }
                if (SearchText.Contains("*"))
                {
                    LeadingWildcard = SearchText.IndexOf("*") == 0;
                    TrailingWildcard = SearchText.LastIndexOf("*") == SearchText.Length - 1;
                    if (TrailingWildcard || LeadingWildcard)
                    {
                        SearchText = SearchText.Replace("*", "");
                    }
                }
                // Refresh makes the view run Matches on every item with the new state.
                View.Refresh();
            }
        }
        private sealed class ItemContext
        {
            public object Value;

            /// <summary>
            /// Value holds the item text, which Matches stores before searching the feeder.
            /// </summary>
            internal bool HasName(ServiceCommonTypes.Tags.TagPickerFeederItem tag)
            {
                return tag.Name == Value.ToString();
            }
        }
    }
}
