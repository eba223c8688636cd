/*
 * Swaps the selected index of a screen group's initial screen combo with a stored index and
 * returns a memento holding the index it replaced. A non-empty name is passed on, so the returned
 * memento resolves the same child of a GGrouping.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
namespace InitialScreenUndo
{
  internal class InitialScreenMemento : GraphicsMemento
  {
    private int Id;
    private int selectedIndex;
    private object name;
    public InitialScreenMemento(int id, int selectedIndex)
    {
      this.Id = id;
      this.selectedIndex = selectedIndex;
    }

    public InitialScreenMemento(int id, string name, int selectedIndex) : this(id, selectedIndex)
    {
      this.name = name;
    }

    public override IMemento<List<object>> Restore(List<object> boardObjectsList)
    {
      var graphicObject = (IGraphicObject)boardObjectsList[Id];
      if (graphicObject is GGrouping && !string.IsNullOrEmpty(name as string))
        graphicObject = ((GGrouping)graphicObject).FindChildByName(name as string);
      // Example: stored 2 and combo at 0 give a returned memento holding 0, and the combo is set
      // to 2.
      GPropCombo init = ((GGroupScreen)graphicObject).InitialScreenList;
      IMemento<List<object>> memento;
      if (string.IsNullOrEmpty(name as string))
        memento = new InitialScreenMemento(Id, init.SelectedIndex);
      else
        memento = new InitialScreenMemento(Id, (string)name, init.SelectedIndex);

      ((GGroupScreen)graphicObject).InitialScreenList.InUndoRedo = true;
      ((GGroupScreen)graphicObject).InitialScreenList.SelectedIndex = this.selectedIndex;
      ((GGroupScreen)graphicObject).InitialScreenList.InUndoRedo = false;
      return memento;
    }
  }
}
