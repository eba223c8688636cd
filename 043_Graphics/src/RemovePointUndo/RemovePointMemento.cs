namespace RemovePointUndo
{
  using System.Collections.Generic;
  using System.Windows;
  using System.Windows.Media;
  using Graphics;
  using Graphics.Mementos;
  using Graphics.Objects;
  using Graphics.Objects.Properties;
  using Memento;
  using PointAddMementos;
  using WPFHelpers;

  /// <summary>
  /// Represents save and restore of the point removal.
  /// </summary>
  class RemovePointMemento : GraphicsMemento
  {
    /// <summary>
    /// Used to store index of graphical object for which position is strored.
    /// </summary>
    private int m_objectIndex;

    /// <summary>
    /// Used to store index of chained graphic object.
    /// </summary>
    private int m_chainedObjectIndex;

    /// <summary>
    /// Store position of a point which is removed. Point is set back later (undo).
    /// </summary>
    private Point m_removedPointPosition;

    /// <summary>
    /// Used to store last location of graphic object.
    /// </summary>
    private GLocation m_lastLocation = new GLocation();

    /// <summary>
    /// Used to store last translate transform of gaphical object.
    /// </summary>
    private TranslateTransform m_lastTranslateTransform = new TranslateTransform();

    /// <summary>
    /// Used to store name of graphical object.
    /// </summary>
    private object m_graphicObjectName;

    /// <summary>
    /// Initializes a new instance of the <see cref="RemovePointMemento"/> class.
    /// </summary>
    /// <param name="objectIndex">Index of target graphic object.</param>
    /// <param name="chainedObjectIndex">Index of chained graphic object.</param>
    /// <param name="removedPointPosition">Position of removed point.</param>
    /// <param name="lastLocation">The location of object.</param>
    /// <param name="lastTransform">Last translate transform of object.</param>
    public RemovePointMemento(int objectIndex, int chainedObjectIndex, Point removedPointPosition, GLocation lastLocation, TranslateTransform lastTransform)
    {
      // Location and offsets are copied field by field, so later changes to the caller's GLocation
      // or TranslateTransform do not alter what this step restores.
      m_objectIndex = objectIndex;
      m_chainedObjectIndex = chainedObjectIndex;
      m_removedPointPosition = removedPointPosition;
      m_lastLocation._Left = lastLocation._Left;
      m_lastLocation._Top = lastLocation._Top;
      m_lastTranslateTransform.X = lastTransform.X;
      m_lastTranslateTransform.Y = lastTransform.Y;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RemovePointMemento"/> class.
    /// </summary>
    /// <param name="objectIndex">Index of targer graphic object.</param>
    /// <param name="grObjName">Name of composite object that contains target graphic object.</param>
    /// <param name="chainedObjectIndex">Index of chained graphic object.</param>
    /// <param name="removedPointPosition">Position of removed point.</param>
    /// <param name="lastLocation">The location of object.</param>
    /// <param name="lastTransform">Last translate transform of object.</param>
    public RemovePointMemento(int objectIndex, string grObjName, int chainedObjectIndex, Point removedPointPosition, GLocation lastLocation, TranslateTransform lastTransform)
    {
      // Same copy as the other constructor; the name is kept only to reach a child inside a group.
      m_objectIndex = objectIndex;
      m_chainedObjectIndex = chainedObjectIndex;
      m_removedPointPosition = removedPointPosition;
      m_lastLocation._Left = lastLocation._Left;
      m_lastLocation._Top = lastLocation._Top;
      m_lastTranslateTransform.X = lastTransform.X;
      m_lastTranslateTransform.Y = lastTransform.Y;
      m_graphicObjectName = grObjName;
    }

    /// <summary>
    /// Restores state of graphic object by removing point.
    /// </summary>
    /// <param name="state">Current state of diagram.</param>
    /// <returns>Memento which represent current object's point.</returns>
    /// <exception cref="System.InvalidCastException">Cast of object to IGraphicObject or AbstractGObjectWithPoints failed.</exception>
    public override IMemento<List<object>> Restore(List<object> state)
    {
      // The index refers to the diagram's top-level object list, so it must still be valid when
      // the step runs; a wrong index throws before anything is changed.
      var targetObject = (IGraphicObject)state[m_objectIndex];

      // only name for grouping have meaning
      if ((targetObject is GGrouping) && !string.IsNullOrEmpty((string)m_graphicObjectName))
      {
        // A name is used only when the indexed object is a group; with a null or empty name the
        // group itself is the target.
        targetObject = ((GGrouping)targetObject).FindChildByName((string)m_graphicObjectName);
      }

      // The current location and translate offsets are read before anything changes, so the
      // returned add-point step can return the shape to this exact state.
      var currentLocation = new GLocation();
      currentLocation._Left = ((AbstractGObjectWithPoints)targetObject).Location._Left;
      currentLocation._Top = ((AbstractGObjectWithPoints)targetObject).Location._Top;
      var currentTranlateTransform = new TranslateTransform();
      currentTranlateTransform.X = ((AbstractGObjectWithPoints)targetObject).GAngle.TranslateOffsetX;
      currentTranlateTransform.Y = ((AbstractGObjectWithPoints)targetObject).GAngle.TranslateOffsetY;
      // The opposite step carries the same child name, so redo of a shape nested in a group
      // addresses that shape again.
      var currentState = new PointAdd(m_objectIndex, (string)m_graphicObjectName, m_chainedObjectIndex, m_removedPointPosition, currentLocation, currentTranlateTransform);

      // do not change history and geometry immediatelly
      targetObject.Location.Top.InUndoRedo = true;
      targetObject.Location.Left.InUndoRedo = true;
      targetObject.Size.Width.InUndoRedo = true;
      targetObject.Size.Height.InUndoRedo = true;

      ((AbstractGObjectWithPoints)targetObject).GAngle.TranslateOffsetX = m_lastTranslateTransform.X;
      ((AbstractGObjectWithPoints)targetObject).GAngle.TranslateOffsetY = m_lastTranslateTransform.Y;
      ((AbstractGObjectWithPoints)targetObject).UpdateObjectTranslateTransform();
      ((AbstractGObjectWithPoints)targetObject).UpdateLocationAndSize(m_lastLocation._Left, m_lastLocation._Top, false);

      // The old offsets and location are applied before the point is removed, so the point index
      // matches the geometry it was taken from.
      targetObject = (AbstractGObjectWithPoints)((AbstractGObjectWithPoints)targetObject).RemovePoint(m_chainedObjectIndex, targetObject.Component);

      // The shape may not be in a view; with no visual parent the selection step is skipped.
      var grView = WPFHelper.GetVisualParent<GView>(targetObject.Component);

      // Only the first step of a compound undo resets the selection, and only when the shape is
      // not already selected.
      if ((grView != null) && IsFirstObjectInCompound && !grView.SelectedObjects.Contains(targetObject))
      {
        grView.ClearSelection();
        grView.AddObjectToSelection(targetObject, m_bMoreObjectsToSelect);
      }

      // The flags are cleared only on this path; if any call above throws they stay set.
      targetObject.Location.Top.InUndoRedo = false;
      targetObject.Location.Left.InUndoRedo = false;
      targetObject.Size.Width.InUndoRedo = false;
      targetObject.Size.Height.InUndoRedo = false;

      // Running the returned step adds the removed point back at the same index and position.
      return currentState;
    }
  }
}
