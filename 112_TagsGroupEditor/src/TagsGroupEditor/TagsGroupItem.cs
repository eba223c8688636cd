/*
 * Represents one tag entry in a tags group as a bindable item. Setting TagName strips a leading
 * '@' and asks any ValidateTagNameEvent subscriber for approval. It then either stores the name
 * and raises change notifications for TagName, TagDocument and HasError, or, when the new name is
 * empty, raises RemoveItemEvent so the owner can drop the item. HasError and TagDocument are
 * worked out on each read from the stored name, using TagsValidationRules and the tag hierarchy
 * from TagManager. Each event has Register/Unregister helpers that keep at most one subscription
 * per handler method, and Equals compares name, CanPop, HasError and Index.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection.Emit;
using Editors.Controls.Validation;
using Kernel.Messages;
using Kernel.Tag;
using TypeString = Kernel.Tag.TagManager;

namespace TagsGroupEditor
{
    public class TagsGroupItem : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IReferencedObject, IDisposable
    {
        #region Constructors

        /// <summary>
        /// Constructor alone
        /// </summary>
        public TagsGroupItem()
        {
            _tag = "";
        }

        /// <summary>
        /// Constructor with name
        /// </summary>
        /// <param name="name"></param>
        public TagsGroupItem(string name)
        {
            // Stores the name directly, bypassing the setter's '@' stripping, validation and
            // events.
            _tag = name;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Holds the last computed or assigned error flag; the HasError getter overwrites it
        /// whenever TagName is non-empty, so a value set through the setter only lasts while the
        /// name is empty.
        /// </summary>
        private bool _hasError;

        private string _tag;

        /// <summary>
        /// Position in the owning collection; starts at -1 and is changed only by the Index setter
        /// and by Clone.
        /// </summary>
        private int _index = -1;

        /// <summary>
        /// Backs CanPop; defaults to true and is not copied by Clone, so a clone always starts with
        /// true.
        /// </summary>
        private bool _popEnabled = true;

        private bool _isDisposed;

        #endregion

        #region Properties

        /// <summary>
        /// Has error in tag
        /// </summary>
        public bool HasError
        {
            get
            {
                if (!string.IsNullOrEmpty(TagName))
                {
                    // The name is stored without its '@', so it is added back before validation;
                    // e.g. TagName "Motor1" is checked as "@Motor1".
                    _hasError = !TagsValidationRules.ValidateTag("@" + TagName, true);
                }

                return _hasError;
            }
            set => _hasError = value;
        }

        /// <summary>
        /// Tag name
        /// </summary>
        public string TagName
        {
            get => _tag;
            set
            {
                // Accepts both "@Motor1" and "Motor1" and keeps "Motor1"; only one leading '@' is
                // removed.
                if (value.StartsWith('@'.ToString()))
                    value = value.Substring(1);

                // The comparison happens after stripping, so assigning "@Motor1" to an item
                // already named "Motor1" raises no events.
                if (_tag == value)
                    return;

                if (ValidateTagNameEvent != null)
                {
                    // With several validators subscribed, invoking the multicast delegate returns
                    // only the last handler's result, so that handler decides whether the name is
                    // rejected.
                    if(!ValidateTagNameEvent(value))
                        return;
                }

                // An empty name is never stored; the item instead asks its owner through
                // RemoveItemEvent to remove it, and the old name stays in place.
                if (string.IsNullOrEmpty(value))
                {
                    OnRemoveItem();
                    return;
                }

                // Changing is raised before the field update and Changed after it, so listeners
                // see the old name in the first and the new name in the second.
                OnPropertyChanging(nameof(TagName));

                _tag = value;
                OnPropertyChanged(nameof(TagName));

                // TagDocument and HasError are derived from the name, so their notifications
                // follow TagName's to let bound views re-read them.
                OnPropertyChanged(nameof(TagDocument));

                OnPropertyChanged(nameof(HasError));
            }
        }

        /// <summary>
        /// Owner tag document name
        /// </summary>
        public string TagDocument
        {
            get
            {
                if (string.IsNullOrEmpty(_tag))
                    return "";

                // Names not found by TagManager yield an empty string.
                var tag = TagManager.GetITag(_tag);
                if (tag == null)
                    return "";

                // Climbs the GetParent chain from the tag's parent to the topmost ancestor and
                // returns that ancestor's Name; a tag with no parent, or with an ancestor that is
                // not a TypeString, yields "".
                var str = ((ITypeString) tag).GetParent() as TypeString;

                while (str != null)
                {
                    if (str.GetParent() != null)
                        str = str.GetParent() as TypeString;
                    else if (str != null)
                        return str.Name;
                }

                return "";
            }
        }

        /// <summary>
        /// Index on the collection
        /// </summary>
        public int Index
        {
            get => _index;
            set => _index = value;
        }

        /// <summary>
        /// Allow pop up reference window
        /// </summary>
        public bool CanPop
        {
            get => _popEnabled;
            set
            {
                if (_popEnabled == value)
                    return;

                _popEnabled = value;
            }
        }

        #endregion

        #region Events

        #region PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                var args = new PropertyChangedEventArgs(property);
                PropertyChanged(this, args);
            }
        }

        /// <summary>
        /// Called for actions on properties
        /// </summary>
        /// <param name="handler"></param>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // Any existing subscription with the same method is removed before adding, so
            // registering one handler twice leaves a single subscription.
            if (PropertyChanged != null) UnregisterOnPropertyChanged(handler);
            PropertyChanged += handler;
        }

        /// <summary>
        /// Unregister on list events
        /// </summary>
        /// <param name="handler"></param>
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged == null) return;
            Delegate[] invocs = PropertyChanged.GetInvocationList();
            for (int n = 0; n < invocs.Length; n ++)
            {
                Delegate sel = invocs[n];
                // Matching uses only Method, not Target, so handlers bound to the same method on
                // different instances are all removed together.
                if (sel.Method == handler.Method)
                {
                    PropertyChanged -= (PropertyChangedEventHandler) sel;
                }
            }
        }

        #endregion

        #region PropertyChanging

        public event PropertyChangingEventHandler PropertyChanging;
        
        /// <summary>
        /// Update events references
        /// </summary>
        /// <param name="property"></param>
        private void OnPropertyChanging(string property)
        {
            if (PropertyChanging != null)
                PropertyChanging(this, new PropertyChangingEventArgs(property));
        }

        /// <summary>
        /// Called for actions on properties
        /// </summary>
        /// <param name="handler"></param>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // Same de-duplication as RegisterOnPropertyChanged.
            if (PropertyChanging != null) UnregisterOnPropertyChanging(handler);
            PropertyChanging += handler;
        }

        /// <summary>
        /// Unregister on list events
        /// </summary>
        /// <param name="handler"></param>
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (PropertyChanging == null) return;
            Delegate[] invocs = PropertyChanging.GetInvocationList();
            for (int n = 0; n < invocs.Length; n++)
            {
                Delegate sel = invocs[n];
                if (sel.Method == handler.Method)
                {
                    PropertyChanging -= (PropertyChangingEventHandler) sel;
                }
            }
        }

        #endregion

        #region Extension 

        /// <summary>
        /// Get editor reference 
        /// </summary>
        /// <returns></returns>
        public EditorReference GetEditorReference()
        {
            // Builds a new reference from the current TagName on each call.
            return new TagsGroupEditorReference(TagName);
        }

        #endregion

        #region Delegate Functions

        public delegate void RemoveItemHandler(TagsGroupItem item);

        public event RemoveItemHandler RemoveItemEvent;

        /// <summary>
        /// Notify that the item asks to be removed
        /// </summary>
        private void OnRemoveItem()
        {
            // Copies the event into a local so the null check and the call use the same delegate
            // list.
            RemoveItemHandler handler = RemoveItemEvent;
            handler?.Invoke(this);
        }

        /// <summary>
        /// Called for actions on properties
        /// </summary>
        /// <param name="handler"></param>
        public void RegisterRemoveItem(RemoveItemHandler handler)
        {
            // Same de-duplication as RegisterOnPropertyChanged, applied to removal requests.
            if (RemoveItemEvent != null) UnregisterRemoveItem(handler);
            RemoveItemEvent += handler;
        }

        /// <summary>
        /// Unregister on list events
        /// </summary>
        /// <param name="handler"></param>
        public void UnregisterRemoveItem(RemoveItemHandler handler)
        {
            if (RemoveItemEvent == null) return;
            Delegate[] invocs = RemoveItemEvent.GetInvocationList();
            for (int n = 0; n < invocs.Length; n++)
            {
                Delegate sel = invocs[n];
                if (sel.Method == handler.Method)
                {
                    RemoveItemEvent -= (RemoveItemHandler) sel;
                }
            }
        }

        public delegate bool ValidateTagNameHandler(string tagName);

        public event ValidateTagNameHandler ValidateTagNameEvent;

        /// <summary>
        /// Called for actions on properties
        /// </summary>
        /// <param name="handler"></param>
        public void RegisterValidateTagName(ValidateTagNameHandler handler)
        {
            // Same de-duplication, applied to name validators.
            if (ValidateTagNameEvent != null) UnregisterValidateTagName(handler);
            ValidateTagNameEvent += handler;
        }

        /// <summary>
        /// Unregister on list events
        /// </summary>
        /// <param name="handler"></param>
        public void UnregisterValidateTagName(ValidateTagNameHandler handler)
        {
            if (ValidateTagNameEvent == null) return;
            Delegate[] invocs = ValidateTagNameEvent.GetInvocationList();
            for (int n = 0; n < invocs.Length; n++)
            {
                Delegate sel = invocs[n];
                if (sel.Method == handler.Method)
                {
                    ValidateTagNameEvent -= (ValidateTagNameHandler) sel;
                }
            }
        }

        #endregion

        #endregion

        public object Clone()
        {
            // Copies only the name and Index, setting the field directly so no validation or
            // events run; CanPop, the error flag and all subscriptions are not carried over.
            var l = new TagsGroupItem
            {
                _tag = _tag,
                Index = Index
            };

            return l;
        }

        /// <summary>
        /// Equals method for list item
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            // Any other type falls back to object.Equals, which compares references, so the result
            // is false.
            if (!(obj is TagsGroupItem))
                return base.Equals(obj);


            var item = (TagsGroupItem) obj;

            // The non-short-circuit | evaluates both sides; when either name is null, names are
            // skipped and only CanPop, HasError and Index are compared.
            if (item.TagName == null | TagName == null)
            {
                bool ip = CanPop;
                var ihe = HasError;
                if (!ip.Equals(item.CanPop))
                    return false;
                if (!ihe.Equals(item.HasError))
                    return false;

                var i = Index;
                if (!i.Equals(item.Index))
                    return false;
                return true;
            }

            // string.Equals is ordinal and case-sensitive, so "Motor1" and "motor1" differ.
            if (!TagName.Equals(item.TagName))
                return false;

            var p = CanPop;
            // HasError is re-evaluated on both items here, so equality follows the current
            // validation result, not only stored state.
            var he = HasError;
            if (!p.Equals(item.CanPop))
                return false;
            if (!he.Equals(item.HasError))
                return false;

            var id = Index;
            if (!id.Equals(item.Index))
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #region IDisposable Support

        ~TagsGroupItem()
        {
            // The finalizer passes false, so no member cleanup runs on that path.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Clearing the name makes TagDocument return "" and stops HasError from
                    // revalidating.
                    _tag = null;
                }
            }

            // Set outside the check, so repeated Dispose calls do nothing further.
            _isDisposed = true;
        }

        #endregion
    }
}
