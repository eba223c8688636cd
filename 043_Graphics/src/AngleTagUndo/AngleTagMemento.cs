/*
 * Undoes or redoes a change to the angle tag of a rotatable graphic object. Restore finds the
 * object by its index in the list, or a named child inside a group. It stores the tag the object
 * has now in a new memento, writes back the stored tag, and returns that memento so the step can
 * be reversed again.
 */
using System.Collections.Generic;
using System.Windows;
using Graphics.Mementos;
using Graphics.Objects.Properties;
using Graphics.Objects;
using Memento;

namespace AngleTagUndo
{
    class AngleTagMemento : GraphicsMemento
    {
        /// <summary>
        /// Tag text that Restore writes back to the object's angle.
        /// </summary>
        private string _angleOld;
        private int _indexInMemento = 0;
        /// <summary>
        /// Empty means the object at the index itself is the target; otherwise it is the child of a
        /// group with this name.
        /// </summary>
        private string _nameOfChild = "";

        public AngleTagMemento(int indexInMemento, string angleOld)
        {
            _indexInMemento = indexInMemento;
            _angleOld = angleOld;
            _nameOfChild = "";
        }

        public AngleTagMemento(int indexInMemento, string nameOfChild, string angleOld)
        {
            _indexInMemento = indexInMemento;
            _angleOld = angleOld;
            _nameOfChild = nameOfChild;
        }

        public override IMemento<List<object>> Restore(List<object> GraphicObjList)
        {
            IGraphicObject graphicObj = (IGraphicObject)GraphicObjList[_indexInMemento];
            if (graphicObj is GGrouping && !string.IsNullOrEmpty(_nameOfChild))
            {
                graphicObj = ((GGrouping)graphicObj).FindChildByName(_nameOfChild);
            }
            // The cast throws InvalidCastException if the target is not a rotatable object. The
            // current tag is read here, before it is overwritten below.
            GPropEditTag angleOld = ((AbstractGObjectWithActionRotatable)graphicObj).GAngle.Angle;

            IMemento<List<object>> memento = null;

            if (string.IsNullOrEmpty(_nameOfChild))
            {
                // The inverse memento keeps the same index and child name, so restoring it reaches
                // the same object.
                memento = new AngleTagMemento(_indexInMemento, angleOld.Tag);
            }else
            {
                memento = new AngleTagMemento(_indexInMemento, _nameOfChild, angleOld.Tag);
            }

            ((AbstractGObjectWithActionRotatable)graphicObj).GAngle.Angle.InUndoRedo = true;
            ((AbstractGObjectWithActionRotatable)graphicObj).GAngle.Angle.Tag = _angleOld;
            ((AbstractGObjectWithActionRotatable)graphicObj).GAngle.Angle.InUndoRedo = false;

            return memento;
        }
    }
}
