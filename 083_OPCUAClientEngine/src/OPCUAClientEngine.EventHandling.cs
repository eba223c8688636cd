/*
 * Handles engine events for OPC UA documents, using the shared `clients` map (keyed by channel
 * name) and `itemsByNode` map (keyed by document full name). After an evaluation ends, it records
 * the item's element index and writes the item's value through its channel's client, either inline
 * or on a background task. When a document's enable state changes, it subscribes the per-element
 * tags of each array-valued item. An initialize event parses a `#`-separated call text into typed
 * inputs and output tags, then invokes a server method.
 */
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using LibUA;
using LibUA.Core;
using OPCUAClientEditor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace OPCUAClientEngine
{
    public partial class OPCUAClientEngine : AbstractEngine
    {
        /// <summary>
        /// For each of the document's items, reads the node and continues only when the first value
        /// is an array. It then fetches vector tags sized to that array and subscribes each element
        /// with its position; for a 3-element array, tags at indices 0..2 are subscribed with index
        /// 0, 1 and 2.
        /// </summary>
        private void SubscribeDocumentItems(SVClientUaWrapper kepWrapper, OPCUADocument docOpcUa)
        {
            if (kepWrapper == null || itemsByNode == null)
                return;
            List<OPCUAItem> arrEnablers;
            if (!itemsByNode.TryGetValue(docOpcUa.FullNameDocument, out arrEnablers))
                return;
            foreach (OPCUAItem opcUaItem in arrEnablers)
            {
                NodeId nodeId = NodeId.TryParse(opcUaItem.ItemName);
                DataValue[] nodeValues = kepWrapper.Read(nodeId);
                if (nodeValues == null || nodeValues.Length == 0)
                    continue;
                DataValue obj = nodeValues[0];
                if (obj == null)
                    continue;
                Array array = obj.Value as Array;
                if (array == null)
                    continue;
                var listEnabler = TagManager.GetVectorTags(opcUaItem.Tag, array.Length);
                if (listEnabler == null)
                    continue;
                for (int index = 0; index < listEnabler.Count; ++index)
                {
                    ITag enablerTag = listEnabler[index];
                    // The item's own tag is skipped, so only the other element tags get
                    // subscriptions.
                    if (opcUaItem.Tag == enablerTag)
                        continue;
                    opcUaItem.Subscribe(this, enablerTag, docOpcUa, index, true);
                }
            }
        }

        public override void OnEvent(IEvent ev)
        {
            switch ((EngineEventTypes)ev.Id)
            {
                case EngineEventTypes.END_EVALUATION:
                    {
                        // Events raised by this engine itself are ignored.
                        if (ev.From != null && ev.From.Engine == this)
                            return;
                        // Info is read as an object array: [0] the item, [1] the document, [2] a
                        // bool last-tag flag.
                        object[] strArray1 = ev.Info as object[];
                        if (strArray1 == null)
                            return;
                        OPCUAItem info1 = strArray1[0] as OPCUAItem;
                        OPCUADocument docOpcUa = strArray1[1] as OPCUADocument;
                        if (!docOpcUa.EvaluateEnable())
                            return;
                        if (info1 == null)
                        {
                            RuntimeLogger.LogInvalidEvent(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, RuntimeSource.OPCUAClient, ev);
                            return;
                        }
                        int currentIndex;
                        // Aux carries the element index: "4" sets CurrentIndex to 4, while a
                        // missing or non-numeric Aux resets it to 0.
                        if (!string.IsNullOrEmpty(ev.Aux) && int.TryParse(ev.Aux, out currentIndex))
                            info1.CurrentIndex = currentIndex;
                        else
                            info1.CurrentIndex = 0;
                        bool lastTag = (bool)strArray1[2];
                        // When the flag is set, only the index is recorded and no write happens.
                        if (lastTag)
                            return;
                        string channelName = docOpcUa.GetChannelName(false);
                        if (clients == null || !clients.ContainsKey(channelName))
                            return;
                        string itemPath = docOpcUa.FullNameDocument;
                        SVClientUaWrapper wrapper = clients[channelName];
                        // Only the exact string "TRUE" writes on the calling thread. Any other
                        // value, including "true", queues the write with Task.Run without awaiting
                        // it, so OnEvent returns before the write finishes.
                        if (docOpcUa.SyncWrite == "TRUE")
                        {
                            WriteItemValue(wrapper, info1, itemPath);
                            return;
                        }
                        Task.Run(() => WriteItemValue(wrapper, info1, itemPath));
                        return;
                    }
                case EngineEventTypes.FMU_ENABLE_CHANGED:
                    EnableChangedAsync(ev.Info as OPCUADocument);
                    return;
                case EngineEventTypes.FMU_INITIALIZE:
                    {
                        // Info must hold exactly two strings: the channel name and the call text.
                        string[] info = ev.Info as string[];
                        if (info == null || info.Length != 2)
                            return;
                        string callText = info[1];
                        SVClientUaWrapper svClientUaWrapper;
                        if (!clients.TryGetValue(info[0], out svClientUaWrapper))
                            return;
                        // The call text is the method name, then the input arguments, then the
                        // output tag names, all separated by "#". For example, `M#"5"#TagA#Out`
                        // with two inputs passes "5" literally, the value of TagA, and binds Out
                        // as an output.
                        string[] callParts = callText.Split("#", StringSplitOptions.None);
                        string methodName = callText.Length > 0 ? callParts[0] : callText;
                        List<MethodItem> methodItems = svClientUaWrapper.GetMethodInfo(methodName);
                        // Only method items passing IsMethodTypeZero count as inputs, and their
                        // count sizes the argument array; an input with no matching part stays
                        // null.
                        List<MethodItem> list = methodItems.Where(IsMethodTypeZero).ToList();
                        object[] objArray = new object[list.Count];
                        for (int index = 0; index < objArray.Length; ++index)
                        {
                            if (callParts.Length <= index + 1)
                                continue;
                            string type = list[index].Type;
                            string fn = callParts[index + 1];
                            if (fn == null)
                                continue;
                            // A quoted argument is used literally with its quotes stripped
                            // ("\"12\"" becomes "12"). Otherwise it is treated as a tag name and
                            // replaced by that tag's value string, or kept as text if no non-dummy
                            // tag resolves.
                            if (fn.StartsWith("\"") && fn.EndsWith("\""))
                            {
                                fn = fn.Substring(1, fn.Length - 1 - 1);
                            }
                            else
                            {
                                ITag runtimeTag = TagManager.GetRuntimeTagFromTagName(fn) as ITag;
                                if (runtimeTag != null && !TagManager.IsDummyTag((ITypeString)runtimeTag))
                                    fn = runtimeTag.Value.ValueString;
                            }
                            object obj = svClientUaWrapper.ParseValue(type, fn);
                            // If any argument fails to parse to its declared type, the whole call
                            // is abandoned.
                            if (obj == null)
                                return;
                            objArray[index] = obj;
                        }
                        List<ITag> outputTags = null;
                        // Parts after the name and inputs name output tags. An unresolved or dummy
                        // tag adds null, which keeps each output at its position; with one input,
                        // `M#a#T1#T2` yields outputs T1 and T2.
                        if (callParts.Length > list.Count + 1)
                        {
                            outputTags = new List<ITag>();
                            for (int index1 = list.Count + 1; index1 < callParts.Length; ++index1)
                            {
                                ITag ia = null;
                                string tagName = callParts[index1];
                                if (tagName != null)
                                {
                                    ITag runtimeTagFromTagName = TagManager.GetRuntimeTagFromTagName(tagName) as ITag;
                                    if (runtimeTagFromTagName != null && !TagManager.IsDummyTag((ITypeString)runtimeTagFromTagName))
                                        ia = runtimeTagFromTagName;
                                }
                                outputTags.Add(ia);
                            }
                        }
                        svClientUaWrapper.Call(methodName, objArray, outputTags);
                        return;
                    }
                default:
                    return;
            }
        }

        /// <summary>
        /// Neither branch awaits anything. The non-"TRUE" path starts the subscription on the
        /// thread pool and completes immediately, and the caller in OnEvent does not await the
        /// returned task either.
        /// </summary>
        public async Task EnableChangedAsync(OPCUADocument docOpcUa)
        {
            // The client is looked up by the channel name, as elsewhere.
            if (docOpcUa.SyncWrite == "TRUE")
            {
                SubscribeDocumentItems(clients[docOpcUa.GetChannelName(false)], docOpcUa);
                return;
            }
            Task.Run(() => SubscribeDocumentItems(clients[docOpcUa.GetChannelName(false)], docOpcUa));
        }
    }
}
