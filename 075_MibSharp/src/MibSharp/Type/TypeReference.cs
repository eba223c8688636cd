using MibSharp.Value;

namespace MibSharp.Type
{
    /// <summary>
    /// A type the loader knows by its name only: a built-in type other than NULL and OBJECT
    /// IDENTIFIER ("INTEGER", "OCTET STRING", ...) or a type defined elsewhere ("Counter32",
    /// "DisplayString", ...).
    /// </summary>
    public class TypeReference : MibType
    {
        public TypeReference(string name)
            : base(name, false)
        {
        }

        /// <summary>
        /// Values are not checked against a type known by name only: any value passes.
        /// </summary>
        public override bool IsCompatible(MibValue value)
        {
            return value != null;
        }
    }
}
