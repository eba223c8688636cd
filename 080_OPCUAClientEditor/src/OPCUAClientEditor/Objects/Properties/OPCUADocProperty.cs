using AvalonDock;

namespace OPCUAClientEditor.Objects.Properties
{
    /// <summary>
    /// The OPC UA client document as shown in the property grid (the view's GetPropertiesObject).
    /// </summary>
    public class OPCUADocProperty : GenericDocProperty
    {
        public OPCUADocProperty(OPCUADocument doc) : base(doc)
        { }
    }
}
