namespace MibSharp.Value
{
    /// <summary>
    /// The base of the MIB values.
    /// </summary>
    public abstract class MibValue
    {
        protected MibValue(string name)
        {
            Name = name;
        }

        public string Name { get; internal set; }
    }
}
