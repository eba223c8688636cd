/*
 * Undoes or redoes a change to the document title. Restore reads the current title text, wraps it
 * in a new memento, writes back the stored title while the document is flagged as in undo/redo,
 * and returns that memento.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects.Properties;
using Editors;
using Memento;
using Graphics.Objects;

namespace DocTitleUndo
{
    class DocTitleMemento : GraphicsMemento
    {
        /// <summary>
        /// Always holds the string given to the constructor; Restore casts it back to string.
        /// </summary>
        private object _documentTitleOld;
        private int _indexInMemento = 0;

        public DocTitleMemento(int indexInMemento, string documentTitleOld)
        {
            _indexInMemento = indexInMemento;
            _documentTitleOld = documentTitleOld;
        }


        public override IMemento<List<object>> Restore(List<object> GraphicObjList)
        {
            GraphicsDocProperty graphicDocggraphicObj = (GraphicsDocProperty)GraphicObjList[_indexInMemento];

            string Prop2NameOld = graphicDocggraphicObj.Title.Text;

            graphicDocggraphicObj.InUndoRedo = true;
            IMemento<List<object>> memento = new DocTitleMemento(_indexInMemento, Prop2NameOld);
            graphicDocggraphicObj.Title.Text = (string)_documentTitleOld;
            graphicDocggraphicObj.InUndoRedo = false;

            return memento;
        }
    }
}
