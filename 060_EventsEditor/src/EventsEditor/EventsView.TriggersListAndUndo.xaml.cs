/*
 * Handles the triggers list of the events view: inserting, removing and selecting trigger rows,
 * marking the document dirty when properties change, and running undo and redo. Inserts and
 * removals each record a memento in undoHistory, and removals are grouped into one compound step.
 * Undo and Redo pass through to undoHistory and then set eventsDocument.IsDirty. The Selected
 * event swaps its handler field with compare-exchange loops instead of a lock.
 */
using Editors;
using EventsEditor.Controls;
using Kernel;
using Kernel.Exceptions;
using Memento;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using EventsEditor.Mementos;
using ConfigSuite.Internationalization;
using WPFHelpers.Controls;
using WPFHelpers.DataVirtualization;
using WPFHelpers;
using Undo.InsertItem;
using Undo.ReinsertItem;
using static WPFHelpers.MockHelper.Mock;

namespace EventsEditor
{
    /// <summary>
    /// Interaction logic for EventsView.xaml
    /// </summary>
    public partial class EventsView : ScrollViewer, IView, ISelectable, IDisposable
    {
        #region Properties

        void OnEnablePropertyChanging(object e, PropertyChangingEventArgs o)
        {
            // Only a change to "Enable" pushes a memento, built from the "eventWrapper" resource;
            // every other property name is ignored.
            if (String.Compare(o.PropertyName, "Enable") == 0)
                PushEventEnableMemento((EventsHeaderWrapper)FindResource("eventWrapper"));
        }

        void OnEventPropertyChanged(object e, PropertyChangedEventArgs o)
        {
            // A change raised by an EventsWrapper whose action is an EventServiceWrapper with
            // cantDirty set returns early, so the document stays clean.
            if (e is EventsWrapper)
            {
                if ((e as EventsWrapper).ActionWrapper is EventServiceWrapper)
                {
                    if (((e as EventsWrapper).ActionWrapper as EventServiceWrapper).cantDirty)
                        return;
                }
            }

            // A change to ActionType never marks the document dirty; any other property name does.
            if (o.PropertyName != "ActionType")
                eventsDocument.IsDirty = true;
        }

        #endregion

        #region TriggersList actions

        private void InsertEvent()
        {
            eventsDocument.IsDirty = true;

            // The new item gets OnWrapperCloned registered and is then selected. The memento
            // stores only the position of TriggersList inside triggerItems, so undo can find the
            // list to act on.
            var action = Insert(null);
            action.RegisterOnCloneEvent(OnWrapperCloned);
            this.SetSelectedItem(action);

            undoHistory.Do(new InsertItemMemento(triggerItems.IndexOf(TriggersList)));
        }

        public void SetSelectedItem(EventsWrapper item)
        {
            int index = item.Index;

            DataWrapper<EventsWrapper> wrapper;

            // A negative Index means the row position is not yet known. Cloned items are looked up
            // in m_listChangedEvents through an IndexEventsWrapper, and other items in m_lsItems.
            // The result is cached back on the item for later calls.
            if (index < 0)
            {
                if (item.IsCloned)
                    index = m_listChangedEvents.IndexOf(new IndexEventsWrapper(item));
                else
                    index = m_lsItems.IndexOf((EventsWrapper)item.ActionWrapper);

                item.Index = index;
            }

            // The list is virtualized, so scrolling uses a DataWrapper built for the index.
            // UpdateLayout runs first so that ContainerFromIndex can return the generated row.
            wrapper = new DataWrapper<EventsWrapper>(index);
            TriggersList.SelectedIndex = index;
            // If the row container or its PhiTextBox is not found, the exception is caught, and
            // the selection set through SelectedIndex stays as it is.
            try
            {
                TriggersList.ScrollIntoView(wrapper);
                TriggersList.UpdateLayout();

                ListBoxItem lit = TriggersList.ItemContainerGenerator.ContainerFromIndex(index) as ListBoxItem;
                lit.IsSelected = true;

                PhiTextBox box = WPFHelper.FindVisualChild<PhiTextBox>(WPFHelper.FindVisualChild<ContentPresenter>(lit));
                box.Focus();
                box.SelectAll();
            }
            catch (Exception)
            {
            }
        }

        private void RemoveEvent()
        {
            VirtualizingCollection<EventsWrapper> data;
            string label;
            IList ls;

            // With nothing selected, the user gets a notice and nothing is removed.
            if (TriggersList.SelectedItems.Count <= 0)
            {
                notification.Show(Window.GetWindow(this), StringTable.Events_SelectOne, StringTable.Notification, MessageBoxButton.OK);
                return;
            }

            data = TriggersList.ItemsSource as VirtualizingCollection<EventsWrapper>;

            if (TriggersList.SelectedItems.Count == 1)
            {
                label = StringTable.RemoveTrigger_Confirm_Text;
            }
            else
            {
                label = StringTable.RemoveTriggers_Confirm_Text;
            }

            // The prompt text is singular for one selected row and plural for several. Answering
            // No cancels the whole removal.
            if (notification.Show(Window.GetWindow(this), label, StringTable.RemoveTrigger_Confirm_Caption, MessageBoxButton.YesNo) == MessageBoxResult.No)
                return;

            ls = TriggersList.SelectedItems;

            if (data == null)
                return;

            // The compound step makes a single undo reinsert every row removed in this call.
            undoHistory.BeginCompoundDo();

            // The loop walks the selection from its last entry. Each row is removed from the
            // virtualized data and from m_lsItems at the same Index. A ReinsertItemMemento keeps
            // that index and the row data so undo can put the row back.
            for (int i = ls.Count - 1; i >= 0; i--)
            {
                var remove = ls[i] as DataWrapper<EventsWrapper>;
                if (remove != null)
                {
                    if (data.Contains(remove))
                    {
                        data.RemoveAt(remove.Index);
                        m_lsItems.RemoveAt(remove.Index);
                        undoHistory.Do(new ReinsertItemMemento(triggerItems.IndexOf(TriggersList), remove.Index, remove.Data));
                    }
                    else
                    {
                        ls.RemoveAt(0);
                    }
                }
            }

            undoHistory.EndCompoundDo();

            eventsDocument.IsDirty = true;
        }

        #endregion

        #region IDocumentView members


        public IDocument Document
        {
            get
            {                
                return eventsDocument;
            }
            set
            {
                // A value that is not an EventsDocument leaves eventsDocument null.
                eventsDocument = value as EventsDocument;
            }
        }

        public void UpdateData()
        {
            // Only moves keyboard focus to this view.
            Keyboard.Focus(this);
        }
        #endregion
        #region IUndoView Members

        void OnPropertyChanging(object e, PropertyChangingEventArgs o)
        {
        }

        public int UndoCount
        {
            get { return undoHistory.UndoCount; }
        }

        public int RedoCount
        {
            get { return undoHistory.RedoCount; }
        }

        public void Undo()
        {
            // After undoing, the document is marked dirty and then passed to
            // undoHistory.ClearIsDirty. Redo marks it dirty without that second call.
            if (undoHistory.CanUndo)
            {
                undoHistory.Undo();
                eventsDocument.IsDirty = true;
                undoHistory.ClearIsDirty(eventsDocument);
            }
        }

        public void Redo()
        {
            if (undoHistory.CanRedo)
            {
                undoHistory.Redo();
                eventsDocument.IsDirty = true;
            }
        }
        #endregion

        #region ISelectable Members

        public event MouseButtonEventHandler Selected
        {
            add
            {
                // The loop reads the handler, combines it with the new delegate, and stores the
                // result only if the field still holds what was read. Otherwise it retries with
                // the newer value, so a subscription made at the same time is not lost. Remove
                // works the same way.
                MouseButtonEventHandler preventUglyMulticastLeak = selectedHandler;
                MouseButtonEventHandler wasHere;
                do
                {
                    wasHere = preventUglyMulticastLeak;
                    var newValue = (MouseButtonEventHandler)Delegate.Combine(wasHere, value);
                    preventUglyMulticastLeak = System.Threading.Interlocked.CompareExchange(ref selectedHandler, newValue, wasHere);
                }
                while (preventUglyMulticastLeak != wasHere);
            }
            remove
            {
                MouseButtonEventHandler preventUglyMulticastLeak = selectedHandler;
                MouseButtonEventHandler wasHere;
                do
                {
                    wasHere = preventUglyMulticastLeak;
                    var newValue = (MouseButtonEventHandler)Delegate.Remove(wasHere, value);
                    preventUglyMulticastLeak = System.Threading.Interlocked.CompareExchange(ref selectedHandler, newValue, wasHere);
                }
                while (preventUglyMulticastLeak != wasHere);
            }
        }
        #endregion

        public void PushEventMemento(EventsMemento memento)
        {
            // Mementos pushed while an undo or redo is running are dropped, so replaying a step
            // does not record it again.
            if (!undoHistory.InUndoRedo)
                undoHistory.Do(memento);
        }
    }
}
