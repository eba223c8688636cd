using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System;
using System.Collections.Generic;

namespace EnabledMementos
{
  /// <summary>
  /// Undo record for the enabled state; it follows the same value rules as the visibility record.
  /// </summary>
  internal class EnabledMemento :
      GraphicsMemento
  {
    // objId faut pas le modifier c'est le variable
    // qui change
    private readonly int _objId;
    private readonly object _oldText;
    private readonly string _grpName;

    /// <summary>
    /// Builds a new EnabledMemento instance using the given
    /// parameters.
    /// </summary>
    /// <param name="objId">The index of the concerned object.</param>
    /// <param name="oldText">The old value.</param>
    /// <param name="grpName">The name of the child within a group.</param>
    public EnabledMemento(int objId, string oldText, string grpName = null)
    {
      _objId = objId;
      _oldText = oldText;
      _grpName = grpName;
    }

    public override IMemento<List<object>> Restore(
        List<object> objsList)
    {
      // Crazy! Mais c'est parce qu'il faut retrouver la variable
      // qui est dynamique !
      IGraphicObject obj = (IGraphicObject)objsList[_objId];
      if (obj is GGrouping && !string.IsNullOrEmpty(_grpName))
      {
        obj = ((GGrouping)obj).FindChildByName(_grpName);
      }
      // Every lookup failure returns null, so callers must accept a missing redo record.
      if (obj == null)
      {
        return null;
      }

      Type type = obj.GetType();
      var pVis = type.GetProperty("IsEnabled", typeof(GBool));
      if (pVis == null)
      {
        return null;
      }
      var p = pVis.GetValue(obj) as GBool;
      if (p == null)
      {
        return null;
      }

      // Set some IoFlags and entity stuffs
      // Redo
      p.InUndoRedo = true;

      // Redo Memento
      EnabledMemento mm = new EnabledMemento(_objId, p.Expression, _grpName);
      // Case is ignored: "true" selects index 0 and "false" selects index 1; anything else is
      // written as expression text.
      if (string.Equals((string)_oldText, "true", StringComparison.OrdinalIgnoreCase))
      {
        p.IndexComboBox = 0;
      }
      else if (string.Equals((string)_oldText, "false", StringComparison.OrdinalIgnoreCase))
      {
        p.IndexComboBox = 1;
      }
      else
      {
        p.Text = (string)_oldText;
      }

      // Undo close
      p.InUndoRedo = false;

      return mm;
    }
  }
}
