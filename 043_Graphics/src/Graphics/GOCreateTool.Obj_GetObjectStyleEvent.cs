
/*
 * Looks up a named WPF style by asking the current view, if one is set.
 */
namespace Graphics
{
    public partial class GOCreateTool
    {
        private System.Windows.Style Obj_GetObjectStyleEvent(string styleName)
        {
            if (this.currentView != null)
            {
                return this.currentView.Gobj_GetObjectStyleEvent(styleName);
            }
            else
            {
                // Without a view, a new empty Style is returned rather than null.
                return new System.Windows.Style();
            }
        }
    }
}
