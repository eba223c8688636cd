/*
 * Shows an OPCHDADocument's properties in the editor through the generic document property base
 * class.
 */
using AvalonDock;
using ConfigSuite.AttributeHelper;
using Editors;
using OPCHDAClientEditor;

namespace OPCDAClientEditor.Objects.Properties
{
    [AttributeDisplayName("DisplayName_OPCHDADocument")]
    public class OPCHDADocProperty : GenericDocProperty
    {
        public OPCHDADocProperty(OPCHDADocument doc) : base(doc) { }

    }
}
