/*
 * Builds the source text of a cast tag lookup in the StringBuilder by putting a cast prefix before
 * the folder expression and a Get call after it.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using Kernel.Tag;

namespace Kernel.Logic
{
    public partial class LogicalUnit : ILogicalUnit, IDisposable
    {
        // Get tag call.
        protected virtual void GetTagCall(ITagItem tagStr, StringBuilder sb)
        {
            // An empty builder first gets a folder lookup, with backslashes in the parent path
            // turned into forward slashes.
            if (sb.Length == 0)
                sb.Append(string.Format("TagManager.GetFolder(\"{0}\")", tagStr.Parent.Replace('\\', '/'), tagStr.MainTag));

            string cast = tagStr.Member == null ? "((ITag" : "((TagManager";

            // Index counts outside zero to three insert no prefix.
            switch (tagStr.Indexes.Length)
            {
                case 0:
                    sb.Insert(0, string.Format("{0})(", cast));
                    break;
                case 1:
                    sb.Insert(0, string.Format("{0})((Vector1Dim)(", cast));
                    break;
                case 2:
                    sb.Insert(0, string.Format("{0})((Vector2Dim)(", cast));
                    break;
                case 3:
                    sb.Insert(0, string.Format("{0})((Vector3Dim)(", cast));
                    break;
            }

            // Example: parent A\B, tag T, index 0, version 1, no member and no indexes give
            // ((ITag)(TagManager.GetFolder("A/B").Get("T",0,1))).
            sb.Append(string.Format(".Get(\"{0}\",{1},{2})))", tagStr.MainTag, tagStr.TagIndex, tagStr.DictionaryVersion));
        }
    }
}
