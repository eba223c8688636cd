/*
 * Holds one recipe tag name, stored without its leading '@', and raises a change notification when
 * the name is set. Its error flag is recomputed from the tag validation rules each time it is
 * read, so it follows the current name. Automation IDs for the picker and the delete button are
 * prefixed with an index from a static callback shared by every instance. That callback must be
 * registered before the IDs carry indexes.
 */
using System;
using System.ComponentModel;
using Editors.Controls.Validation;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;

namespace RecipeEditor
{
    public partial class RcpItem : INotifyPropertyChanged, ICloneable, IReferencedObject, IDisposable
    {
        /// <summary>
        /// This stored value is returned as-is only when the tag name is null or empty; otherwise
        /// each read overwrites it with the validation result.
        /// </summary>
        private bool _hasError;
        private string _tagName;
        private bool _canPop = true;
        private bool _disposed;

        public RcpItem()
        {
            _tagName = "";
        }

        public RcpItem(string name)
        {
            _tagName = name;
        }

        public bool hasError
        {
            get
            {
                if (!string.IsNullOrEmpty(TagName))
                {
                    // The '@' stripped by the TagName setter is added back because validation
                    // takes the prefixed form, e.g. "Temp" is checked as "@Temp".
                    _hasError = !TagsValidationRules.ValidateTag("@" + TagName, false);
                }
                return _hasError;
            }
            set
            {
                _hasError = value;
            }
        }

        public string TagName
        {
            get
            {
                return _tagName;
            }
            set
            {
                // Removes one leading '@', so "@Temp" and "Temp" store the same value, while
                // "@@Temp" keeps one '@'.
                if (value.StartsWith('@'.ToString()))
                {
                    value = value.Substring(1);
                }
                _tagName = value;
                OnPropertyChanged("TagName");
            }
        }

        public bool CanPop
        {
            get
            {
                return _canPop;
            }
            set
            {
                _canPop = value;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public object Clone()
        {
            // Only the tag name is copied; the clone's CanPop starts at its default of true, and
            // the clone has no PropertyChanged subscribers.
            return new RcpItem() { _tagName = _tagName };
        }

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is RcpItem))
            {
                // Null or non-RcpItem arguments fall back to object equality.
                return base.Equals(obj);
            }

            RcpItem other = (RcpItem)obj;
            // Names are compared only when both are non-null, so a null name matches any name and
            // the result then rests on CanPop and hasError alone.
            if (TagName != null && other.TagName != null && !TagName.Equals(other.TagName))
            {
                return false;
            }

            return CanPop.Equals(other.CanPop) && hasError.Equals(other.hasError);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Being static, one registered handler serves every instance; when several are subscribed,
        /// invoking the delegate yields the last one's result.
        /// </summary>
        public static event GetItemIndexHandler GetItemIndex;

        public string RecipeTagPickerAutomationID
        {
            get
            {
                if (GetItemIndex == null)
                {
                    return "TpRecipe";
                }
                int index = GetItemIndex(this);
                // An index of 3 gives "3TpRecipe"; with no handler the bare suffix is returned
                // instead.
                return index.ToString() + "TpRecipe";
            }
        }

        public string DeleteButtonAutomationID
        {
            get
            {
                if (GetItemIndex == null)
                {
                    return "BtnDelete";
                }
                int index = GetItemIndex(this);
                return index.ToString() + "BtnDelete";
            }
        }

        public static void RegisterGetItemIndex(GetItemIndexHandler handler)
        {
            // Registration is skipped while the application is being validated, which leaves the
            // automation IDs unindexed.
            if (LogicalCompiler.ValidatingApplication)
            {
                return;
            }

            if (GetItemIndex != null)
            {
                // Removing earlier subscriptions of the same method before adding keeps the
                // handler from being registered twice.
                UnregisterGetItemIndex(handler);
            }
            GetItemIndex += handler;
        }

        public static void UnregisterGetItemIndex(GetItemIndexHandler handler)
        {
            if (GetItemIndex == null)
            {
                return;
            }

            Delegate[] invocationList = GetItemIndex.GetInvocationList();
            for (int i = 0; i < invocationList.Length; i++)
            {
                Delegate existing = invocationList[i];
                // Matching is by method only, so a subscription of the same method on a different
                // target instance is removed as well.
                if (existing.Method == handler.Method)
                {
                    GetItemIndex -= (GetItemIndexHandler)existing;
                }
            }
        }

        public EditorReference GetEditorReference()
        {
            return new RecipeEditorReference(TagName, "RcpItem");
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls a no-op.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _tagName = null;
            }
            _disposed = true;
        }
    }
}
