/// <summary>
/// Undo/redo step for whether a matrix grid shows grid lines. Restore resolves the target by list
/// index, or by child name inside a grouping, and records the current flag in an inverse memento.
/// It then sets the stored flag with InUndoRedo raised around the write. Restoring the returned
/// memento flips the flag back.
/// </summary>
class GridLinesMemento : Graphics.Mementos.GraphicsMemento
{
    private bool showGridLines;
    private int objectIndex;
    private object childName;

    public GridLinesMemento(int index, bool visible)
    {
        objectIndex = index;
        showGridLines = visible;
    }
    public GridLinesMemento(int index, string name, bool visible)
    {
        objectIndex = index;
        showGridLines = visible;
        childName = name;
    }

    public override Memento.IMemento<System.Collections.Generic.List<object>> Restore(System.Collections.Generic.List<object> objects)
    {
        Graphics.Objects.IGraphicObject graphicObject = (Graphics.Objects.IGraphicObject)objects[objectIndex];
        if (graphicObject is Graphics.Objects.GGrouping && !string.IsNullOrEmpty((string)childName))
        {
            graphicObject = ((Graphics.Objects.GGrouping)graphicObject).FindChildByName((string)childName);
        }
        Memento.IMemento<System.Collections.Generic.List<object>> memento;
        // The flag is read from Value before the write, so the inverse memento holds the old
        // state. For example, it holds true when the stored flag is false and the grid currently
        // shows lines.
        Graphics.Objects.Properties.GPropBool current = ((Graphics.Objects.GMatrixGrid)graphicObject).ShowGridLines;
        if (string.IsNullOrEmpty((string)childName)) memento = new GridLinesMemento(objectIndex, current.Value);
        else memento = new GridLinesMemento(objectIndex, (string)childName, current.Value);
        ((Graphics.Objects.GMatrixGrid)graphicObject).ShowGridLines.InUndoRedo = true;
        ((Graphics.Objects.GMatrixGrid)graphicObject).ShowGridLines.Value = showGridLines;
        ((Graphics.Objects.GMatrixGrid)graphicObject).ShowGridLines.InUndoRedo = false;
        return memento;
    }
}
