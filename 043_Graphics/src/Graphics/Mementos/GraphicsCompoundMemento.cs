using Graphics.Objects;
using System.Collections.Generic;
using System.Linq;

namespace Graphics.Mementos
{
    /// <summary>
    /// Compound undo step whose Restore empties this memento and returns the matching redo
    /// compound.
    /// </summary>
    public class GraphicsCompoundMemento<T> : Memento.CompoundMemento<T>
    {
        public override Memento.CompoundMemento<T> Restore(T target)
        {
            GraphicsCompoundMemento<T> retVal = new GraphicsCompoundMemento<T>();

            // An empty compound yields an empty result.
            if (Size > 0)
            {
                // The top of the stack is restored first and is marked as the first object for
                // reselection.
                GraphicsMemento firstMemento = mementos.Peek() as GraphicsMemento;
                if (firstMemento != null)
                {
                    // Signify that this is the first object in the compound. See MoreObjectsToSelect
                    // not being set to true below.
                    firstMemento.IsFirstObjectInCompound = true;

                    GraphicsMemento memento;
                    // This loop drains the whole stack, so the property loop below runs only if
                    // the first item was not a GraphicsMemento.
                    while (mementos.Count > 0)
                    {
                        memento = mementos.Pop() as GraphicsMemento;
                        if (memento != null)
                        {
                            // Size drops with each pop, so every shape except the last one popped
                            // is flagged to keep selecting more objects.
                            if (Size > 0)
                            {
                                // If this was from Undoing a paste in one mouse click, set a flag here so
                                // it can retain it's place in the compound memento list
                                memento.MoreObjectsToSelect = true;
                            }
                            else
                            {
                                // Reset to false
                                memento.MoreObjectsToSelect = false;
                            }
                        }

                        object targetList = (target as List<object>);
                        // A popped item that is not a GraphicsMemento is null here, and calling
                        // Restore on it throws.
                        retVal.Add(memento.Restore(targetList as List<object>) as Memento.IMemento<T>);
                    }
                }

                while (mementos.Count > 0)
                {
                    UndoRedoMementos.PropertyMemento.PropertyValueMemento memento = mementos.Pop() as UndoRedoMementos.PropertyMemento.PropertyValueMemento;
                    if (memento != null)
                    {
                        // Property values are restored against a name-to-property dictionary
                        // rather than a shape list.
                        retVal.Add(memento.Restore(target as Dictionary<string, Kernel.Helpers.ICommonProperty>) as Memento.IMemento<T>);
                    }
                }
            }

            return retVal;
        }
    }
}
