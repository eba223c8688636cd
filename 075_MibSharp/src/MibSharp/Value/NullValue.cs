namespace MibSharp.Value
{
    /// <summary>
    /// The MIB "NULL" value.
    /// </summary>
    public class NullValue : MibValue
    {
        public NullValue()
            : base("NULL")
        {
        }

        public override string ToString()
        {
            return "NULL";
        }
    }
}
