/// <summary>
/// Undo/redo step for the five font fields of a matrix grid: family, size, style, weight and text
/// decorations. Restore resolves the target grid by list index, or by child name when the indexed
/// object is a grouping. It copies the live font's fields into a fresh GFont and builds the inverse
/// memento from those copies. Then it writes the stored fields onto the live font with InUndoRedo
/// raised. Calling Restore on the returned memento puts the earlier font back.
/// </summary>
class FontMemento : Graphics.Mementos.GraphicsMemento
{
    private int objectIndex;
    /// <summary>
    /// Family, style and text decorations arrive as strings but are held as object and cast back to
    /// string when applied.
    /// </summary>
    private object family;
    private double size;
    private object style;
    private int weight;
    private object textDecorations;
    private object childName;

    public FontMemento(int index, string fontFamily, double fontSize, string fontStyle, int fontWeight, string fontTextDecorations)
    {
        objectIndex = index;
        family = fontFamily;
        size = fontSize;
        style = fontStyle;
        weight = fontWeight;
        textDecorations = fontTextDecorations;
    }
    public FontMemento(int index, string name, string fontFamily, double fontSize, string fontStyle, int fontWeight, string fontTextDecorations)
    {
        objectIndex = index;
        childName = name;
        family = fontFamily;
        size = fontSize;
        style = fontStyle;
        weight = fontWeight;
        textDecorations = fontTextDecorations;
    }

    public override Memento.IMemento<System.Collections.Generic.List<object>> Restore(System.Collections.Generic.List<object> objects)
    {
        Graphics.Objects.IGraphicObject graphicObject = (Graphics.Objects.IGraphicObject)objects[objectIndex];
        if (graphicObject is Graphics.Objects.GGrouping && !string.IsNullOrEmpty((string)childName))
        {
            graphicObject = ((Graphics.Objects.GGrouping)graphicObject).FindChildByName((string)childName);
        }
        // The current values are copied field by field into a separate GFont before any write, so
        // the inverse memento gets the values as they were rather than the ones set below.
        Graphics.Objects.Properties.GFont current = new Graphics.Objects.Properties.GFont();
        current.Family = ((Graphics.Objects.GMatrixGrid)graphicObject).Font.Family;
        current.Size = ((Graphics.Objects.GMatrixGrid)graphicObject).Font.Size;
        current.Style = ((Graphics.Objects.GMatrixGrid)graphicObject).Font.Style;
        current.Weight = ((Graphics.Objects.GMatrixGrid)graphicObject).Font.Weight;
        current.TextDecorations = ((Graphics.Objects.GMatrixGrid)graphicObject).Font.TextDecorations;
        Memento.IMemento<System.Collections.Generic.List<object>> memento;
        // The name-less constructor leaves childName null, which Restore treats like an empty
        // name, so the indexed object is targeted directly.
        if (string.IsNullOrEmpty((string)childName)) memento = new FontMemento(objectIndex, current.Family, current.Size, current.Style, current.Weight, current.TextDecorations);
        else memento = new FontMemento(objectIndex, (string)childName, current.Family, current.Size, current.Style, current.Weight, current.TextDecorations);
        ((Graphics.Objects.GMatrixGrid)graphicObject).Font.InUndoRedo = true;
        ((Graphics.Objects.GMatrixGrid)graphicObject).Font.Family = (string)family;
        ((Graphics.Objects.GMatrixGrid)graphicObject).Font.Size = size;
        ((Graphics.Objects.GMatrixGrid)graphicObject).Font.Style = (string)style;
        ((Graphics.Objects.GMatrixGrid)graphicObject).Font.Weight = weight;
        ((Graphics.Objects.GMatrixGrid)graphicObject).Font.TextDecorations = (string)textDecorations;
        ((Graphics.Objects.GMatrixGrid)graphicObject).Font.InUndoRedo = false;
        return memento;
    }
}
