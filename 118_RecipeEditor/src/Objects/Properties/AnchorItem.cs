using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Kernel.Logic;
using System.Runtime.Serialization;

namespace RecipeEditor.Objects.Properties
{
    /// <summary>
    /// Represents a single anchor position for actions of type text anchor when applying settings to code fragments
    /// </summary>
    [DataContract(Name = "AnchorItem", Namespace = "RecipeEditor.Objects.Properties")]
    public partial class AnchorItem : IDisposable, System.ICloneable, IEquatable<AnchorItem>
    {
        [DataMember(Name = "Anchor")]
        private string sAnchor;
        [DataMember(Name = "Line")]
        private int iLine;
        [DataMember(Name = "Token")]
        private int iToken;
        [DataMember(Name = "Offset")]
        private int iOffset;
        bool fFirePropertyChanged = false;
        private bool fIsSelected = false;
        private bool fInUndoRedo = false;
        private PropertyChangedEventHandler mvarOnPropertyChanged;
        private PropertyChangingEventHandler mvarPropertyChanging;
        private bool isDisposed;

        /// <summary>
        /// Gets or sets the anchor command text
        /// </summary>
        public string Anchor {
            get {
                return sAnchor;
            }
            set {
                if (this.sAnchor != value) { 
                    // The changing notice is skipped during undo or redo, but the changed notice
                    // below still fires, so listeners keep seeing the result without recording a
                    // new pending change.
                    if ((InUndoRedo == false)) {

                        this.SetChanging("Anchor");

                    }

                    sAnchor = value;

                    // The Anchor notice carries an action: "Changed" for non-empty text and
                    // "Remove" for null or empty text, so setting the anchor to "" tells listeners
                    // the anchor is gone.
                    if (fFirePropertyChanged) { 
                        if (!(string.IsNullOrEmpty(Anchor))) {
                            this.SetChildChanged(new WPFHelpers.Controls.RENRIVANPropertyChangedEventArgs("Anchor", "", this, "Changed"));
                        } else {
                            this.SetChildChanged(new WPFHelpers.Controls.RENRIVANPropertyChangedEventArgs("Anchor", "", this, "Remove"));
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the Line number on which the Anchor token was found
        /// </summary>
        public int Line {
            get {
                return iLine;
            }
            set {
                if ((iLine != value))
                {
                    if ((InUndoRedo == false)) {

                        this.SetChanging("Line");

                    }

                    iLine = value;

                    this.SetChanged("Line");
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of characters from the Anchor token to the proposed Anchor command text
        /// </summary>
        public int Offset {
            get {
                return iOffset;
            }
            set {
                // Offset never raises a changing or changed notice, so changes to it alone reach
                // no listener.
                if ((iOffset != value)) { 
                    iOffset = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the integer position within the token for this Anchor command
        /// </summary>
        public int Token {
            get {
                return iToken;
            }
            set {
                if ((iToken != value)) {
                    if ((InUndoRedo == false)) {

                            this.SetChanging("Token");

                    }

                    iToken = value;


                        this.SetChanged("Token");

                }
            }
        }

        /// <summary>
        /// Gets or  sets a value indicating if this anchor item is selected
        /// </summary>
        public bool IsSel {
            get {
                return fIsSelected;
            }
            set {
                if ((fIsSelected != value)) {
                    fIsSelected = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if this object is undergoing an Undo or Redo operation
        /// </summary>
        public bool InUndoRedo {
            get {
                return fInUndoRedo;
            }
            set {
                if ((fInUndoRedo != value)) {
                    fInUndoRedo = value;
                }
            }
        }

        /// <summary>
        /// Sets this Anchor item to the properties of the provided anchorItem
        /// </summary>
        /// <param name="oAnchorItem"></param>
        public void SetAnchorItemProps(AnchorItem oAnchorItem)
        {
            // Blanking the anchor first makes the copy start from an empty anchor, so a "Remove"
            // notice goes out before the new values arrive; if the source anchor equals the
            // current one, the final assignment still raises "Changed" because the text differs
            // from the blank.
            Anchor = "";
            if (Token != oAnchorItem.Token)
            {
                Token = oAnchorItem.Token;
            }
            if (Line != oAnchorItem.Line)
            {
                Line = oAnchorItem.Line;
            }
            if (Offset != oAnchorItem.Offset)
            {
                Offset = oAnchorItem.Offset;
            }
            // Anchor is set last so that listeners receiving its "Changed" or "Remove" notice
            // already see the new Token, Line and Offset.
            Anchor = oAnchorItem.Anchor;
        }

        /// <summary>
        /// Clears this Anchor Item object of all anchor information and optionally raises the PropertyChanged event. This function is called
        /// when an anchor is to be removed from this Anchor Item object.
        /// </summary>
        /// <param name="canFirePropertyChanged"></param>
        public void Clear(bool canFirePropertyChanged = true)
        {
            // Only the blanking of Anchor is governed by the caller's flag; the flag is then
            // forced back to true, so the Line and Token resets below still raise PropertyChanged,
            // since those setters ignore the flag.
            fFirePropertyChanged = canFirePropertyChanged;
            Anchor = "";
            fFirePropertyChanged = true;
            Line = 0;
            Token = 0;
            // Minus one is the resting Offset, the same value the constructor gives; IsEmpty does
            // not look at Offset, so a cleared item counts as empty whatever Offset holds.
            Offset = -1;
        }

        private void OnChanging(object a, PropertyChangingEventArgs e)
        {

            this.SetChanging(e.PropertyName);

        }

        private void OnChanged(object a, PropertyChangedEventArgs e)
        {

            this.SetChanged(e.PropertyName);

        }

        /// <summary>
        /// Handles the registration and unregistration of the OnChanged event for this and any held object instances
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler prev;
                PropertyChangedEventHandler cur;

                prev = this.mvarOnPropertyChanged;

                // The combined list is built from a snapshot and stored only if the field still
                // holds that snapshot; otherwise it is rebuilt from the fresh value, so concurrent
                // adds are not lost.
                cur = (PropertyChangedEventHandler)System.Delegate.Combine(prev, value); while (System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.mvarOnPropertyChanged, cur, prev) != prev)
                {
                    prev = this.mvarOnPropertyChanged;

                    cur = (PropertyChangedEventHandler)System.Delegate.Combine(prev, value); 
                }

            }
            remove
            {
                PropertyChangedEventHandler prev;
                PropertyChangedEventHandler cur;

                prev = this.mvarOnPropertyChanged;
                // Same retry loop as add; removing a delegate that is not in the list leaves the
                // list unchanged.
                cur = (PropertyChangedEventHandler)System.Delegate.Remove(prev, value); while (System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.mvarOnPropertyChanged, cur, prev) != prev)
                {
                    prev = this.mvarOnPropertyChanged;
                    cur = (PropertyChangedEventHandler)System.Delegate.Remove(prev, value); 
                }

            }
        }

        /// <summary>
        /// Notifies any listeners that this object, or an object that it owns, has been modified by calling the OnChanged handler
        /// </summary>
        /// <param name="prop">The name of the properyt that has changed</param>
        protected void SetChanged(string prop)
        {
            if ((this.mvarOnPropertyChanged != null))
            {
                this.mvarOnPropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }

        protected void SetChildChanged(WPFHelpers.Controls.RENRIVANPropertyChangedEventArgs e)
        {
            if ((this.mvarOnPropertyChanged != null))
            {
                // The editor's own argument type is passed through as a plain
                // PropertyChangedEventArgs, so listeners that know it can read the extra action
                // text.
                this.mvarOnPropertyChanged(this, e);
            }
        }

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // While a recipe program is being validated no handler is attached, so the item raises
            // nothing to anyone during validation.
            if (LogicalCompiler.ValidatingApplication)
            {
                return; // do not register property changed if validating a recipe program
            }

            // Removing any earlier delegate for the same method before adding keeps at most one
            // such delegate in the list.
            if (this.mvarOnPropertyChanged != null)
            {
                UnregisterOnPropertyChanged(handler); // first delete any previous version of this handler to prevent multiple registration
            }

            PropertyChanged += handler;                
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (this.mvarOnPropertyChanged == null) return;
            // first delete any previous versions of this handler from the invocation list to prevent multiple registration
            Delegate[] dels = this.mvarOnPropertyChanged.GetInvocationList();
            for (int i = 0; i < dels.Length; i++)
            {
                Delegate del = dels[i];
                // Matching is on the target method only, so every registered delegate that runs
                // the same method is removed, even one bound to a different object.
                if (del.Method == handler.Method)
                {
                    this.PropertyChanged -= (PropertyChangedEventHandler)del;
                }
            }
        }

        #region interface INotifyPropertyChanging
        /// <summary>
        /// Handles the registration and unregistration of the OnChanging event for this and any held object instances
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                PropertyChangingEventHandler prev;
                PropertyChangingEventHandler cur;

                prev = this.mvarPropertyChanging;

                cur = (PropertyChangingEventHandler)System.Delegate.Combine(prev, value); while (System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>(ref this.mvarPropertyChanging, cur, prev) != prev)
                {
                    prev = this.mvarPropertyChanging;

                    cur = (PropertyChangingEventHandler)System.Delegate.Combine(prev, value); 
                }

            }
            remove
            {
                PropertyChangingEventHandler prev;
                PropertyChangingEventHandler cur;

                prev = this.mvarPropertyChanging;
                cur = (PropertyChangingEventHandler)System.Delegate.Remove(prev, value); while (System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>(ref this.mvarPropertyChanging, cur, prev) != prev)
                {
                    prev = this.mvarPropertyChanging;
                    cur = (PropertyChangingEventHandler)System.Delegate.Remove(prev, value); 
                }

            }
        }

        /// <summary>
        /// Notifies any listeners that this object, or an object that it owns, is about to be modified by calling the OnChanging handler
        /// </summary>
        /// <param name="name">The name of the object that is about to be modified</param>
        protected void SetChanging(string name)
        {
            if ((!(this.mvarPropertyChanging == null)))
            {
                this.mvarPropertyChanging(this, new PropertyChangingEventArgs(name));
            }
        }

        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
            {
                return; // do not register property changing if validating a recipe program
            }

            if (this.mvarPropertyChanging != null)
            {
                UnregisterOnPropertyChanging(handler); // first delete any previous version of this handler to prevent multiple registration
            }

            PropertyChanging += handler; // register
        }

        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (this.mvarPropertyChanging == null) return; // there are no subscribers

            // first delete any previous versions of this handler from the invocation list to prevent multiple registration
            Delegate[] dels = this.mvarPropertyChanging.GetInvocationList();
            for (int i = 0; i < dels.Length; i++)
            {
                Delegate del = dels[i];
                if (del.Method == handler.Method)
                {
                    this.PropertyChanging -= (PropertyChangingEventHandler)del;
                }
            }
        }

        #endregion

        public object Clone()
        {
            // The copy gets no handlers and starts unselected; it raises no notices while being
            // filled because nothing is subscribed yet.
            AnchorItem oNewItem = new AnchorItem();

            oNewItem.Anchor = this.Anchor;
            oNewItem.Line = this.Line;
            oNewItem.Token = this.Token;
            oNewItem.Offset = this.Offset;

            return oNewItem;
        }

        public bool IsEmpty()
        {
            // Empty means no anchor text and Token and Line both zero; Offset and selection are
            // ignored.
            if (!string.IsNullOrEmpty(this.Anchor))
            {
                return false;
            }

            if (this.Token != 0)
            {
                return false;
            }

            if (this.Line != 0)
            {
                return false;
            }

            return true;
        }

        public bool IsPropertyChangingEventHandlerRegistered(PropertyChangingEventHandler prospectiveHandler)
        {

            if (this.mvarPropertyChanging != null)
            {

                Delegate[] delArray = this.mvarPropertyChanging.GetInvocationList();

                foreach (PropertyChangingEventHandler pch in delArray)
                {
                    // This check compares method names only, so a different method with the same
                    // name, in another class or an overload, also counts as registered.
                    if (pch.Method.Name == prospectiveHandler.Method.Name)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool IsPropertyChangedEventHandlerRegistered(PropertyChangedEventHandler prospectiveHandler)
        {

            if (this.mvarOnPropertyChanged != null)
            {

                Delegate[] delArray = this.mvarOnPropertyChanged.GetInvocationList();

                foreach (PropertyChangedEventHandler pch in delArray)
                {

                    if (pch.Method.Name == prospectiveHandler.Method.Name)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #region Implementation of IDisposable
        public void Dispose()
        {
            Dispose (true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if(!isDisposed)
            {
                if(disposing)
                {
                    // Only the anchor text is dropped; handlers stay attached, and the item can
                    // still be read afterwards.
                    sAnchor = null;
                }

                isDisposed = true;
            }
        }
        #endregion

        public delegate string GetItemIndexHandler(AnchorItem item);

        /// <summary>
        /// Raised to obtain the index of this item within its owner
        /// </summary>
        public event GetItemIndexHandler GetItemIndex {
            add {
                GetItemIndexHandler oHandler;
                GetItemIndexHandler oTmpHandler;
                oHandler = this.mvarGetItemIndex;
                do {
                    oTmpHandler = oHandler;
                    // CompareExchange returns the value it found; the loop retries until that
                    // matches the snapshot the new list was built from.
                    oHandler = System.Threading.Interlocked.CompareExchange<GetItemIndexHandler>(ref this.mvarGetItemIndex, (GetItemIndexHandler)System.Delegate.Combine(oTmpHandler, value), oTmpHandler);
                }
                while ((oHandler != oTmpHandler));
            }
            remove {
                GetItemIndexHandler oHandler;
                GetItemIndexHandler oTmpHandler;
                oHandler = this.mvarGetItemIndex;
                do {
                    oTmpHandler = oHandler;
                    oHandler = System.Threading.Interlocked.CompareExchange<GetItemIndexHandler>(ref this.mvarGetItemIndex, (GetItemIndexHandler)System.Delegate.Remove(oTmpHandler, value), oTmpHandler);
                }
                while ((oHandler != oTmpHandler));
            }
        }

        private GetItemIndexHandler mvarGetItemIndex;

        /// <summary>
        /// Without an owner handler the index is the empty string; with several handlers only the
        /// last one's result is returned.
        /// </summary>
        public string ItemIndex {
            get {
                if ((this.mvarGetItemIndex != null)) {
                    return this.mvarGetItemIndex(this);
                }
                else {
                    return "";
                }
            }
        }

        public void RegisterGetItemIndex(GetItemIndexHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
            {
                return; // do not register property changed if validating a recipe program
            }

            if (this.mvarGetItemIndex != null)
            {
                UnregisterGetItemIndex(handler); // first delete any previous version of this handler to prevent multiple registration
            }

            GetItemIndex += handler;
        }

        public void UnregisterGetItemIndex(GetItemIndexHandler handler)
        {
            if (this.mvarGetItemIndex == null)
            {
                return; // there are no subscribers
            }

            // first delete any previous versions of this handler from the invocation list to prevent multiple registration
            Delegate[] dels;
            dels = this.mvarGetItemIndex.GetInvocationList();
            for (int i = 0; (i < dels.Length); i++)
            {
                Delegate del = dels[i];
                if ((del.Method == handler.Method))
                {
                    this.GetItemIndex -= (GetItemIndexHandler)(del);
                }
            }
        }

        public string BtnRemoveAnchorItemAutomationId
        {
            // With no owner handler the id is just the fixed suffix, so several such items share
            // the same id.
            get { return this.ItemIndex + "btnRemoveAnchorItem"; }
        }

        public bool Equals(AnchorItem other)
        {
            // Anchor is dereferenced directly, so a null Anchor here, such as after Dispose,
            // throws; a null other throws as well.
            if (this.Anchor.Equals(other.Anchor))
            {
                if (this.Token.Equals(other.Token))
                {
                    if (this.Line.Equals(other.Line))
                    {
                        if (this.Offset.Equals(other.Offset))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        [OnDeserialized()]
        private void OnDeserialized(StreamingContext context)
        {
            // DataContract deserialization does not run the constructor, so without this step a
            // loaded item would leave the flag false and never raise Anchor notices.
            this.fFirePropertyChanged = true;
        }

        public AnchorItem()
        {
            this.sAnchor = "";
            // A new item starts with empty text, zero Line and Token, and Offset at minus one, the
            // same state Clear leaves.
            this.iOffset = -1;
            fFirePropertyChanged = true;
        }
    }
}
