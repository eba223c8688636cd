namespace MibSharp.Type
{
    /// <summary>
    /// The SNMP OBJECT-TYPE macro type: an object and the syntax of its values.
    /// </summary>
    public class SnmpObjectType : SnmpType
    {
        public SnmpObjectType()
            : base("OBJECT-TYPE")
        {
        }

        /// <summary>The SYNTAX clause.</summary>
        public MibType Syntax { get; internal set; }
    }
}
