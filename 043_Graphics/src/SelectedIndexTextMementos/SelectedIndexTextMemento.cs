/*
 * Restores the SelectedIndex and SelectedText expressions of a GComboBox or GListBox, found by
 * list index or by child name inside a GGrouping. It returns an inverse memento with the two
 * expressions read before the change. Both expressions are written as a pair, with each property's
 * InUndoRedo flag set before the writes and cleared after them.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Memento;
using System.Collections.Generic;

namespace SelectedIndexTextMementos
{
    class SelectedIndexTextMemento : GraphicsMemento
    {
        /// <summary>
        /// Both values are expression strings kept as object and cast back to string in Restore;
        /// _childName stays null when the index-only constructor was used.
        /// </summary>
        object _selectedIndex, _selectedText;
        int _index;
        object _childName;

        public SelectedIndexTextMemento(int index, string selectedIndex, string selectedText)
        {
            _index = index;
            _selectedIndex = selectedIndex;
            _selectedText = selectedText;
        }

        public SelectedIndexTextMemento(int index, string childName, string selectedIndex, string selectedText)
        {
            _index = index;
            _childName = childName;
            _selectedIndex = selectedIndex;
            _selectedText = selectedText;
        }

        public override IMemento<List<object>> Restore(List<object> objects)
        {
            var target = ((IGraphicObject)objects[_index]);
            if (target is GGrouping && !string.IsNullOrEmpty((string)_childName))
            {
                target = ((GGrouping)target).FindChildByName((string)_childName);
            }
            // The defaults stay empty when the target is neither a GComboBox nor a GListBox; the
            // inverse memento then holds two empty strings and nothing below is written.
            var currentIndex = "";
            var currentText = "";
            if (target is GComboBox)
            {
                currentIndex = ((GComboBox)target).SelectedIndex.Expression;
                currentText = ((GComboBox)target).SelectedText.Expression;
            }
            if (target is GListBox)
            {
                currentIndex = ((GListBox)target).SelectedIndex.Expression;
                currentText = ((GListBox)target).SelectedText.Expression;
            }
            IMemento<List<object>> undo;
            if (string.IsNullOrEmpty((string)_childName))
                undo = new SelectedIndexTextMemento(_index, currentIndex, currentText);
            else
                undo = new SelectedIndexTextMemento(_index, (string)_childName, currentIndex, currentText);
            // The inverse memento is created above, before these writes, so it keeps the old
            // expressions; for example, restoring "2" and "Apple" over "0" and "Pear" returns a
            // memento that writes "0" and "Pear" back.
            if (target is GComboBox)
            {
                ((GComboBox)target).SelectedIndex.InUndoRedo = true;
                ((GComboBox)target).SelectedText.InUndoRedo = true;
                ((GComboBox)target).SelectedIndex.Expression = ((string)_selectedIndex);
                ((GComboBox)target).SelectedText.Expression = ((string)_selectedText);
                ((GComboBox)target).SelectedIndex.InUndoRedo = false;
                ((GComboBox)target).SelectedText.InUndoRedo = false;
            }
            if (target is GListBox)
            {
                ((GListBox)target).SelectedIndex.InUndoRedo = true;
                ((GListBox)target).SelectedText.InUndoRedo = true;
                ((GListBox)target).SelectedIndex.Expression = ((string)_selectedIndex);
                ((GListBox)target).SelectedText.Expression = ((string)_selectedText);
                ((GListBox)target).SelectedIndex.InUndoRedo = false;
                ((GListBox)target).SelectedText.InUndoRedo = false;
            }
            return undo;
        }
    }
}
