/*
 * Property object for a ReportDocument that passes the document to GenericDocProperty; the
 * attribute supplies its display name.
 */
using AvalonDock;
using ConfigSuite.AttributeHelper;
using ReportEditor;

namespace ReportEditor.Objects.Properties
{
    [AttributeDisplayName("DisplayName_ReportDocument")]
    public class ReportDocProperty : GenericDocProperty
    {
        public ReportDocProperty(ReportDocument doc)
            : base(doc) { }
    }
}
