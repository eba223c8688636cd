/*
 * Undo and redo records for polyline thickness and stroke brush, following the same swap pattern
 * as the polygon records. Restore locates the polyline by list index and optional grouping child
 * name, returns a record holding its current value, and writes the saved value while the
 * property's InUndoRedo flag is up.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;

/// <summary>
/// Holds a thickness for the polyline at a list index, or for a named child of a grouping there.
/// </summary>
class PolyLineThicknessMemento : GraphicsMemento
{
    private double thickness_ = 0;
    private int polyLineIndex_ = 0;
    string childName_ = null;

    public PolyLineThicknessMemento(int polyLineIndex, double thickness)
    {
        polyLineIndex_ = polyLineIndex;
        thickness_ = thickness;
    }

    public PolyLineThicknessMemento(int polyLineIndex, string childName, double thickness)
    {
        polyLineIndex_ = polyLineIndex;
        childName_ = childName;
        thickness_ = thickness;
    }

    /// <summary>
    /// If the polyline is at thickness 1 and this record holds 3, the line becomes 3 and the
    /// returned record holds 1.
    /// </summary>
    public override IMemento<List<object>> Restore(List<object> par)
    {
        IGraphicObject obj = (IGraphicObject)par[polyLineIndex_];
        if (obj as Graphics.Objects.GGrouping != null && !string.IsNullOrEmpty(childName_))
            obj = ((Graphics.Objects.GGrouping)obj).FindChildByName(childName_);
        double thickness = ((GPolyLine)obj).Thickness.Thickness;

        IMemento<List<object>> mem = null;
        if (string.IsNullOrEmpty(childName_))
            mem = new PolyLineThicknessMemento(polyLineIndex_, thickness);
        else
            mem = new PolyLineThicknessMemento(polyLineIndex_, childName_, thickness);

        ((GPolyLine)obj).Thickness.InUndoRedo = true;
        ((GPolyLine)obj).Thickness.Thickness = thickness_;
        ((GPolyLine)obj).Thickness.InUndoRedo = false;

        return mem;
    }
}

/// <summary>
/// Holds a stroke brush for a polyline, targeted the same way as the thickness record.
/// </summary>
class PolyLineStrokeMemento : GraphicsMemento
{
    GPropBrush stroke_ = null;
    int polyLineIndex_ = 0;
    string childName_ = null;

    public PolyLineStrokeMemento(int polyLineIndex, GPropBrush strokeStyle)
    {
        stroke_ = strokeStyle;
        polyLineIndex_ = polyLineIndex;
    }

    public PolyLineStrokeMemento(int polyLineIndex, string childName, GPropBrush strokeStyle)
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
        GPropBrush stroke = ((GPolyLine)obj).Stroke;

        IMemento<List<object>> mem = null;
        // The clone keeps the returned record from sharing the live brush that SetValue changes
        // next.
        if (string.IsNullOrEmpty(childName_))
            mem = new PolyLineStrokeMemento(polyLineIndex_, stroke.Clone() as GPropBrush);
        else
            mem = new PolyLineStrokeMemento(polyLineIndex_, childName_, stroke.Clone() as GPropBrush);

        // The flag is raised only for the duration of the write.
        stroke.InUndoRedo = true;
        stroke.SetValue(stroke_, "");
        stroke.InUndoRedo = false;
        return mem;
    }
}
