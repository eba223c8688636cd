/*
 * A data-contract class with a fixed contract name and namespace; it adds no members of its own.
 */
namespace OPCHDAClientEditor.OPCHDAKernel;

[System.Runtime.Serialization.DataContract(Name = "OPCHDAProperties", Namespace = "OPCHDAClientEditor.OPCHDAKernel")]
public class OPCHDAProperties : AbstractOPCHDA, IOPCHDA, Kernel.Tag.IReferencedObject
{
    public OPCHDAProperties()
    {
    }
}
