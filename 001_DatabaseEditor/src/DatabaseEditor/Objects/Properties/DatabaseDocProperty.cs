/*
 * Property wrapper for a DBDocument that passes it to GenericDocProperty and adds no members.
 */
using AvalonDock;
using ConfigSuite.AttributeHelper;
using Editors;

namespace DatabaseEditor.Objects.Properties
{
    [AttributeDisplayName("DisplayName_DBDocument")]
    public class DatabaseDocProperty : GenericDocProperty
    {
        public DatabaseDocProperty(DBDocument doc) : base(doc)
        {
        }
    }
}
