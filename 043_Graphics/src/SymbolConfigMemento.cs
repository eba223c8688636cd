/// <summary>
/// Undo/redo step for a symbol's configuration. Restore resolves the target by list index, or by
/// child name inside a grouping, and casts it to GSymbol. It saves a clone of the symbol's current
/// config in the inverse memento. It then applies the stored config to the live one through
/// SetValue with InUndoRedo raised.
/// </summary>
class SymbolConfigMemento : Graphics.Mementos.GraphicsMemento
{
    private int objectIndex;
    private object symbolConfig;
    private object childName;

    public SymbolConfigMemento(int index, Graphics.Objects.Properties.GSymbolConfig config)
    {
        objectIndex = index;
        symbolConfig = config;
    }
    public SymbolConfigMemento(int index, string name, Graphics.Objects.Properties.GSymbolConfig config)
    {
        objectIndex = index;
        symbolConfig = config;
        childName = name;
    }

    public override Memento.IMemento<System.Collections.Generic.List<object>> Restore(System.Collections.Generic.List<object> objects)
    {
        Graphics.Objects.IGraphicObject graphicObject = (Graphics.Objects.IGraphicObject)objects[objectIndex];
        if (graphicObject is Graphics.Objects.GGrouping && !string.IsNullOrEmpty((string)childName))
        {
            graphicObject = ((Graphics.Objects.GGrouping)graphicObject).FindChildByName((string)childName);
        }
        // Unlike the grid mementos, this one requires the resolved object to be a GSymbol, or the
        // cast throws.
        Graphics.Objects.Properties.GSymbolConfig current = ((Graphics.Objects.GSymbol)graphicObject).Config;
        Memento.IMemento<System.Collections.Generic.List<object>> memento;
        // The clone is taken before SetValue is called on the live config below, so the inverse
        // memento keeps the earlier settings.
        if (string.IsNullOrEmpty((string)childName)) memento = new SymbolConfigMemento(objectIndex, current.Clone() as Graphics.Objects.Properties.GSymbolConfig);
        else memento = new SymbolConfigMemento(objectIndex, (string)childName, current.Clone() as Graphics.Objects.Properties.GSymbolConfig);
        current.InUndoRedo = true;
        current.SetValue(symbolConfig, "");
        current.InUndoRedo = false;
        return memento;
    }
}
