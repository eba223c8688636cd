/*
 * Wraps a driver document as a generic document property, shown under the
 * DisplayName_DriverDocument key.
 */
using AvalonDock;
using ConfigSuite.AttributeHelper;
using Editors;
using Kernel.Helpers;

namespace DriverEditor.Objects.Properties
{
    /// <summary>
    /// Driver doc property
    /// </summary>
    /// <seealso cref="AvalonDock.GenericDocProperty" />
    [AttributeDisplayName("DisplayName_DriverDocument")]
    public class DriverDocProperty : GenericDocProperty
    {
        /// <summary>
        /// Only forwards the document to the base constructor.
        /// </summary>
        public DriverDocProperty(DriverDocument doc) : base(doc) { }
    }
}
