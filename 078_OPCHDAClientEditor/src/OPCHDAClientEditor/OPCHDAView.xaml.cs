/*
 * Holds the state of a WPF Grid view that edits an OPC HDA client document, and publishes three
 * events through hand-written add and remove accessors. The refresh and update-view events are
 * static, so every view instance shares one invocation list for each. The document-properties
 * event belongs to each instance. Each accessor changes its delegate field with a compare-and-swap
 * loop, so two threads subscribing at once cannot overwrite each other's change.
 * RegisterRefreshEvent first clears any subscription with the same method before adding the
 * handler, and the remote-PC text box falls back to "localhost" when it loses focus while empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using Editors;
using Editors.Controls;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using Memento;
using OPCHDAClientEditor.Controls;
using OPCHDAClientEditor.OPCHDAKernel;
using WPFHelpers.Controls;

namespace OPCHDAClientEditor
{
    public partial class OPCHDAView : Grid, IView, ISelectable, IDisposable, ICommunicationView, INotifyPropertyChanged
    {
        public delegate void Refresh();
        public delegate void UpdateView(ITag tag, string oldGroup);
        public delegate void SelectDocPropertiesHandler();

        private UndoRedoHistory<ArrayList> UndoHistory;
        private ArrayList TrackedControls;
        private string lastRemotePC;
        /// <summary>
        /// Static, so the invocation list is shared across every OPCHDAView instance rather than
        /// held per view.
        /// </summary>
        private static Refresh refreshHandler;
        private OpcHdaDllHelper dllHelper;
        public OPCHDADocument m_OPCHDADocument;
        public OPCHDAWrapper wrapper;
        private List<object> ItemsToSave;
        private List<object> AttributesToSave;
        private Dictionary<OPCHDAItemWrapper, WindowsFormsHost> itemHosts;
        private Dictionary<OPCHDAItemWrapper, PhiTextBox> itemTextBoxes;
        private HDANumberOfValuesValidation hdaValidation;
        /// <summary>
        /// Static like refreshHandler, so all views share one list of update-view subscribers.
        /// </summary>
        private static UpdateView updateViewHandler;
        private SelectDocPropertiesHandler documentPropertiesHandler;
        private List<IndexOPCHDAItemWrapper> indexedItems;
        private bool fillViewEnabled;
        private Dictionary<OPCHDAItemProperties, TGAction> actionsByProperty;

        public Dictionary<string, TagManager> managersToSave;
        public Dictionary<ITypeString, string> tagsToUpdateView;

        private int retryCount;
        private int etIndex;
        private EditorReference editorReference;
        private PropertyChangedEventHandler propertyChangedHandler;
        private string selectedServer;
        private string currentFilter;
        private string currentSource;
        private OPCDAClientEditor.Objects.Properties.OPCHDADocProperty docProperties;
        private bool isDirty;

        internal BoolControl BControl;
        internal ComboBox m_oComboBoxServer;
        internal PhiTextBox m_oTextBoxRemotePC;
        internal TagPicker m_oTagPickerTrigger;
        internal ComboBox m_oComboBoxAction;
        internal ListBox OPCHDAList;
        private bool isInitialized;
        internal static OPCHDAView ActiveView;

        public static event Refresh RefreshEvent
        {
            add
            {
                // Snapshot of the current list; the loop retries until no other thread changed the
                // field between this read and the write below.
                var invocationList = refreshHandler;
                Refresh newDelegate;
                Refresh comparedDelegate;
                do
                {
                    comparedDelegate = invocationList;
                    newDelegate = (Refresh)Delegate.Combine(comparedDelegate, value);
                    // CompareExchange stores newDelegate only if the field still equals
                    // comparedDelegate, and returns the field's actual value. If another thread
                    // added A in between, that value differs, so the loop combines again on top of
                    // A and nothing is lost.
                    invocationList = System.Threading.Interlocked.CompareExchange(ref refreshHandler, newDelegate, comparedDelegate);
                }
                while (invocationList != comparedDelegate);
            }
            remove
            {
                var invocationList = refreshHandler;
                Refresh newDelegate;
                Refresh comparedDelegate;
                do
                {
                    comparedDelegate = invocationList;
                    // Delegate.Remove drops the last matching entry, leaves the list unchanged
                    // when the handler is absent, and yields null when the last one goes.
                    newDelegate = (Refresh)Delegate.Remove(comparedDelegate, value);
                    invocationList = System.Threading.Interlocked.CompareExchange(ref refreshHandler, newDelegate, comparedDelegate);
                }
                while (invocationList != comparedDelegate);
            }
        }

        public void RegisterRefreshEvent(Refresh handler)
        {
            // While the application is being validated, no refresh handler is subscribed at all.
            if (!LogicalCompiler.ValidatingApplication)
            {
                if (refreshHandler == null)
                {
                    RefreshEvent += handler;
                }
                else
                {
                    // Clears earlier subscriptions first, so calling this twice with the same
                    // handler still leaves one entry, not two.
                    UnregisterRefreshEvent(handler);
                    RefreshEvent += handler;
                }
            }
        }

        public void UnregisterRefreshEvent(Refresh handler)
        {
            if (refreshHandler != null)
            {
                // Iterates a copy of the list, so unsubscribing inside the loop does not disturb
                // the iteration.
                var invocated = refreshHandler.GetInvocationList();
                for (int i = 0; i < invocated.Length; i++)
                {
                    var del = invocated[i];
                    // Matches on Method only, ignoring the target. Because the event is static,
                    // registering from one view also removes the same method subscribed by another
                    // view instance.
                    if (((Refresh)del).Method == handler.Method)
                    {
                        RefreshEvent -= (Refresh)del;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same lock-free add and remove pattern as RefreshEvent; subscribers receive the
        /// tag and its previous group name.
        /// </summary>
        public static event UpdateView UpdateViewEvent
        {
            add
            {
                var invocationList = updateViewHandler;
                UpdateView newDelegate;
                UpdateView comparedDelegate;
                do
                {
                    comparedDelegate = invocationList;
                    newDelegate = (UpdateView)Delegate.Combine(comparedDelegate, value);
                    invocationList = System.Threading.Interlocked.CompareExchange(ref updateViewHandler, newDelegate, comparedDelegate);
                }
                while (invocationList != comparedDelegate);
            }
            remove
            {
                var invocationList = updateViewHandler;
                UpdateView newDelegate;
                UpdateView comparedDelegate;
                do
                {
                    comparedDelegate = invocationList;
                    newDelegate = (UpdateView)Delegate.Remove(comparedDelegate, value);
                    invocationList = System.Threading.Interlocked.CompareExchange(ref updateViewHandler, newDelegate, comparedDelegate);
                }
                while (invocationList != comparedDelegate);
            }
        }

        /// <summary>
        /// Instance event, unlike the two static ones, so each view keeps its own subscribers in
        /// documentPropertiesHandler.
        /// </summary>
        public event SelectDocPropertiesHandler SelectDocPropertiesEvent
        {
            add
            {
                var invocationList = documentPropertiesHandler;
                SelectDocPropertiesHandler newDelegate;
                SelectDocPropertiesHandler comparedDelegate;
                do
                {
                    comparedDelegate = invocationList;
                    newDelegate = (SelectDocPropertiesHandler)Delegate.Combine(comparedDelegate, value);
                    invocationList = System.Threading.Interlocked.CompareExchange(ref documentPropertiesHandler, newDelegate, comparedDelegate);
                }
                while (invocationList != comparedDelegate);
            }
            remove
            {
                var invocationList = documentPropertiesHandler;
                SelectDocPropertiesHandler newDelegate;
                SelectDocPropertiesHandler comparedDelegate;
                do
                {
                    comparedDelegate = invocationList;
                    newDelegate = (SelectDocPropertiesHandler)Delegate.Remove(comparedDelegate, value);
                    invocationList = System.Threading.Interlocked.CompareExchange(ref documentPropertiesHandler, newDelegate, comparedDelegate);
                }
                while (invocationList != comparedDelegate);
            }
        }

        public void m_oTextBoxRemotePC_LostFocus(object sender,
            System.Windows.RoutedEventArgs e)
        {
            // Only the exact empty string triggers the default; text made only of spaces is kept
            // as typed.
            if (m_oTextBoxRemotePC.Text == "")
            {
                // Assigns through Valor rather than Text, so the control's own value path receives
                // the "localhost" default.
                m_oTextBoxRemotePC.Valor = "localhost";
            }
        }
    }
}
