/*
 * Exposes a read-only CmdFraction string together with its DBParamType kind.
 */
namespace DatabaseEditor
{
    public interface ICmdItem
    {
        string CmdFraction { get; }
        DBParamType Type { get; }
    }
}
