/*
 * Undoes or redoes a change to an object's number of decimals, kept as a pair of a count and a
 * flag saying whether the default is used. Restore finds the target by index and optional child
 * name, and reads both current values into an opposite memento. It then writes the stored count
 * and flag while NumberOfDecimals.InUndoRedo is set, and returns the opposite memento.
 */
using Graphics.Objects;

using Memento;

namespace DecimalMementos
{
    internal class DecimalsPropertyMemento : Graphics.Mementos.GraphicsMemento
    {
        private int numberOfDecimals;
        /// <summary>
        /// Saved and restored together with numberOfDecimals, so one undo step brings back both,
        /// for example a count of 3 with useDefault false.
        /// </summary>
        private bool useDefault;
        private int objectIndex;
        private object childName;

        public DecimalsPropertyMemento(int objectIndex, int numberOfDecimals, bool useDefault)
        {
            this.objectIndex = objectIndex;
            this.numberOfDecimals = numberOfDecimals;
            this.useDefault = useDefault;
        }

        public DecimalsPropertyMemento(int objectIndex, string childName, int numberOfDecimals, bool useDefault)
        {
            this.objectIndex = objectIndex;
            this.childName = childName;
            this.numberOfDecimals = numberOfDecimals;
            this.useDefault = useDefault;
        }

        public override Memento.IMemento<System.Collections.Generic.List<object>> Restore(System.Collections.Generic.List<object> objects)
        {
            var graphicObject = (IGraphicObject)objects[objectIndex];
            if (graphicObject is GGrouping && !string.IsNullOrEmpty((string)childName))
            {
                graphicObject = ((GGrouping)graphicObject).FindChildByName((string)childName);
            }

            // The target is cast to INumberOfDecimals rather than to a concrete class, so any
            // object implementing that interface can be restored, and any other object makes the
            // cast throw.
            int oldNoOfDecimals = ((Graphics.Objects.Properties.INumberOfDecimals)graphicObject).NumberOfDecimals.Value;
            bool oldUsingDefault = ((Graphics.Objects.Properties.INumberOfDecimals)graphicObject).NumberOfDecimals.UseDefault;

            Memento.IMemento<System.Collections.Generic.List<object>> undoMemento;
            if (string.IsNullOrEmpty((string)childName))
            {
                undoMemento = new DecimalsPropertyMemento(objectIndex, oldNoOfDecimals, oldUsingDefault);
            }
            else
            {
                undoMemento = new DecimalsPropertyMemento(objectIndex, (string)childName, oldNoOfDecimals, oldUsingDefault);
            }



            ((Graphics.Objects.Properties.INumberOfDecimals)graphicObject).NumberOfDecimals.InUndoRedo = true;
            ((Graphics.Objects.Properties.INumberOfDecimals)graphicObject).NumberOfDecimals.Value = numberOfDecimals;
            ((Graphics.Objects.Properties.INumberOfDecimals)graphicObject).NumberOfDecimals.UseDefault = useDefault;
            ((Graphics.Objects.Properties.INumberOfDecimals)graphicObject).NumberOfDecimals.InUndoRedo = false;

            return undoMemento;
        }
    }
}
