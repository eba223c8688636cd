namespace Graphics.Objects
{
    public abstract partial class AbstractGObjectWithAction
    {
        /// <summary>
        /// CSS class of the object's web element: "action-object" (pointer cursor; the page head
        /// GDocument writes styles it) when a mouse action has code, else empty.
        /// </summary>
        public string HTMLActionClass()
        {
            return hasCode() ? "action-object" : "";
        }
    }
}
