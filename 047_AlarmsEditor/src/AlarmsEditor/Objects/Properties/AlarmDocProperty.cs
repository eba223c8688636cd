/*
 * Property object for an alarms document. It passes the document to GenericDocProperty unchanged
 * and gets its display name through the AttributeDisplayName key.
 */
using ConfigSuite;
using Editors;
using AvalonDock;
using AlarmsEditor.Controls;
using System.Windows;
using System.Windows.Controls;
using ConfigSuite.AttributeHelper;
using AlarmsEditor.Properties;

namespace AlarmsEditor.Objects.Properties
{
    [AttributeDisplayName("DisplayName_ADocument")]
    public class AlarmDocProperty : GenericDocProperty
    {
        public AlarmDocProperty(ADocument doc) : base(doc) { }
    }
}
