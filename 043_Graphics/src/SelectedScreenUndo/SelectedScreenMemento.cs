/*
 * Swaps the expression text of a screen group's SelectedScreen property with a stored expression
 * and returns a memento holding the replaced text, so two successive restores bring the original
 * back.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;

namespace SelectedScreenUndo
{
  internal class SelectedScreenMemento : GraphicsMemento
  {
    /// <summary>
    /// Kept as object and cast back to string on restore; only strings reach it through the
    /// constructors.
    /// </summary>
    private object expression;
    private int ecoId;
    private object name;
    public SelectedScreenMemento(int Id, string expression)
    {
      this.ecoId = Id;
      this.expression = expression;
    }

    public SelectedScreenMemento(int Id, string name, string expression) : this(Id, expression)
    {
      this.name = name;
    }

    public override IMemento<List<object>> Restore(List<object> boardObjectsList)
    {
      var graphicObject = (IGraphicObject)boardObjectsList[ecoId];
      // With a null or empty name, or when the entry is not a GGrouping, the list entry itself is
      // cast to GGroupScreen.
      if (graphicObject is GGrouping && !string.IsNullOrEmpty(name as string))
        graphicObject = ((GGrouping)graphicObject).FindChildByName(name as string);
      var oldExpression = ((GGroupScreen)graphicObject).SelectedScreen.Expression;
      IMemento<List<object>> memento;
      if (string.IsNullOrEmpty(name as string))
        memento = new SelectedScreenMemento(ecoId, oldExpression);
      else
        memento = new SelectedScreenMemento(ecoId, (string)name, oldExpression);
      ((GGroupScreen)graphicObject).SelectedScreen.InUndoRedo = true;
      ((GGroupScreen)graphicObject).SelectedScreen.Expression = (string)expression;
      ((GGroupScreen)graphicObject).SelectedScreen.InUndoRedo = false;
      return memento;
    }
  }
}
