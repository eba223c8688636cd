/*
 * Restores the SelectionChanged code of a GComboBox or GListBox, found by list index or by child
 * name inside a GGrouping. It returns an inverse memento holding the code read before the change.
 * A target of any other type yields an inverse memento with empty code and is left unchanged.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Memento;
using System.Collections.Generic;

namespace SelectionCodeMementos
{
    class SelectionCodeMemento : GraphicsMemento
    {
        object _code;
        int _index;
        object _childName;

        public SelectionCodeMemento(int index, string code)
        {
            _index = index;
            _code = code;
        }

        public SelectionCodeMemento(int index, string childName, string code)
        {
            _index = index;
            _childName = childName;
            _code = code;
        }

        public override IMemento<List<object>> Restore(List<object> objects)
        {
            var target = ((IGraphicObject)objects[_index]);
            // The child lookup only happens for a GGrouping with a non-empty name; a name stored
            // for any other object is ignored and the indexed object itself is the target.
            if (target is GGrouping && !string.IsNullOrEmpty((string)_childName))
            {
                target = ((GGrouping)target).FindChildByName((string)_childName);
            }
            var current = "";
            if (target is GComboBox)
                current = ((GComboBox)target).SelectionChanged.Code;
            if (target is GListBox)
                current = ((GListBox)target).SelectionChanged.Code;
            IMemento<List<object>> undo;
            if (string.IsNullOrEmpty((string)_childName))
                undo = new SelectionCodeMemento(_index, current);
            else
                undo = new SelectionCodeMemento(_index, (string)_childName, current);
            // CanCompile is switched off before InUndoRedo is raised and back on after it is
            // cleared, so the Code assignment runs with compiling disabled and the undo/redo flag
            // set.
            if (target is GComboBox)
            {
                ((GComboBox)target).SelectionChanged.CanCompile = false;
                ((GComboBox)target).SelectionChanged.InUndoRedo = true;
                ((GComboBox)target).SelectionChanged.Code = ((string)_code);
                ((GComboBox)target).SelectionChanged.InUndoRedo = false;
                ((GComboBox)target).SelectionChanged.CanCompile = true;
            }
            if (target is GListBox)
            {
                ((GListBox)target).SelectionChanged.CanCompile = false;
                ((GListBox)target).SelectionChanged.InUndoRedo = true;
                ((GListBox)target).SelectionChanged.Code = ((string)_code);
                ((GListBox)target).SelectionChanged.InUndoRedo = false;
                ((GListBox)target).SelectionChanged.CanCompile = true;
            }
            return undo;
        }
    }
}
