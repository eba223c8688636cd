/*
 * Releases the events view's resources, builds its small control tree, and defines a type that
 * pairs a position with an events wrapper. Dispose(bool) acts only on its first call, guarded by a
 * disposed flag, and releases resources only when disposing is true. On that path it detaches the
 * configuration and input handlers, empties and drops the undo history, trigger items, item lists
 * and change list, and disposes the events document and header wrapper. InitializeComponent,
 * guarded by its own flag, puts the enable control and the triggers list in one panel.
 * IndexEventsWrapper holds an index and a wrapper, and its equality looks only at the wrapper.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;
using ConfigSuite.Configuration;
using Editors;
using Editors.Controls;
using EventsEditor.Controls;

namespace EventsEditor
{
    public partial class EventsView : ScrollViewer, IView, ISelectable, IDisposable
    {
        protected virtual void Dispose(bool disposing)
        {
            // A second call returns at once, so handlers are not removed twice and the document is
            // not disposed again.
            if (disposed)
                return;
            // With disposing false nothing is released, yet the flag below is still set, so any
            // later call does no cleanup either.
            if (disposing)
            {
                ConfigHelper.UnregisterUpdateTimeFormatEvent(OnTimeFormatChanged);

                // After disposal the view no longer reacts to key or mouse input.
                PreviewKeyDown -= new KeyEventHandler(OnTriggersKeyDown);
                PreviewMouseDown -= new MouseButtonEventHandler(OnPreviewMouseDown);

                if (undoHistory != null)
                    undoHistory.Clear();
                undoHistory = null;

                if (triggerItems != null)
                    triggerItems.Clear();
                triggerItems = null;

                if (eventsDocument != null)
                {
                    // This view's property-changing handler is detached before the document is
                    // disposed.
                    eventsDocument.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(OnPropertyChanging));
                    eventsDocument.RegisterFillViewEvent(new EventsDocument.FillView(FillView));
                    eventsDocument.Dispose();
                }
                eventsDocument = null;

                if (m_lsItems != null)
                {
                    for (int iIndex = 0; iIndex < m_lsItems.Count; ++iIndex)
                        m_lsItems[iIndex] = null;
                    m_lsItems.Clear();
                    m_lsItems = null;
                }
                if (cachedItems != null)
                {
                    for (int iIndex = 0; iIndex < cachedItems.Count; ++iIndex)
                        cachedItems[iIndex] = null;
                    cachedItems.Clear();
                    cachedItems = null;
                }

                if (m_listChangedEvents != null)
                    m_listChangedEvents.Clear();
                m_listChangedEvents = null;

                if (headerWrapper != null)
                    headerWrapper.Dispose();
                headerWrapper = null;
            }

            disposed = true;
        }

        /// <summary>
        /// The content is built only once, because contentLoaded makes later calls return at once.
        /// The enable control sits above the triggers list in a StackPanel that becomes the scroll
        /// viewer's content.
        /// </summary>
        public void InitializeComponent()
        {
            if (contentLoaded)
                return;
            contentLoaded = true;

            EnableControl = new BoolControl();
            TriggersList = new ListBox();
            TriggersList.SelectionChanged += new SelectionChangedEventHandler(OnTriggersSelectionChanged);

            StackPanel oPanel = new StackPanel();
            oPanel.Children.Add(EnableControl);
            oPanel.Children.Add(TriggersList);
            Content = oPanel;
        }
    }

    public class IndexEventsWrapper
    {
        private int m_nIndex;
        private EventsWrapper m_Wrapper;
        public int Index
        {
            get { return m_nIndex; }
            set { m_nIndex = value; }
        }
        public EventsWrapper Wrapper
        {
            get { return m_Wrapper; }
            set { m_Wrapper = value; }
        }

        #region Constructors

        /// <summary>
        /// Construct EventsWrapper at Index
        /// </summary>
        /// <param name="nIndex">Index of where the EventsWrapper</param>
        public IndexEventsWrapper(int nIndex)
        {
            Index = nIndex;
            Wrapper = null;
        }
        
        /// <summary>
        /// Construct EventsWrapper
        /// </summary>
        public IndexEventsWrapper(EventsWrapper oWrapper)
        {
            // -1 marks an instance that was built from a wrapper without a position.
            Index = -1;
            Wrapper = oWrapper;
        }

        /// <summary>
        /// Construct EventsWrapper at Index with an EventsWrapper
        /// </summary>
        /// <param name="nIndex">Index of where the EventsWrapper</param>
        /// <param name="oWrapper">EventsWrapper</param>
        public IndexEventsWrapper(int nIndex, EventsWrapper oWrapper)
        {
            Index = nIndex;
            Wrapper = oWrapper;
        }
        
        #endregion

        #region Object implementation

        /// <summary>
        /// Index plays no part here: two instances are equal when their Wrapper values compare
        /// equal with ==, whatever their indexes.
        /// </summary>
        public override bool Equals(object obj)
        {
            var eventsWrapper = obj as IndexEventsWrapper;
            if (eventsWrapper == null)
                return false;
            return eventsWrapper.Wrapper == Wrapper;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
