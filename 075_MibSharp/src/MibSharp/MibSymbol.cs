using MibSharp.Type;
using MibSharp.Value;

namespace MibSharp
{
    /// <summary>
    /// A name a MIB module assigns: to a type (Value is null) or to a value of a type.
    /// </summary>
    public class MibSymbol
    {
        public MibSymbol(FileLocation location, string name, MibType type, MibValue value)
        {
            Location = location;
            Name = name;
            Type = type;
            Value = value;
        }

        public FileLocation Location { get; }

        public string Name { get; }

        public MibType Type { get; internal set; }

        public MibValue Value { get; internal set; }

        public override string ToString()
        {
            return Value == null ? Name : Name + " = " + Value;
        }
    }
}
