/*
 * Adds event wrappers to the view and handles its menu commands. Insert wraps the given object, or
 * a new event when null, and adds it to the backing list, the cache and the bound virtual
 * collection before hooking callbacks. The Saved accessors update changeHandler without locks.
 * MenuCommand's save branches save the document, clear undo history unless the save was cancelled,
 * and raise changeHandler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Microsoft.Win32;

using Editors;
using EventsEditor.Controls;
using Memento;
using WPFHelpers.DataVirtualization;

/// <summary>
/// Event & Event implementation & logic (also xml logic).
/// </summary>
namespace EventsEditor {
    /// <summary>
    /// EventsView stuff.
    /// </summary>
    public partial class EventsView: ScrollViewer, IView, ISelectable, IDisposable {
        /// <summary>
        /// Insert new event.
        /// </summary>
        /// <param name="newEvent"></param>
        /// <returns></returns>
        public EventsWrapper Insert(Object newEvent) {
            VirtualizingCollection<EventsWrapper> _Items = null;
            EventsWrapper newEvents;

            if (newEvent != null) {
                newEvents = new EventsWrapper(newEvent, this, true);
            } else {
                //New event.
                newEvents = new EventsWrapper(this);

                // A new event's tag is added to the document's serialization list so it is written
                // out on save.
                tagWrapper = newEvents.Wrapper as EventTagWrapper;
                //Load EventsTag (data saving).
                ((EventsDocument)Document).eventsList._eventsSerialization.Add(tagWrapper.Event);
            }


            //Add to virtual collection.
            m_lsItems.Add(newEvents);

            cachedItems.Add(newEvents);

            // IndexOf returns the first match, normally the slot just appended: with three items
            // already present, Index becomes 3.
            newEvents.Index = m_lsItems.IndexOf(newEvents);

            //Register delegates.
            newEvents.RegisterOnCloneEvent(OnWrapperCloned);

            // ItemsSource can be null before the virtual collection is bound; only the backing
            // lists are then updated.
            _Items = (VirtualizingCollection<EventsWrapper>)TriggersList.ItemsSource;


            if (_Items != null) {

                //Insert event into generic IList.
                _Items.ItemsProvider.InsertElement(newEvents.Index, newEvents);
            }

            // Property-change tracking starts only after the wrapper is in every list, so handlers
            // can find it there.
            newEvents.RegisterOnPropertyChanged(OnEventPropertyChanged);

            return newEvents;
        }


        #region EventsView saving logic.

        /// <summary>
        /// Register save finished callback.
        /// </summary>
        public event EventHandler Saved {
            // Reads the handler, builds the combined delegate, and stores it only if the field is
            // unchanged; if another thread changed it, the loop retries with the newer value.
            add {
                EventHandler handler = changeHandler;
                EventHandler comparand;
                do {
                    comparand = handler;
                    EventHandler combined = (EventHandler)System.Delegate.Combine(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref changeHandler, combined, comparand);
                } while (handler != comparand);
            }
            // Same retry loop as add; Delegate.Remove returns the list unchanged when value is not
            // in it.
            remove {
                EventHandler handler = changeHandler;
                EventHandler comparand;
                do {
                    comparand = handler;
                    EventHandler reduced = (EventHandler)System.Delegate.Remove(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref changeHandler, reduced, comparand);
                } while (handler != comparand);
            }
        }

        #endregion

        #region EventsView's editor logic.
        /// <summary>
        /// Drag grid.
        /// </summary>
        public FrameworkElement Container {
            get {
                return this;
            }
        }
        #endregion

        #region EventsView's command logic.
        /// <summary>
        /// Handle menu command IView's interface.
        /// </summary>
        /// <param name="cmd"></param>
        public void MenuCommand(string cmd) {
            // Unrecognized command strings fall through and do nothing.
            if (cmd == "InsertEvent") {

                InsertEvent();

            } else if (cmd == "RemoveEvent") {

                RemoveEvent();

            } else if (cmd == "ImportTrigger") {

                ImportTrigger();

            } else if (cmd == "ExportTrigger") {

                ExportTrigger();

            } else if (cmd == "Save" || cmd == "SaveAll") {

                // UpdateData runs before saving, in both save branches.
                UpdateData();

                // Save passes cachedItems, while SaveAs passes m_lsItems.
                eventsDocument.Save(Items, headerWrapper.HeaderProperties, cachedItems, m_listChangedEvents);

                // A cancelled save keeps the undo history, so edits stay undoable.
                if (!((EventsDocument)Document).SaveCancel) {
                    //Clear undo/redo.
                    undoHistory.Clear();
                }

                // Saved handlers run even when the save was cancelled, with null event arguments.
                if (changeHandler != null) changeHandler(this, null);

            } else if (cmd == "SaveAs") {

                UpdateData();

                eventsDocument.SaveAs(Items, headerWrapper.HeaderProperties, m_lsItems, m_listChangedEvents);

                if (!((EventsDocument)Document).SaveCancel) {
                    //Clear undo/redo.
                    undoHistory.Clear();
                }

                if (changeHandler != null) changeHandler(this, null);
            }

        }
        #endregion
    }
}
