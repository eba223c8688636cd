using MibSharp.Value;

namespace MibSharp.Type
{
    /// <summary>
    /// A constraint on the values of a MIB type.
    /// </summary>
    public interface IConstraint
    {
        void Initialize(MibType type, MibLoaderLog log);

        bool IsCompatible(MibType type);

        bool IsCompatible(MibValue value);
    }
}
