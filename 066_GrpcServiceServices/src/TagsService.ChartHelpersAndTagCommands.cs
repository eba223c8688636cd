/*
 * Resolves a chart series expression to the names of the tags it refers to, and serves gRPC calls
 * that start or stop tag simulation, remove tag communication and list manager names through
 * static TagManager members. GetTagsString first calls ReplaceIndexes, which calls itself for
 * nested indexes, so that '@' tag references inside indexes become literal values before the tag
 * is looked up. ReadProtocolPackage reads from the shared protocolPackageInputStream into the
 * shared protocolPackageBytesArray and puts a two-byte length header in front of the data.
 */
using Grpc.Core;
using GrpcProto.Protos;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GrpcService.Services
{
    /// <summary>
    /// Agrupa os serviços relacionados à funcionalidade de Tags.
    /// </summary>
    public partial class TagsService : Tags.TagsBase
    {
        /// <summary>
        /// Retorna os nomes das tags referenciadas pelo dado.
        /// </summary>
        private string[] GetTagsString(string val, string serieName)
        {
            String mComplete = val;
            Object instance = null;
            TagManager parent = null;

            VectorTagEnumerator enumerator = new VectorTagEnumerator(mComplete);
            enumerator.AllowTagInIndex = true;
            if (enumerator.MoveNext())
            {
                if (enumerator.Current.Indexes.Length != 0)
                {
                    ReplaceIndexes(ref val, enumerator.Current.Indexes);
                }
                if (enumerator.Current.Member != null && enumerator.Current.Member.Indexes.Length != 0)
                {
                    ReplaceIndexes(ref val, enumerator.Current.Member.Indexes);
                }
                enumerator = new VectorTagEnumerator(val);
                enumerator.AllowTagInIndex = true;
                if (enumerator.MoveNext())
                {
                    GeneralTagEnumerator tagsEnumerator = new GeneralTagEnumerator(val);
                    if (tagsEnumerator.MoveNext())
                    {
                        // The tag is looked up only when the general parser reports NoError;
                        // otherwise instance stays null and the method returns null below.
                        KeyValuePair<EnumTagStringErrors, String> errorCode = tagsEnumerator.Current.ErrorCode;
                        if (errorCode.Key == EnumTagStringErrors.NoError)
                        {
                            instance = tagsEnumerator.FindTag(enumerator.Current);
                        }
                    }
                    tagsEnumerator.Dispose();
                }
            }

            if (instance != null)
            {
                parent = ((ITypeString)instance).GetParent();
            }

            // A tag that cannot be resolved, or that has no parent manager, gives null instead of
            // an array, so callers must handle null.
            if (instance == null || parent == null)
            {
                String msg = String.Format(ConfigSuite.Internationalization.StringTable.Graphics_Chart_InvalidTagInSerie, val, serieName);
                return null;
            }

            // Dynamic vectors are not expanded into names; an Info entry is logged and null is
            // returned.
            if (instance is DynamicVector)
            {
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, RuntimeSource.System, ConfigSuite.Internationalization.StringTable.Chart_DynamicVector);
                return null;
            }
            // The array length is the product of the vector's dimension sizes; for example, a
            // Vector2Dim of 3 by 4 gives 12 names. A TagManager gives its flat tag count, and
            // anything else gives 1.
            Int32 count = 0;
            String[] array;
            if (instance is Vector1Dim) //dimensionalizacao do array.
            {
                count = (instance as Vector1Dim).Size1.ValueInt;
            }
            else if (instance is Vector2Dim)
            {
                count = (instance as Vector2Dim).Size1.ValueInt * (instance as Vector2Dim).Size2.ValueInt;
            }
            else if (instance is Vector3Dim)
            {
                count = (instance as Vector3Dim).Size1.ValueInt * (instance as Vector3Dim).Size2.ValueInt * (instance as Vector3Dim).Size3.ValueInt;
            }
            else if (instance is TagManager)
            {
                count = (instance as TagManager).FlatTags.Count;
            }
            else
            {
                count = 1;
            }
            array = new String[count];

            // TagManager is tested before AbstractVector and ITag, so a manager is expanded into
            // its flat tags in their enumeration order.
            if (instance is TagManager)
            {
                IEnumerable<ITag> flatTags = (instance as TagManager).FlatTags;
                Int32 index = 0;
                foreach (ITag tag in flatTags)
                {
                    array[index] = tag.Name.ValueString;
                    index++;
                }
            }
            else if (instance is AbstractVector)
            {
                Int32 index = 0;
                (instance as AbstractVector).Reset();
                while ((instance as AbstractVector).MoveNext())
                {
                    array[index] = ((instance as AbstractVector).Current as ITag).Name.ValueString;
                    index++;
                }
            }
            else if (instance is ITag)
            {
                // A scalar tag fills the single slot; an instance that matches none of these
                // branches returns a one-element array whose entry stays null.
                array[0] = (instance as ITag).Name.ValueString;
            }
            return array;
        }

        /// <summary>
        /// Substitui o(s) índice(s) na string com os que vêm do parâmetros.
        /// </summary>
        private void ReplaceIndexes(ref String indexMessage, String[] indexToReplace)
        {
            Int32 i;
            Int32 position;
            String idxValue;
            String idx;
            VectorTagEnumerator enumerator;
            GeneralTagEnumerator tagsEnumerator;
            Object o;
            ITag tag;
            TagManager tagmanager;
            // Only index strings that contain '@' are treated as tag references; all other indexes
            // are left unchanged in indexMessage.
            for (i = 0; i < indexToReplace.Length; i++)
            {
                idxValue = indexToReplace[i];
                idx = idxValue;
                if (!idxValue.Contains('@'.ToString()))
                {
                    continue;
                }
                enumerator = new VectorTagEnumerator(idxValue);
                enumerator.AllowTagInIndex = true;
                if (!enumerator.MoveNext())
                {
                    continue;
                }
                tagsEnumerator = new GeneralTagEnumerator(idxValue);
                // If the reference does not resolve, the index text is left as it is and the next
                // index is tried.
                o = tagsEnumerator.FindTag(enumerator.Current);
                if (o == null)
                {
                    tagsEnumerator.Dispose();
                    continue;
                }
                // The parent manager of the resolved object is used below to fetch the index tag
                // by its bare name.
                tagmanager = ((ITypeString)o).GetParent();
                if (enumerator.Current.IsValid)
                {
                    // idx is a working copy, so any nested '@' indexes in it are replaced first.
                    // idxValue keeps the original text that is searched for in indexMessage.
                    if (enumerator.Current.Indexes.Length != 0)
                    {
                        ReplaceIndexes(ref idx, enumerator.Current.Indexes);
                    }
                    if (enumerator.Current.Member != null && enumerator.Current.Member.Indexes.Length != 0)
                    {
                        ReplaceIndexes(ref idx, enumerator.Current.Member.Indexes);
                    }
                    // The leading '@' is removed because GetTag receives the name without it.
                    if (idx.StartsWith('@'.ToString()))
                    {
                        idx = idx.Substring(1);
                    }
                    tag = tagmanager.GetTag(idx, false);
                    if (tag == null)
                    {
                        continue;
                    }
                    // Only the first occurrence is replaced. For example, with index "@Idx" and
                    // tag Idx holding 2, "Vec[@Idx]" becomes "Vec[2]".
                    position = indexMessage.IndexOf(idxValue);
                    if (position >= 0)
                    {
                        indexMessage = indexMessage.Remove(position, idxValue.Length);
                        indexMessage = indexMessage.Insert(position, tag.Value.Value.ToString());
                    }
                }
                tagsEnumerator.Dispose();
            }
        }

        /// <summary>
        /// Lê um pacote da camada de protocolo.
        /// </summary>
        /// <returns></returns>
        private Byte[] ReadProtocolPackage()
        {
            int package_content_length;
            // Without an input stream there is nothing to read, so null is returned.
            if (protocolPackageInputStream == null)
            {
                return null;
            }
            // The buffer is allocated once and reused, so each call overwrites the previous
            // package and callers must consume it before reading again.
            if (protocolPackageBytesArray == null)
            {
                protocolPackageBytesArray = new Byte[16384];
            }
            //Lê o conteúdo do pacote
            package_content_length = protocolPackageInputStream.Read(protocolPackageBytesArray, 2, protocolPackageBytesArray.Length - 2);
            // A read count of zero or less is treated as no package.
            if (package_content_length <= 0)
            {
                return null;
            }
            // The length is stored high byte first; for example, 300 becomes 0x01 then 0x2C. The
            // largest possible count, 16382, fits in these 16 bits.
            protocolPackageBytesArray[0] = (Byte)((package_content_length & 0xFF00) >> 8);
            protocolPackageBytesArray[1] = (Byte)((package_content_length & 0x00FF));

            // The whole buffer is returned, and only the first 2 + length bytes are valid for this
            // package.
            return protocolPackageBytesArray;
        }

        /// <summary>
        /// Inicia/para uma simulação de uma tag.
        /// </summary>
        public override Task<StartStopTagSimulationReply> StartStopTagSimulation(StartStopTagSimulationRequest request, ServerCallContext context)
        {
            // The tag name and start/stop flag are passed straight to TagManager, and an empty
            // reply is returned.
            TagManager.StartStopTagSimulation(request.TagName, request.StartSimulation);

            return Task.FromResult(new StartStopTagSimulationReply
            {
            });
        }

        /// <inheritdoc cref="Tags.TagsBase.RemoveTagCommunication(RemoveTagCommunicationRequest, ServerCallContext)"/>
        public override Task<RemoveTagCommunicationReply> RemoveTagCommunication(RemoveTagCommunicationRequest request, ServerCallContext context)
        {
            // The work is delegated to TagManager by tag name, and the reply carries no data.
            TagManager.RemoveTagCommunication(request.TagName);

            return Task.FromResult(new RemoveTagCommunicationReply
            {
            });
        }

        /// <inheritdoc cref="Tags.TagsBase.RetrieveAllManagersNames(RetrieveAllManagersNamesRequest, ServerCallContext)"/>
        public override Task<RetrieveAllManagersNamesReply> RetrieveAllManagersNames(RetrieveAllManagersNamesRequest request, ServerCallContext context)
        {
            var names = new List<string>();

            // The reply holds the keys of TagManager.Managers, in that collection's enumeration
            // order.
            foreach (var manager in TagManager.Managers)
            {
                names.Add(manager.Key);
            }

            return Task.FromResult(new RetrieveAllManagersNamesReply
            {
                Managers = { names.ToArray() },
            });
        }
    }
}
