/*
 * Undo/redo record for a button's content-style index and source-file enabled flag. Restore
 * locates the button, snapshots its present values into a new memento, writes the stored values
 * back and returns the snapshot, so applying the result reverses the step.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;

namespace ContentStyle
{
    class ContentStyleMemento : GraphicsMemento
    {
        int idx;

        int selIndex;

        object isActive;

        string propertyName;

        public ContentStyleMemento(int index, int a, bool b)
        {
            idx = index;
            selIndex = a;

            isActive = b;
        }

        public ContentStyleMemento(int index, string name, int a, bool b)
        {
            idx = index;
            propertyName = name;
            selIndex = a;

            isActive = b;
        }

        public override IMemento<List<object>> Restore(List<object> memento)
        {
            // idx is a position in the list passed to Restore; when propertyName is set and that
            // entry is a GGrouping, the child with that name becomes the target, which must be a
            // GButton.
            IGraphicObject aux = (IGraphicObject)memento[idx];

            if (aux is GGrouping && !string.IsNullOrEmpty(propertyName))
            {
                aux = ((GGrouping)aux).FindChildByName(propertyName);
            }


            // Read before any write, e.g. a stored index 2 over a current 5 leaves the button at 2
            // and returns a memento holding 5.
            int actual = ((GButton)aux).ButtonContentStyle.ContentStyle.SelectedIndex;

            bool active = ((GButton)aux).ButtonContentStyle.SrcFile.SrcEnabled;

            IMemento<List<object>> ret;

            if (string.IsNullOrEmpty(propertyName))
            {
                ret = new ContentStyleMemento(idx, actual, active);
            }
            else
            {
                ret = new ContentStyleMemento(idx, propertyName, actual, active);
            }

            ((GButton)aux).ButtonContentStyle.ContentStyle.InUndoRedo = true;

            ((GButton)aux).ButtonContentStyle.ContentStyle.SelectedIndex = selIndex;

            ((GButton)aux).ButtonContentStyle.SrcFile.SrcEnabled = (bool)isActive;

            ((GButton)aux).ButtonContentStyle.ContentStyle.InUndoRedo = false;

            return ret;
        }
    }
}
