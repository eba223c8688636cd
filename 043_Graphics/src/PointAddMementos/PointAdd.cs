namespace PointAddMementos
{
  using System.Collections.Generic;
  using System.Windows;
  using System.Windows.Media;
  using Graphics;
  using Graphics.Mementos;
  using Graphics.Objects;
  using Graphics.Objects.Properties;
  using Memento;
  using RemovePointUndo;
  using WPFHelpers;

  /// <summary>
  /// Represents save and restore of the point addition.
  /// </summary>
  class PointAdd : GraphicsMemento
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
    /// Store position of a point which is removed. Point is set to later (redo).
    /// </summary>
    private Point m_removedPointPosition;

    /// <summary>
    /// Used to store last location of graphic object.
    /// </summary>
    private GLocation m_lastLocation = new GLocation();

    /// <summary>
    /// Used to store name of graphical object.
    /// </summary>
    private object m_graphicObjectName;

    /// <summary>
    /// Used to store last translate transform of gaphical object.
    /// </summary>
    private TranslateTransform m_lastTranslateTransform = new TranslateTransform();

    /// <summary>
    /// Initializes a new instance of the <see cref="PointAdd"/> class.
    /// </summary>
    /// <param name="objectIndex">Index of target graphic object.</param>
    /// <param name="chainedObjectIndex">Index of chained graphic object.</param>
    /// <param name="removedPointPosition">Position of removed point.</param>
    /// <param name="lastLocation">The location of object.</param>
    /// <param name="lastTransform">Last translate transform of object.</param>
    public PointAdd(int objectIndex, int chainedObjectIndex, Point removedPointPosition, GLocation lastLocation, TranslateTransform lastTransform)
    {
      // Values are copied, so the stored location and offsets cannot change after this step is
      // created.
      m_lastLocation._Top = lastLocation._Top;
      m_lastLocation._Left = lastLocation._Left;
      m_lastTranslateTransform.X = lastTransform.X;
      m_lastTranslateTransform.Y = lastTransform.Y;
      m_objectIndex = objectIndex;
      m_chainedObjectIndex = chainedObjectIndex;
      m_removedPointPosition = removedPointPosition;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PointAdd"/> class.
    /// </summary>
    /// <param name="objectIndex">Index of targer graphic object.</param>
    /// <param name="grObjName">Name of composite object that contains target graphic object.</param>
    /// <param name="chainedObjectIndex">Index of chained graphic object.</param>
    /// <param name="removedPointPosition">Position of removed point.</param>
    /// <param name="lastLocation">The location of object.</param>
    /// <param name="lastTransform">Last translate transform of object.</param>
    public PointAdd(int objectIndex, string grObjName, int chainedObjectIndex, Point removedPointPosition, GLocation lastLocation, TranslateTransform lastTransform)
    {
      // Same copy as the other constructor, plus the name of a child inside a group.
      m_lastLocation._Top = lastLocation._Top;
      m_lastLocation._Left = lastLocation._Left;
      m_lastTranslateTransform.X = lastTransform.X;
      m_lastTranslateTransform.Y = lastTransform.Y;
      m_objectIndex = objectIndex;
      m_removedPointPosition = removedPointPosition;
      m_graphicObjectName = grObjName;
      m_chainedObjectIndex = chainedObjectIndex;
    }

    /// <summary>
    /// Restores state of graphic object by adding point.
    /// </summary>
    /// <param name="state">Current state of diagram.</param>
    /// <returns>Memento which represent current object's point.</returns>
    /// <exception cref="System.InvalidCastException">Cast of object to IGraphicObject or AbstractGObjectWithPoints failed.</exception>
    public override IMemento<List<object>> Restore(List<object> state)
    {
      // The index must still point at the same top-level object in the diagram list; a wrong type
      // throws a cast exception.
      var targetObject = (IGraphicObject)state[m_objectIndex];

      // only name for grouping have meaning
      if ((targetObject is GGrouping) && !string.IsNullOrEmpty((string)m_graphicObjectName))
      {
        // Only a group uses the name; with a null or empty name the indexed object is the target.
        targetObject = ((GGrouping)targetObject).FindChildByName((string)m_graphicObjectName);
      }

      // The current state is captured first so the returned remove-point step can undo this
      // addition.
      var currentLocation = new GLocation();
      currentLocation._Left = ((AbstractGObjectWithPoints)targetObject).Location._Left;
      currentLocation._Top = ((AbstractGObjectWithPoints)targetObject).Location._Top;
      var currentTranlateTransform = new TranslateTransform();
      currentTranlateTransform.X = ((AbstractGObjectWithPoints)targetObject).GAngle.TranslateOffsetX;
      currentTranlateTransform.Y = ((AbstractGObjectWithPoints)targetObject).GAngle.TranslateOffsetY;
      // The opposite step carries the same child name, so undo of a point in a grouped shape
      // addresses that shape again.
      var currentState = new RemovePointMemento(m_objectIndex, (string)m_graphicObjectName, m_chainedObjectIndex, m_removedPointPosition, currentLocation, currentTranlateTransform);

      // do not change history and geometry immediatelly
      targetObject.Location.Top.InUndoRedo = true;
      targetObject.Location.Left.InUndoRedo = true;
      targetObject.Size.Width.InUndoRedo = true;
      targetObject.Size.Height.InUndoRedo = true;

      ((AbstractGObjectWithPoints)targetObject).GAngle.TranslateOffsetX = m_lastTranslateTransform.X;
      ((AbstractGObjectWithPoints)targetObject).GAngle.TranslateOffsetY = m_lastTranslateTransform.Y;
      ((AbstractGObjectWithPoints)targetObject).UpdateObjectTranslateTransform();

      // but set a point in stack order, because of objects what are attached
      targetObject = (AbstractGObjectWithPoints)((AbstractGObjectWithPoints)targetObject).AddPoint(m_chainedObjectIndex, targetObject.Component, m_removedPointPosition);

      ((AbstractGObjectWithPoints)targetObject).UpdateLocationAndSize(m_lastLocation._Left, m_lastLocation._Top, true);

      // there is need update subscripts
      if ((targetObject is AbstractGObjectWithActionRotatable) && (((AbstractGObjectWithActionRotatable)targetObject).CenterMarker.PositionCenter))
      {
        ((AbstractGObjectWithActionRotatable)targetObject).CenterMarker.InUndoRedo = true;

        // set scubscript to center
        ((AbstractGObjectWithActionRotatable)targetObject).CenterMarker._Left = ((AbstractGObjectWithPoints)targetObject).Size._Width / 2 - 4;
        ((AbstractGObjectWithActionRotatable)targetObject).CenterMarker._Top = ((AbstractGObjectWithPoints)targetObject).Size._Height / 2 - 4;

        ((AbstractGObjectWithActionRotatable)targetObject).CenterMarker.InUndoRedo = false;
      }

      // With no view above the shape, selection is left unchanged.
      var grView = WPFHelper.GetVisualParent<GView>(targetObject.Component);

      // Selection is reset only for the first object of a compound step and only when the shape is
      // not already selected.
      if ((grView != null) && IsFirstObjectInCompound && !grView.SelectedObjects.Contains(targetObject))
      {
        grView.ClearSelection();
        grView.AddObjectToSelection(targetObject, m_bMoreObjectsToSelect);
      }

      // Cleared only after a normal run; an exception above leaves them set.
      targetObject.Location.Top.InUndoRedo = false;
      targetObject.Location.Left.InUndoRedo = false;
      targetObject.Size.Width.InUndoRedo = false;
      targetObject.Size.Height.InUndoRedo = false;

      // The returned step removes the point at the same index again.
      return currentState;
    }
  }
}
