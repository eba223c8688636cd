/*
 * Undo/redo record for the source-file path of a button's content style. Restore swaps the stored
 * path with the browser's current one and returns a memento with the replaced path.
 */
using Graphics;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace SourceFile
{
    class SourceFileMemento : GraphicsMemento
    {
        int idx;

        string propertyName;

        object source;

        public SourceFileMemento(int index, string b)
        {
            idx = index;

            source = b;
        }

        public SourceFileMemento(int index, string name, string b)
        {
            idx = index;

            propertyName = name;

            source = b;
        }

        public override IMemento<List<object>> Restore(List<object> memento)
        {
            IGraphicObject aux = (IGraphicObject)memento[idx];

            // With a name set and a GGrouping at idx, the named child is the target; otherwise the
            // list entry itself is, and either must be a GButton.
            if (aux is GGrouping && !string.IsNullOrEmpty(propertyName))
            {
                aux = ((GGrouping)aux).FindChildByName(propertyName);
            }

            GBrowser actual = ((GButton)aux).ButtonContentStyle.SrcFile;
            // Captured before the assignment so the returned memento holds the path being
            // replaced.
            string current = actual.SourceFile;

            IMemento<List<object>> ret;

            if (string.IsNullOrEmpty(propertyName))
            {
                ret = new SourceFileMemento(idx, current);
            }
            else
            {
                ret = new SourceFileMemento(idx, propertyName, current);
            }

            actual.InUndoRedo = true;

            actual.SourceFile = (string)source;

            actual.InUndoRedo = false;

            return ret;
        }
    }
}
