namespace LineStyleUndo
{
  using System.Collections.Generic;
  using Graphics;
  using Graphics.Mementos;
  using Graphics.Objects;
  using Memento;

  /// <summary>
  /// Represents memento of object's line patern.
  /// </summary>
  class LineStyleMemento : GraphicsMemento
  {
    /// <summary>
    /// Used to store index of graphic object.
    /// </summary>
    private int m_objectIndex = 0;

    /// <summary>
    /// Used to store name of graphical object.
    /// </summary>
    private object m_graphicObjectName;

    /// <summary>
    /// Used for store index of last line style.
    /// </summary>
    private int m_lastLineStyle = -1;

    /// <summary>
    /// Initializes a new instance of the <see cref="LineStyleMemento"/> class.
    /// </summary>
    /// <param name="objectIndex">Index of target graphic object.</param>
    /// <param name="lineStyle">Last value of line style.</param>
    public LineStyleMemento(int objectIndex, int lineStyle)
    {
      // Without a child name the indexed object itself is restored.
      m_objectIndex = objectIndex;
      m_lastLineStyle = lineStyle;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LineStyleMemento"/> class.
    /// </summary>
    /// <param name="objectIndex">Index of target graphic object.</param>
    /// <param name="grObjName">Name of target graphic object within compound.</param>
    /// <param name="lineStyle">Last value of line style.</param>
    public LineStyleMemento(int objectIndex, string grObjName, int lineStyle)
    {
      // The name selects a child when the indexed object is a group.
      m_graphicObjectName = grObjName;
      m_objectIndex = objectIndex;
      m_lastLineStyle = lineStyle;
    }

    /// <summary>
    /// Restores state of line style.
    /// </summary>
    /// <param name="state">Current state of diagram.</param>
    /// <returns>Memento which represent current object's line style.</returns>
    /// <exception cref="System.InvalidCastException">Cast of object to IGraphicObject failed.</exception>
    public override IMemento<List<object>> Restore(List<object> state)
    {
      // The index must refer to the same object as when the step was made.
      var targetObject = (IGraphicObject)state[m_objectIndex];
      
      // only name for grouping have meaning
      if ((targetObject is GGrouping) && !string.IsNullOrEmpty((string)m_graphicObjectName))
      {
        targetObject = ((GGrouping)targetObject).FindChildByName((string)m_graphicObjectName);
      }

      // The target must be a GRectangle or the cast throws; the current index becomes the opposite
      // step.
      var currentLineStyle = ((GRectangle)targetObject).LineStyle.SelectedIndex;

      IMemento<List<object>> currentState;
      // The opposite step keeps the child name only when one was given, so it addresses the same
      // object again.
      if (string.IsNullOrEmpty((string)m_graphicObjectName))
      {
        currentState = new LineStyleMemento(m_objectIndex, currentLineStyle);
      }
      else
      {
        currentState = new LineStyleMemento(m_objectIndex, (string)m_graphicObjectName, currentLineStyle);
      }

      ((GRectangle)targetObject).LineStyle.InUndoRedo = true;
      ((GRectangle)targetObject).LineStyle.SelectedIndex = m_lastLineStyle;
      ((GRectangle)targetObject).LineStyle.InUndoRedo = false;
      
      // Running the returned step switches the style back to the index read above.
      return currentState;
    }
  }
}
