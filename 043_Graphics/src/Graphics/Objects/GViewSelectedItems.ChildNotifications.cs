/*
 * Forwards edits made on a shared child object of the multi-selection to the matching child on
 * every selected object. A change raised by a child is matched by reference in changedValues,
 * whose keys index ObjectProperties, or else in originalValues, whose keys index SubProperties.
 * The value is then pushed to each object's child through SetValue, and the sender is marked as
 * commonly equal. Drag-drop moving and moved events are relayed the same way through
 * changeNotifiers and ObjectProperties.
 */
using System;
using System.Linq;
using Kernel;
using Kernel.Helpers;
using System.ComponentModel;
using Graphics.Objects.Properties;
using Graphics.Mementos;
using Editors;

namespace Graphics.Objects
{
    public partial class GViewSelectedItems : IPropertyContainer, INotifyPropertyChanged, INotifyPropertyChanging, IHelpIndex, IDisposable, ICommonObject
    {
        void OnChildPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // True only while values are being pushed below, so notifications raised by the
            // targets themselves are ignored instead of propagating again.
            if (allEqual)
                return;
            // These are the flags this handler sets itself; reacting to them would loop.
            if (e.PropertyName == "IsCommonPropertyEqual" || e.PropertyName == "Error")
                return;
            if (sender is GMultiTagViewer)
            {
                // View-only settings of a GMultiTagViewer stay local to the edited instance.
                if (e.PropertyName == "AllowColumnConfig" || e.PropertyName == "SelectedColumn" ||
                    e.PropertyName == "GroupBoxVisibility" || e.PropertyName == "Visibility")
                    return;
            }
            // Propagates only inside a busy edit session, and not while undo or redo is being
            // replayed.
            if (undoRedoHistory.InUndoRedo || !IsBusy)
                return;

            // When the sender is not found, the default pair has a null Key; more than one match
            // throws.
            var r = changedValues.SingleOrDefault(x => x.Value == sender);
            // Brush changes skip the begin and end handlers, so they are not wrapped as a change.
            var isBrush = r.Value is GBrushes;
            if (beginChangeHandler != null && !isBrush)
                beginChangeHandler();

            if (r.Key != null)
            {
                if (ObjectProperties.ContainsKey(r.Key))
                {
                    foreach (var o in ObjectProperties[r.Key])
                    {
                        var y = o.Value.GetValue(o.Key) as ICommonProperty;
                        if (y != null)
                        {
                            allEqual = true;
                            y.IsCommonPropertyEqual = true;
                            y.SetValue(r.Value, e.PropertyName);
                            allEqual = false;
                        }
                    }
                    ((ICommonProperty)r.Value).IsCommonPropertyEqual = true;
                }
            }
            else
            {
                // The sender was not a changed value, so it is looked up among the original values
                // and their sub-properties.
                r = originalValues.SingleOrDefault(x => x.Value == sender);

                if (r.Key != null && SubProperties.ContainsKey(r.Key))
                {
                    foreach (var o in SubProperties[r.Key])
                    {
                        var y = o.Value.GetValue(o.Key) as ICommonProperty;
                        if (y != null)
                        {
                            allEqual = true;
                            y.IsCommonPropertyEqual = true;
                            y.SetValue(r.Value, e.PropertyName);
                            allEqual = false;
                        }
                    }
                    ((ICommonProperty)r.Value).IsCommonPropertyEqual = true;
                    // Equality for this key is recomputed once all targets hold the new value.
                    UpdateCommonEquality(r.Key);
                }
            }

            if (endChangeHandler != null && !isBrush)
                endChangeHandler();
        }

        void NotifyItemMoving(IDragDropProperty p)
        {
            // Relays the start of a drag move to the drag-drop property of every selected object
            // under the same key.
            var o = changeNotifiers.SingleOrDefault(x => x.Value == p);
            if(o.Key != null)
            {
                foreach(var k in ObjectProperties[o.Key])
                {
                    var m = k.Value.GetValue(k.Key) as IDragDropProperty;
                    if (m != null)
                        m.OnItemMoving();
                }
            }
        }

        void NotifyItemMoved(IDragDropProperty p)
        {
            // Relays the end of the move in the same way as NotifyItemMoving.
            var a = changeNotifiers.SingleOrDefault(x => x.Value == p);
            if (a.Key != null)
            {
                foreach (var k in ObjectProperties[a.Key])
                {
                    var m = k.Value.GetValue(k.Key) as IDragDropProperty;
                    if (m != null)
                        m.OnItemMoved();
                }
            }
        }
    }
}
