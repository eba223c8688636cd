/*
 * Property object for an OPC DA document, carrying a display-name attribute and handing the
 * document unchanged to the GenericDocProperty constructor.
 */
using AvalonDock;
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using OPCDAClientEditor.DockableWindows;
using System.Xml.Serialization;

namespace OPCDAClientEditor.Objects.Properties
{
    [AttributeDisplayName("DisplayName_OPCDADocument")]
    public class OPCDADocProperty : GenericDocProperty
    {
        public OPCDADocProperty(OPCDADocument doc) : base(doc)
        { }
    }

}
