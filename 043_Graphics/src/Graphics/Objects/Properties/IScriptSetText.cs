/*
 * Declares a single read-only boolean, NeedCheckDecimals, for implementers to expose.
 */
namespace Graphics.Objects.Properties
{
    public interface IScriptSetText
    {
        bool NeedCheckDecimals { get; }
    }
}
