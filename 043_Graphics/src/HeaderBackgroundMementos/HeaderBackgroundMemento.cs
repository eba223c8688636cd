/*
 * Swaps a GAlarm's HeaderBackground brush with a stored one for undo and redo, on a top-level
 * shape or on a named child of a grouping. Restore builds the reversing memento before it writes,
 * and uses the same constructor form so that memento resolves the same target.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace HeaderBackgroundMementos
{
    class HeaderBackgroundMemento : GraphicsMemento
    {
        private int host;
        private GPropBrush prop;
        private string childName;

        public HeaderBackgroundMemento(int host, GPropBrush prop)
        {
            this.host = host;
            this.prop = prop;
        }

        public HeaderBackgroundMemento(int host, string childName, GPropBrush prop)
        {
            this.host = host;
            this.prop = prop;
            this.childName = childName;
        }

        public override IMemento<List<object>> Restore(List<object> this_shapes)
        {
            // A host index outside the shape list throws ArgumentOutOfRangeException from the List
            // indexer.
            IGraphicObject obj = (IGraphicObject)this_shapes[host];
            if (obj is GGrouping && !string.IsNullOrEmpty(childName))
            {
                obj = ((GGrouping)obj).FindChildByName(childName);
            }

            GPropBrush temp = ((GAlarm)obj).HeaderBackground;
            IMemento<List<object>> memento;
            if (string.IsNullOrEmpty(childName))
                memento = new HeaderBackgroundMemento(host, temp.Clone() as GPropBrush);
            else
                memento = new HeaderBackgroundMemento(host, childName, temp.Clone() as GPropBrush);
            // InUndoRedo is raised only for the SetValue call and lowered straight after, so it
            // covers just this write.
            temp.InUndoRedo = true;

            temp.SetValue(prop, "");
            
            temp.InUndoRedo = false;

            
            return memento;
        }
    }
}
