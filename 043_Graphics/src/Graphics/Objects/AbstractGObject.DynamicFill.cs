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

        /// <summary>
        /// Set when the object subscribes: true when its dynamic fill reads a screen tag
        /// ("#name", also written "@#name"), the only case where a screen tag change must
        /// subscribe and repaint the fill again.
        /// </summary>
        protected bool fillReadsScreenTag;

        protected void CheckScreenTagFill(Properties.GPropBrush fill)
        {
            string tag = fill != null && fill.IsFillDynamic ? fill.DynamicFillTag : null;
            fillReadsScreenTag = !string.IsNullOrEmpty(tag) && tag.TrimStart('@').StartsWith("#");
        }
    }
}
