/// <summary>
/// Undo/redo step for a matrix grid's e-sign settings. Restore finds the target grid by list index,
/// or by child name inside a grouping, and saves a clone of its current Esign config into the
/// inverse memento. It then copies HasEsign and Message from the stored config onto the live Esign
/// object while InUndoRedo is set. The live config object is updated field by field rather than
/// replaced.
/// </summary>
class EsignMemento : Graphics.Mementos.GraphicsMemento
{
    /// <summary>
    /// Held as object and cast back to GEsignConfig in Restore; only its HasEsign and Message are
    /// applied to the grid.
    /// </summary>
    private object esignConfig;
    private int objectIndex;
    private object childName;

    public EsignMemento(int index, Graphics.Objects.Properties.GEsignConfig config)
    {
        objectIndex = index;
        esignConfig = config;
    }
    public EsignMemento(int index, string name, Graphics.Objects.Properties.GEsignConfig config)
    {
        objectIndex = index;
        esignConfig = config;
        childName = name;
    }

    public override Memento.IMemento<System.Collections.Generic.List<object>> Restore(System.Collections.Generic.List<object> objects)
    {
        Graphics.Objects.IGraphicObject graphicObject = (Graphics.Objects.IGraphicObject)objects[objectIndex];
        if (graphicObject is Graphics.Objects.GGrouping && !string.IsNullOrEmpty((string)childName))
        {
            graphicObject = ((Graphics.Objects.GGrouping)graphicObject).FindChildByName((string)childName);
        }
        Graphics.Objects.Properties.GEsignConfig current = ((Graphics.Objects.GMatrixGrid)graphicObject).Esign;
        Memento.IMemento<System.Collections.Generic.List<object>> memento;
        // The snapshot comes from Clone rather than from the live config, because the following
        // lines assign new values to that same live object.
        if (string.IsNullOrEmpty((string)childName)) memento = new EsignMemento(objectIndex, current.Clone() as Graphics.Objects.Properties.GEsignConfig);
        else memento = new EsignMemento(objectIndex, (string)childName, current.Clone() as Graphics.Objects.Properties.GEsignConfig);
        ((Graphics.Objects.GMatrixGrid)graphicObject).Esign.InUndoRedo = true;
        ((Graphics.Objects.GMatrixGrid)graphicObject).Esign.HasEsign = ((Graphics.Objects.Properties.GEsignConfig)esignConfig).HasEsign;
        ((Graphics.Objects.GMatrixGrid)graphicObject).Esign.Message = ((Graphics.Objects.Properties.GEsignConfig)esignConfig).Message;
        ((Graphics.Objects.GMatrixGrid)graphicObject).Esign.InUndoRedo = false;
        return memento;
    }
}
