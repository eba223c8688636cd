/*
 * Swaps a screen group's horizontal scroll flag between its current value and a stored one, so
 * each Restore yields the memento for the opposite step. The target is the object at index Id in
 * the board list, or its named child when that object is a GGrouping and a name was given.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;

namespace HorizontalScrollUndo
{
  internal class HorizontalScrollMemento : GraphicsMemento
  {
    private int Id;
    private bool horizontalScroll;
    private object name;
    public HorizontalScrollMemento(int id, bool horizontalScroll)
    {
      this.Id = id;
      this.horizontalScroll = horizontalScroll;
    }
    public HorizontalScrollMemento(int id, string name, bool horizontalScroll)
      : this(id, horizontalScroll)
    {
      this.name = name;
    }
    public override IMemento<List<object>> Restore(List<object> boardObjectsList)
    {
      var graphicObject = (IGraphicObject)boardObjectsList[Id];
      if (graphicObject is GGrouping && !string.IsNullOrEmpty(name as string))
        graphicObject = ((GGrouping)graphicObject).FindChildByName(name as string);
      // Example: stored false and current true give a returned memento holding true, while the
      // flag becomes false.
      bool oldHorizontalScroll = ((GGroupScreen)graphicObject).HorizontalScroll.Value;
      IMemento<List<object>> memento;
      if (string.IsNullOrEmpty(name as string))
        memento = new HorizontalScrollMemento(Id, oldHorizontalScroll);
      else
        memento = new HorizontalScrollMemento(Id, (string)name, oldHorizontalScroll);

      ((GGroupScreen)graphicObject).HorizontalScroll.InUndoRedo = true;
      ((GGroupScreen)graphicObject).HorizontalScroll.Value = this.horizontalScroll;
      ((GGroupScreen)graphicObject).HorizontalScroll.InUndoRedo = false;
      return memento;
    }
  }
}
