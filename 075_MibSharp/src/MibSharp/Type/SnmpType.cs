using MibSharp.Value;

namespace MibSharp.Type
{
    /// <summary>
    /// The type an SNMP macro gives (MODULE-IDENTITY, OBJECT-IDENTITY, NOTIFICATION-TYPE, ...).
    /// </summary>
    public class SnmpType : MibType
    {
        public SnmpType(string name)
            : base(name, false)
        {
        }

        /// <summary>The DESCRIPTION clause, without quotes; null when there is none.</summary>
        public string Description { get; internal set; }

        /// <summary>
        /// An SNMP macro names an object identifier.
        /// </summary>
        public override bool IsCompatible(MibValue value)
        {
            return value is ObjectIdentifierValue;
        }
    }
}
