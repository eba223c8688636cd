using System.Windows.Forms;
using MibSharp.Type;
using MibSharp.Value;

namespace MibSharp
{
    /// <summary>
    /// A tree view node for an object identifier, shown as "name (number)", with its child nodes.
    /// </summary>
    public class MibNode : TreeNode
    {
        public MibNode(ObjectIdentifierValue value)
            : base((value.Name ?? value.Value.ToString()) + " (" + value.Value + ")")
        {
            Oid = value.ToString();
            var type = value.Symbol?.Type as SnmpType;
            Description = type?.Description ?? "";
            SnmpObjType = type as SnmpObjectType;
            foreach (ObjectIdentifierValue child in value.Children)
                Nodes.Add(new MibNode(child));
        }

        /// <summary>The numeric object identifier, e.g. "1.3.6.1.2.1.1.3".</summary>
        public string Oid { get; }

        /// <summary>The DESCRIPTION of the object; "" when there is none.</summary>
        public string Description { get; }

        /// <summary>The OBJECT-TYPE of the object; null for other nodes.</summary>
        public SnmpObjectType SnmpObjType { get; }
    }
}
