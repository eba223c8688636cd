namespace StrokeUndo
{
  using System.Collections.Generic;
  using Graphics;
  using Graphics.Mementos;
  using Graphics.Objects;
  using Graphics.Objects.Properties;
  using Memento;

  /// <summary>
  /// Represents memento of stroke of objeect's shape.
  /// </summary>
  class StrokeMemento : GraphicsMemento
  {
    /// <summary>
    /// Used to store index of graphic object.
    /// </summary>
    private int m_objectIndex = 0;

    /// <summary>
    /// Store source of target property.
    /// </summary>
    private object m_lastPropSource;

    /// <summary>
    /// Used to store name of graphical object.
    /// </summary>
    private object m_graphicObjectName;

    /// <summary>
    /// Initializes a new instance of the <see cref="StrokeMemento"/> class.
    /// </summary>
    /// <param name="objectIndex">Index of target graphic object.</param>
    /// <param name="source">Source of target property.</param>
    public StrokeMemento(int objectIndex, GPropBrush source)
    {
      // Only the brush reference is kept; the caller should pass a copy, as this class's Restore
      // does.
      m_objectIndex = objectIndex;
      m_lastPropSource = source;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StrokeMemento"/> class.
    /// </summary>
    /// <param name="objectIndex">Index of target graphic object.</param>
    /// <param name="grObjName">Name of target graphic object within compound.</param>
    /// <param name="lastPropSource">Source of target property.</param>
    public StrokeMemento(int objectIndex, string grObjName, GPropBrush lastPropSource)
    {
      // The name is used only when the indexed object is a group.
      m_lastPropSource = lastPropSource;
      m_objectIndex = objectIndex;
      m_graphicObjectName = grObjName;
    }

    /// <summary>
    /// Restores state of object's stroke.
    /// </summary>
    /// <param name="state">Current state of diagram.</param>
    /// <returns>Memento which represent current object's stroke.</returns>
    /// <exception cref="System.InvalidCastException">Cast of object to IGraphicObject failed.</exception>
    public override IMemento<List<object>> Restore(List<object> state)
    {
      // The index must refer to the same object as when the step was made.
      var targetObject = (IGraphicObject)state[m_objectIndex];
      if ((targetObject is GGrouping) && !string.IsNullOrEmpty((string)m_graphicObjectName))
      {
        targetObject = ((GGrouping)targetObject).FindChildByName((string)m_graphicObjectName);
      }

      // The target must be a GRectangle or the cast throws.
      GPropBrush property = ((GRectangle)targetObject).Stroke;
      IMemento<List<object>> currentState;
      // A clone is stored so that setting the brush below does not change what the opposite step
      // will restore.
      if (string.IsNullOrEmpty((string)m_graphicObjectName))
      {
        currentState = new StrokeMemento(m_objectIndex, property.Clone() as GPropBrush);
      }
      else 
      {
        currentState = new StrokeMemento(m_objectIndex, (string)m_graphicObjectName, property.Clone() as GPropBrush);
      }
      
      // set property without effect in history list
      property.InUndoRedo = true;
      // The brush is set while InUndoRedo is on, so it is not recorded as a new history entry.
      property.SetValue(m_lastPropSource, string.Empty);
      property.InUndoRedo = false;
      // The returned step sets the brush back to the clone taken before this change.
      return currentState;
    }
  }
}
