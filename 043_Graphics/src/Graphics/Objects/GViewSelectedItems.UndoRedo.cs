/*
 * Manages the shared property state of a multi-object selection and the undo/redo of changes to
 * it. Common properties are kept in commonProperties, and the undo history is built over that
 * dictionary. OnCommonPropertyChanging records a cloned snapshot of a property before it changes.
 * Undo and Redo replay those snapshots, then reapply the equality flag to the live property object
 * found in changedValues or originalValues, with IsBusy set false meanwhile. Clear and
 * ClearHelpers empty the collections, detach handlers from stored property objects and dispose
 * them.
 */
using ConfigSuite.AttributeHelper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Kernel.Helpers;
using Editors;
using System.Windows;
using Graphics.Mementos;
using Graphics.Objects.Properties;
using Memento;
using UndoRedoMementos;
using WPFHelpers.Collections;

namespace Graphics.Objects
{
    public partial class GViewSelectedItems : IPropertyContainer, INotifyPropertyChanged, INotifyPropertyChanging, IHelpIndex, IDisposable, ICommonObject
    {
        public void Clear()
        {
            selectedItems.Clear();
            ClearHelpers();
            commonValueFlags.Clear();
            ComparisonResults.Clear();
        }

        public void ClearHelpers()
        {
            SubPropertyDescriptors.Clear();
            changeNotifiers.Clear();
            SubPropertyInfos.Clear();
            PropertyChangedSources.Clear();
            ClearPropertyHandlers();
            // Emptied in place rather than replaced, so the history created in the constructor
            // keeps referring to the same dictionary.
            commonProperties.Clear();
            undoRedoHistory.Clear();

            // Entries are taken and removed one at a time because removing inside a foreach over
            // the dictionary would invalidate the enumerator. Each value is unhooked from both
            // handlers before it is disposed.
            while (changedValues.Count > 0)
            {
                KeyValuePair<string, object> changedEntry = changedValues.ElementAt(0);
                if (changedEntry.Value is ICommonProperty)
                {
                    ((ICommonProperty)changedEntry.Value).UnregisterOnPropertyChanging(OnCommonPropertyChanging);
                    ((ICommonProperty)changedEntry.Value).UnregisterOnPropertyChanged(OnChildPropertyChanged);
                }
                if (changedEntry.Value is IDisposable)
                    ((IDisposable)changedEntry.Value).Dispose();
                changedValues.Remove(changedEntry.Key);
            }


            // Same teardown for the original values.
            while (originalValues.Count > 0)
            {
                KeyValuePair<string, object> originalEntry = originalValues.ElementAt(0);
                if (originalEntry.Value is ICommonProperty)
                {
                    ((ICommonProperty)originalEntry.Value).UnregisterOnPropertyChanging(OnCommonPropertyChanging);
                    ((ICommonProperty)originalEntry.Value).UnregisterOnPropertyChanged(OnChildPropertyChanged);
                }
                if (originalEntry.Value is IDisposable)
                    ((IDisposable)originalEntry.Value).Dispose();
                originalValues.Remove(originalEntry.Key);
            }

            changedValues.Clear();
            originalValues.Clear();
            OwnerContainer = null;
        }
        #region ctor

        public GViewSelectedItems()
        {
            selectedItems = new PHIObservableCollectionWpf<object>();
            SubPropertyDescriptors = new Dictionary<string, Dictionary<object, PropertyDescriptor>>();
            commonValueFlags = new Dictionary<string, bool?>();
            SubPropertyInfos = new Dictionary<string, Dictionary<object, System.Reflection.PropertyInfo>>();
            ComparisonResults = new Dictionary<string, bool?>();
            changeNotifiers = new Dictionary<string, INotifyPropertyChanged>();
            PropertyChangedSources = new Dictionary<string, INotifyPropertyChanged>();
            InstanceChangeNotifiers = new Dictionary<string, INotifyPropertyChanged>();
            commonProperties = new Dictionary<string, ICommonProperty>();

            IsBusy = true;
            currentName = "";

            changedValues = new Dictionary<string, object>();
            originalValues = new Dictionary<string, object>();

            commonProperties = new Dictionary<string, ICommonProperty>();
            // The history is given this exact dictionary instance, which is why ClearHelpers must
            // clear it rather than assign a new one.
            undoRedoHistory = new GraphicsUndoRedoHistory<Dictionary<string, ICommonProperty>>(commonProperties);
        }

        #endregion
        #region Methods
        public bool Undo()
        {
            if (!undoRedoHistory.CanUndo)
                return false;
            // Peeked before Undo runs, because afterwards the top of the undo stack is a different
            // entry. Mementos of other types are still undone but skip the flag handling below.
            PropertyMemento.PropertyValueMemento cpmem = undoRedoHistory.PeekUndo() as PropertyMemento.PropertyValueMemento;
            undoRedoHistory.Undo();
            if (cpmem == null)
                return true;
            ICommonProperty cp = cpmem.GetPreviousValue() as ICommonProperty;
            if (cp == null)
                return true;
            IsBusy = false;
            try
            {
                // Prefers the live object from changedValues, then originalValues, over the cloned
                // snapshot, so the flag is set on the instance currently in use. If neither
                // dictionary holds the name, the snapshot itself is updated.
                if (changedValues.ContainsKey(cpmem.PropertyName))
                    cp = changedValues[cpmem.PropertyName] as ICommonProperty;
                else if (originalValues.ContainsKey(cpmem.PropertyName))
                    cp = originalValues[cpmem.PropertyName] as ICommonProperty;
                cp.IsCommonPropertyEqual = cpmem.GetKeepGridVisible();
                // When the memento's flag is set, equality across the selection is recomputed for
                // that property name.
                if (cpmem.GetFlagValue())
                    UpdateCommonEquality(cpmem.PropertyName);
            }
            finally
            {
                // Restored in finally, so an exception during the lookup or recomputation still
                // leaves IsBusy true.
                IsBusy = true;
            }
            return true;
        }

        public bool Redo()
        {
            if (!undoRedoHistory.CanRedo)
                return false;
            // Mirrors Undo: peek first, then apply the flag to the live object rather than the
            // snapshot.
            PropertyMemento.PropertyValueMemento redoMemento = undoRedoHistory.PeekRedo() as PropertyMemento.PropertyValueMemento;
            undoRedoHistory.Redo();
            if (redoMemento == null)
                return true;
            ICommonProperty target = redoMemento.GetPreviousValue() as ICommonProperty;
            if (target == null)
                return true;
            IsBusy = false;
            try
            {
                string name = redoMemento.PropertyName;
                if (changedValues.ContainsKey(name))
                    target = changedValues[name] as ICommonProperty;
                else if (originalValues.ContainsKey(name))
                    target = originalValues[name] as ICommonProperty;
                target.IsCommonPropertyEqual = redoMemento.GetKeepGridVisible();
                if (redoMemento.GetFlagValue())
                    UpdateCommonEquality(name);
            }
            finally
            {
                IsBusy = true;
            }
            return true;
        }

        private void OnCommonPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // Ignores notifications raised while the history is replaying, so Undo and Redo do not
            // record new entries. Also ignores senders that are not registered common properties.
            if (undoRedoHistory.InUndoRedo || !commonProperties.Values.ToList().Contains(sender as ICommonProperty))
                return;
            // The position in the Values list matches ElementAt on the dictionary because both
            // enumerate in the same order. For example, with keys Fill then Stroke, a change from
            // Stroke gives index 1 and the Stroke entry.
            int index = commonProperties.Values.ToList().IndexOf(sender as ICommonProperty);
            KeyValuePair<string, ICommonProperty> entry = commonProperties.ElementAt(index);
            PropertyMemento.PropertyValueMemento at = null;
            // Brushes are recorded under the changing sub-property name from the event, and other
            // properties under their dictionary key. The value is cloned now because Changing
            // fires before the new value is set, so the clone holds the state to return to.
            if (entry.Value is GBrushes)
                at = new PropertyMemento.PropertyValueMemento(index, e.PropertyName, originalValues.Values.Contains(entry.Value),
    ((ICloneable)entry.Value).Clone(), entry.Value.IsCommonPropertyEqual);
            else
                at = new PropertyMemento.PropertyValueMemento(index, entry.Key, originalValues.Values.Contains(entry.Value),
    ((ICloneable)entry.Value).Clone(), entry.Value.IsCommonPropertyEqual);
            if (at != null)
                undoRedoHistory.Do(at);
        }
        #endregion        
    }
}
