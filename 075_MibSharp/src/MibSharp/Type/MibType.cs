using MibSharp.Value;

namespace MibSharp.Type
{
    /// <summary>
    /// The base of the MIB types.
    /// </summary>
    public abstract class MibType
    {
        private readonly string name;
        private readonly bool primitive;
        private MibTypeTag tag;

        protected MibType()
            : this(null, false)
        {
        }

        /// <param name="name">Type name.</param>
        /// <param name="primitive">Is it a built-in type rather than a reference to one?</param>
        protected MibType(string name, bool primitive)
        {
            this.name = name;
            this.primitive = primitive;
        }

        public string Name => name;

        public bool IsPrimitive => primitive;

        public MibTypeTag Tag => tag;

        /// <summary>
        /// Sets the type's tag. Only implicit tags are set here: the tag replaces the type's own.
        /// </summary>
        protected void SetTag(bool implicitly, MibTypeTag tag)
        {
            this.tag = tag;
        }

        /// <summary>
        /// Initializes the type once its symbol is read; returns the type to keep.
        /// </summary>
        public virtual MibType Initialize(MibSymbol symbol, MibLoaderLog log)
        {
            return this;
        }

        /// <summary>
        /// A type that refers to this one, as a type assignment gives.
        /// </summary>
        public virtual MibType CreateReference()
        {
            return this;
        }

        /// <summary>
        /// Can the value be a value of this type?
        /// </summary>
        public abstract bool IsCompatible(MibValue value);

        public override string ToString()
        {
            return tag == null ? name : tag + " " + name;
        }
    }
}
