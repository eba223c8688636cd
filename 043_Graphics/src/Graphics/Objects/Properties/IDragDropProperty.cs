namespace Graphics.Objects.Properties
{
    /// <summary>
    /// The same signature is used both while an item is moving and once it has moved.
    /// </summary>
    public delegate void ItemMovingHandler(IDragDropProperty property);
    public delegate void ItemMovedHandler(IDragDropProperty property);

    /// <summary>
    /// A property that can be dragged; IsMoving records whether a drag is under way.
    /// </summary>
    public interface IDragDropProperty
    {
        /// <summary>
        /// is moving flag;
        /// </summary>
        bool IsMoving { get; set; }

        /// <summary>
        /// Occours when is moving...
        /// </summary>
        event ItemMovingHandler ItemMoving;

        /// <summary>
        /// Moving...
        /// </summary>
        void OnItemMoving();

        /// <summary>
        /// Occours when the drop item move event occours.
        /// </summary>
        event ItemMovingHandler ItemMoved;

        /// <summary>
        /// Handle the <see cref="ItemMoved"/> event.
        /// </summary>
        void OnItemMoved();
    }
}
