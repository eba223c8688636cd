using System.Collections;
using System.Collections.Generic;
using Editors.Controls;

namespace Memento.Controls
{
    /// <summary>
    /// Undo steps of a TagsGrid. The views keep the grid's rows (oTagsList) and its pending saves
    /// (UpdatedItems) in their undo target list; a step names both by their position in that list
    /// and the row by its index in the rows. Restoring a step gives the step that redoes it.
    /// </summary>
    public abstract class TagsGridMemento : IMemento<ArrayList>
    {
        protected int listIndex;
        protected int updatedIndex;
        protected int rowIndex;

        protected TagsGridMemento(int listIndex, int updatedIndex, int rowIndex)
        {
            this.listIndex = listIndex;
            this.updatedIndex = updatedIndex;
            this.rowIndex = rowIndex;
        }

        protected IList<TagsListItem> Rows(ArrayList target)
        {
            return target[listIndex] as IList<TagsListItem>;
        }

        protected List<TagsListItem> Updated(ArrayList target)
        {
            return updatedIndex < 0 ? null : target[updatedIndex] as List<TagsListItem>;
        }

        /// <summary>
        /// Records in the pending saves that the row's tag is (again) to be saved.
        /// </summary>
        protected static void MarkUpdated(List<TagsListItem> updated, TagsListItem row)
        {
            if (updated == null || string.IsNullOrEmpty(row.Tag))
                return;
            int idx = updated.FindIndex(u => u.Tag == row.Tag);
            TagsListItem copy = (TagsListItem)row.Clone();
            if (idx == -1)
            {
                copy.Action = TGAction.New;
                updated.Add(copy);
            }
            else if (updated[idx].Action == TGAction.Deleted)
                updated.RemoveAt(idx);
            else
            {
                copy.Action = updated[idx].Action;
                updated[idx] = copy;
            }
        }

        /// <summary>
        /// Records in the pending saves that the row's tag is to be removed, as the grid's
        /// AddItemToRemove does: a tag still New is simply forgotten.
        /// </summary>
        protected static void MarkRemoved(List<TagsListItem> updated, TagsListItem row)
        {
            if (updated == null || string.IsNullOrEmpty(row.Tag))
                return;
            TagsListItem pending = updated.Find(u => u.Tag == row.Tag);
            if (pending == null)
            {
                TagsListItem copy = (TagsListItem)row.Clone();
                copy.Action = TGAction.Deleted;
                updated.Add(copy);
            }
            else if (pending.Action == TGAction.New)
                updated.Remove(pending);
            else
                pending.Action = TGAction.Deleted;
        }

        public abstract IMemento<ArrayList> Restore(ArrayList target);
    }

    /// <summary>
    /// A row inserted at rowIndex: restoring removes it again.
    /// </summary>
    public class TagsGridInsertMemento : TagsGridMemento
    {
        public TagsGridInsertMemento(int listIndex, int updatedIndex, int rowIndex, bool restored)
            : base(listIndex, updatedIndex, rowIndex)
        {
        }

        public override IMemento<ArrayList> Restore(ArrayList target)
        {
            IList<TagsListItem> rows = Rows(target);
            TagsListItem row = rows[rowIndex];
            TagsGridRemoveMemento redo = new TagsGridRemoveMemento(listIndex, updatedIndex, rowIndex, (TagsListItem)row.Clone(), true);
            rows.RemoveAt(rowIndex);
            MarkRemoved(Updated(target), row);
            return redo;
        }
    }

    /// <summary>
    /// A row removed from rowIndex: restoring puts a copy of it back there.
    /// </summary>
    public class TagsGridRemoveMemento : TagsGridMemento
    {
        private TagsListItem item;

        public TagsGridRemoveMemento(int listIndex, int updatedIndex, int rowIndex, TagsListItem item, bool restored)
            : base(listIndex, updatedIndex, rowIndex)
        {
            this.item = (TagsListItem)item.Clone();
        }

        public override IMemento<ArrayList> Restore(ArrayList target)
        {
            IList<TagsListItem> rows = Rows(target);
            TagsListItem row = (TagsListItem)item.Clone();
            int index = rowIndex < 0 || rowIndex > rows.Count ? rows.Count : rowIndex;
            rows.Insert(index, row);
            MarkUpdated(Updated(target), row);
            return new TagsGridInsertMemento(listIndex, updatedIndex, index, true);
        }
    }

    /// <summary>
    /// A row at rowIndex whose tag and item were changed: restoring gives it back the old ones.
    /// </summary>
    public class TagsGridReplaceMemento : TagsGridMemento
    {
        private string tag;
        private string item;

        public TagsGridReplaceMemento(int listIndex, int updatedIndex, int rowIndex, string tag, string item)
            : base(listIndex, updatedIndex, rowIndex)
        {
            this.tag = tag;
            this.item = item;
        }

        public override IMemento<ArrayList> Restore(ArrayList target)
        {
            TagsListItem row = Rows(target)[rowIndex];
            List<TagsListItem> updated = Updated(target);
            TagsGridReplaceMemento redo = new TagsGridReplaceMemento(listIndex, updatedIndex, rowIndex, row.Tag, row.Item);
            if (row.Tag != tag)
                MarkRemoved(updated, row);
            row.Tag = tag;
            row.Item = item;
            MarkUpdated(updated, row);
            return redo;
        }
    }
}
