/*
 * Compares grid driver items for non-generic sorting: rows with a non-blank Tag come first, then
 * rows are ordered by one '¨'-separated TemplateItem field chosen by the column index, or by Tag
 * when that index is negative, with the ascending flag flipping the sign.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Kernel.Helpers.Drivers
{
    public class TemplateItemComparer : IComparer
    {
        private readonly int templateIndex;
        private readonly bool templateAscending;

        public TemplateItemComparer(int columnIndex, bool ascending)
        {
            this.templateIndex = columnIndex;
            this.templateAscending = ascending;
        }

        public int Compare(object x, object y)
        {
            var item1 = x as TagsGridDriverItem;
            var item2 = y as TagsGridDriverItem;
            // Null or non-TagsGridDriverItem arguments compare as equal to anything.
            if (item1 == null)
                return 0;
            if (item2 == null)
                return 0;
            var blank2 = string.IsNullOrWhiteSpace(item2.Tag);
            var blank1 = string.IsNullOrWhiteSpace(item1.Tag);
            // Blank-tag rows sort last regardless of direction: tag "A" against a blank tag
            // returns -1 even when descending.
            if (!blank1 && blank2)
                return -1;
            if (blank1 && !blank2)
                return 1;
            
            if (this.templateIndex >= 0)
            {
                string st1 = StringLine.GetElement(item1.TemplateItem, this.templateIndex, '¨');
                string st2 = StringLine.GetElement(item2.TemplateItem, this.templateIndex, '¨');
                // Negating String.Compare reverses the order; ties stay at 0.
                return this.templateAscending ? String.Compare(st1, st2) : -String.Compare(st1, st2);
            }
            else
            {
                // Rows that reach this line are either both tagged or both blank; with two blank
                // tags, a null tag is compared without throwing.
                return this.templateAscending ? String.Compare(item1.Tag, item2.Tag) : -String.Compare(item1.Tag, item2.Tag);
            }
            
        }
    }
}
