/*
 * Property object for a VXLDocument that passes the document to GenericDocProperty and takes its
 * display name from the DisplayName_VXLDocument key.
 */
using ConfigSuite.AttributeHelper;
using AvalonDock;

namespace VXLEditor.Objects.Properties
{

    [AttributeDisplayName("DisplayName_VXLDocument")]
    public class VXLDocProperty : GenericDocProperty
    {
        /// <summary>
        /// Constructor of VXLDocProperty
        /// </summary>
        /// <param name="doc"></param>
        public VXLDocProperty(VXLDocument doc)
            : base(doc)
        {
        }

    }
}
