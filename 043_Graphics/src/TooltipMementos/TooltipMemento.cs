using System.Collections.Generic;
using Graphics;
using Graphics.Mementos;
using Graphics.Objects;
using Memento;

namespace TooltipMementos
{
  /// <summary>
  /// Undo record for a tooltip expression; the text is written back verbatim with no parsing.
  /// </summary>
  internal class TooltipMemento :
      GraphicsMemento
  {
    // objId faut pas le modifier c'est le variable
    // qui change
    private readonly int _objId;
    private readonly string _oldText;
    private readonly string _grpName;

    /// <summary>
    /// Builds a new TooltipMemento instance using the given
    /// parameters.
    /// </summary>
    /// <param name="objId">The index of the concerned object.</param>
    /// <param name="oldText">The old tooltip expression.</param>
    /// <param name="grpName">The name of the child within a group.</param>
    public TooltipMemento(int objId, string oldText, string grpName = null)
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
      if (obj == null)
      {
        return null;
      }

      // The property must be named Tooltip and be of type GExpr, otherwise null is returned and no
      // redo record exists.
      System.Reflection.PropertyInfo pInfo = obj.GetType().GetProperty("Tooltip", typeof(GExpr));
      GExpr p;
      if (pInfo != null)
      {
        p = pInfo.GetValue(obj) as GExpr;
        if (p == null)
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
      p.InUndoRedo = true;

      // Redo Memento
      TooltipMemento mm = new TooltipMemento(_objId, p.Expression, _grpName);

      // Undo
      p.Expression = _oldText;

      // Undo close
      p.InUndoRedo = false;

      return mm;
    }
  }
}
