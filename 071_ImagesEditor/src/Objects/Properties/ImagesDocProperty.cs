/*
 * Gives the images document's property entry a display-name resource key and adds nothing else to
 * GenericDocProperty.
 */
namespace ImagesEditor.Objects.Properties
{
    using AvalonDock;
    using ConfigSuite.AttributeHelper;
    using Editors;

    [AttributeDisplayName("DisplayName_ImagesDocument")]
    public class ImagesDocProperty : GenericDocProperty
    {
        public ImagesDocProperty(ImagesDocument doc) : base(doc)
        {
        }
    }
}
