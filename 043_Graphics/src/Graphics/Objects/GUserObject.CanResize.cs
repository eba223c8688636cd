using System.ComponentModel;

namespace Graphics.Objects
{
    public partial class GUserObject
    {
        /// <summary>
        /// Whether this user object may be resized: the "can resize" setting of its template
        /// document (UserObjectDocProperty.CanResize); true when the template is not available.
        /// </summary>
        [Browsable(false)]
        public bool CanResize => TemplateDocument?.CanResize ?? true;
    }
}
