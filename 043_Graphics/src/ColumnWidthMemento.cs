/// <summary>
/// Undo/redo step for a matrix grid's column width. Restore picks the target from the object list
/// by index, or a named child when the indexed object is a grouping and a name was stored. It reads
/// the current width into a new memento of the same kind, then writes the stored width with the
/// property's InUndoRedo flag raised for that write only. The returned memento holds the old width,
/// so restoring it swaps the values back.
/// </summary>
class ColumnWidthMemento : Graphics.Mementos.GraphicsMemento
{
    private double columnWidth;
    private int objectIndex;
    private object childName;

    public ColumnWidthMemento(int index, double width)
    {
        objectIndex = index;
        columnWidth = width;
    }
    public ColumnWidthMemento(int index, string name, double width)
    {
        objectIndex = index;
        columnWidth = width;
        childName = name;
    }

    public override Memento.IMemento<System.Collections.Generic.List<object>> Restore(System.Collections.Generic.List<object> objects)
    {
        Graphics.Objects.IGraphicObject graphicObject = (Graphics.Objects.IGraphicObject)objects[objectIndex];
        // Without a stored name, or when the indexed object is not a grouping, the indexed object
        // itself is the target.
        if (graphicObject is Graphics.Objects.GGrouping && !string.IsNullOrEmpty((string)childName))
        {
            graphicObject = ((Graphics.Objects.GGrouping)graphicObject).FindChildByName((string)childName);
        }
        Graphics.Objects.Properties.GPropEditDouble current = ((Graphics.Objects.GMatrixGrid)graphicObject).ColumnWidth;
        Memento.IMemento<System.Collections.Generic.List<object>> memento;
        // The inverse memento keeps the child name only when one was set, so it resolves the same
        // target.
        if (string.IsNullOrEmpty((string)childName)) memento = new ColumnWidthMemento(objectIndex, current.Value);
        else memento = new ColumnWidthMemento(objectIndex, (string)childName, current.Value);
        ((Graphics.Objects.GMatrixGrid)graphicObject).ColumnWidth.InUndoRedo = true;
        ((Graphics.Objects.GMatrixGrid)graphicObject).ColumnWidth.Value = columnWidth;
        ((Graphics.Objects.GMatrixGrid)graphicObject).ColumnWidth.InUndoRedo = false;
        return memento;
    }
}
