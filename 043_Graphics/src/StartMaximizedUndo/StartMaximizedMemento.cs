/*
 * Undoes or redoes a change to the document's start-maximized setting. Restore reads the current
 * flag, stores it in a new memento, writes back the stored flag while the document is flagged as
 * in undo/redo, and returns that memento.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects.Properties;
using Editors;
using Graphics;
using Memento;

namespace StartMaximizedUndo
{
    class StartMaximizedMemento : GraphicsMemento
    {
        private bool _startMaximized = false;
        private int _indexInMemento = 0;

        public StartMaximizedMemento(int indexInMemento, bool startMaximized)
        {
            _indexInMemento = indexInMemento;
            _startMaximized = startMaximized;
        }


        public override IMemento<List<object>> Restore(List<object> GraphicObjList)
        {
            // The entry at the index must be the document property object; any other type throws
            // on the cast.
            GraphicsDocProperty graphicDocggraphicObj = (GraphicsDocProperty)GraphicObjList[_indexInMemento];

            bool propValOld = graphicDocggraphicObj.StartMaximized.Value;

            graphicDocggraphicObj.InUndoRedo = true;
            IMemento<List<object>> memento = new StartMaximizedMemento(_indexInMemento, propValOld);
            graphicDocggraphicObj.StartMaximized.Value = _startMaximized;
            graphicDocggraphicObj.InUndoRedo = false;

            return memento;
        }
    }
}
