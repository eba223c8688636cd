/*
 * Property object for an events document, shown under a display-name attribute, which only passes
 * the document to its base.
 */
using AvalonDock;
using ConfigSuite.AttributeHelper;

namespace EventsEditor.Objects.Properties
{
    [AttributeDisplayName("DisplayName_EventsDocument")]
    public class EventsDocProperty : GenericDocProperty
    {
        public EventsDocProperty(EventsDocument doc)
            : base(doc)
        {

        }
    }
}
