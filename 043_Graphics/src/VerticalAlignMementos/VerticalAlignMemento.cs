using System;
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;

namespace VerticalAlignMementos
{
  /// <summary>
  /// Undo record for vertical text alignment, kept as a combo index and found by reflection on any
  /// object type.
  /// </summary>
  internal class VerticalAlignMemento : GraphicsMemento
  {
    // Oldies parameters
    private readonly int _objId;
    private readonly int _oldIndexSel;
    private readonly string _grpName;

    // News parameters
    public VerticalAlignMemento(int objId, int indexSel, string grpName = null)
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
      // Returns null when the slot is empty or the object has no TextVerticalAlign of type
      // GPropCombo, so no redo record exists.
      if (obj == null)
      {
        return null;
      }

      Type type = obj.GetType();
      var pVis = type.GetProperty("TextVerticalAlign", typeof(GPropCombo));
      if (pVis == null)
      {
        return null;
      }
      var pV = pVis.GetValue(obj) as GPropCombo;
      if (pV == null)
      {
        return null;
      }

      // Set some IoFlags and entity stuffs
      // Redo
      pV.InUndoRedo = true;

      // Redo Memento
      VerticalAlignMemento mm = new VerticalAlignMemento(_objId, pV.SelectedIndex, _grpName);

      // Undo
      pV.SelectedIndex = _oldIndexSel;

      // Undo close
      pV.InUndoRedo = false;

      return mm;
    }
  }
}
