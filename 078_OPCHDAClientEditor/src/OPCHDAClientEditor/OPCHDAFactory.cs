/*
 * Creates a new, empty OPCHDAItemProperties item on every Create call.
 */
namespace OPCHDAClientEditor
{
    public class OPCHDAFactory
    {
        public IOPCHDAItem Create()
        {
            return new OPCHDAClientEditor.OPCHDAKernel.OPCHDAItemProperties();
        }
    }
}
