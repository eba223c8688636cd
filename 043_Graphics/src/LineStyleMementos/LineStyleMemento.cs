/*
 * Swaps a GAlarm's LineStyle brush with a stored one for undo and redo, on a top-level shape or on
 * a named child of a grouping. Each Restore returns a memento holding a clone of the brush it
 * replaced, so alternating calls flip between the two values.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace LineStyleMementos
{
    class LineStyleMemento : GraphicsMemento
    {
        private int host;
        private GPropBrush prop;
        private string childName;

        public LineStyleMemento(int host, GPropBrush prop)
        {
            this.host = host;
            this.prop = prop;
        }

        public LineStyleMemento(int host, string childName, GPropBrush prop)
        {
            this.host = host;
            this.prop = prop;
            this.childName = childName;
        }

        public override IMemento<List<object>> Restore(List<object> this_shapes)
        {
            IGraphicObject obj = (IGraphicObject)this_shapes[host];
            if (obj is GGrouping && !string.IsNullOrEmpty(childName))
            {
                obj = ((GGrouping)obj).FindChildByName(childName);
            }

            GPropBrush temp = ((GAlarm)obj).LineStyle;
            IMemento<List<object>> memento;
            // Example: with host 4 and no childName, the returned memento targets shape 4
            // directly; with a childName it carries the same name, so it finds the same child.
            if (string.IsNullOrEmpty(childName))
                memento = new LineStyleMemento(host, temp.Clone() as GPropBrush);
            else
                memento = new LineStyleMemento(host, childName, temp.Clone() as GPropBrush);
            temp.InUndoRedo = true;

            temp.SetValue(prop, "");
            
            temp.InUndoRedo = false;

            
            return memento;
        }
    }
}
