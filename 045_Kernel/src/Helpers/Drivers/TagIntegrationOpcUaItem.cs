/*
 * Adds an OPC UA item, variable type and path to the base tag record, all set once through the
 * constructor.
 */
namespace Kernel.Helpers.Drivers
{
    public class TagIntegrationOpcUaItem : TagIntegrationItem
    {
        public string Item { get; set; }
        public string VariableType { get; set; }
        public string Path { get; set; }

        /// <summary>
        /// Comm stays null here, since nothing in this type fills it.
        /// </summary>
        public TagIntegrationOpcUaItem(string tag, string tagType, string item, string variableType, string path)
        {
            TagName = tag;
            VariableType = variableType;
            TagType = tagType;
            Path = path;
            Item = item;
        }
    }
}
