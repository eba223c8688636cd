/*
 * Holds one item's settings, which the two-argument constructor takes from a communication URI. It
 * parses commURI with HdaURI, copies the item, the start and end tags, indexes and times, the
 * value count and the item type, and stores tagName as Tag.
 */
namespace OPCHDAClientEditor.OPCHDAKernel;

public class OPCHDAItemProperties : AbstractOPCHDAItem, IOPCHDAItem, Kernel.Tag.IReferencedObject
{
    public OPCHDAItemProperties()
    {
    }

    public OPCHDAItemProperties(string commURI, string tagName) : this()
    {
        Kernel.Helpers.IHdaURI uri = new Kernel.Helpers.HdaURI(commURI);
        Item = uri.Item;
        Tag = tagName;
        StartTime = uri.StartDateTagName;
        EndTime = uri.EndDateTagName;
        StartTimeIndex = uri.IndexStartDate;
        EndTimeIndex = uri.IndexEndDate;
        StartTimeDate = uri.StartTime;
        EndTimeDate = uri.EndTime;
        // Bounds and Sync are kept as their ToString text, not as the parsed values.
        Bounds = uri.Bounds.ToString();
        NumValues = uri.NumberOfValues;
        Sync = uri.Sync.ToString();
        ItemType = uri.ItemType;
    }
}
