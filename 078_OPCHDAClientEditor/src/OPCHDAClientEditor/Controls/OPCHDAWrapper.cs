/*
 * Lets a WPF view bind to the server, remote PC, trigger, action and enable values held in an
 * OPCHDAProperties header. Each setter first compares against the stored value, so assigning an
 * equal value raises nothing. A real change raises PropertyChanging, unless an undo/redo replay is
 * running, then stores the value and raises PropertyChanged. Subscriptions go through lock-free
 * add/remove accessors, and the Register methods drop any earlier handler with the same target
 * method before adding. Servers queries OpcHdaDllHelper on each read and pings a remote host
 * before querying it. Dispose disposes the header and drops the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;
using OPCHDAClientEditor.OPCHDAKernel;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using ConfigSuite;
using Kernel.Messages;

namespace OPCHDAClientEditor.Controls
{
    /// <summary>
    /// Instances start with IsNew and IsInitializing both true, and Servers returns null until a
    /// caller clears IsInitializing.
    /// </summary>
    public class OPCHDAWrapper : INotifyPropertyChanging, INotifyPropertyChanged, IDisposable
    {
        //Atributos
        private bool is_New = true;
        /// <summary>
        /// The Trigger setter, the Enable setter and the GetServers error path all dereference
        /// this, so View has to be assigned before those run. Dispose(true) sets it to null.
        /// </summary>
        private OPCHDAView view;

        /// <summary>
        /// Holds the stored values. The getters substitute defaults when a field is null, and
        /// Dispose disposes this object and sets the reference to null.
        /// </summary>
        public OPCHDAProperties headerProperties = new();

        private Brush foreground = Brushes.Black;


        /// <summary>
        /// While true, setters skip PropertyChanging but still store the value and raise
        /// PropertyChanged.
        /// </summary>
        private  bool inUndoRedo;
        public bool IsInitializing = true;


        /// <summary>
        /// This is the backing delegate for PropertyChanging. SetChanging and the
        /// Register/Unregister methods read it directly instead of going through the event.
        /// </summary>
        private PropertyChangingEventHandler m_PropertyChanging;
        #region INotifyPropertyChanging Members
        public event PropertyChangingEventHandler PropertyChanging
        {
            // Lock-free subscribe: it combines the new handler with a snapshot of the field and
            // publishes the result only if the field still holds that snapshot.
            add
            {
                PropertyChangingEventHandler current;
                PropertyChangingEventHandler previous;
                current = m_PropertyChanging;

                do
                {

                    previous = current;
                    PropertyChangingEventHandler combined = (PropertyChangingEventHandler)Delegate.Combine(previous, value);

                    // CompareExchange returns the value it found. If another thread replaced the
                    // field after the snapshot, that value differs from previous, and the loop
                    // retries by combining with the newer list.
                    current = System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>(ref m_PropertyChanging, combined, previous);
                }

                while (current != previous);

            }
            // This is the same retry loop as add, but it uses Delegate.Remove. Removing a handler
            // that isn't subscribed leaves the list as it was, so the loop ends after one pass.
            remove
            {
                PropertyChangingEventHandler current;
                PropertyChangingEventHandler previous;
                current = m_PropertyChanging;

                do
                {

                    previous = current;
                    PropertyChangingEventHandler reduced = (PropertyChangingEventHandler)Delegate.Remove(previous, value);

                    current = System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>(ref m_PropertyChanging, reduced, previous);
                }

                while (current != previous);

            }
        }

        /// <summary>
        /// Raises PropertyChanging with the given name, or does nothing when there are no
        /// subscribers.
        /// </summary>
        protected void SetChanging(string name)
        {
            PropertyChangingEventArgs e = new PropertyChangingEventArgs(name);
            if (m_PropertyChanging != null)
            {
                m_PropertyChanging(this, e);
            }
        }
        #endregion

        #region INotifyPropertyChanged Members
        private PropertyChangedEventHandler m_PropertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler current;
                PropertyChangedEventHandler previous;
                current = m_PropertyChanged;

                do
                {

                    previous = current;
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(previous, value);

                    current = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref m_PropertyChanged, combined, previous);
                }

                while (current != previous);
            }
            remove
            {
                PropertyChangedEventHandler current;
                PropertyChangedEventHandler previous;
                current = m_PropertyChanged;

                do
                {

                    previous = current;
                    PropertyChangedEventHandler reduced = (PropertyChangedEventHandler)Delegate.Remove(previous, value);

                    current = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref m_PropertyChanged, reduced, previous);
                }

                while (current != previous);
            }
        }

        /// <summary>
        /// Raises PropertyChanged synchronously to every subscriber, or does nothing when there are
        /// no subscribers.
        /// </summary>
        private void NotifyPropertyChanged(string propertyName)
        {
            PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
            if (m_PropertyChanged != null)
            {
                m_PropertyChanged(this, e);
            }
        }
        #endregion

        #region IDisposable Members
        private bool disposed = false;

        ///<summary>
        ///Release all resources used by this instance.
        ///</summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);

        }

        ///<summary>
        ///Release all resources used by this instance.
        ///</summary>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second Dispose call do nothing.
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.view = null;
                }

                // The header is disposed whether or not disposing is true. Only the view reference
                // depends on the flag.
                if (headerProperties != null)
                    headerProperties.Dispose();

                this.headerProperties = null;

                this.foreground = null;

                this.disposed = true;
            }

        }
        #endregion

        #region Metodos
        public OPCHDAWrapper()
        {
        
        }

        public bool IsNew
        {
            get { return is_New; }
            set { is_New = value; }
        }

        public OPCHDAView View
        {
            get { return this.view; }
            set { this.view = value; }
        }

        /// <summary>
        /// Joins Server and RemotePC with a colon. For example, Server "Srv.1" and RemotePC "host"
        /// give "Srv.1:host". A null stored RemotePC reads as "localhost", so the suffix is left
        /// off only when RemotePC is stored as an empty string.
        /// </summary>
        public string ServerUri
        {
            get 
            {
                string uri = Server;

                if (RemotePC.Length > 0)
                {
                    uri += ":" + RemotePC;
                }

                return uri;

            }
        }

        public string Server
        {
            get
            {
                if(headerProperties.Server!= null)
                {
                    return headerProperties.Server;
                }

                return "";
            }
            set
            {
                // Assigning the same string raises neither event.
                if (headerProperties.Server != value)
                {
                    if (!InUndoRedo)
                    {
                        SetChanging("Server");
                    }
                    headerProperties.Server = value;
                    NotifyPropertyChanged("Server");
                }
            }
        }

        public string RemotePC
        {
            get
            {
                if (headerProperties.RemotePC != null)
                {
                    return headerProperties.RemotePC;
                }

                // A null value reads as "localhost", not as an empty string.
                return "localhost";
            }
            set
            {
                if (headerProperties.RemotePC != value)
                {
                    if(!InUndoRedo)
                    {
                        SetChanging("RemotePC");
                    }
                    headerProperties.RemotePC = value;
                    NotifyPropertyChanged("RemotePC");
                }
            }
        }

        public Brush Foreground
        {
            get { return this.foreground; }
            set
            {
                if (foreground == value)
                    return;

                foreground = value;
                NotifyPropertyChanged("Foreground");
            }
        }

        public string Trigger
        {
            get
            {
                if(headerProperties.Trigger != null)
                {
                    return headerProperties.Trigger;
                }

                return "";
            }
            set
            {
                // A leading '@' is stripped and the stripped text is copied into the PhiTextBox
                // inside the view's trigger tag picker. For example, "@Tag1" becomes "Tag1". The
                // comparison below uses the stripped text, so if Trigger is already "Tag1",
                // assigning "@Tag1" still updates the text box but raises no events.
                if (value.IndexOf('@') == 0)
                {
                    value = value.Substring(1);
                    WPFHelpers.Controls.PhiTextBox text = WPFHelpers.WPFHelper.FindVisualChild<WPFHelpers.Controls.PhiTextBox>(this.View.m_oTagPickerTrigger.Content as Visual);
                    if (text != null)
                    {
                        text.Valor = value;
                    }
                }

                if (headerProperties.Trigger != value)
                {
                    if (!InUndoRedo)
                    {
                        SetChanging("Trigger");
                    }
                    headerProperties.Trigger = value;

                    NotifyPropertyChanged("Trigger");
                }
            }
        }

        public string Action
        {
            get
            {
                // The getter writes back: an empty Action is stored as "Read" on first read, so
                // reading can change the persisted value. A null Action is replaced the same way.
                if (headerProperties.Action == null || headerProperties.Action.Length == 0)
                    headerProperties.Action = "Read";

                return headerProperties.Action;
            }
            set
            {

                if (headerProperties.Action != value)
                {
                    if (!InUndoRedo)
                    {
                        SetChanging("Action");
                    }
                    headerProperties.Action = value;

                    NotifyPropertyChanged("Action");
                }
            }
        }

        public bool InUndoRedo
        {
            get { return inUndoRedo; }
            set
            {
                inUndoRedo = value;
            }
        }

        public string Enable
        {
            get
            {
                if(headerProperties.Enable != null)
                {
                    return headerProperties.Enable;
                }

                return "";
            }
            set
            {
                if (headerProperties.Enable != value)
                {
                    if (!InUndoRedo)
                    {
                        SetChanging("Enable");
                    }
                    headerProperties.Enable = value;
                    // Rebuilds the enable logic with a group name derived from the document's full
                    // name and the editor's document directory. It runs after the value is stored
                    // and before PropertyChanged is raised.
                    headerProperties.UpdateEnableLogic(Paths.ReturnCompiledGroupName(this.view.Document.FullName, this.view.Document.Editor.DocDirectory));
                    NotifyPropertyChanged("Enable");
                }
            }
        }

        /// <summary>
        /// Raising PropertyChanged for "Servers" makes bound consumers read Servers again, and each
        /// read queries again because nothing is cached.
        /// </summary>
        public void UpdateServers()
        {
            NotifyPropertyChanged("Servers");
        }

        /// <summary>
        /// Each read builds a new array. It returns null while initializing, and an empty array
        /// when the query finds nothing or the host doesn't answer the ping.
        /// </summary>
        public string[] Servers
        {
            get
            {
                IList<string> names = default;
                if (IsInitializing)
                {
                    return null;
                }

                names = new List<string>();
                // Because the getter turns null into "localhost", this branch runs only when
                // RemotePC is stored as an empty string. It then calls GetServers with an empty
                // host name.
                if (RemotePC.Length == 0)
                {
                    GetServers(names, "");
                }
                else
                {
                    // An unreachable host produces an empty array. No server query is made for it.
                    if (PingPC(RemotePC))
                    {
                        GetServers(names, RemotePC);
                    }
                }

                return names.ToArray();
            }
        }

        /// <summary>
        /// Does nothing while LogicalCompiler.ValidatingApplication is set. Otherwise it removes an
        /// existing subscription with the same method before adding, so calling it repeatedly with
        /// the same handler doesn't stack copies.
        /// </summary>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
                return;

            if (m_PropertyChanging == null)
            {
                PropertyChanging += handler;
            }
            else
            {
                this.UnregisterOnPropertyChanging(handler);
                PropertyChanging += handler;
            }
        }

        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            Delegate[] array = default;

            if (m_PropertyChanging != null)
            {
                array = m_PropertyChanging.GetInvocationList();
                for (int i = 0; i < array.Length; i++)
                {
                    Delegate invocation = array[i];
                    // Matches on Method only, not on Target, so a handler with the same method
                    // bound to a different object also matches.
                    if (invocation.Method == handler.Method)
                    {
                        // There is no break here, so every subscription with a matching method is
                        // removed.
                        PropertyChanging -= (PropertyChangingEventHandler)invocation;
                    }
                }
            }
        }

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
                return;

            if (m_PropertyChanged == null)
            {
                PropertyChanged += handler;
            }
            else
            {
                this.UnregisterOnPropertyChanged(handler);
                PropertyChanged += handler;
            }
        }

        /// <summary>
        /// Uses the same method-only matching as UnregisterOnPropertyChanging.
        /// </summary>
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            Delegate[] array = default;

            if (m_PropertyChanged != null)
            {
                array = m_PropertyChanged.GetInvocationList();

                for (int i = 0; i < array.Length; i++)
                {
                    Delegate invocation = array[i];

                    if (invocation.Method == handler.Method)
                    {
                        PropertyChanged -= (PropertyChangedEventHandler)invocation;
                        // Stops at the first match, so at most one subscription is removed per
                        // call. UnregisterOnPropertyChanging removes all matches.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Appends the names it finds to the caller's list and adds nothing when the helper returns
        /// null. Any exception is logged at Info severity with the view's document name and editor
        /// reference. Names added before the exception stay in the list.
        /// </summary>
        public void GetServers(IList<string> names, string hostName)
        {
            OpcHdaDllHelper opcHelper = default;

            try
            {
                opcHelper = new OpcHdaDllHelper();
                string[] serverNames = opcHelper.GetServers(hostName);
                if (serverNames != null)
                {
                    foreach (string name in serverNames)
                    {
                        names.Add(name);
                    }
                }


                opcHelper.Dispose();

            }
            catch (Exception e)
            {
                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Info, new MessageData("OPCHDAWrapper - GetServers -- ",
                                                                                                 e, view.Document.FullNameDocument, ((OPCHDADocument)view.Document).GetEditorReference()));
            }
        }
        /// <summary>
        /// Sends one ping and returns true only for IPStatus.Success. Any exception, such as a host
        /// name that can't be resolved, is swallowed and gives false.
        /// </summary>
        bool PingPC(string ip)
        {
            bool open_port = false;
            try
            {
                System.Net.NetworkInformation.Ping p = new System.Net.NetworkInformation.Ping();
                System.Net.NetworkInformation.PingOptions  po = new System.Net.NetworkInformation.PingOptions();
                // This is the ping timeout in milliseconds, so an unanswered host blocks the
                // caller for about a quarter of a second on each Servers read.
                int time = 250;
                if (p.Send(ip, time).Status == System.Net.NetworkInformation.IPStatus.Success)
                {
                    open_port = true;
                }
            }
            catch (Exception)
            {

            }

            return open_port;

        }
        #endregion
    }
}
