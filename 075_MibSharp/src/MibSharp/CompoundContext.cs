namespace MibSharp
{
    /// <summary>
    /// Represents the context of two other contexts.
    /// </summary>
    public class CompoundContext : IMibContext
    {
        private IMibContext first = null;
        private IMibContext second = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompoundContext"/> class.
        /// </summary>
        /// <param name="first">First context.</param>
        /// <param name="second">Second context.</param>
        public CompoundContext(IMibContext first, IMibContext second)
        {
            // Both contexts must be non-null, because FindSymbol and ToString dereference them
            // without checks.
            this.first = first;
            this.second = second;
        }

        /// <summary>
        /// Finds a symbol by name within the context.
        /// </summary>
        /// <param name="name">Name to search for.</param>
        /// <param name="expanded">Are the dependencies expanded?</param>
        /// <returns>Symbol found.</returns>
        public MibSymbol FindSymbol(string name, bool expanded)
        {
            // The first context takes precedence, and the second is searched only when the first
            // returns null. A name defined in both always resolves to the first context's symbol.
            MibSymbol val = first.FindSymbol(name, expanded);
            if (val == null)
            {
                val = second.FindSymbol(name, expanded);
            }
            return val;
        }

        /// <summary>
        /// Returns a friendly written version of the object.
        /// </summary>
        /// <returns>Friendly version of the object.</returns>
        public override string ToString()
        {
            // The two contexts are joined as "first, second".
            return first.ToString() + ", " + second.ToString();
        }
    }
}
