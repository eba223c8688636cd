/*
 * Swaps a GAlarm's Background brush with a stored one for undo and redo, on a top-level shape or
 * on a named child of a grouping. Restore returns a memento holding a clone of the brush it
 * replaces, so each restore yields the memento that reverses it.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace BackgroundMementos
{
    class BackgroundMemento : GraphicsMemento
    {
        private int host;
        private GPropBrush prop;
        private string childName;

        public BackgroundMemento(int host, GPropBrush prop)
        {
            this.host = host;
            this.prop = prop;
        }

        public BackgroundMemento(int host, string childName, GPropBrush prop)
        {
            this.host = host;
            this.prop = prop;
            this.childName = childName;
        }

        public override IMemento<List<object>> Restore(List<object> this_shapes)
        {
            IGraphicObject obj = (IGraphicObject)this_shapes[host];
            // A null or empty childName targets the shape at index host itself; a name is looked
            // up only when that shape is a GGrouping.
            if (obj is GGrouping && !string.IsNullOrEmpty(childName))
            {
                obj = ((GGrouping)obj).FindChildByName(childName);
            }

            GPropBrush temp = ((GAlarm)obj).Background;
            IMemento<List<object>> memento;
            if (string.IsNullOrEmpty(childName))
                memento = new BackgroundMemento(host, temp.Clone() as GPropBrush);
            else
                memento = new BackgroundMemento(host, childName, temp.Clone() as GPropBrush);
            temp.InUndoRedo = true;

            temp.SetValue(prop, "");
            
            temp.InUndoRedo = false;

            
            return memento;
        }
    }
}
