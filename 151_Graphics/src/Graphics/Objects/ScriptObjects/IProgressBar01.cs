/*
 * Adds one read-write double Value property to the INetControl contract.
 */
namespace Graphics.Objects.ScriptObjects
{
    public interface IProgressBar01 : INetControl
    {
        double Value { get; set; }
    }
}
