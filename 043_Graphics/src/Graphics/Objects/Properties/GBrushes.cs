/*
 * Gathers every visible GPropBrush-typed property of an object into a dictionary keyed by display
 * name, so the brushes can be edited as one group. Each brush's change notifications, and those of
 * its expression, are re-raised as events named by the dictionary key. The constructor builds the
 * dictionary by reflection. SetNotificationChanges must run before key-named notifications flow,
 * and Dispose removes those handlers again. Clone, Clone(object), CompareTo and SetValue all work
 * key by key, and IsEnabled drives the derived Opacity used to dim the group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Editors;
using System.Linq;
using Kernel.Messages;
using System.Windows.Media;
using ConfigSuite.Internationalization;
using ConfigSuite.AttributeHelper;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using System.ComponentModel.DataAnnotations;

namespace Graphics.Objects.Properties
{
   public class GBrushes : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable,  IGraphicProperty, ICommonProperty, ITooltip
    {
        #region Constructor and Destructor
        /// <summary>
        /// Starts enabled with an empty dictionary; Clone and Clone(object) use this to create the
        /// target before filling it.
        /// </summary>
        public GBrushes()
        {
            IsEnabled = true;
            Brushes = new Dictionary<string, GPropBrush>();
        }       
        /// <summary>
        /// Every property whose declared type is exactly GPropBrush becomes one entry; the key is
        /// its AttributeDisplayName text or, failing that, the property name. Two properties with
        /// the same resulting key make Dictionary.Add throw ArgumentException.
        /// </summary>
        public GBrushes(object oObject)
        {
            IsEnabled = true;
            Brushes = new Dictionary<string, GPropBrush>();
            // The enumerator is disposed in the finally block even if reading a property value
            // throws.
            System.Collections.IEnumerator aEnumerator = TypeDescriptor.GetProperties(oObject.GetType()).GetEnumerator();
            try
            {
                while(aEnumerator.MoveNext())
                {
                    PropertyDescriptor aPropertyDescriptor = (PropertyDescriptor)aEnumerator.Current;
                    if(aPropertyDescriptor.PropertyType == typeof(GPropBrush))
                    {
                        string sPropertyName = null;
                        string sTooltip = null;
                        System.Collections.IEnumerator aEnumeratorD = aPropertyDescriptor.Attributes.GetEnumerator();
                        try
                        {
                            while (aEnumeratorD.MoveNext())
                            {
                                Attribute aAttribure = (Attribute)aEnumeratorD.Current;
                                // An attribute is checked for a tooltip only when it is not a
                                // display-name attribute.
                                if (aAttribure is AttributeDisplayName)
                                {
                                    sPropertyName = ((AttributeDisplayName)aAttribure).DisplayName;
                                }
                                else
                                {
                                    AttributeTooltip aAttributeTooltip = aAttribure as AttributeTooltip;
                                    if (aAttributeTooltip != null)
                                    {
                                        sTooltip = aAttributeTooltip.Tooltip;
                                    }
                                }
                                // Scanning stops once both a name and a tooltip have been found,
                                // so later attributes of either kind are ignored.
                                if (sPropertyName != null && sTooltip != null)
                                {
                                    break;
                                }
                            }
                        }
                        finally
                        {
                            System.IDisposable disposable = aEnumeratorD as System.IDisposable;
                            if (disposable != null)
                            {
                                disposable.Dispose();
                            }
                        }

                        if (sPropertyName == null)
                        {
                            sPropertyName = aPropertyDescriptor.Name;
                        }
                        // Properties without an AttributeTooltip get this fixed English text.
                        if (sTooltip == null)
                        {
                            sTooltip = "Property to define the color of the object.";
                        }

                        // GPropBrush is a reference type, so the dictionary holds the same brush
                        // instances the object exposes. Null values and brushes with HideBrush set
                        // are skipped entirely.
                        GPropBrush aGPropIntProp = aPropertyDescriptor.GetValue(oObject) as GPropBrush;
                        if (aGPropIntProp != null && !aGPropIntProp.HideBrush)
                        {
                            // The expression container is the document's view element for document
                            // properties and the object itself for graphic objects; for any other
                            // object it is left as it was.
                            if (oObject is GraphicsDocProperty)
                            {
                                aGPropIntProp.Expression.Container = ((GraphicsDocProperty)oObject).GDocument.ViewElement;
                            }
                            else if (oObject is IGraphicObject)
                            {
                                aGPropIntProp.Expression.Container = (IPropertyContainer)oObject;
                            }

                            aGPropIntProp.TooltipPG = sTooltip;
                            Brushes.Add(sPropertyName, aGPropIntProp);
                        }
                    }
                }
            }
            finally
            {
                System.IDisposable disposableA = aEnumerator as System.IDisposable;
                if (disposableA != null)
                {
                    disposableA.Dispose();
                }
            }

            // A GSymbol whose ColorMode selection is index 0 gets a disabled group, which lowers
            // Opacity to 0.6.
            if (oObject is GSymbol && ((GSymbol)oObject).ColorMode.SelectedIndex == 0)
            {
                IsEnabled = false;
            }
            else
            {
                IsEnabled = true;
            }
        }
        #endregion

        #region Properties
        private bool isEnabled;
        private Dictionary<string, GPropBrush> brushes;
        /// <summary>
        /// Changing the flag also raises Opacity, because Opacity has no setter and is derived from
        /// this flag.
        /// </summary>
        public bool IsEnabled
        {
            get
            {

                return isEnabled;
            }
            set
            {

                if (isEnabled != value)
                {

                    isEnabled = value;
                    SetChanged("IsEnabled");
                    SetChanged("Opacity");
                }
            }
        }
        /// <summary>
        /// Returns 1 when enabled and 0.6 when disabled, to dim the group in the UI.
        /// </summary>
        public double Opacity
        {
            get
            {

                if (IsEnabled) 
                {

                    return 1; 
                }

                return 0.6; 
            }
        }
        /// <summary>
        /// Assigning a new dictionary does not attach the change handlers that
        /// SetNotificationChanges installs; call it again afterwards.
        /// </summary>
        public Dictionary<string, GPropBrush> Brushes
        {
            get
            {

                return brushes;
            }
            set
            {

                brushes = value;
            }
        }
        #endregion

        #region INotifyPropertyChanged Implmentation
        private PropertyChangedEventHandler propertyChanged;
        /// <summary>
        /// Lock-free add and remove: combine or remove the handler against a snapshot, and retry
        /// until CompareExchange confirms no other thread changed the field in between.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {

                PropertyChangedEventHandler original;
                PropertyChangedEventHandler combined;
                do
                {

                    original = propertyChanged;
                    combined =
                    (PropertyChangedEventHandler)System.Delegate.Combine(original, value);
                }
                while ((object)System.Threading.Interlocked.CompareExchange(
                ref propertyChanged, combined, original) != (object)original);
            }
            remove
            {

                PropertyChangedEventHandler original;
                PropertyChangedEventHandler combined;
                do
                {

                    original = propertyChanged;
                    combined =
                    (PropertyChangedEventHandler)System.Delegate.Remove(original, value);
                }
                while ((object)System.Threading.Interlocked.CompareExchange(
                ref propertyChanged, combined, original) != (object)original);
            }
        }
        protected void SetChanged(string name)
        {

            if (propertyChanged != null)
            {

                propertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        /// <summary>
        /// First removes any registered handler with the same method, so registering the same
        /// method twice leaves one entry. Matching ignores the target, so the same method bound to
        /// another instance is also removed.
        /// </summary>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {

            if (propertyChanged != null)
            {

                UnregisterOnPropertyChanged(handler);
            }
            PropertyChanged += handler;
        }
        /// <summary>
        /// Walks a snapshot of the invocation list and removes every entry whose Method equals the
        /// handler's Method, regardless of target.
        /// </summary>
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {

            if (propertyChanged != null)
            {

                var invocationList = propertyChanged.GetInvocationList();
                for (int i = 0; i < invocationList.Length; i++)
                {

                    var item = invocationList[i];
                    if (item.Method == handler.Method)
                    {

                        PropertyChanged -= ((PropertyChangedEventHandler)item);
                    }
                }
            }
        }
        #endregion

        #region INotifyPropertyChanging Implmentation
        private PropertyChangingEventHandler propertyChanging;
        /// <summary>
        /// Same compare-and-swap idea in another form: CompareExchange returns the value it found,
        /// and the loop ends when that equals the snapshot, meaning the swap took effect.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {

                PropertyChangingEventHandler current; 
                PropertyChangingEventHandler previous; 
                current = propertyChanging; 
                do
                {

                    previous = current; 
                    current = System.Threading.Interlocked.CompareExchange(
                    ref propertyChanging, ((PropertyChangingEventHandler)System.Delegate.Combine(previous, value)), previous);
                } while (current != previous);
            }
            remove
            {

                PropertyChangingEventHandler current; 
                PropertyChangingEventHandler previous; 
                current = propertyChanging; 
                do
                {

                    previous = current; 
                    current = System.Threading.Interlocked.CompareExchange(
                    ref propertyChanging, ((PropertyChangingEventHandler)System.Delegate.Remove(previous, value)), previous);
                } while (current != previous);
            }
        }
        protected void SetChanging(string name)
        {

            if (propertyChanging != null)
            {

                propertyChanging(this, new PropertyChangingEventArgs(name));
            }
        }
        /// <summary>
        /// Same replace-then-add pattern as RegisterOnPropertyChanged, matching by method only.
        /// </summary>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {

            if (propertyChanging != null)
            {

                UnregisterOnPropertyChanging(handler);
            }
            PropertyChanging += handler;
        }
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {

            if (propertyChanging != null)
            {

                var invocationList = propertyChanging.GetInvocationList();
                for (int i = 0; i < invocationList.Length; i++)
                {

                    var item = invocationList[i];
                    if (item.Method == handler.Method)
                    {

                        PropertyChanging -= ((PropertyChangingEventHandler)item);
                    }
                }
            }
        }
        #endregion

        #region Common Methods
        /// <summary>
        /// Deep copy of the entries: each brush is cloned under the same key. The copy is always
        /// enabled, has no subscribers and no wired brush handlers, and its ScreenTagDic is a fresh
        /// empty instance.
        /// </summary>
        public object Clone()
        {

            object oObject = null;
            oObject = new GBrushes();
            foreach (var aItem in Brushes)
            {

                ((GBrushes)oObject).Brushes.Add(aItem.Key, aItem.Value.Clone() as GPropBrush);
            }

            return oObject;
        }
        /// <summary>
        /// Builds the merged view of two groups, for example for a multi-selection. Keys missing
        /// from obj are dropped. Keys whose brushes compare unequal get a placeholder Silver brush,
        /// and equal ones are cloned from this. Example: this {Fill, Line}, obj {Fill equal, Line
        /// different} gives {Fill: clone, Line: Silver}. obj must be a GBrushes, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public object Clone(object obj)
        {

            object oObject = null;
            oObject = new GBrushes();
            foreach (var aItem in Brushes)
            {

                if (!((GBrushes)obj).Brushes.ContainsKey(aItem.Key))
                {

                    continue;
                }
                if (((GBrushes)obj).Brushes[aItem.Key].CompareTo(aItem.Value) != 0)
                {

                    ((GBrushes)oObject).Brushes.Add(aItem.Key, new GPropBrush() { SelectedBrush = System.Windows.Media.Brushes.Silver });

                    continue;
                }

                ((GBrushes)oObject).Brushes.Add(aItem.Key, aItem.Value.Clone() as GPropBrush);
            }

            return oObject;
        }
        /// <summary>
        /// Maps the sending brush back to its key. A Dictionary enumerates Values and entries in
        /// the same order, so the index found in Values selects the matching KeyValuePair. The
        /// event is named after the key, not after the brush's own changing property.
        /// </summary>
        private void OnBrushPropertyChanging(object sender, PropertyChangingEventArgs e)
        {

            GPropBrush aGPropBrush = sender as GPropBrush;
            if (Brushes.ContainsValue(aGPropBrush))
            {

                var aItem = Brushes.ElementAt(Brushes.Values.ToList().IndexOf(aGPropBrush));
                SetChanging(aItem.Key);
            }
        }
        /// <summary>
        /// Same reverse lookup as the changing handler; each notification costs linear scans over
        /// the dictionary.
        /// </summary>
        private void OnBrushPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            GPropBrush aGPropBrush = sender as GPropBrush;
            if (Brushes.ContainsValue(aGPropBrush))
            {

                var aItem = Brushes.ElementAt(Brushes.Values.ToList().IndexOf(aGPropBrush));
                SetChanged(aItem.Key);
            }
        }
        /// <summary>
        /// Uses Expression.Equals to find the brush that owns the sending expression. Only the
        /// first match raises a change, even if several brushes share an equal expression.
        /// </summary>
        private void OnExpressionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            foreach (var aItem in Brushes.Values)
            {

                if (aItem.Expression.Equals(sender))
                {

                    var aItemKVP = Brushes.ElementAt(Brushes.Values.ToList().IndexOf(aItem));
                    SetChanged(aItemKVP.Key);
                    break;
                }
            }
        }
        private bool isSubscribed;
        /// <summary>
        /// Installs the key-mapping handlers on each brush and its expression, and always enables
        /// the brush's own notifications. Because the Register methods replace same-method
        /// handlers, repeated calls do not stack duplicates. The subscribed flag only decides
        /// whether the changing handler is attached, which happens when it is false.
        /// </summary>
        public void SetNotificationChanges(bool subscribed)
        {

            isSubscribed = subscribed;
            foreach (var aItem in Brushes)
            {

                aItem.Value.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnBrushPropertyChanged));
                aItem.Value.Expression.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnExpressionPropertyChanged));
                aItem.Value.SetNotificationChanges(true);
                if (!isSubscribed)
                {

                    aItem.Value.RegisterOnPropertyChanging(new PropertyChangingEventHandler(OnBrushPropertyChanging));
                }
            }
        }
        /// <summary>
        /// Returns 0 only when both groups have the same keys in the same enumeration order and
        /// every brush compares equal; any difference yields 1, never -1. Groups with the same keys
        /// inserted in a different order therefore compare unequal.
        /// </summary>
        public int CompareTo(object obj)
        {

            if (!(obj is GBrushes)) { return 1; }
            GBrushes aGBrushes = (GBrushes)obj;
            if (aGBrushes.Brushes.Count != Brushes.Count) { return 1; }
            if (!aGBrushes.Brushes.Keys.SequenceEqual<string>(Brushes.Keys)) { return 1; }
            foreach (var aItem in aGBrushes.Brushes)
            {

                if (aItem.Value.CompareTo(Brushes[aItem.Key]) != 0)
                {

                    return 1;
                }
            }

            return 0;
        }
        /// <summary>
        /// Copies values into the existing brush instances instead of replacing them, so attached
        /// handlers and expression containers stay in place.
        /// </summary>
        public void SetValue(Object newValue, string propertyName)
        {

            if (newValue == null) { return; }
            if (!(newValue is GBrushes)) { return; }

            // An empty name updates every key present in both groups; keys only in newValue are
            // ignored.
            if (string.IsNullOrEmpty(propertyName))
            {

                foreach (var aItem in ((GBrushes)newValue).Brushes)
                {

                    if (Brushes.ContainsKey(aItem.Key))
                    {

                        Brushes[aItem.Key].SetValue(((GBrushes)newValue).Brushes[aItem.Key], aItem.Key);
                    }
                }

                return;
            }
            // For a single key, newValue must also contain that key, or its indexer throws
            // KeyNotFoundException.
            if (!Brushes.ContainsKey(propertyName)) { return; }

            Brushes[propertyName].SetValue(((GBrushes)newValue).Brushes[propertyName], propertyName);
        }
        #endregion

        #region Undo Redo Implemented
        private bool isCommonPropertyEqual = true;
        [Browsable(false)]
        public bool IsCommonPropertyEqual
        {
            get
            {

                return isCommonPropertyEqual;
            }
            set
            {

                if (isCommonPropertyEqual != value)
                {

                    isCommonPropertyEqual = value;
                    SetChanged("IsCommonPropertyEqual");
                }
            }
        }
        /// <summary>
        /// A change is pushed down to every brush so the whole group enters or leaves undo/redo
        /// mode together.
        /// </summary>
        private bool inUndoRedo;
        [Browsable(false)]
        public bool InUndoRedo
        {
            get
            {

                return inUndoRedo;
            }
            set
            {

                if (inUndoRedo != value)
                {

                    inUndoRedo = value;
                    foreach (var aItem in Brushes)
                    {

                        aItem.Value.InUndoRedo = inUndoRedo;
                    }
                }
            }
        }
        #endregion

        #region ICloneValidationEvents Members

        /// <summary>
        /// No validation events to copy; the method returns immediately.
        /// </summary>
        public virtual void CloneValidationEvents(object oTargetObject)
        {

            return;
        }
        #endregion

        #region IDataErrorInfo Implementation

        /// <summary>
        /// Always reports no error, matching Validate below.
        /// </summary>
        [Browsable(false)]
        public bool HasError
        {
            get
            {

                return false;
            }
        }
        /// <summary>
        /// Always succeeds and leaves the errors list unchanged.
        /// </summary>
        public bool Validate(
        string text,
        ref System.Collections.Generic.List<MessageData> errors,
        string propertyName = "",
        string objectName = "",
        string fileName = "",
        string filePath = ""
        ) { return true; }
        #endregion

        #region ITooltip Members
       
       /// <summary>
       /// Returns the localized text only while the project setting for tooltips is on; otherwise
       /// null hides it.
       /// </summary>
       [Browsable(false)]
        public string TooltipBrushes
        {
            get
            {

                if (ProjectSettingsHandler.ShowTooltip)
                {

                    return StringTable.PropertyGrid_Brushes;
                }

                return null;
            }
        }
        /// <summary>
        /// Raises TooltipName so bound views re-read their tooltip text.
        /// </summary>
        public void UpdateTooltip()
        {
                
            SetChanged("TooltipName");
        }

        public event ScreenTags getScreenTag;
        public delegate DictionaryOfScreenTags ScreenTags();
        private DictionaryOfScreenTags screenTagDic = new DictionaryOfScreenTags();
        
        /// <summary>
        /// While a provider is registered, every read replaces the cached dictionary with the
        /// provider's result. With several providers, the multicast call returns the last one's
        /// value.
        /// </summary>
        public DictionaryOfScreenTags ScreenTagDic
        {
            get
            {

                if(getScreenTag != null)
                {

                    screenTagDic = getScreenTag();
                }

                return screenTagDic;
            }
            set
            {

                screenTagDic = value;
            }
        }

        /// <summary>
        /// Same replace-then-add pattern as the property-changed registration, matching providers
        /// by method only.
        /// </summary>
        public void RegisterScreenTag(ScreenTags e)
        {

            if(getScreenTag != null)
            {

                UnregisterScreenTag(e);
            }
            getScreenTag += e;
        }

        public void UnregisterScreenTag(ScreenTags e)
        {

            if(getScreenTag != null)
            {

                Delegate[] invocationList = getScreenTag.GetInvocationList();
                for (int i = 0; i < invocationList.Length; i++)
                {

                    var item = invocationList[i];
                    if (item.Method == e.Method)
                    {

                        getScreenTag -= ((ScreenTags)item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Matches by method name only, so same-named methods of different types also count as
        /// registered.
        /// </summary>
        public bool IsScreenTagEventRegistered(ScreenTags handler)
        {

            if(getScreenTag != null)
            {

                bool isRegistered = false;
                if (getScreenTag != null)
                {

                    Delegate[] invocationList = getScreenTag.GetInvocationList();
                    for (int i = 0; i < invocationList.Length; i++)
                    {

                        var item = invocationList[i];
                        if (((ScreenTags)item).Method.Name == handler.Method.Name)
                        {

                            isRegistered = true;
                            break;
                        }
                    }
                }

                return isRegistered;
            }

            return false;
        }
        #endregion

        #region IDispose
        /// <summary>
        /// Disposes the cached screen tag dictionary, then detaches this group's handlers from each
        /// brush and expression before disposing the brush. Afterwards Brushes is null, so the
        /// other members that use it fail.
        /// </summary>
        public void Dispose()
        {

            if (screenTagDic != null)
            {

                screenTagDic.Dispose();
                screenTagDic = null;
            }
            if (brushes != null)
            {

                foreach (var aItem in brushes)
                {

                    aItem.Value.UnregisterOnPropertyChanged(OnBrushPropertyChanged);
                    aItem.Value.UnregisterOnPropertyChanging(OnBrushPropertyChanging);
                    // Handlers on the expression are removed only when the brush has one.
                    if (aItem.Value.Expression != null)
                    {

                        aItem.Value.Expression.UnregisterOnPropertyChanged(OnExpressionPropertyChanged);
                    }
                    aItem.Value.Dispose();
                }
                brushes.Clear();
                brushes = null;
            }
        }
        #endregion
    }
}
