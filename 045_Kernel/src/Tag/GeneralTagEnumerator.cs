using System;
using System.Collections.Generic;

namespace Kernel.Tag
{
    /// <summary>
    /// Summary description for GeneralTagEnumerator
    /// </summary>
    public class GeneralTagEnumerator : TagEnumerator
    {
        /// <summary>
        /// Constructs a tag enumerator to iterate over a definition code.
        /// </summary>
        /// <param name="code">Definition code.</param>
        public GeneralTagEnumerator(string code, Dictionary<string, string> screenTagsDic = null) : base(code, screenTagsDic)
        {
        }
        /// <summary>
        /// Constructs a tag enumerator to iterate over a definition code.
        /// </summary>
        /// <param name="code">Definition code.</param>
        /// <param name="tm">
        /// Tag Manager where to search tags for those tags that were not declared inside this code.
        /// </param>
        public GeneralTagEnumerator(string code, TagManager tm, Dictionary<string, string> screenTagsDic)
                                    : base(code, tm, screenTagsDic)
        {
        }
        /// <summary>
        /// Creates any TagItem.
        /// </summary>
        /// <param name="tag">Tag name.</param>
        /// <param name="pos">Position on code</param>
        /// <returns>A newly created TagItem.</returns>
        protected override ITagItem CreateTagItem(string tag, int pos, TagManager tm, Dictionary<string, string> screenTagsDic)
        {
            return new GeneralTagItem(tag, pos, tm, screenTagsDic);
        }
        /// <summary>
        /// Finds the Tag of General Core
        /// </summary>
        /// <param name="tagItem">Tag Item to find.</param>
        public ITypeString FindTag(ITagItem tagItem)
        {
            return FindTag(tagItem, false, false);
        }
        public ITypeString FindTag(ITagItem tagItem, bool isUDT)
        {
            return FindTag(tagItem, false, isUDT);
        }
        /// <summary>
        /// Finds the Tag of General Core
        /// </summary>
        /// <param name="tagItem">Tag Item to find.</param>
        /// <param name="createIfDynamic">
        /// Indicates whether we need to create a tag if TagManager is a Dynamic vector.
        /// </param>
        public ITypeString FindTag(ITagItem tagItem, bool createIfDynamic, bool isUDT)
        {
            object result;
            ITypeString pretVal;
            bool createned = false;
            Vector2Dim v2;
            Vector3Dim v3;
            int type;
            Vector1Dim v1;
            int index1, index2, index3;
            // A null item is rejected outright, while an item whose tag is not found only yields
            // null.
            if (tagItem == null)
                throw new ArgumentException();
            // With isUDT set and a manager present, the lookup is in that manager; otherwise it is
            // in the shared TagsMap. Both use the upper-cased main tag.
            if (isUDT && _tm != null)
            {
                // Look for tag in TagManager.
                result = _tm.Get(tagItem.MainTag.ToUpper());
                pretVal = result as ITypeString;
            }
            // Look for tag in dictionary (internal).
            else
            {
                TagManager.TagsMap.TryGetValue(tagItem.MainTag.ToUpper(), out result);
                pretVal = result as ITypeString;
            }
            if (pretVal == null)
                return null;  // If the tag does not exist in the manager, then it does not exist on the code!

            // An index equal to the current size, e.g. [5] on a 5-element dynamic vector, appends
            // one element from the recipe and resolves to it. The index is evaluated as
            // GetIndexValue does, so a tag-based index is resolved first.
            if (createIfDynamic)
            {
                if (pretVal is DynamicVector && tagItem.Indexes.Length == 1)
                {
                    if (GetIndexValue(tagItem, 0) == ((DynamicVector)pretVal).Size1.ValueInt)
                    {
                        pretVal = ((DynamicVector)pretVal).AddFromRecipe();
                        createned = true;
                    }
                }
            }

            type = tagItem.Indexes.Length;
            if (pretVal == null)     
                return null;
            // Index counts other than 1 to 3, or a tag that is not a vector of that rank, leave
            // the tag unchanged.
            switch (type)
            {
                case 1:
                    // The new element is already the target, so indexing it again would be wrong.
                    if (createned)
                        break;
                    v1 = pretVal as Vector1Dim;
                    if (v1 != null)
                    {
                        index1 = GetIndexValue(tagItem, 0);
                        pretVal = v1[index1];
                    }
                    break;
                case 2:
                    v2 = pretVal as Vector2Dim;
                    if (v2 != null)
                    {
                        index1 = GetIndexValue(tagItem, 0);
                        index2 = GetIndexValue(tagItem, 1);
                        pretVal = v2[index1, index2];
                    }
                    break;
                case 3:
                    v3 = pretVal as Vector3Dim;
                    if (v3 != null)
                    {
                        index1 = GetIndexValue(tagItem, 0);
                        index2 = GetIndexValue(tagItem, 1);
                        index3 = GetIndexValue(tagItem, 2);
                        pretVal = v3[index1, index2, index3];
                    }
                    break;
            }
            if (pretVal == null)
                return null;
            // A missing element gives null; otherwise member parts after the dot are resolved
            // under the element.
            return FindMemberTag(tagItem.Member, pretVal, createIfDynamic);
        }

        /// <summary>
        /// Returns zero when the index is empty or cannot be parsed, so a bad index reads element 0
        /// rather than failing.
        /// </summary>
        private int GetIndexValue(ITagItem tagItem, int position)
        {
            int pretVal = 0;
            string code = null;
            GeneralTagEnumerator enumerator;
            if (!string.IsNullOrEmpty(tagItem.Indexes[position]))
            {
                // An index holding '@' or '#' is itself code naming other tags; it is parsed with
                // a nested enumerator that has no tag manager.
                if ((tagItem.Indexes[position].Contains('@'))||
                    (tagItem.Indexes[position].Contains('#')))
                {
                    enumerator = new GeneralTagEnumerator(tagItem.Indexes[position], ScreenTagsDic);
                    while (enumerator.MoveNext())
                    {
                        // Codes of valid items are concatenated; with '@' the first item is taken
                        // even if invalid, and later invalid items are skipped.
                        if ((enumerator.Current.IsValid)||
                            ((tagItem.Indexes[position].Contains('@'))&&
                            (code == null)))
                            code += enumerator.Current.Prop?.ValueString;
                    }
                    // The nested enumerator is disposed before parsing; its codes are already
                    // copied into the string.
                    enumerator.Dispose();
                    enumerator = null;
                    // If the concatenation is not a whole number, TryParse leaves zero, so e.g.
                    // codes "1" and "2" give 12 but "1" and "x" give 0.
                    if (code != null)
                    {
                        pretVal = 0;
                        int.TryParse(code, out pretVal);
                    }
                }
                else
                    int.TryParse(tagItem.Indexes[position], out pretVal);
            }
            return pretVal;
        }

        /// <summary>
        /// Walks the member chain one level at a time. When a step cannot be resolved, the deepest
        /// tag found so far is returned instead of null.
        /// </summary>
        private ITypeString FindMemberTag(ITagItem member, ITypeString parent, bool createIfDynamic)
        {
            TagManager manager;
            ITypeString value;
            bool createned = false;
            Vector2Dim vector2;
            Vector3Dim vector3;
            Vector1Dim vector1;
            int index1, index2, index3;
            if (member == null)
                return parent;
            manager = parent as TagManager;
            // Only tag managers have members, so a member reference under any other tag stops the
            // walk at that tag.
            if (manager == null)
                return parent;
            value = manager.Get(member.MainTag) as ITypeString;
            switch (member.Indexes.Length)
            {
                case 1:
                    // This follows the same append-on-size rule as FindTag, but only for
                    // one-dimensional member indexes.
                    if (createIfDynamic)
                    {
                        if (value is DynamicVector)
                        {
                            if (GetIndexValue(member, 0) == ((DynamicVector)value).Size1.ValueInt)
                            {
                                value = ((DynamicVector)value).AddFromRecipe();
                                createned = true;
                            }
                        }
                    }
                    if (createned)
                        break;
                    vector1 = value as Vector1Dim;
                    if (vector1 != null)
                    {
                        index1 = GetIndexValue(member, 0);
                        value = vector1[index1];
                    }
                    break;
                case 2:
                    vector2 = value as Vector2Dim;
                    if (vector2 != null)
                    {
                        index1 = GetIndexValue(member, 0);
                        index2 = GetIndexValue(member, 1);
                        value = vector2[index1, index2];
                    }
                    break;
                case 3:
                    vector3 = value as Vector3Dim;
                    if (vector3 != null)
                    {
                        index1 = GetIndexValue(member, 0);
                        index2 = GetIndexValue(member, 1);
                        index3 = GetIndexValue(member, 2);
                        value = vector3[index1, index2, index3];
                    }
                    break;
            }
            // An unknown member or a null element ends the walk at the parent.
            if (value == null)
                return parent;
            return FindMemberTag(member.Member, value, createIfDynamic);
        }
    }
}
