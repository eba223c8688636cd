using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;

namespace TextWrappingMementos
{
  /// <summary>
  /// Undo record for a label's text wrapping, kept as the selected index of its combo property.
  /// </summary>
  internal class TextWrappingMemento
      : GraphicsMemento
  {
    // Oldies parameters
    private readonly int _objId;
    private readonly int _oldIndexSel;
    private readonly string _grpName;

    public TextWrappingMemento(int objId, int indexSel)
    {
      _objId = objId;
      _oldIndexSel = indexSel;
    }

    public TextWrappingMemento(int objId, string grpName, int indexSel)
    {
      _objId = objId;
      _grpName = grpName;
      _oldIndexSel = indexSel;
    }

    public override IMemento<List<object>> Restore(List<object> objsList)
    {
      // Crazy! Mais c'est parce qu'il faut retrouver la variable
      // qui est dynamique !
      IGraphicObject obj = (IGraphicObject)objsList[_objId];
      // A group name only takes effect when the object at objId is a group; the named child is
      // then used.
      if (obj is GGrouping && !string.IsNullOrEmpty(_grpName))
      {
        // On a récuperé le bon groupe associé aux memento
        // Mais c'est dans le groupe qu'il faut chercher
        // sur la bonne qardinalité
        obj = (obj as GGrouping).FindChildByName(_grpName);
      }
      // The current index is read before it is replaced, so the returned record can redo the
      // change.
      int cptIndex = (obj as GLabel).TextWrapping.SelectedIndex;

      // Set old vslues
      IMemento<List<object>> m;
      if (string.IsNullOrEmpty(_grpName))
      {
        m = new TextWrappingMemento(_objId, cptIndex);
      }
      else
      {
        m = new TextWrappingMemento(_objId, _grpName, cptIndex);
      }

      // Set some Io Flags and entity stuffs
      (obj as GLabel).TextWrapping.InUndoRedo = true;
      (obj as GLabel).TextWrapping.SelectedIndex = _oldIndexSel;
      (obj as GLabel).TextWrapping.InUndoRedo = false;

      return m;
    }
  }
}
