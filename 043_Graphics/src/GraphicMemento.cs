/*
 * Undo and redo records for polygon properties: fill brush, thickness, line style index and stroke
 * brush. Each record stores a position in the object list passed to Restore, an optional child
 * name, and one saved value. Restore finds the polygon, captures its current value in a new record
 * of the same kind, writes the saved value with the property's InUndoRedo flag raised, and returns
 * the new record. Undo and redo therefore alternate by calling Restore on whatever the previous
 * call returned.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

/// <summary>
/// Saves a fill brush for the polygon at a list index, or for a named child of a grouping at that
/// index.
/// </summary>
class PolygonFillMemento: GraphicsMemento
{
    private GPropBrush fillStyle_ = null;
    private int polyLineIndex_ = 0;
    string childName_ = null;

    /// <summary>
    /// Without a child name, Restore uses the list entry itself as the polygon.
    /// </summary>
    public PolygonFillMemento(int polyLineIndex, GPropBrush fillStyle)
    {
        polyLineIndex_ = polyLineIndex;
        fillStyle_ = fillStyle;
    }

    public PolygonFillMemento(int polyLineIndex, string childName, GPropBrush fillStyle)
    {
        polyLineIndex_ = polyLineIndex;
        childName_ = childName;
        fillStyle_ = fillStyle;
    }

    /// <summary>
    /// Swaps the saved fill into the polygon and returns a record of the fill it replaced. If the
    /// polygon is red and this record holds blue, the polygon becomes blue and the returned record
    /// holds red; calling Restore on that record turns it red again.
    /// </summary>
    public override IMemento<List<object>> Restore(List<object> par)
    {
        IGraphicObject obj = (IGraphicObject)par[polyLineIndex_];
        // The child lookup runs only when the entry is a grouping and a child name was given; null
        // and empty names both mean the entry itself is the target.
        if (obj as Graphics.Objects.GGrouping != null && !string.IsNullOrEmpty(childName_))
            obj = ((Graphics.Objects.GGrouping)obj).FindChildByName(childName_);
        GPropBrush gs = ((GPolygon)obj).Fill;

        IMemento<List<object>> mem = null;
        // The inverse keeps the same index and child name so it targets the same polygon. The
        // brush is cloned because gs is the live brush that SetValue changes below; storing gs
        // itself would leave the returned record holding the newly applied fill.
        if (string.IsNullOrEmpty(childName_))
            mem = new PolygonFillMemento(polyLineIndex_, gs.Clone() as GPropBrush);
        else
            mem = new PolygonFillMemento(polyLineIndex_, childName_, gs.Clone() as GPropBrush);

        // InUndoRedo is raised only around the write and lowered right after it.
        gs.InUndoRedo = true;
        gs.SetValue(fillStyle_, "");
        gs.InUndoRedo = false;
        return mem;
    }
}

/// <summary>
/// Same pattern as the fill record, for the polygon's thickness value.
/// </summary>
class PolygonThicknessMemento : GraphicsMemento
{
    private double thickness_ = 0;
    private int polyLineIndex_ = 0;
    string childName_ = null;

    public PolygonThicknessMemento(int polyLineIndex, double thickness)
    {
        polyLineIndex_ = polyLineIndex;
        thickness_ = thickness;
    }

    public PolygonThicknessMemento(int polyLineIndex, string childName, double thickness)
    {
        polyLineIndex_ = polyLineIndex;
        childName_ = childName;
        thickness_ = thickness;
    }

    public override IMemento<List<object>> Restore(List<object> par)
    {
        IGraphicObject obj = (IGraphicObject)par[polyLineIndex_];
        if (obj as Graphics.Objects.GGrouping != null && !string.IsNullOrEmpty(childName_))
            obj = ((Graphics.Objects.GGrouping)obj).FindChildByName(childName_);
        // A double is copied by value, so no clone is needed before it is overwritten.
        double thickness = ((GPolygon)obj).Thickness.Thickness;

        IMemento<List<object>> mem = null;
        if (string.IsNullOrEmpty(childName_))
            mem = new PolygonThicknessMemento(polyLineIndex_, thickness);
        else
            mem = new PolygonThicknessMemento(polyLineIndex_, childName_, thickness);

        ((GPolygon)obj).Thickness.InUndoRedo = true;
        ((GPolygon)obj).Thickness.Thickness = thickness_;
        ((GPolygon)obj).Thickness.InUndoRedo = false;

        return mem;
    }
}

/// <summary>
/// Same pattern, for the line style's SelectedIndex integer.
/// </summary>
class PolygonLineStyleMemento : GraphicsMemento
{
    int lineStyle_ = 0;
    int polyLineIndex_ = 0;
    string childName_ = null;

    public PolygonLineStyleMemento(int polyLineIndex, int lineStyle)
    {
        lineStyle_ = lineStyle;
        polyLineIndex_ = polyLineIndex;
    }

    public PolygonLineStyleMemento(int polyLineIndex, string childName, int lineStyle)
    {
        lineStyle_ = lineStyle;
        polyLineIndex_ = polyLineIndex;
        childName_ = childName;
    }

    public override IMemento<List<object>> Restore(List<object> par)
    {
        IGraphicObject obj = (IGraphicObject)par[polyLineIndex_];
        if (obj as Graphics.Objects.GGrouping != null && !string.IsNullOrEmpty(childName_))
            obj = ((Graphics.Objects.GGrouping)obj).FindChildByName(childName_);
        int cfg = ((GPolygon)obj).LineStyle.SelectedIndex;

        IMemento<List<object>> mem = null;
        if (string.IsNullOrEmpty(childName_))
            mem = new PolygonLineStyleMemento(polyLineIndex_, cfg);
        else
            mem = new PolygonLineStyleMemento(polyLineIndex_, childName_, cfg);

        ((GPolygon)obj).LineStyle.InUndoRedo = true;
        ((GPolygon)obj).LineStyle.SelectedIndex = lineStyle_;
        ((GPolygon)obj).LineStyle.InUndoRedo = false;

        return mem;
    }
}

/// <summary>
/// Same pattern as the fill record, for the polygon's Stroke brush.
/// </summary>
class PolygonStrokeMemento : GraphicsMemento
{
    GPropBrush stroke_ = null;
    int polyLineIndex_ = 0;
    string childName_ = null;

    public PolygonStrokeMemento(int polyLineIndex, GPropBrush strokeStyle)
    {
        stroke_ = strokeStyle;
        polyLineIndex_ = polyLineIndex;
    }

    public PolygonStrokeMemento(int polyLineIndex, string childName, GPropBrush strokeStyle)
    {
        stroke_ = strokeStyle;
        polyLineIndex_ = polyLineIndex;
        childName_ = childName;
    }

    public override IMemento<List<object>> Restore(List<object> par)
    {
        IGraphicObject obj = (IGraphicObject)par[polyLineIndex_];
        if (obj as Graphics.Objects.GGrouping != null && !string.IsNullOrEmpty(childName_))
            obj = ((Graphics.Objects.GGrouping)obj).FindChildByName(childName_);
        GPropBrush fill = ((GPolygon)obj).Stroke;

        IMemento<List<object>> mem = null;
        // Cloned for the same reason as the fill: the live stroke brush is changed in place below.
        if (string.IsNullOrEmpty(childName_))
            mem = new PolygonStrokeMemento(polyLineIndex_, fill.Clone() as GPropBrush);
        else
            mem = new PolygonStrokeMemento(polyLineIndex_, childName_, fill.Clone() as GPropBrush);

        fill.InUndoRedo = true;
        fill.SetValue(stroke_, "");
        fill.InUndoRedo = false;
        return mem;
    }
}
