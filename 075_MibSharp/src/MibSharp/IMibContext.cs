namespace MibSharp
{
    /// <summary>
    /// A scope where MIB symbols are looked up by name.
    /// </summary>
    public interface IMibContext
    {
        /// <summary>
        /// Finds a symbol by name within the context.
        /// </summary>
        /// <param name="name">Name to search for.</param>
        /// <param name="expanded">Are the dependencies (imported modules) searched too?</param>
        /// <returns>Symbol found, or null.</returns>
        MibSymbol FindSymbol(string name, bool expanded);
    }
}
