/*
 * Property container for a SymbolLibraryDocument that hands the document straight to
 * GenericDocProperty and adds only a display-name attribute.
 */
using AvalonDock;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using Editors;

namespace SymbolLibraryEditor.Objects.Properties
{
    [AttributeDisplayName("DisplayName_SymbolLibraryDocument")]
    class SymbolLibraryDocProperty :
    GenericDocProperty
    {
        #region - Constructors -

        public SymbolLibraryDocProperty(SymbolLibraryDocument doc)
            : base(doc)
        {
        }

        #endregion
    }
}
