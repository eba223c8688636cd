/*
 * Restores a group of mementos as one step. It pops them off the stack, so the most recently added
 * is restored first, and it collects each returned memento into a new compound that reverses the
 * whole group.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using Editors;
using Editors.Controls;
using HistoryModel;
using Memento;
using ReportEditor.Objects;
using WPFHelpers.Controls;

namespace ReportEditor.Mementos
{
    public class ReportCompoundMemento<T> : CompoundMemento<T>
    {
        public override CompoundMemento<T> Restore(T target)
        {
            var returnMementos = new ReportCompoundMemento<T>();
            // An empty compound returns an empty compound.
            if (Size > 0)
            {
                // The top memento is marked dirty before any are popped. It must be a FlagMemento,
                // or this throws NullReferenceException.
                var lastMemento = mementos.Peek() as FlagMemento;
                lastMemento.SetIsDirty(true);
                while (mementos.Count > 0)
                {
                    FlagMemento memento = mementos.Pop() as FlagMemento;
                    if (memento != null)
                    {
                        if (Size > 0)
                        {
                            memento.SetIsEnabled(true);
                        }
                        else
                        {
                            memento.SetIsEnabled(false);
                        }
                        
                    }
                    returnMementos.Add(memento.Restore(target as System.Collections.ArrayList) as IMemento<T>);
                }
            }
            return returnMementos;
        }
    }
}
