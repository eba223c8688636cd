using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using Grpc.Core;
using GrpcProto.Protos;
using Google.Protobuf;
using ProtoBuf;
using System.Threading.Tasks;
using Kernel;
using Kernel.Tag;
using Kernel.Helpers;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Messages = Kernel.Messages;

namespace GrpcService.Services
{
    public partial class TagsService : Tags.TagsBase
    {
        private string[] ResolveTagNames(string TagName, string TagFullName)
        {
            string UnrolledName = TagName;
            string str;

            string[] V;
            int count = 0;
            int n = 0;

            object VectorTags = null;
            TagManager Parent = null;

            VectorTagEnumerator NameTags = new VectorTagEnumerator(UnrolledName, null);
            NameTags.AllowTagInIndex = true;
            if (NameTags.MoveNext())
            {
                //The TagName is unrolled with the corresponding indices
                if (NameTags.Current.Indexes.Length != 0) { ExpandTagReferences(ref TagName, NameTags.Current.Indexes); }
                // Member indices, as in a.b[@i], are expanded like the outer indices.
                if (NameTags.Current.Member != null && NameTags.Current.Member.Indexes.Length != 0) { ExpandTagReferences(ref TagName, NameTags.Current.Member.Indexes); }

                // A second enumerator is built over the expanded name for the lookup, since the
                // first one has already been advanced.
                NameTags = new VectorTagEnumerator(TagName, null);
                NameTags.AllowTagInIndex = true;
                if (NameTags.MoveNext())
                {
                    GeneralTagEnumerator GeneralTags = new GeneralTagEnumerator(TagName, null);
                    if (GeneralTags.MoveNext())
                    {
                        KeyValuePair<EnumTagStringErrors, string> ErrorCode = GeneralTags.Current.ErrorCode;
                        // The tag is only looked up when the name parses without an error;
                        // otherwise the result stays null.
                        if (ErrorCode.Key == EnumTagStringErrors.NoError) { VectorTags = GeneralTags.FindTag(NameTags.Current); }
                    }
                    GeneralTags.Dispose();
                    GeneralTags = null;
                }
            }

            if (VectorTags != null) { Parent = ((ITypeString)VectorTags).GetParent(); }

            // Null means the name resolves to no tag or to a tag without a parent.
            if (VectorTags == null || Parent == null)
            {
                str = string.Format(StringTable.Graphics_Chart_InvalidTagInSerie, TagName, TagFullName);
                return null;
            }

            // Dynamic vectors are rejected and logged, as they have no fixed size to allocate for.
            if (VectorTags is DynamicVector)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Messages.RuntimeSource.System,
                    StringTable.Chart_DynamicVector);
                return null;
            }

            if (VectorTags is Vector1Dim) { n = (VectorTags as Vector1Dim).Size1.ValueInt; }
            else if (VectorTags is Vector2Dim) { n = (VectorTags as Vector2Dim).Size1.ValueInt * (VectorTags as Vector2Dim).Size2.ValueInt; } 
            else if (VectorTags is Vector3Dim) { n = (VectorTags as Vector3Dim).Size1.ValueInt * (VectorTags as Vector3Dim).Size2.ValueInt * (VectorTags as Vector3Dim).Size3.ValueInt; }
            else if (VectorTags is TagManager) { n = (VectorTags as TagManager).FlatTags.Count; }
            else { n = 1; }

            // Sized from the declared dimensions: a 3 x 4 two-dimensional vector gives 12 slots.
            // The fill loops below write one slot per element, so the enumerated element count
            // must not exceed this size.
            V = new string[n];

            if (VectorTags is TagManager)
            {
                count = 0;

                var ts = (VectorTags as TagManager).FlatTags;

                var ss = ts.GetEnumerator();
                try
                {
                    while (ss.MoveNext())
                    {
                        var s = ss.Current;

                        V[count] = s.Name.ValueString;
                        count++;
                    }
                }
                finally { if (ss != null) { ss.Dispose(); } }

                // For a manager, the names of all its flat tags are returned in enumeration order.
                return V;
            }
            if (VectorTags is AbstractVector)
            {
                (VectorTags as AbstractVector).Reset();

                while(((AbstractVector)VectorTags).MoveNext())
                {
                    var t = (VectorTags as AbstractVector).Current;

                    V[count] = ((ITag)t).Name.ValueString;
                    count++;
                }
                return V;
            }
            if (VectorTags is ITag)
            {
                V[0] = (VectorTags as ITag).Name.ValueString;
                return V;
            }
            return V;
        }
        private void ExpandTagReferences(ref string UnrolledName, string[] Indices)
        {
            int i;
            string index;
            string value;
            GeneralTagEnumerator GeneralTags;
            VectorTagEnumerator IndicesTags;
            TagManager Parent;
            ITag IndexTag;

            for (i = 0; i < Indices.Length; i++)
            {
                index = Indices[i];
                value = index;
                // Only indices holding an @ tag reference are resolved; literal indices stay as
                // they are in the name.
                if (!index.Contains("@")) { continue; }

                IndicesTags = new VectorTagEnumerator(index, null);
                IndicesTags.AllowTagInIndex = true;
                if (!IndicesTags.MoveNext()) { continue; }

                GeneralTags = new GeneralTagEnumerator(index, null);

                //with the parent's path
                object IndexSource = GeneralTags.FindTag(IndicesTags.Current);
                if (IndexSource == null) { GeneralTags.Dispose(); continue; }
                Parent = ((ITypeString)IndexSource).GetParent();

                if (IndicesTags.Current.IsValid)
                {
                    // Nested references inside this index are resolved first, so the final name
                    // can be looked up under the parent manager.
                    if (IndicesTags.Current.Indexes.Length != 0) { ExpandTagReferences(ref value, IndicesTags.Current.Indexes); }
                    if (IndicesTags.Current.Member != null && IndicesTags.Current.Member.Indexes.Length != 0) { ExpandTagReferences(ref value, IndicesTags.Current.Member.Indexes); }

                    //we retrieve the name of the tag
                    if (value.StartsWith("@")) { value = value.Substring(1); }
                    IndexTag = Parent.GetTag(value, false);
                    // An index whose tag is not found under the parent is left unreplaced in the
                    // name.
                    if (IndexTag == null) { continue; }

                    //Replace
                    var pos = UnrolledName.IndexOf(index); 
                    if (pos >= 0)
                    {
                        UnrolledName = UnrolledName.Remove(pos, index.Length); 
                        UnrolledName = UnrolledName.Insert(pos, IndexTag.Value.Value.ToString());
                    }
                }

                GeneralTags.Dispose();
                GeneralTags = null;
            }
        }
        private byte[] ReadFileChunk()
        {
            int n;

            if (fileStream == null) { return null; }
            if (pendingBuffer == null) { pendingBuffer = new byte[16384]; }

            // The first two bytes are kept free for a length header, so each chunk carries at most
            // 16382 payload bytes.
            n = fileStream.Read(pendingBuffer, 2, pendingBuffer.Length - 2);
            if (n <= 0) { return null; }
            // Big-endian byte count of the payload: 300 read bytes give 0x01 and 0x2C. The buffer
            // keeps its full 16384 length, so a reader must rely on this header to know how much
            // is valid.
            pendingBuffer[0] = (byte)(((n) & 0xFF00) >> 8);              
            pendingBuffer[1] = (byte)(n & 0x00FF);

                // The same buffer is reused on every call, so a returned chunk is overwritten by
                // the next read.
                return pendingBuffer;
        }
    }
}
