/*
 * Makes a multi-selection act as a property container. It gives the parent document name and
 * document of the first selected object, a list of items built on first use, and change
 * notification events with lock-free subscription. It also decides whether a pre-cached screen
 * list should be shown. Most container operations for logic units, expressions, subscription and
 * change tracking are empty here or return fixed values. GetObjectsParentDocument returns null
 * while currentName is empty, and GetObjectsParentName can fill that field. UpdateScreenVisibility
 * reads SubPropertyDescriptors and originalValues, so both must be filled before it runs.
 */
using ConfigSuite.AttributeHelper;
using Editors;
using Kernel.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using WPFHelpers.Collections;
using WPFHelpers;
using Graphics.Objects;
using Graphics.Objects.Properties;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Forms;
using ConfigSuite.Security;

namespace Graphics.Objects
{
    public partial class GViewSelectedItems : IPropertyContainer, INotifyPropertyChanged, INotifyPropertyChanging, IHelpIndex, IDisposable, ICommonObject
    {
        public delegate void BeginPropertiesChangedHandler();
        public delegate void EndPropertiesChangedHandler();
        public delegate void CanCleanTempMementoHandler(bool canClean);

        #region Properties

        /// <summary>
        /// Acts only when the owner is a GGroupScreen and "Cache" sub-descriptors exist. The two
        /// flags are gathered across all cached objects, not per object. For example, if one object
        /// has caching enabled and another has option index 1, both flags become true and the list
        /// is shown.
        /// </summary>
        private void UpdateScreenVisibility()
        {
            Dictionary<object, PropertyDescriptor> cache;

            if (!(OwnerContainer is GGroupScreen))
                return;

            if (!SubPropertyDescriptors.TryGetValue("Cache", out cache))
                return;

            bool isEnabled = false;
            bool isPreCached = false;

            // Each pair maps an object to the descriptor that reads its cache property. Values
            // that are not a GPropCache are skipped.
            foreach (KeyValuePair<object, PropertyDescriptor> pair in cache)
            {
                GPropCache propCache = pair.Value.GetValue(pair.Key) as GPropCache;

                if (propCache == null)
                    continue;

                if (propCache.IsEnable.Value)
                    isEnabled = true;

                if (propCache.Options.SelectedIndex == 1)
                    isPreCached = true;
            }

            // Stops unless some object had caching enabled and some object had option index 1
            // selected.
            if (!(isEnabled && isPreCached))
            {
                return;
            }

            // The list to reveal is looked up in originalValues under this combined key. A missing
            // entry or a value of another type leaves visibility unchanged.
            if (!originalValues.TryGetValue("GPropCache&PreCachedList", out object value))
            {
                return;
            }

            GPropCachePreCachedList GPCPCL = value as GPropCachePreCachedList;

            if (GPCPCL == null)
            {
                return;
            }

            GGroupScreen groupScreen = OwnerContainer as GGroupScreen;

            // groupScreen_getScreensList is called before the list is made visible.
            if (groupScreen != null)
                groupScreen.groupScreen_getScreensList();

            GPCPCL.Visibility = Visibility.Visible;
        }

        public object CommonObject { get { return OwnerContainer; } }

        #endregion

        #region IPropertyContainer Members

        /// <summary>
        /// Returns the cached name when one is set. Otherwise it derives the name from the first
        /// selected item's ParentSecurity, but only when that is a GDocument. With an empty
        /// selection or a non-document parent, currentName stays as it was and may be null.
        /// </summary>
        public string GetObjectsParentName()
        {
            if (!System.String.IsNullOrEmpty(currentName))
                return currentName;

            if (selectedItems.Count > 0)
            {
                GDocument document = ((IGraphicObject)selectedItems[0]).ParentSecurity as GDocument;

                if (document != null)
                    currentName = Paths.GetDocumentFullNameFromPath(document.Path, document.Editor.Path, document.Editor.Extention);
            }
            return currentName;
        }

        /// <summary>
        /// Returns null whenever currentName is empty, even if the selection has a document, so
        /// GetObjectsParentName should be called first.
        /// </summary>
        public GDocument GetObjectsParentDocument()
        {
            if (!System.String.IsNullOrEmpty(currentName))
            {
                if (selectedItems.Count > 0)
                {
                    return ((IGraphicObject)selectedItems[0]).ParentSecurity as GDocument;
                }
            }
            return null;
        }

        public bool ForceUpdate
        {
            get
            {
                return forceUpdate;
            }
            set
            {
                forceUpdate = value;
            }
        }

        /// <summary>
        /// Built once, on the first read, from PropertyWrapper.CreateItemsList. Later reads return
        /// the same list instance without rebuilding it.
        /// </summary>
        public IList<object> Items
        {
            get
            {
                if (items == null)
                {
                    items = new List<object>();
                    items.AddRange(PropertyWrapper.CreateItemsList(this));
                }
                return items;
            }
        }

        /// <summary>
        /// This member and those below satisfy the interfaces with no behaviour. IsSubscribed and
        /// Changed always return false, and the Changed setter ignores its value.
        /// </summary>
        public void Config(object sender, EventArgs e) { }

        public void Subscribe(Kernel.Engine.IEngine e, bool activate) { }

        public bool IsSubscribed { get { return false; } }

        public void AddUnit(Kernel.Logic.ILogicalUnit unit)
        {
            // nothing
        }

        public void RemoveUnit(Kernel.Logic.ILogicalUnit unit)
        {
            // nothing
        }

        public void AddExpr(Kernel.Logic.ILogicalExpr expr)
        {
            // nothing
        }

        public void RemoveExpr(Kernel.Logic.ILogicalExpr expr)
        {
            // nothing
        }

        public void GetLogics(System.Collections.Generic.IList<Kernel.Logic.ILogicalUnit> units)
        {
            // nothing
        }

        public void Handler(int id)
        {
            // nothing
        }

        public bool Changed
        {
            get
            {
                return false;
            }
            set { }
        }
        #endregion

        #region Common

        /// <summary>
        /// Always returns an empty string.
        /// </summary>
        public string getIndex()
        {
            return "";
        }

        /// <summary>
        /// Raises PropertyChanged with the given name when any handler is attached.
        /// </summary>
        protected void SetChanged(string name)
        {
            if (propertyChanged != null)
                propertyChanged(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Add and remove use a compare-exchange loop. Each pass reads the current delegate, builds
        /// the combined or reduced one, and swaps it in only if the field still holds the value
        /// read. If another thread changed the field in between, the loop retries with the newer
        /// value, so concurrent subscriptions are not lost and no lock is needed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler previous;
                PropertyChangedEventHandler snapshot = propertyChanged;
                do
                {
                    previous = snapshot;
                    PropertyChangedEventHandler updated = (PropertyChangedEventHandler)Delegate.Combine(previous, value);
                    snapshot = System.Threading.Interlocked.CompareExchange(ref propertyChanged, updated, previous);
                } while (snapshot != previous);
            }
            remove
            {
                PropertyChangedEventHandler previous;
                PropertyChangedEventHandler snapshot = propertyChanged;
                do
                {
                    previous = snapshot;
                    PropertyChangedEventHandler updated = (PropertyChangedEventHandler)Delegate.Remove(previous, value);
                    snapshot = System.Threading.Interlocked.CompareExchange(ref propertyChanged, updated, previous);
                } while (snapshot != previous);
            }
        }

        /// <summary>
        /// Uses the same compare-exchange loop as PropertyChanged, applied to the propertyChanging
        /// field.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                PropertyChangingEventHandler previous;
                PropertyChangingEventHandler snapshot = propertyChanging;
                do
                {
                    previous = snapshot;
                    PropertyChangingEventHandler updated = (PropertyChangingEventHandler)Delegate.Combine(previous, value);
                    snapshot = System.Threading.Interlocked.CompareExchange(ref propertyChanging, updated, previous);
                } while (snapshot != previous);
            }
            remove
            {
                PropertyChangingEventHandler previous;
                PropertyChangingEventHandler snapshot = propertyChanging;
                do
                {
                    previous = snapshot;
                    PropertyChangingEventHandler updated = (PropertyChangingEventHandler)Delegate.Remove(previous, value);
                    snapshot = System.Threading.Interlocked.CompareExchange(ref propertyChanging, updated, previous);
                } while (snapshot != previous);
            }
        }

        /// <summary>
        /// Counterpart of SetChanged, raising PropertyChanging before a value changes.
        /// </summary>
        protected void SetChanging(string name)
        {
            if (propertyChanging != null)
                propertyChanging(this, new PropertyChangingEventArgs(name));
        }
        #endregion

        /// <summary>
        /// Passes the group box name, the document's full name and the document of the first
        /// selected item to GGroupScreen.CanSetScreen. The path it returns by reference is
        /// discarded. With an empty selection, or a first item that is not an AbstractGObject, it
        /// returns true.
        /// </summary>
        private bool CanSetScreenFor(string GroupBoxName)
        {
            GDocument m_document;
            string docName;

            if (selectedItems.Count > 0 && selectedItems[0] is AbstractGObject)
            {
                m_document = ((AbstractGObject)selectedItems[0]).ParentDocument;

                docName = Paths.GetDocumentFullNameFromPath(m_document.Path, m_document.Editor.Path, m_document.Editor.Extention);

                string path = string.Empty;

                return GGroupScreen.CanSetScreen(GroupBoxName, docName, m_document, ref path);
            }

            return true;
        }

        /// <summary>
        /// Releases nothing.
        /// </summary>
        public void Dispose()
        {

        }


        /// <summary>
        /// Hidden from property browsing and always returns null.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public object DispatcherObject
        {
            get { return null; }
        }
    }

}
