/*
 * Wraps each property of an object as its own row so a list view can show and edit it with a name,
 * category, order and value. CreateItemsList reads an object's browsable properties, skips those
 * marked hidden, builds one wrapper per property and sorts them by order. Each wrapper listens to
 * the owner's PropertyChanged, filtered by the property name, and to the current value's own
 * PropertyChanged if that value notifies. It re-raises both as a change of ContentValue. Writes
 * through ContentValue set a flag so the wrapper does not echo its own edit, and Dispose removes
 * both subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.Linq;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;

namespace Editors
{
    /// <summary>
    /// usefull class for setting the properties on the second Level
    /// </summary>
    public class PropertyWrapper : INotifyPropertyChanged, System.IDisposable
    {
        /// <summary>
        /// One empty list shared by every wrapper and returned by Items when the value is not an
        /// IPropertyContainer, so adding to it would show up in all such rows.
        /// </summary>
        private static List<object> emptyItemsList = new List<object>();
        private object genericObject;
        private string category;
        private PropertyInfo prop;
        /// <summary>
        /// True only while the ContentValue setter is writing; Changed checks it to drop the
        /// notification the owner raises during that write.
        /// </summary>
        private bool changesFromListView;
        /// <summary>
        /// Holds the value that was subscribed at construction, so Dispose unsubscribes that same
        /// object even if the property now holds another.
        /// </summary>
        private INotifyPropertyChanged valueSource;
        /// <summary>
        /// Order for properties without an order attribute, so they sort after explicit ones; for
        /// example, orders 1, 5 and none sort as 1, 5, 999999.
        /// </summary>
        int order = 999999;

        public static List<object> CreateItemsList(object obj)
        {
            List<object> lstProperty = new List<object>();
            foreach (PropertyInfo prop in obj.GetType().GetProperties())
            {
                if (TypeDescriptor.GetProperties(obj, new Attribute[] { BrowsableAttribute.Yes })[prop.Name] != null) // avoid parsing of obsolete properties
                {
                    // The same filtered lookup is repeated to reach the descriptor's attributes,
                    // which include those supplied through TypeDescriptor, not only reflection.
                    AttributeCollection attrCol = TypeDescriptor.GetProperties(obj, new Attribute[] { BrowsableAttribute.Yes })[prop.Name].Attributes;

                    string cat = null;
                    bool hide = false;
                    int? order = null;

                    foreach (Attribute a in attrCol)
                    {
                        if (a is System.ComponentModel.CategoryAttribute)
                        {
                            // If several category attributes appear, the last one wins; with none,
                            // cat stays null and the Category getter supplies the fallback.
                            cat = ((System.ComponentModel.CategoryAttribute)a).Category;
                        }
                        if (a is HidePropertyAttribute)
                        {
                            hide = true;
                        }
                        // Each attribute is checked against both order types in turn, so whichever
                        // order attribute comes later in the collection overwrites the earlier
                        // one.
                        if (a is PropertyOrderAttribute)
                        {
                            order = ((PropertyOrderAttribute)a).Order;
                        }
                        else if (a is OrderAttribute)
                        {
                            order = ((OrderAttribute)a).Order;
                        }
                    }
                    if (!hide)
                    {
                        if (order.HasValue)
                        {
                            lstProperty.Add(new PropertyWrapper(obj, cat, prop, order.Value));
                        }
                        else
                        {
                            lstProperty.Add(new PropertyWrapper(obj, cat, prop));
                        }
                    }
                }
            }

            // OrderBy is a stable sort, so properties with equal order keep the order in which
            // GetProperties returned them.
            return lstProperty.Cast<object>().OrderBy(oProp => ((PropertyWrapper)oProp).Order).ToList();
        }

        /// <summary>
        /// publish to all subscriber that a property has changed
        /// </summary>
        /// <param name="name"></param>
        public static void SetChanged(object obj, PropertyChangedEventHandler handler, string name)
        {
            // A null handler means nothing has subscribed, so no event args are built.
            if (handler != null)
                handler(obj, new PropertyChangedEventArgs(name));
        }

        public PropertyWrapper(object obj, string category, PropertyInfo prop)
        {
            INotifyPropertyChanged current;

            genericObject = obj;
            this.category = category;
            this.prop = prop;

            current = obj as INotifyPropertyChanged;
            if (current != null)
                current.PropertyChanged += SomePropertyChanged;

            // The value is read once here, so only the object held at construction is tracked for
            // inner changes; a value that does not implement INotifyPropertyChanged leaves
            // valueSource null.
            current = prop.GetValue(genericObject, null) as INotifyPropertyChanged;
            if (current != null)
                current.PropertyChanged += HandlePropertyChanged;
            valueSource = current;
        }

        /// <summary>
        /// Same wiring as the other constructor, except the given order replaces the default.
        /// </summary>
        public PropertyWrapper(object obj, string category, PropertyInfo prop, int nOrder)
        {
            INotifyPropertyChanged current;

            genericObject = obj;
            this.category = category;
            this.prop = prop;
            order = nOrder;

            current = obj as INotifyPropertyChanged;
            if (current != null)
                current.PropertyChanged += SomePropertyChanged;

            current = prop.GetValue(genericObject, null) as INotifyPropertyChanged;
            if (current != null)
                current.PropertyChanged += HandlePropertyChanged;
            valueSource = current;
        }

        /// <summary>
        /// name of the Property
        /// </summary>
        public string Name
        {
            get
            {
                return prop.Name;
            }
        }

        /// <summary>
        /// Kategory of this Property
        /// </summary>
        public string Category
        {
            get
            {
                if (category != null)
                {
                    return category;
                }
                else
                {
                    // Rows without a category are grouped under a localized fallback name from the
                    // string table.
                    return StringTable.PropertyWrapper_Others;
                }
            }
        }

        /// <summary>
        /// Value of the currenced Property
        /// </summary>
        public object ContentValue
        {
            get
            {
                return prop.GetValue(genericObject, null);
            }
            set
            {
                changesFromListView = true;
                // Convert.ChangeType turns an editor value such as the string "42" into the
                // property's type (for a nullable type, its underlying type), for example int 42;
                // an enum takes its name or number. It throws if the value cannot be converted or
                // the type is not IConvertible; the flag is cleared either way.
                try
                {
                    // For an int? property the underlying type is int; for a plain int it is null,
                    // so target falls back to the property type itself.
                    Type underlying = Nullable.GetUnderlyingType(prop.PropertyType);
                    Type target = underlying ?? prop.PropertyType;
                    // A null written to a nullable property is stored as null instead of being
                    // passed to the enum or ChangeType path.
                    prop.SetValue(genericObject, (value == null && underlying != null) ? null
                        : target.IsEnum ? (value is string text ? Enum.Parse(target, text) : Enum.ToObject(target, value))
                        : Convert.ChangeType(value, target), null);
                }
                finally
                {
                    changesFromListView = false;
                }
            }
        }

        public int Order
        {
            get { return order; }
            set { order = value; }
        }

        /// <summary>
        /// View for the Items of the ListView
        /// </summary>
        public IList<object> Items
        {
            get
            {
                IPropertyContainer contPa = prop.GetValue(
                    genericObject, null) as IPropertyContainer;

                // Values that are null or not containers yield the shared empty list instead of
                // null, so bindings always get a list.
                if (contPa == null)
                {
                    return emptyItemsList;
                }

                return contPa.Items;
            }
        }

        /// <summary>
        ///  to use after finishing a edition.
        /// </summary>
        public PropertyInfo Property
        {
            get
            {
                return prop;
            }
        }

        /// <summary>
        /// Publish if the Property has Changed
        /// </summary>
        #region Changed

        // events of OtherObj
        private void SomePropertyChanged(Object o, PropertyChangedEventArgs e)
        {
            // The owner raises events for all its properties; only the one this wrapper represents
            // triggers a refresh.
            if (e.PropertyName == Name)
            {
                Changed();
            }
        }

        // events of ContentVlaue
        private void HandlePropertyChanged(Object o, PropertyChangedEventArgs e)
        {
            // Any change inside the value object, whatever its property name, is treated as a
            // change of this row's ContentValue.
            Changed();
        }

        // publish messages for all PropertyWrapper on the ListView
        private void Changed()
        {
            if (PropertyChanged != null && !changesFromListView)
            {
                // Raised under the name ContentValue so views bound to that property read the
                // value again.
                PropertyChanged(this, new PropertyChangedEventArgs("ContentValue"));
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        #endregion



        public virtual void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // _disposed makes a second Dispose a no-op; it is set only on the disposing path, so
            // Dispose(false) leaves it false.
            if (!_disposed)
            {
                // Dispose unsubscribes the handlers attached in the constructor and clears the
                // references. Calling any member after disposal throws because prop is null.
                if (disposing)
                {
                    // Release managed resources.
                    INotifyPropertyChanged current = genericObject as INotifyPropertyChanged;
                    // The owner is taken from genericObject before that field is cleared below, so
                    // the handler from the constructor can still be detached.
                    if (current != null)
                        current.PropertyChanged -= SomePropertyChanged;
                    if (valueSource != null)
                        valueSource.PropertyChanged -= HandlePropertyChanged;
                    valueSource = null;
                    genericObject = null;
                    category = null;
                    prop = null;

                    _disposed = true;
                }
            }
        }

        protected bool _disposed;
    }
}
