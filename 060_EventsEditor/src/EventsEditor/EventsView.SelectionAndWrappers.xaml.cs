/*
 * Handles selection, highlighting and paging of the event list in this view. Highlight walks the
 * loaded list items looking for a matching event or expression id, then selects and scrolls to the
 * match. Selection changes hand the document-level property container to selectedHandler and cache
 * the selected wrapper by its index. Paging runs through m_listChangedEvents: GetWrappersRange
 * builds a page of EventsWrapper objects from its entries, and ReleaseWrappers unhooks the page
 * later and stores any cloned wrapper back in its entry. OnWrapperCloned records a clone in the
 * entry as soon as it is made.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Editors;
using EventsEditor.Controls;
using System.Collections.Generic;
using EventsEditor.Objects;
using WPFHelpers;
using System.Windows.Threading;
using WPFHelpers.DataVirtualization;
using Kernel.Messages;
using EventsEditor.Objects.Properties;
using EventsEditor.Mementos;

namespace EventsEditor
{
    /// <summary>
    /// A view used to display the content of an Event file.
    /// </summary>
    public partial class EventsView : ScrollViewer, IView, ISelectable, IDisposable
    {
        public void PushCalendarMlDaysOfWeekOnMemento(EventsWrapper oEventWrapper)
        {
            int oIndex = oEventWrapper.Index;
            // The chain of casts requires the wrapper to hold an EventCalendarWrapper whose types
            // are CalendarMonthly and CalendarMonthlyOn, or an InvalidCastException is thrown. The
            // memento gets the position of TriggersList in triggerItems, the event index, and the
            // seven day members in order from Sunday to Saturday.
            MonthlyWeekdayMemento action = new MonthlyWeekdayMemento(triggerItems.IndexOf(TriggersList), oIndex, ((CalendarMonthlyOn)((CalendarMonthly)((EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbSunday, ((CalendarMonthlyOn)((CalendarMonthly)((EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbMonday, ((CalendarMonthlyOn)((CalendarMonthly)((EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbTuesday, ((CalendarMonthlyOn)((CalendarMonthly)((EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbWednesday, ((CalendarMonthlyOn)((CalendarMonthly)((EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbThursday, ((CalendarMonthlyOn)((CalendarMonthly)((EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbFriday, ((CalendarMonthlyOn)((CalendarMonthly)((EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbSaturday);
            this.PushEventMemento(action);
        }

        /// <summary>
        /// Late Highlight Reference helper function.
        /// </summary>
        public Kernel.Messages.EditorReference LateHighlight
        {
            // Only stores or returns editorReference; setting it does not trigger a highlight
            // here.
            get { return editorReference; }
            set { editorReference = value; }
        }

        /// <summary>
        /// Highlight object helper function.
        /// </summary>
        /// <param name="reference">An object containing information on which object in the view should
        /// be highlighted.</param>
        public void Highlight(Kernel.Messages.EditorReference reference)
        {
            if (reference == null) return;
            // Any exception inside the search is swallowed, such as a failed cast of reference to
            // EventsEditorReference or of Selected to AbstractEvent. The selection is then left as
            // it was.
            try
            {
                if (this.Items != null)
                {
                    using (IEnumerator<DataWrapper<EventsWrapper>> it = Items.GetEnumerator())
                    {
                        while (it.MoveNext())
                        {
                            DataWrapper<EventsWrapper> wrap = it.Current;
                            // Entries whose Data is null are skipped, so only loaded wrappers can
                            // match.
                            if (wrap.Data != null && wrap.Data.ItemAllocator != null)
                            {
                                // Each entry is tested in a fixed order, and the first match
                                // selects it and ends the loop: the event id against m_oEventId,
                                // then the logical expression id, the tag trigger expression id
                                // and the condition trigger expression id, each against
                                // LogicalUnitId.
                                if (((AbstractEvent)wrap.Data.ItemAllocator.Selected).Id.Equals(((EventsEditorReference)reference).m_oEventId))
                                {
                                    TriggersList.SelectedItem = wrap;
                                    this.TriggersList.ScrollIntoView(wrap);
                                    break;
                                }
                                if (((AbstractEvent)wrap.Data.ItemAllocator.Selected).LogicalExpression != null)
                                {
                                    if (((AbstractEvent)wrap.Data.ItemAllocator.Selected).LogicalExpression.Id.Equals(((EventsEditorReference)reference).LogicalUnitId))
                                    {
                                        TriggersList.SelectedItem = wrap;
                                        this.TriggersList.ScrollIntoView(wrap);
                                        break;
                                    }
                                }
                                if (wrap.Data.ItemAllocator.Selected is IEventTagTrigger)
                                {
                                    // TagTriggerExpression is not null-checked. A null here
                                    // throws, and the outer catch ends the whole search.
                                    if (((IEventTagTrigger)wrap.Data.ItemAllocator.Selected).TagTriggerExpression.Id.Equals(((EventsEditorReference)reference).LogicalUnitId))
                                    {
                                        TriggersList.SelectedItem = wrap;
                                        this.TriggersList.ScrollIntoView(wrap);
                                        break;
                                    }
                                }
                                if (wrap.Data.ItemAllocator.Selected is IEventConditionTrigger)
                                {
                                    if (((IEventConditionTrigger)wrap.Data.ItemAllocator.Selected).ConditionTriggerExpression.Id.Equals(((EventsEditorReference)reference).LogicalUnitId))
                                    {
                                        TriggersList.SelectedItem = wrap;
                                        this.TriggersList.ScrollIntoView(wrap);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Selects an Event in the view.
        /// </summary>
        /// <remarks>
        /// No select functionality is implemented.
        /// </remarks>
        /// <param name="Event"></param>
        public void SelectEvent(Object Event)
        {}

        /// <summary>
        /// Event selection changed event handler.
        /// </summary>
        /// <param name="sender">An optional argument which contains a reference to the object that raised the event</param>
        /// <param name="e">An optional argument which contains state information and event data associated with the event</param>
        void OnTriggersSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem is null after OnSelected(BoolEventArgs) sets SelectedIndex to -1, and
            // in that case nothing is reported or cached.
            if (((ListBox)sender).SelectedItem != null)
            {
                OnSelected();
                DataWrapper<EventsWrapper> oEventsWrapper = ((ListBox)sender).SelectedItem as DataWrapper<EventsWrapper>;
                // The cache is keyed by the wrapper's Index, so a later selection at the same
                // index replaces the earlier entry.
                this.wrapperCache[oEventsWrapper.Data.Index] = oEventsWrapper.Data;
            }
        }

        /// <summary>
        /// Creates one EventsDocProperty lazily from Document cast to EventsDocument. Later calls
        /// return that same instance.
        /// </summary>
        public Editors.IPropertyContainer getPropertyForDoc()
        {
            if (docProperty == null)
            {
                docProperty = new EventsEditor.Objects.Properties.EventsDocProperty((EventsDocument)Document);
            }
            return docProperty;
        }

        /// <summary>
        /// On Selected call.
        /// </summary>
        public void OnSelected()
        {
            if (selectedHandler != null)
            {
                // The handler gets the document-level property container, not the selected
                // event's, with a null second argument.
                selectedHandler(getPropertyForDoc(), null);
            }
        }

        /// <summary>
        /// On Selected call.
        /// </summary>
        /// <param name="e">Arguments telling whether the view itself changed.</param>
        public void OnSelected(Editors.BoolEventArgs e)
        {
            // When the view itself changed, the current selection is kept. Otherwise the list
            // selection is cleared.
            if (e.ViewChanged)
                return;
            TriggersList.SelectedIndex = -1;
        }

        /// <summary>
        /// Update the service names from all events.
        /// </summary>
        /// <param name="newName">new service name.</param>
        /// <param name="oldName">old service name.</param>
        public void UpdateServices(string newName, string oldName)
        {
            using (IEnumerator<DataWrapper<EventsWrapper>> it = Items.GetEnumerator())
            {
                while (it.MoveNext())
                {
                    DataWrapper<EventsWrapper> wrap = it.Current;
                    // Only wrappers whose ActionWrapper is an EventServiceWrapper are renamed.
                    // Entries not yet loaded (Data null) are skipped.
                    if (wrap.Data != null && wrap.Data.ActionWrapper is EventServiceWrapper)
                    {
                        ((EventServiceWrapper)wrap.Data.ActionWrapper).UpdateServices(newName, oldName);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one page for the virtualizing list from m_listChangedEvents positions StartIndex
        /// through StartIndex+PageSize-1. An entry's stored Wrapper takes precedence. Otherwise the
        /// raw item at m_lsItems[Index] is used when that index is in range, and any other position
        /// is skipped. The page can therefore be shorter than PageSize: with StartIndex 20,
        /// PageSize 10 and 25 entries, it holds at most 5 wrappers.
        /// </summary>
        IList<EventsWrapper> GetWrappersRange(int StartIndex, int PageSize)
        {
            List<EventsWrapper> page = new List<EventsWrapper>();
            int eventIndex = 0;
            object orgRef;
            EventsWrapper wrapper = null;
            for (int x = 0; x < PageSize; x++)
            {
                orgRef = null;
                eventIndex = StartIndex + x;
                if (m_listChangedEvents.Count > eventIndex)
                {
                    IndexEventsWrapper wrap = this.m_listChangedEvents[eventIndex];
                    if (wrap != null)
                    {
                        if (wrap.Wrapper != null)
                        {
                            orgRef = wrap.Wrapper;
                        }
                        else if (wrap.Index >= 0 && wrap.Index < m_lsItems.Count)
                        {
                            orgRef = m_lsItems[wrap.Index];
                        }
                    }
                }
                if (orgRef != null)
                {
                    // A stored wrapper is reused as is. A raw item is wrapped fresh and gets the
                    // clone callback, so a clone of it can be recorded in its entry.
                    if (orgRef is EventsWrapper) wrapper = (EventsWrapper)orgRef;
                    else
                    {
                        wrapper = new EventsWrapper(orgRef, this);
                        wrapper.RegisterOnCloneEvent(OnWrapperCloned);
                    }
                    // Every returned wrapper gets the property-changed handler, which
                    // ReleaseWrappers removes when the page is released.
                    wrapper.RegisterOnPropertyChanged(OnEventPropertyChanged);
                    page.Add(wrapper);
                }
            }
            return page;
        }

        /// <summary>
        /// Unhooks a page that scrolled out of view. Wrappers that were cloned are written back to
        /// their entry, so their edits survive paging. The write-back is skipped where the entry
        /// position is past the end of the list, which can happen if the list shrank.
        /// </summary>
        private void ReleaseWrappers(int startIndex, IList<EventsWrapper> wrappers)
        {
            // The wrappers carry no entry position, so eventIndex walks m_listChangedEvents
            // alongside them. It skips exactly the entries GetWrappersRange skips: null, or no
            // Wrapper and an Index outside m_lsItems. For example, with startIndex 0 and entry 1
            // null, wrapper 0 maps to entry 0 and wrapper 1 to entry 2. The skip test must stay
            // identical to the one in GetWrappersRange.
            int eventIndex = startIndex;
            for (int i = 0; i < wrappers.Count; i++)
            {
                while (eventIndex < m_listChangedEvents.Count && (m_listChangedEvents[eventIndex] == null || (m_listChangedEvents[eventIndex].Wrapper == null && (m_listChangedEvents[eventIndex].Index < 0 || m_listChangedEvents[eventIndex].Index >= m_lsItems.Count))))
                    eventIndex++;
                if (wrappers[i] != null)
                {
                    wrappers[i].UnregisterOnPropertyChanged(OnEventPropertyChanged);
                    // Only cloned wrappers are written back into their entry.
                    if (wrappers[i].IsCloned && eventIndex < m_listChangedEvents.Count)
                    {
                        m_listChangedEvents[eventIndex].Wrapper = wrappers[i];
                    }
                }
                eventIndex++;
            }
        }

        /// <summary>
        /// e is the clone and o the raw item it was made from. Null for either throws
        /// ArgumentException.
        /// </summary>
        private void OnWrapperCloned(EventsWrapper e, object o)
        {
            int index = -1;
            if (o == null || e == null)
            {
                throw new ArgumentException();
            }

            int targetIndex = m_lsItems.IndexOf(o);
            if (targetIndex > -1)
            {
                // The search finds the first entry whose stored Index equals the item's position
                // in m_lsItems. If the item is not in m_lsItems, index stays -1 and nothing is
                // stored.
                index = m_listChangedEvents.FindIndex(delegate(IndexEventsWrapper w)
                {
                    return w != null && w.Index == targetIndex;
                });
            }

            if (index > -1 && m_listChangedEvents[index] != null)
            {
                // e.Index becomes the entry's position in m_listChangedEvents, which can differ
                // from the item's position in m_lsItems.
                e.Index = index;
                m_listChangedEvents[index].Wrapper = e;
            }
            // The callback is removed from e whether or not an entry was found.
            e.UnregisterOnCloneEvent(OnWrapperCloned);
        }

        void AddChangedEvent(EventsWrapper wrapper)
        {
            // Appends an entry built from the wrapper alone, without an explicit index.
            this.m_listChangedEvents.Add(new IndexEventsWrapper(wrapper));
        }


        void InsertChangedEvent(int index, EventsWrapper wrapper)
        {
            // index is both the list position and the stored Index. Entries after it move up one
            // position, but their stored Index values are not changed here.
            this.m_listChangedEvents.Insert(index, new IndexEventsWrapper(index, wrapper));
        }

        void RemoveChangedEvent(int index, EventsWrapper wrapper)
        {
            // Removes by position only, and later entries move down by one.
            this.m_listChangedEvents.RemoveAt(index);
        }

        /// <summary>
        /// Dispose method.
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) does the cleanup, and the finalizer call is then suppressed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
