using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.ComponentModel.Design;
using ConfigSuite.Internationalization;
using Kernel.Logic;
using Kernel.Messages;
using System.Runtime.Serialization;
using Kernel.Helpers;

namespace Graphics.Objects
{
    /// <summary>
    /// Configuration of a button properties.
    /// </summary>
    [DataContract(Name = "GButtonContentStyle", Namespace = "Graphics.Objects")]
    public class GButtonContentStyle : INotifyPropertyChanged,
                                                                         INotifyPropertyChanging,
                                                                         ICloneable,
                                                                         IComparable, 
                                                                         IGraphicProperty,
                                                                         ICommonProperty,
                                                                         IDisposable
    {
        #region Fields

        /// <summary>
        /// Content Style of the button.
        /// Possible values are "Only Text", "Image And  Text Vertical", "Image And  Text Horizontal", "Only Image", "Text And Image Vertical", Text And Image Horizontal"
        /// </summary>
        [DataMember(Name = "ContentStyle")]
        private GPropCombo mContentStyle = new GPropCombo();

        /// <summary>
        /// File name of broswer new page to access the file.
        /// </summary>
        [DataMember(Name = "SrcFile")]
        private GBrowser mSrcFile = new GBrowser();      

        [NonSerialized]
        private bool mNotifications;


        [field: NonSerialized]
        private PropertyChangedEventHandler PropertyChangedEvent;
        [field: NonSerialized]
        private PropertyChangingEventHandler PropertyChangingEvent;

        [NonSerialized]
        private bool mIsEqualCommon = true;

        //ICommonProperty properties
        [NonSerialized]
        private bool mChkUndoRedo = true;


        [NonSerialized]
        private bool disposed;

        #endregion

        #region Properties


        /// <summary>
        /// Style to display in the button - image, text or both.
        /// </summary>
        [AttributeDisplayName("DisplayName_ContentStyle")]
        [AttributeDescription("Description_ContentStyle")]
        public GPropCombo ContentStyle
        {
            get { return mContentStyle; }
            set
            {
                mContentStyle = value;
            }
        }

        /// <summary>
        /// By double clicking the button the broswer file is accessed.
        /// </summary>
        [AttributeTooltip("PropertyGrid_Config_SourceFile")]
        [AttributeDescription("Description_BtnSrcFile")]
        [AttributeDisplayName("DisplayName_BtnSrcFile")]
        public GBrowser SrcFile
        {
            get { return mSrcFile; }
            set
            {              
                mSrcFile = value;
            }
        }
        #endregion // Properties

        #region Methods

        /// <summary>
        /// Default constructor.
        /// </summary>
        public GButtonContentStyle()
        {
            #region ContentStyle

            List<string> options = new List<string>();

            options.Add(StringTable.ContentStyleOnlyText);
            options.Add(StringTable.ContentStyleImageAndTextVertical);
            options.Add(StringTable.ContentStyleImageAndTextHoriziontal);
            options.Add(StringTable.ContentStyleOnlyImage);
            options.Add(StringTable.ContentStyleTextAndImageVertical);
            options.Add(StringTable.ContentStyleTextAndImageHorizontal);

            // The order of the options matters. SelectedIndex 0 is the text-only style, and
            // ProcessPropertyChanged compares SelectedIndex with 0 to decide whether SrcFile is
            // enabled. Reordering this list would change which style turns the file off.
            mContentStyle.Options = options;
            #endregion // ContentStyle
        }

        /// <summary>
        /// Sets the subscription of the commands to be perfomed when a propery is changed o not.
        /// </summary>
        /// <param name="subscribed">Boolean value indicating if the commands will be subscribed to the property's changes.</param>
        public void SetNotificationChanges(bool subscribed)
        {
            mNotifications = subscribed;
            // The child handlers are registered every time, whatever the value of subscribed. The
            // flag is only stored. Calling this twice outside validation registers the handlers
            // twice on each child.
            mSrcFile.RegisterOnPropertyChanged(ProcessPropertyChanged);
            mSrcFile.RegisterOnPropertyChanging(ProcessPropertyChanging);
            mContentStyle.RegisterOnPropertyChanged(ProcessPropertyChanged);
            mContentStyle.RegisterOnPropertyChanging(ProcessPropertyChanging);
        }

        /// <summary>
        /// Fires when a property has been changed.
        /// </summary>
        /// <param name="obj">The object whom changed the value.</param>
        /// <param name="e">The event parameters.</param>
        protected void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            // "Error" is forwarded as "Error" from any sender. Other changes raised by mSrcFile or
            // mContentStyle are passed on under this object's property name, and a content style
            // change also updates whether the source file is enabled. The later branches only run
            // for other senders.
            if (e.PropertyName == "Error")
            {
                this.SetChanged("Error");
            }
            else if (obj == mSrcFile)
            {
                SetChanged("SrcFile");
            }
            else if (obj == mContentStyle)
            {
                mSrcFile.SrcEnabled = mContentStyle.SelectedIndex != 0;
                SetChanged("ContentStyle");
            }
            else if (e.PropertyName == "IsCommonPropertyEqual")
            {
                // For any other sender, a common-property change means the multi-selected objects
                // differ. The flag is set to false here, not copied from the sender.
                IsCommonPropertyEqual = false;
            }
            else if (e.PropertyName == "SrcEnabled")
            {
                // The source file can only be picked when the style shows an image. Index 0 is the
                // text-only entry in the options list.
                mSrcFile.SrcEnabled = mContentStyle.SelectedIndex != 0;
            }
        }

        /// <summary>
        /// Fires when a property has been changing.
        /// </summary>
        /// <param name="obj">The object whom changed the value.</param>
        /// <param name="e">The event parameters.</param>
        protected void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            if (obj == mContentStyle)
            {
                // The changing notifications use "B"-prefixed names, while the changed
                // notifications use the plain property names. A listener that matches the two by
                // name must allow for this.
                SetChanging("BContentStyle");
            }
            else if (obj == mSrcFile)
            {
                SetChanging("BSrcFile");
            }
        }

        /// <summary>
        /// Event that triggers if a property of this object has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler oldHandler, curHandler, newHandler;

                do
                {
                    oldHandler = PropertyChangedEvent;
                    newHandler = (PropertyChangedEventHandler)Delegate.Combine(oldHandler, value);
                    // Lock-free add: if another thread changes PropertyChangedEvent between
                    // reading it and swapping, CompareExchange returns that other value, and the
                    // loop rebuilds the combined delegate from the newer list. Without the retry,
                    // a handler added at the same moment could be lost.
                    curHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref PropertyChangedEvent, newHandler, oldHandler);
                }
                while (curHandler != oldHandler);
            }

            remove
            {
                PropertyChangedEventHandler oldHandler, curHandler, newHandler;

                do
                {
                    oldHandler = PropertyChangedEvent;
                    newHandler = (PropertyChangedEventHandler)Delegate.Remove(oldHandler, value);
                    // Same retry as in add. Delegate.Remove returns null once the last handler is
                    // gone, so PropertyChangedEvent can become null again.
                    curHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref PropertyChangedEvent, newHandler, oldHandler);
                }
                while (curHandler != oldHandler);
            }
        }


        /// <summary>
        /// Fires the event PropertyChanged if is has subscribers.
        /// </summary>
        /// <param name="name">Name of the property.</param>
        protected void SetChanged(string name)
        {
            // The delegate is read twice. If the last handler is removed between the null check
            // and the call, the call could hit null.
            if (PropertyChangedEvent != null)
                PropertyChangedEvent(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Registers a event to handle an object's PropertyChanged event.
        /// </summary>
        /// <param name="handler">Name of the event to be registered.</param>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        { 
            // While the application is being validated, earlier copies of the same handler method
            // are removed first. This way, repeated registration does not deliver each event
            // several times.
            if (LogicalCompiler.ValidatingApplication)
            {
                if (PropertyChangedEvent != null)
                    UnregisterOnPropertyChanged(handler);
            }

            // Outside validation, nothing stops duplicates. Each call adds one more entry, and the
            // handler then runs once per entry.
            PropertyChanged += handler;
        }

        /// <summary>
        /// Unregisters a event from handling an object's PropertyChanged event.
        /// </summary>
        /// <param name="handler">Name of the event to be unregistered.</param>
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChangedEvent != null)
            {
                Delegate[] invocationList = PropertyChangedEvent.GetInvocationList();

                for (int i = 0; i < invocationList.Length; i++)
                {
                    Delegate o = invocationList[i];
                    // Handlers are matched by method only, not by target. Any handler that runs
                    // the same method on a different instance is removed too.
                    if (o.Method == handler.Method)
                    {
                        PropertyChanged -= o as PropertyChangedEventHandler;
                    }
                }
            }
        }

        /// <summary>
        /// Event that triggers before a property of this object is changed.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                PropertyChangingEventHandler oldHandler, curHandler, newHandler;

                do
                {
                    oldHandler = PropertyChangingEvent;
                    newHandler = (PropertyChangingEventHandler)Delegate.Combine(oldHandler, value);
                    curHandler = System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>(ref PropertyChangingEvent, newHandler, oldHandler);
                }
                while (curHandler != oldHandler);
            }
            remove
            {
                PropertyChangingEventHandler oldHandler, curHandler, newHandler;

                do
                {
                    oldHandler = PropertyChangingEvent;
                    newHandler = (PropertyChangingEventHandler)Delegate.Remove(oldHandler, value);
                    curHandler = System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>(ref PropertyChangingEvent, newHandler, oldHandler);
                }
                while (curHandler != oldHandler);

            }
        }

        /// <summary>
        /// Fires the event PropertyChanging if is has subscribers.
        /// </summary>
        /// <param name="name">Name of the property.</param>
        protected void SetChanging(string name)
        {
            // The same double read of the delegate as in SetChanged.
            if (PropertyChangingEvent != null)
                PropertyChangingEvent(this, new PropertyChangingEventArgs(name));
        }

        /// <summary>
        /// Registers a event to handle an object's PropertyChanging event.
        /// </summary>
        /// <param name="handler">Name of the event to be registered.</param>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
            {
                if (PropertyChangingEvent != null)
                    UnregisterOnPropertyChanging(handler);
            }

            PropertyChanging += handler;
        }

        /// <summary>
        /// Unregisters a event from handling an object's PropertyChanging event.
        /// </summary>
        /// <param name="handler">Name of the event to be unregistered.</param>
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (PropertyChangingEvent != null)
            {
                Delegate[] invocationList = PropertyChangingEvent.GetInvocationList();

                for (int i = 0; i < invocationList.Length; i++)
                {
                    Delegate o = invocationList[i];
                    if (o.Method == handler.Method)
                    {
                        PropertyChanging -= o as PropertyChangingEventHandler;
                    }
                }
            }
        }

        /// <summary>
        /// Clone the object, generating a exact copy of it.
        /// </summary>
        /// <returns>Returns the object's clone.</returns>
        public virtual object Clone()
        {
            GButtonContentStyle clone = new GButtonContentStyle();
            // Clone copies the two children through their own Clone. The copy starts with no
            // subscribers and no child handlers registered, and mNotifications is false. Call
            // SetNotificationChanges on it to get events.
            clone.ContentStyle = mContentStyle.Clone() as GPropCombo;
            clone.SrcFile = mSrcFile.Clone() as GBrowser;

            return clone;
        }

        /// <summary>
        /// Compare if two objects from this class are equals by comparing all its multiple values.
        /// </summary>
        /// <param name="obj">Object from this class to be compared.</param>
        /// <returns>Integer 0 if they are equals or 1 if the difference between than.</returns>
        public int CompareTo(object obj)
        {
            GButtonContentStyle cloneObj = obj as GButtonContentStyle;

            if (cloneObj == null)
                return 1;

            // Not an ordering: 1 means "differs" and 0 means "equal". A null or
            // non-GButtonContentStyle argument also gives 1.
            if (mContentStyle.CompareTo(cloneObj.mContentStyle) != 0)
                return 1;

            if (mSrcFile.CompareTo(cloneObj.mSrcFile) != 0)
                return 1;

            return 0;
        }

        /// <summary>
        /// Sets a value for a property of this object based on the property name.
        /// </summary>
        /// <param name="newValue">The value that will be setted.</param>
        /// <param name="propertyName">Name of the property.</param>
        public void SetValue(object newValue, string propertyName)
        {
            // Only a GButtonContentStyle is accepted. Any other value, or null, is ignored without
            // error.
            GButtonContentStyle vNewValue = newValue as GButtonContentStyle;

            if (vNewValue != null)
            {
                // The same propertyName is passed on to the child, so the child sees "SrcFile" or
                // "ContentStyle". An unknown, non-empty name does nothing.
                if (propertyName == "SrcFile")
                    mSrcFile.SetValue(vNewValue.mSrcFile, propertyName);
                else if (propertyName == "ContentStyle")
                    mContentStyle.SetValue(vNewValue.mContentStyle, propertyName);
                else if (string.IsNullOrEmpty(propertyName))
                {
                    // SrcFile is copied before ContentStyle. An event raised by the ContentStyle
                    // copy therefore sees the new file already in place.
                    mSrcFile.SetValue(vNewValue.mSrcFile, propertyName);
                    mContentStyle.SetValue(vNewValue.mContentStyle, propertyName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the verification if all multiple selection objects are common in selection in property.
        /// </summary>
        [Browsable(false)]
        public virtual bool IsCommonPropertyEqual
        {
            get { return mIsEqualCommon; }
            set
            {
                // The event is raised only on a real change, so setting the same value twice
                // raises it once.
                if (mIsEqualCommon != value)
                {
                    mIsEqualCommon = value;
                    SetChanged("IsCommonPropertyEqual");
                }
            }
        }

        /// <summary>
        /// Gets or sets the variable that that indicate if a change to this property can be subscribed to the Undo/Redo feature.
        /// </summary>
        [Browsable(false)]
        public bool InUndoRedo
        {
            get
            { return mChkUndoRedo; }
            set
            {
                // The undo/redo flag changes without raising any event.
                if (mChkUndoRedo != value)
                {
                    mChkUndoRedo = value;

                }
            }
        }

        /// <summary>
        /// Clone all validation events from the property associated with this control to the target object.
        /// </summary>
        /// <param name="oTargetObject">Object that represents the target to received all the events.</param>
        public virtual void CloneValidationEvents(object oTargetObject)
        {
            //None Validation is required;
        }
        
        /// <summary>
        /// To be overridden by subclasses to determine if the property instance is valid.
        /// </summary>
        /// <param name="text">Name or Label to be validated.</param>
        /// <param name="errors">A reference to the list of messages to be filled up.</param>
        /// <param name="propertyName">Name of the property being validated.</param>
        /// <param name="objectName">If the name of the property is empty the properties of an object can be validated by passing its name.</param>
        /// <param name="fileName">When the validation is done a file is produced with the log of the action containing this string in its filename.</param>
        /// <param name="filePath">When the validation is done a file is produced with the log of the action being stored at this path route.</param>
        /// <returns>A boolean value indicating the validation result.</returns>
        public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            bool valid = true;

            return valid;
        }

        /// <summary>
        /// Returns true if there are warning or error messages, otherwise false. (to be overridden by subclasses).
        /// </summary>
        [Browsable(false)]
        public bool HasError
        {
            get { return false; }
        }

        /// <summary>
        /// Method to dispose unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Method to dispose unmanaged resources.
        /// </summary>
        /// <param name="disposing">Boolean value indicating when the resources should be disposed.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes a second Dispose do nothing.
            if (!this.disposed)
            {
                // Children are released only from Dispose(), not from a finalizer path. This
                // object declares no finalizer.
                if (disposing)
                {
                    if (mContentStyle != null)
                    {
                        // The handlers are unhooked before the children are disposed. This stops a
                        // child from calling back into this object during or after its disposal.
                        mContentStyle.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        mContentStyle.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        mContentStyle.Dispose();
                        // After Dispose, ContentStyle and SrcFile return null. Clone, CompareTo,
                        // SetValue and SetNotificationChanges would then fail.
                        mContentStyle = null;
                    }

                    if (mSrcFile != null)
                    {
                        mSrcFile.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        mSrcFile.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        mSrcFile.Dispose();
                        mSrcFile = null;
                    }
                }
                this.disposed = true;
            }
        }

        /// <summary>
        /// Method to execute just after the object has de deserialized.
        /// </summary>
        /// <param name="context">Parameters passed to this method.</param>
        [OnDeserialized]
        public void Deserialized(StreamingContext context)
        {
            // The field initializers and the constructor may not run during deserialization. The
            // combo and its option list are therefore rebuilt here when they are missing.
            if (mContentStyle is null) mContentStyle = new GPropCombo();

            // Options kept in the stored data are reused as they were. The list is rebuilt, in the
            // constructor's order, only when it is null.
            if (mContentStyle.Options is null) 
            { 
                // This list must match the constructor's list item for item, because a stored
                // SelectedIndex refers to these positions.
                mContentStyle.Options = new List<string>();

                mContentStyle.Options.Add(StringTable.ContentStyleOnlyText);
                mContentStyle.Options.Add(StringTable.ContentStyleImageAndTextVertical);
                mContentStyle.Options.Add(StringTable.ContentStyleImageAndTextHoriziontal);
                mContentStyle.Options.Add(StringTable.ContentStyleOnlyImage);
                mContentStyle.Options.Add(StringTable.ContentStyleTextAndImageVertical);
                mContentStyle.Options.Add(StringTable.ContentStyleTextAndImageHorizontal);         
            }
        }
        #endregion
    }
}
