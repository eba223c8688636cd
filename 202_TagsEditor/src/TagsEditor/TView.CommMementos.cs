/*
 * Records undo mementos for tag property edits and manages which property panel is shown for the
 * selected tag. Each Push method captures a row index, the tag's short name and the current value,
 * then passes the memento to PushTagMemento, which feeds the shared undo history. SwapPendingName
 * keeps TagNameSet and ChangedTagNameSet in step during renames. When no tag is selected,
 * SelectPropertyForTag shows the document's properties and clears the old secondary panel from a
 * background thread that posts back to the UI dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Threading;
using TagsEditor.Controls;
using TagsEditor.Controls.TagsList;
using TagsEditor.DockableWindow;
using TagsEditor.Mementos;
using TagsEditor.PropertyObjects;
using WPFHelpers;
using WPFHelpers.DataVirtualization;
using Editors;
using Kernel.Tag;

namespace TagsEditor
{
    public partial class TView : IView
    {
        #region Members

        public void PushCommMemento(int iIndex, ITag oTag)
        {
            // The short name is the second '/'-separated segment: "Group/Pump1" yields "Pump1" and
            // "a/b/c" yields "b". A name with no '/' makes the index throw, and the same holds for
            // the other tag Push methods.
            TagMemento memento = new TagCommMementos.TagCommMemento(iIndex, oTag.Name.ValueString.Split('/')[1], oTag.Comm.ValueString);
            PushTagMemento(memento);
        }
        public void PushOpcAccessMemento(int iIndex, ITag oTag)
        {
            TagMemento memento = new OpcAccessMementos.OpcAccessMemento(iIndex, oTag.Name.ValueString.Split('/')[1], oTag.OPCAccess.ValueInt);
            PushTagMemento(memento);
        }
        public void PushIsViewerTagMemento(int iIndex, ITag oTag)
        {
            TagMemento memento = new IsViewerTagMementos.IsViewerTagMemento(iIndex, oTag.Name.ValueString.Split('/')[1], oTag.IsViewerTag);
            PushTagMemento(memento);
        }
        public void PushValueOnBadQualityMemento(int iIndex, ITag oTag)
        {
            TagMemento memento = new ValueOnBadQualityMementos.ValueOnBadQualityMemento(iIndex, oTag.Name.ValueString.Split('/')[1], oTag.ValueOnBadQuality.ValueBool);
            PushTagMemento(memento);
        }
        public void PushCommDynamicMemento(int iIndex, DynamicVector vector)
        {
            TagMemento memento = new DynamicVectorCommMementos.DynamicVectorCommMemento(iIndex, vector.CommUri.Uri);
            PushTagMemento(memento);
        }

        public void PushTagMemento(Mementos.TagMemento memento)
        {
            if (!allowUndoRedo)
                return; // забить на undoredo

            // Changes applied by an undo or redo come back through here, and recording them would
            // add the replayed change as a new history entry.
            if (!undoHistory.InUndoRedo)
                undoHistory.Do(memento);
        }

        #endregion

        #region Property Helpers

        /// <summary>
        /// Moves a name from TagNameSet to ChangedTagNameSet and reserves the new one. Example:
        /// with TagNameSet {A}, SwapPendingName("A", "B") leaves {B}, adds A to ChangedTagNameSet
        /// and returns true. If curName is already in the set nothing changes and the result is
        /// just setName == curName, so ("A", "A") returns true while ("A", "C") with C taken
        /// returns false.
        /// </summary>
        internal bool SwapPendingName(string setName, string curName)
        {
            if ((setName == null) || (curName == null))
                return false;

            bool nameTaken = false;
            foreach (var item in TagNameSet)
            {
                if (item == curName)
                {
                    nameTaken = true;
                    break;
                }
            }

            if (TagNameSet.Contains(setName) && !nameTaken)
            {
                TagNameSet.Remove(setName);
                ChangedTagNameSet.Add(setName);
                TagNameSet.Add(curName);
                return true;
            }

            return setName.Equals(curName);
        }

        private void SelectPropertyForTag(TagWrapper Wrapper, bool fForceSelection)
        {
            // Чтобы при выделении Существующего в таблице свойства повторно под это свойство не создавал
            if (!isDirty && lastSelectedIndex == TagList.SelectedIndex)
            {
                if (TagList.CompareSelectedItemsWithOne(true, false, true))
                    return;
            }

            if (Wrapper != null)
            {
                // A wrapper without a name is replaced by one built from the document's tag at the
                // selected row, but only when that row index is not negative.
                if (Wrapper.Name == null && TagList.SelectedItem is DataWrapper<TagWrapper>)
                {
                    if (TagList.SelectedItem.Index >= 0)
                    {
                        // Создаем. 
                        Wrapper = new TagWrapper(this, ((Document as TDocument).Manager.Tags)[TagList.SelectedItem.Index]);
                    }
                }

                SetSelectedProperty(Wrapper, fForceSelection);

                // Setting -1 makes the early-return check above fail on the next call, so the
                // property is set again.
                if (TagList.CompareSelectedItemsWithOne(false, true, false))
                    lastSelectedIndex = -1;
                else
                    lastSelectedIndex = TagList.SelectedIndex;
                return;
            }

            lastSelectedIndex = -1;

            if (Parent is Grid)
            {
                if ((Parent as Grid).Parent is TDock)
                    ((Parent as Grid).Parent as TDock).OnSelected(((Parent as Grid).Parent as TDock).getPropertyForDoc());
            }

            // Удаляем лишнее
            if (disposeThread != null)
            {
                // A dispose that is still alive, even if blocked, is awaited first, so only one runs at a time.
                if (disposeThread.IsAlive)
                {
                    disposeThread.Join();
                    disposeThread = null;
                }
            }

            TProperty oldProperty = currentProperty;
            TProperty oldSecondaryProperty = SecondaryProperty;
            currentProperty = null;

            disposeThread = new Thread(new ParameterizedThreadStart(DisposeUnselectedProperties));
            disposeThread.Priority = ThreadPriority.Highest;
            disposeThread.IsBackground = true;
            disposeThread.Name = "DisposeUnselectedProperties";
            disposeThread.Start(new object[] { oldProperty, oldSecondaryProperty, Dispatcher });
        }
        
        private void DisposeUnselectedProperties(object parameters)
        {
            // Element 1 is the old secondary property and element 2 the UI dispatcher. Clearing
            // goes through BeginInvoke because WPF elements may only be touched on their
            // dispatcher's thread, and Send is the highest dispatcher priority.
            var param = parameters as object[];

            (param[2] as Dispatcher).BeginInvoke(new Action(() => (param[1] as Grid)?.Children.Clear()), DispatcherPriority.Send);
        }

        #endregion
    }
}
