/*
 * Undo/redo mementos for a dictionary of common properties. Restore writes a stored earlier value
 * back into the entry found by position, and returns a new memento holding the value it replaced.
 * Applying that returned memento reverses the restore, so undo and redo can pass mementos back and
 * forth. A change to "AlarmType" also updates the visibility of the "GridConfig" editor, if that
 * entry exists.
 */
using Kernel.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UndoRedoMementos
{
    /// <summary>
    /// This class manage the opearations function behide the undo / redo function
    /// it help us call all the steps for the undo operation
    /// It is a Memento pattern.
    /// </summary>
    internal abstract class PropertyMemento : Memento.IMemento<Dictionary<string, ICommonProperty>>
    {
        /// <summary>
        /// To Restore the changed propeties
        /// </summary>
        public abstract Memento.IMemento<Dictionary<string, ICommonProperty>> Restore(
            Dictionary<string, ICommonProperty> dictionary);

        /// <summary>
        /// This class contains all the infornation about the changed propeties like the sender ,
        /// the old value and the propertyies changed
        /// </summary>
        public class PropertyValueMemento : PropertyMemento
        {
            /// <summary>
            /// Position of the entry in the dictionary's enumeration order, not a key, so the
            /// dictionary must list its entries in the same order when Restore runs; an index past
            /// the end makes ElementAt throw.
            /// </summary>
            private int propertyIndex;
            public string PropertyName => (string)propertyName;
            private object propertyName;
            /// <summary>
            /// Stored and exposed through GetFlagValue; Restore passes it on unchanged to the
            /// returned memento.
            /// </summary>
            private bool flagValue;
            private object previousValue;
            /// <summary>
            /// Read by Restore only when the property is "AlarmType": true shows the "GridConfig"
            /// editor and false hides it.
            /// </summary>
            private bool keepGridVisible;

            public PropertyValueMemento(int index, string name, bool flag, object value, bool keepVisible)
            {
                propertyIndex = index;
                propertyName = name;
                flagValue = flag;
                previousValue = value;
                keepGridVisible = keepVisible;
            }

            public override Memento.IMemento<Dictionary<string, ICommonProperty>> Restore(
                Dictionary<string, ICommonProperty> properties)
            {
                var entry = properties.ElementAt(propertyIndex);
                // Clones the current value before overwriting it, so the returned memento keeps
                // its own copy of the state being replaced.
                var memento = new PropertyValueMemento(propertyIndex, (string)propertyName,
                    flagValue, ((ICloneable)entry.Value).Clone(), entry.Value.IsCommonPropertyEqual);

                // InUndoRedo is set only around SetValue, so the property can tell this write
                // apart from an ordinary user edit.
                var graphicProperty = entry.Value as Graphics.Objects.Properties.IGraphicProperty;
                if (graphicProperty != null) graphicProperty.InUndoRedo = true;
                entry.Value.SetValue(previousValue, (string)propertyName);
                if (graphicProperty != null) graphicProperty.InUndoRedo = false;
                
                // Both conditions must hold before casting; the cast yields null if the
                // "GridConfig" entry is not a GAlarmPropEdit, and then nothing changes.
                if ((string)propertyName == "AlarmType" && properties.ContainsKey("GridConfig"))
                {
                    var alarmEdit = properties["GridConfig"] as Graphics.Objects.Properties.GAlarmPropEdit;
                    if (alarmEdit != null)
                    {
                        if (!GetKeepGridVisible())
                        {
                            alarmEdit.IsVisible = System.Windows.Visibility.Hidden;
                        }
                        else
                        {
                            alarmEdit.IsVisible = System.Windows.Visibility.Visible;
                        }
                    }
                }

                // The caller keeps this memento as the opposite step, e.g. an undo's result goes
                // onto the redo stack.
                return memento;
            }

            public bool GetFlagValue()
            {
                return flagValue;
            }

            public object GetPreviousValue()
            {
                return previousValue;
            }

            public bool GetKeepGridVisible()
            {
                return keepGridVisible;
            }
        }
    }
}
