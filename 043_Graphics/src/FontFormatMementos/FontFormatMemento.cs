/*
 * Reverts a label's font to the family, size, style, weight and decorations held here. Restore
 * picks the object by its index in the list and, when a group name was stored and the object is a
 * GGrouping, the named child inside it. It copies the label's current font into a new
 * FontFormatMemento, then writes the held values between setting InUndoRedo on the format to true
 * and back to false. The returned memento is the inverse step, so restoring it reapplies the font
 * just replaced.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;

namespace FontFormatMementos
{
  internal class FontFormatMemento
      : GraphicsMemento
  {
    // Oldies parameters
    private readonly int _objId;
    private readonly string _oldFamily;
    private readonly double _oldSize;
    private readonly string _oldStyle;
    private readonly int _oldWeight;
    private readonly string _oldDecorations;
    private readonly string _grpName;

    public FontFormatMemento(int objId, string family, double size, string style, int weight, string decorations)
    {
      _objId = objId;
      _oldFamily = family;
      _oldSize = size;
      _oldStyle = style;
      _oldWeight = weight;
      _oldDecorations = decorations;
    }

    /// <summary>
    /// Same as the first constructor but also keeps a group child name; the first leaves _grpName
    /// null, so Restore then acts on the indexed object itself.
    /// </summary>
    public FontFormatMemento(int objId, string grpName, string family, double size, string style, int weight, string decorations)
    {
      _objId = objId;
      _grpName = grpName;
      _oldFamily = family;
      _oldSize = size;
      _oldStyle = style;
      _oldWeight = weight;
      _oldDecorations = decorations;
    }

    public override IMemento<List<object>> Restore(List<object> objsList)
    {
      // Crazy! Mais c'est parce qu'il faut retrouver la variable
      // qui est dynamique !
      IGraphicObject obj = (IGraphicObject)objsList[_objId];
      if (obj is GGrouping && !string.IsNullOrEmpty(_grpName))
      {
        // On a récuperé le bon groupe associé aux memento
        // Mais c'est dans le groupe qu'il faut chercher
        // sur la bonne qardinalité
        obj = (obj as GGrouping).FindChildByName(_grpName);
      }
      GFont oldF = new GFont();
      oldF.Family = (obj as GLabel).Format.Family;
      oldF.Size = (obj as GLabel).Format.Size;
      oldF.Style = (obj as GLabel).Format.Style;
      oldF.Weight = (obj as GLabel).Format.Weight;
      oldF.TextDecorations = (obj as GLabel).Format.TextDecorations;

      // Set old vslues
      IMemento<List<object>> m;
      // Picks the constructor that matches this memento, so the inverse step targets the same
      // group child.
      if (string.IsNullOrEmpty(_grpName))
      {
        m = new FontFormatMemento(_objId, oldF.Family, oldF.Size, oldF.Style, oldF.Weight, oldF.TextDecorations);
      }
      else
      {
        m = new FontFormatMemento(_objId, _grpName, oldF.Family, oldF.Size, oldF.Style, oldF.Weight, oldF.TextDecorations);
      }

      // Set some Io Flags and entity stuffs
      (obj as GLabel).Format.InUndoRedo = true;
      (obj as GLabel).Format.Family = _oldFamily;
      (obj as GLabel).Format.Size = _oldSize;
      (obj as GLabel).Format.Style = _oldStyle;
      (obj as GLabel).Format.Weight = _oldWeight;
      (obj as GLabel).Format.TextDecorations = _oldDecorations;
      (obj as GLabel).Format.InUndoRedo = false;

      return m;
    }
  }
}
