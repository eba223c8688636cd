/*
 * Reverts an alarm's Esign settings and yields the memento that reapplies what was there before.
 * Restore finds the target the same way as the other alarm mementos and clones the live
 * configuration into the returned memento. It then copies the stored values onto the live object
 * between raising and lowering its InUndoRedo flag.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace App.Undo.Esign
{
    class EsignMemento: GraphicsMemento
    {
        private object config;
        private int objectIndex;
        private object childName;

        public EsignMemento(int index, GEsignConfig config)
        {

            this.objectIndex = index;
            this.config = config;
        }

        public EsignMemento(int index, string childName, GEsignConfig config)
        {

            this.objectIndex = index;
            this.childName = childName;
            this.config = config;
        }

        public override IMemento<List<object>> Restore(List<object> objects)
        {
            IGraphicObject obj = (IGraphicObject)objects[objectIndex];

            if (obj is GGrouping && !string.IsNullOrEmpty((string)childName))
                obj = ((GGrouping)obj).FindChildByName((string)childName);

            var format = ((GAlarm)obj).Esign;
            IMemento<List<object>> State = null;

            // Only HasEsign and Message are written back below, and the clone is what the returned
            // memento carries, so applying that memento writes those two fields from the clone in
            // turn.
            if (string.IsNullOrEmpty((string)childName))
                State = new EsignMemento(objectIndex, format.Clone() as GEsignConfig);
            else
                State = new EsignMemento(objectIndex, (string)childName, format.Clone() as GEsignConfig);

            ((GAlarm)obj).Esign.InUndoRedo = true;
            ((GAlarm)obj).Esign.HasEsign = ((GEsignConfig)config).HasEsign;
            ((GAlarm)obj).Esign.Message = ((GEsignConfig)config).Message;
            ((GAlarm)obj).Esign.InUndoRedo = false;

            return State;
        }
    }
}
