/*
 * Swaps a screen group's vertical scroll flag with a stored value, returning a memento that holds
 * the flag as it was before the swap.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
namespace VerticalScrollUndo
{
  internal class VerticalScrollMemento : GraphicsMemento
  {
    private bool verticalScroll;
    private int Id;
    /// <summary>
    /// Null unless the named constructor is used; a non-empty name selects a child of a GGrouping
    /// found by FindChildByName.
    /// </summary>
    private object name;
    public VerticalScrollMemento(int id, bool verticalScroll)
    {
      this.Id = id;
      this.verticalScroll = verticalScroll;
    }

    public VerticalScrollMemento(int id, string name, bool verticalScroll) : this(id, verticalScroll)
    {
      this.name = name;
    }

    public override IMemento<List<object>> Restore(List<object> boardObjectsList)
    {
      var graphicObject = (IGraphicObject)boardObjectsList[Id];
      if (graphicObject is GGrouping && !string.IsNullOrEmpty(name as string))
        graphicObject = ((GGrouping)graphicObject).FindChildByName(name as string);
      bool oldVerticalScroll = ((GGroupScreen)graphicObject).VerticalScroll.Value;
      // The returned memento is built from the value read before the assignment below, which is
      // bracketed by setting InUndoRedo to true and then back to false.
      IMemento<List<object>> memento;
      if (string.IsNullOrEmpty(name as string))
        memento = new VerticalScrollMemento(Id, oldVerticalScroll);
      else
        memento = new VerticalScrollMemento(Id, (string)name, oldVerticalScroll);

      ((GGroupScreen)graphicObject).VerticalScroll.InUndoRedo = true;
      ((GGroupScreen)graphicObject).VerticalScroll.Value = this.verticalScroll;
      ((GGroupScreen)graphicObject).VerticalScroll.InUndoRedo = false;
      return memento;
    }
  }
}
