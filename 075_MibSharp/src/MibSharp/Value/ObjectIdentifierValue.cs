using System.Collections.Generic;

namespace MibSharp.Value
{
    /// <summary>
    /// A node of the object identifier tree: its number under its parent, its name and the
    /// symbol that assigns it (if any).
    /// </summary>
    public class ObjectIdentifierValue : MibValue
    {
        private readonly SortedList<long, ObjectIdentifierValue> children = new SortedList<long, ObjectIdentifierValue>();

        public ObjectIdentifierValue(ObjectIdentifierValue parent, string name, long value)
            : base(name)
        {
            Parent = parent;
            Value = value;
        }

        public ObjectIdentifierValue Parent { get; }

        public long Value { get; }

        public MibSymbol Symbol { get; internal set; }

        /// <summary>The child nodes, by number.</summary>
        public IList<ObjectIdentifierValue> Children => children.Values;

        /// <summary>
        /// The child with the number, added when missing; a name given names a child without one.
        /// </summary>
        public ObjectIdentifierValue GetChild(long value, string name)
        {
            if (!children.TryGetValue(value, out ObjectIdentifierValue child))
                children.Add(value, child = new ObjectIdentifierValue(this, name, value));
            else if (child.Name == null)
                child.Name = name;
            return child;
        }

        /// <summary>The child with the name, or null.</summary>
        public ObjectIdentifierValue FindChild(string name)
        {
            foreach (ObjectIdentifierValue child in children.Values)
                if (child.Name == name)
                    return child;
            return null;
        }

        /// <summary>The numeric form, e.g. "1.3.6.1.2.1".</summary>
        public override string ToString()
        {
            return Parent == null ? Value.ToString() : Parent + "." + Value;
        }
    }
}
