namespace Graphics.Objects
{
    public abstract partial class AbstractGObject
    {
        /// <summary>
        /// A screen tag that the object's dynamic fill reads changed: objects with a dynamic fill
        /// subscribe its tags again and repaint. Nothing to do for the others.
        /// </summary>
        public virtual void DynamicFill_ScreenTagChanged(string screenTagName)
        {
        }
    }
}
