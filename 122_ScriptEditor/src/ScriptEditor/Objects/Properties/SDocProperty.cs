/*
 * Property wrapper for SDocument, shown under the DisplayName_SDocument display name, with all
 * behaviour inherited from GenericDocProperty.
 */
using Editors;
using AvalonDock;
using WPFHelpers;
using ConfigSuite.AttributeHelper;

namespace ScriptEditor.Objects.Properties
{
    [AttributeDisplayName( "DisplayName_SDocument" )]
    public class SDocProperty : GenericDocProperty
    {
        public SDocProperty( SDocument doc )
            : base( doc )
        {            
            
        }
    }
}
