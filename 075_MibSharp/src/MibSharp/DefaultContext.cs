using System.Collections.Generic;
using MibSharp.Type;
using MibSharp.Value;

namespace MibSharp
{
    /// <summary>
    /// The well-known object identifiers of the SMI (RFC 1155, RFC 2578), which MIB modules import
    /// from the SMI modules the loader does not read. Their nodes are made when first looked up.
    /// </summary>
    internal class DefaultContext : IMibContext
    {
        private static readonly Dictionary<string, (string Parent, int Number)> known = new Dictionary<string, (string, int)>
        {
            { "ccitt", (null, 0) },
            { "iso", (null, 1) },
            { "joint-iso-ccitt", (null, 2) },
            { "zeroDotZero", ("ccitt", 0) },
            { "org", ("iso", 3) },
            { "dod", ("org", 6) },
            { "internet", ("dod", 1) },
            { "directory", ("internet", 1) },
            { "mgmt", ("internet", 2) },
            { "mib-2", ("mgmt", 1) },
            { "transmission", ("mib-2", 10) },
            { "experimental", ("internet", 3) },
            { "private", ("internet", 4) },
            { "enterprises", ("private", 1) },
            { "security", ("internet", 5) },
            { "snmpV2", ("internet", 6) },
            { "snmpDomains", ("snmpV2", 1) },
            { "snmpProxys", ("snmpV2", 2) },
            { "snmpModules", ("snmpV2", 3) }
        };

        private readonly Dictionary<string, MibSymbol> symbols = new Dictionary<string, MibSymbol>();
        private readonly SortedList<long, ObjectIdentifierValue> roots = new SortedList<long, ObjectIdentifierValue>();

        /// <summary>The top nodes of the object identifier tree (ccitt, iso, joint-iso-ccitt).</summary>
        public IList<ObjectIdentifierValue> Roots => roots.Values;

        public ObjectIdentifierValue GetRoot(long number, string name)
        {
            if (!roots.TryGetValue(number, out ObjectIdentifierValue root))
                roots.Add(number, root = new ObjectIdentifierValue(null, name, number));
            else if (root.Name == null)
                root.Name = name;
            return root;
        }

        public MibSymbol FindSymbol(string name, bool expanded)
        {
            if (symbols.TryGetValue(name, out MibSymbol symbol) || !known.TryGetValue(name, out var place))
                return symbol;
            ObjectIdentifierValue value = place.Parent == null
                ? GetRoot(place.Number, name)
                : ((ObjectIdentifierValue)FindSymbol(place.Parent, false).Value).GetChild(place.Number, name);
            symbol = new MibSymbol(null, name, new ObjectIdentifierType(), value);
            value.Symbol ??= symbol;
            symbols.Add(name, symbol);
            return symbol;
        }

        public override string ToString()
        {
            return "SMI";
        }
    }
}
