/*
 * Reverts a text alignment choice to a stored combo index, finding the target by its list index
 * and, inside a GGrouping, by child name. A missing object, TextAlign property or property value
 * makes Restore return null with nothing changed.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;

namespace TextAlignMementos
{
  internal class TextAlignMemento :
      GraphicsMemento
  {
    // Oldies parameters
    private readonly int _objId;
    private readonly int _oldIndexSel;
    private readonly string _grpName;

    // News parameters
    public TextAlignMemento(int objId, int indexSel, string grpName = null)
    {
      _objId = objId;
      _oldIndexSel = indexSel;
      _grpName = grpName;
    }

    public override IMemento<List<object>> Restore(List<object> objsList)
    {
      // Crazy! Mais c'est parce qu'il faut retrouver la variable
      // qui est dynamique !
      IGraphicObject obj = (IGraphicObject)objsList[_objId];
      if (obj is GGrouping && !string.IsNullOrEmpty(_grpName))
      {
        obj = ((GGrouping)obj).FindChildByName(_grpName);
      }
      if (obj == null)
      {
        return null;
      }

      // Because of the type filter, a TextAlign property of any other type counts as absent.
      System.Reflection.PropertyInfo hal = obj.GetType().GetProperty("TextAlign", typeof(GPropCombo));
      GPropCombo cmb;
      if (hal != null)
      {
        cmb = hal.GetValue(obj) as GPropCombo;
        if (cmb == null)
        {
          return null;
        }
      }
      else
      {
        return null;
      }

      // Set some IoFlags and entity stuffs
      // Redo
      cmb.InUndoRedo = true;

      // Redo Memento
      TextAlignMemento mm = new TextAlignMemento(_objId, cmb.SelectedIndex, _grpName);

      // Undo
      cmb.SelectedIndex = _oldIndexSel;

      // Undo close
      cmb.InUndoRedo = false;

      // The returned memento holds the index seen before this undo, so restoring it redoes the
      // change; for example, stored 2 with current 0 sets 2 and returns a memento holding 0.
      return mm;
    }
  }
}
