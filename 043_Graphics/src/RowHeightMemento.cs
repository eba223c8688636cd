/// <summary>
/// Undo/redo step for a matrix grid's row height. Restore resolves the grid by list index, or by
/// child name when the indexed object is a grouping and a name was stored. It saves the current
/// height in an inverse memento, then writes the stored height while InUndoRedo is raised. The
/// returned memento undoes that write.
/// </summary>
class RowHeightMemento : Graphics.Mementos.GraphicsMemento
{
    private double rowHeight;
    private int objectIndex;
    private object childName;

    public RowHeightMemento(int index, double height)
    {
        objectIndex = index;
        rowHeight = height;
    }
    public RowHeightMemento(int index, string name, double height)
    {
        objectIndex = index;
        rowHeight = height;
        childName = name;
    }

    public override Memento.IMemento<System.Collections.Generic.List<object>> Restore(System.Collections.Generic.List<object> objects)
    {
        Graphics.Objects.IGraphicObject graphicObject = (Graphics.Objects.IGraphicObject)objects[objectIndex];
        if (graphicObject is Graphics.Objects.GGrouping && !string.IsNullOrEmpty((string)childName))
        {
            graphicObject = ((Graphics.Objects.GGrouping)graphicObject).FindChildByName((string)childName);
        }
        // For example, if the grid's height is 20 and this memento holds 30, the grid ends at 30
        // and the returned memento holds 20.
        Graphics.Objects.Properties.GPropEditDouble current = ((Graphics.Objects.GMatrixGrid)graphicObject).RowHeight;
        Memento.IMemento<System.Collections.Generic.List<object>> memento;
        if (string.IsNullOrEmpty((string)childName)) memento = new RowHeightMemento(objectIndex, current.Value);
        else memento = new RowHeightMemento(objectIndex, (string)childName, current.Value);
        ((Graphics.Objects.GMatrixGrid)graphicObject).RowHeight.InUndoRedo = true;
        ((Graphics.Objects.GMatrixGrid)graphicObject).RowHeight.Value = rowHeight;
        ((Graphics.Objects.GMatrixGrid)graphicObject).RowHeight.InUndoRedo = false;
        return memento;
    }
}
