/*
 * Builds the tag property editor state from either a list of selected items or a single vector,
 * and replays undo and redo entries onto the live property objects. Both constructors create the
 * same set of empty dictionaries and an undo history over CommonTagProperties. Each then turns
 * every tag into a numeric, boolean or generic tag property and appends it to TagProperties. Only
 * the vector constructor calls CreateCommomProps afterwards. Undo and Redo step the history, find
 * the live property by the entry's key, set its equality flag from the entry, and refresh flags
 * when the entry is enabled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Reflection;

using Kernel;
using Kernel.Tag;
using ConfigSuite;
using ConfigSuite.AttributeHelper;


using Editors;
using Editors.PropertyObjects;

using TagMementos;

namespace TagsEditor.PropertyObjects
{
    public partial class TPropertySampleTag : TProperty, Kernel.Helpers.ICommonObject
    {
        /// <summary>
        /// Attaches the same handler to each item in TagProperties at the moment of the call. Items
        /// added later are not registered, so this belongs after construction.
        /// </summary>
        public void RegisterItemsChanging( PropertyChangingEventHandler handler)
        {
            foreach (TProperty item in TagProperties)
            {
                item.RegisterOnPropertyChanging(handler);
            }
        }

        /// <summary>
        /// Elements are classified by the first test that matches, in this order: numeric tag,
        /// boolean tag, vector, TagManager, and otherwise generic tag.
        /// </summary>
        public TPropertySampleTag( System.Collections.Generic.List<object> selectedTags)
        {
            TagProperties = new ObservableCollection<TProperty>();

            PropertyDescriptorsByName = new Dictionary<string, Dictionary<Object, PropertyDescriptor>>();
            ValidityFlags = new Dictionary<string, bool?>();

            propertyInfoCache = new Dictionary<string, Dictionary<Object, PropertyInfo>>();
            OptionalFlags = new Dictionary<string, bool?>();

            itemsObjectsEventHandler = new Dictionary<string, INotifyPropertyChanged>();
            Observers = new Dictionary<string, INotifyPropertyChanged>();
            Subscriptions = new Dictionary<string, INotifyPropertyChanged>();


            // isLoading stays true once construction ends. Undo and Redo clear it only while they
            // run.
            this.isLoading = true;

            commonProperties = new Dictionary<string, object>();
            nestedProperties = new Dictionary<string, object>();
            ExtraValues = new Dictionary<string, object>();

            this.CommonTagProperties = new Dictionary<string, ICommonTagProperty>();

            // The history is given the CommonTagProperties instance itself, so that dictionary has
            // to exist before this line.
            this.undoHistory = new Memento.UndoRedoHistory<Dictionary<string, ICommonTagProperty>>(CommonTagProperties);

            // For example, a list with one numeric tag and a vector of three tags (whose sample is
            // an ITag) yields four entries in TagProperties.
            for (int i = 0; i < selectedTags.Count; ++i)
            {
                AbstractTypeString oAbsElement = selectedTags[i] as AbstractTypeString;
                if (oAbsElement is ITagNumeric)
                    TagProperties.Add(new TPropertyTagNumeric(oAbsElement.AtomicName, (ITagNumeric)oAbsElement, false));
                else if (oAbsElement is ITagBool)
                    TagProperties.Add(new TPropertyBool(oAbsElement.AtomicName, (ITagBool)oAbsElement, false));
                else if (oAbsElement is AbstractVector)
                {
                    // A vector is expanded only when its sample element is an ITag; otherwise it
                    // adds nothing. Reset runs first so the enumeration starts at the first
                    // element.
                    if (((AbstractVector)oAbsElement).getSample() is ITag)
                    {
                        ((AbstractVector)oAbsElement).Reset();
                        while (((AbstractVector)oAbsElement).MoveNext())
                        {
                            AbstractTypeString oAbsVectTag = ((AbstractVector)oAbsElement).Current;
                            if (oAbsVectTag is ITagNumeric)
                                TagProperties.Add(new TPropertyTagNumeric(oAbsVectTag.AtomicName, (ITagNumeric)oAbsVectTag, false));
                            else if (oAbsVectTag is ITagBool)
                                TagProperties.Add(new TPropertyBool(oAbsVectTag.AtomicName, (ITagBool)oAbsVectTag, false));
                            else
                                TagProperties.Add(new TPropertyTag(oAbsVectTag.AtomicName, (ITag)oAbsVectTag, false));
                        }
                    }
                }
                //Los tags manager también pueden venir con tags de cualquier tipo,
                //como sabe manejarlas, vamos a comparar y permitir el gruoping si son tags
                else if (oAbsElement is TagManager)
                {
                    // The first pass checks that every child of the manager is an ITag. If any
                    // child is not, the manager contributes nothing, so a mixed manager is never
                    // partly added.
                    bool CanAddMultiTagGrid = true;
                    for (int ii = 0; ii < ((TagManager)oAbsElement).Tags.Count; ii++)
                    {
                        if ((((TagManager)oAbsElement).Tags[ii] as ITypeString is ITag) == false)
                        {
                            CanAddMultiTagGrid = false;
                            break;
                        }
                    }
                    if (CanAddMultiTagGrid == true)
                    {
                        for (int ii = 0; ii < ((TagManager)oAbsElement).Tags.Count; ii++)
                        {
                            ITypeString oTagRead = ((TagManager)oAbsElement).Tags[ii] as ITypeString;
                            // Every child property is named with the manager's AtomicName rather
                            // than the child's own, so all entries from one manager share that
                            // name.
                            if (oTagRead is ITagNumeric)
                                TagProperties.Add(new TPropertyTagNumeric(oAbsElement.AtomicName, (ITagNumeric)oTagRead, false));
                            else if (oTagRead is ITagBool)
                                TagProperties.Add(new TPropertyBool(oAbsElement.AtomicName, (ITagBool)oTagRead, false));
                            else
                                TagProperties.Add(new TPropertyTag(oAbsElement.AtomicName, (ITag)oTagRead, false));
                        }
                    }
                }
                else
                    TagProperties.Add(new TPropertyTag(oAbsElement.AtomicName, (ITag)oAbsElement, false));
            }
        }

        /// <summary>
        /// Crear un objeto TProperty con un vector
        /// </summary>
        /// <param name="oTagArray"></param>
        public TPropertySampleTag(AbstractVector oTagArray)
        {
            TagProperties = new ObservableCollection<TProperty>();

            PropertyDescriptorsByName = new Dictionary<string, Dictionary<Object, PropertyDescriptor>>();
            ValidityFlags = new Dictionary<string, bool?>();

            propertyInfoCache = new Dictionary<string, Dictionary<Object, PropertyInfo>>();
            OptionalFlags = new Dictionary<string, bool?>();

            itemsObjectsEventHandler = new Dictionary<string, INotifyPropertyChanged>();
            Observers = new Dictionary<string, INotifyPropertyChanged>();
            Subscriptions = new Dictionary<string, INotifyPropertyChanged>();

            this.isLoading = true;

            commonProperties = new Dictionary<string, object>();
            nestedProperties = new Dictionary<string, object>();
            ExtraValues = new Dictionary<string, object>();

            this.CommonTagProperties = new Dictionary<string, ICommonTagProperty>();

            this.undoHistory = new Memento.UndoRedoHistory<Dictionary<string, ICommonTagProperty>>(CommonTagProperties);

            m_oTagArray = oTagArray; //Para poder recrear toda la estructura de datos y cambio de tamaños.

            // Reset rewinds the enumerator of the vector now also held in m_oTagArray, so
            // iteration starts at its first element.
            m_oTagArray.Reset();

            while (m_oTagArray.MoveNext())
            {
                AbstractTypeString oAbsElement = m_oTagArray.Current;

                if (oAbsElement is ITagNumeric)
                    TagProperties.Add(new TPropertyTagNumeric(oAbsElement.AtomicName, (ITagNumeric)oAbsElement, false));
                else if (oAbsElement is ITagBool)
                    TagProperties.Add(new TPropertyBool(oAbsElement.AtomicName, (ITagBool)oAbsElement, false));
                else
                    TagProperties.Add(new TPropertyTag(oAbsElement.AtomicName, (ITag)oAbsElement, false));
            }

            // Called only after TagProperties holds every element of the vector. The list-based
            // constructor does not make this call.
            CreateCommomProps();
        }

        /// <summary>
        /// Returns false only when nothing can be undone. Otherwise it returns true, even when the
        /// entry is not an EntryMemento or holds no ICommonTagProperty; in those cases the history
        /// still moves but no property changes.
        /// </summary>
        public bool Undo()
        {
            if (undoHistory.CanUndo == false)
                return false;

            // The entry is peeked before Undo so that its key and flags can still be read after
            // the history has applied it.
            var oEntry = undoHistory.PeekUndo() as TagMemento2.EntryMemento;
            undoHistory.Undo();
            if (oEntry == null)
                return true;

            // The entry's value serves mainly as a null check. When the key exists in
            // commonProperties or nestedProperties, the live object found there replaces it;
            // otherwise the entry's own value is updated.
            ICommonTagProperty oProp = oEntry.Value() as ICommonTagProperty;
            if (oProp == null)
                return true;

            try
            {
                // isLoading is cleared while the property is updated. The finally block sets it
                // back to true even if UpdateCommonPropertyFlags throws.
                isLoading = false;

                if (commonProperties.ContainsKey(oEntry.Key()))
                    oProp = commonProperties[oEntry.Key()] as ICommonTagProperty;
                else if (nestedProperties.ContainsKey(oEntry.Key()))
                    oProp = nestedProperties[oEntry.Key()] as ICommonTagProperty;

                // The equality flag is taken from the entry, not recomputed by comparing the tags
                // again.
                oProp.IsCommonPropertyEqual = oEntry.IsFlagged();

                if (oEntry.IsEnabled())
                    UpdateCommonPropertyFlags(oEntry.Key());
            }
            finally
            {
                isLoading = true;
            }
            return true;
        }

        /// <summary>
        /// Follows the same return rules as Undo. The only difference is extra handling when the
        /// key belongs to nestedProperties.
        /// </summary>
        public bool Redo()
        {
            if (undoHistory.CanRedo == false)
                return false;

            var oEntry = undoHistory.PeekRedo() as TagMemento2.EntryMemento;
            undoHistory.Redo();
            if (oEntry == null)
                return true;

            ICommonTagProperty oProp = oEntry.Value() as ICommonTagProperty;
            if (oProp == null)
                return true;

            try
            {
                isLoading = false;

                if (commonProperties.ContainsKey(oEntry.Key()))
                {
                    oProp = commonProperties[oEntry.Key()] as ICommonTagProperty;
                }
                else if (nestedProperties.ContainsKey(oEntry.Key()))
                {
                    oProp = nestedProperties[oEntry.Key()] as ICommonTagProperty;
                    // A nested key may have a subscription implementing IEnabledProperties while
                    // the entry holds a PropBool. In that case the boolean is copied into
                    // IsEnabled on each named observer that implements IPropertyEnabled, and names
                    // with no observer are skipped. For example, redoing a PropBool whose value is
                    // false disables every listed dependent property.
                    if (Subscriptions.ContainsKey(oEntry.Key()))
                    {
                        var oPropCon = Subscriptions[oEntry.Key()] as IEnabledProperties;
                        if (oPropCon != null && oEntry.Value() is PropBool)
                        {
                            foreach (var oPropName in oPropCon.GetPropertiesNamesToEnabled())
                            {
                                if (Observers.ContainsKey(oPropName) == false)
                                    continue;
                                if (Observers[oPropName] is IPropertyEnabled)
                                    ((IPropertyEnabled)Observers[oPropName]).IsEnabled = ((PropBool)oEntry.Value()).Value;
                            }
                        }
                    }
                }

                // As in Undo, the flag comes from the entry. It is written after any enabling of
                // dependent observers.
                oProp.IsCommonPropertyEqual = oEntry.IsFlagged();

                if (oEntry.IsEnabled())
                    UpdateCommonPropertyFlags(oEntry.Key());
            }
            finally
            {
                // Restored in finally so that an exception during redo cannot leave isLoading
                // false.
                isLoading = true;
            }
            return true;
        }
    }
}
