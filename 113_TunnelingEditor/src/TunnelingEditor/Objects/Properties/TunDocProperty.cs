using AvalonDock;
using ConfigSuite.AttributeHelper;
using Editors;

namespace TunnelingEditor.Objects.Properties
{
    /// <summary>
    /// Tunneling document properties.
    /// </summary>
    [AttributeDisplayName("DisplayName_TunDocument")]
    public class TunDocProperty : GenericDocProperty
    {
        /// <summary>
        /// Initalizes a new <see cref="TunDocProperty"/>.
        /// </summary>
        /// <param name="doc">document for bind</param>
        public TunDocProperty(TunDocument doc) : base(doc) { }
    }
}
