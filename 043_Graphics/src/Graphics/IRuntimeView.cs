namespace Graphics
{
    /// <summary>
    /// View shown at runtime for an operator screen.
    /// </summary>
    public interface IRuntimeView
    {
        /// <summary>
        /// Call the same method of Document Logic
        /// </summary>
        void OnOpen();
        /// <summary>
        /// Controls whether the adorner layer is shown over the runtime view.
        /// </summary>
        bool IsAdornerVisible { get; set; }
    }
}
