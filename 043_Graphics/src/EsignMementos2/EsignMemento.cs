/*
 * Swaps the HasEsign and Message settings of a MultiTagViewer's Esign config for undo and redo, on
 * a top-level shape or on a named child of a grouping. Restore puts a clone of the current config
 * in a new memento, copies the two stored fields onto the live config while InUndoRedo is raised,
 * and returns the memento that reverses the change.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace EsignMementos2
{
    class EsignMemento : GraphicsMemento
    {
        private int host;
        private Graphics.Objects.Properties.GEsignConfig prop;
        private string childName;

        public EsignMemento(int host, GEsignConfig prop)
        {
            this.host = host;
            this.prop = prop;
        }

        public EsignMemento(int host, string childName, GEsignConfig prop)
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

            var temp = ((MultiTagViewer)obj).Esign;
            IMemento<List<object>> memento;
            if (string.IsNullOrEmpty(childName))
                memento = new EsignMemento(host, temp.Clone() as GEsignConfig);
            else
                memento = new EsignMemento(host, childName, temp.Clone() as GEsignConfig);
            ((MultiTagViewer)obj).Esign.InUndoRedo = true;

            ((MultiTagViewer)obj).Esign.HasEsign = this.prop.HasEsign;
            ((MultiTagViewer)obj).Esign.Message = this.prop.Message;
            
            ((MultiTagViewer)obj).Esign.InUndoRedo = false;


            // Only HasEsign and Message are copied onto the live config; its other settings stay
            // as they are.
            return memento;
        }
    }
}
