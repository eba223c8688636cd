/*
 * Reacts to kernel engine events for OPC UA client documents: it forwards enable changes, turns
 * trigger commands into OPC UA method calls, and writes changed tag values to the server either
 * inline or on a background task. The switch in OnEvent routes each event by its id, and every
 * case reads its payload from the event's Info by casting. The clientWrappers, itemsByGroup and
 * documents dictionaries are shared lookups keyed by channel name, document full name and
 * normalized document name. SubscribeDocumentItems and HasEnabledDocument are helpers that use the
 * same state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Kernel.Engine;
using Kernel.Tag;
using ConfigSuite.ProjectSettings;
using Kernel.Messages;
using Kernel.Helpers;

using LibUA.Core;

using LibUA;

namespace OPCUAClientEngine
{
    public partial class OPCUAClientEngine : AbstractEngine
    {
        /// <summary>
        /// Reads each item of the document's group once and, when the value is an array, asks the
        /// tag manager for vector tags sized to the array length and subscribes them. A null
        /// client, missing group table or unknown document returns without doing anything; items
        /// that read nothing or a non-array value are skipped.
        /// </summary>
        private void SubscribeDocumentItems(SVClientUaWrapper cliente, OPCUAClientEditor.OPCUADocument docOPC)
        {
            if (cliente == null)
                return;

            if (itemsByGroup == null)
                return;

            if (!itemsByGroup.TryGetValue(docOPC.FullNameDocument, out var items))
                return;

            foreach (var item in items)
            {
                var nodeId = NodeId.TryParse(item.ItemName);

                var myResult = cliente.Read(nodeId);

                if (myResult == null)
                    continue;

                if (myResult.Length == 0)
                    continue;

                var dataValue = myResult[0];

                if (dataValue == null)
                    continue;

                var array = dataValue.Value as Array;

                if (array == null)
                    continue;

                var tags = TagManager.GetVectorTags(item.Tag, array.Length);
                if (tags == null)
                    continue;

                for (var index = 0; index < tags.Count; index++)
                {
                    var tag = tags[index];

                    // An entry that is the item's own tag is not subscribed; every other tag is
                    // subscribed with its list position as its index.
                    if (item.Tag != tag)
                        item.Subscribe(this, tag, docOPC, index, true);
                }
            }
        }


        public override void OnEvent(Kernel.Tag.IEvent ev)
        {
            var context = new EventContext();
            context.Engine = this;

            switch ((EngineEventTypes)ev.Id)
            {
                case EngineEventTypes.EnableChanged:

                    // The document comes from an "as" cast, so an Info of another type passes
                    // null.
                    EnableChangedAsync(ev.Info as OPCUAClientEditor.OPCUADocument);
                    break;

                case EngineEventTypes.TriggerChanged:

                    // Info must hold exactly two strings, the client (channel) name and the
                    // command text; anything else ends the case silently.
                    string[] strArray = ev.Info as string[];

                    if(strArray == null) 
                        break;

                    if(strArray.Length != 2)
                        break;

                    var clientName = strArray[0];

                    var command = strArray[1];

                    if (!clientWrappers.TryGetValue(clientName, out var clientOpc))
                    {
                        break;
                    }

                    // The command is split on '#': method name first, then one token per input
                    // argument, then any output tag tokens. For example "Reset#5#@OUT" with one
                    // input argument parses "5" as input 0 and collects tag OUT as output 0.
                    string[] tagstokens = command.Split("#", StringSplitOptions.None);

                    var methodName = command.Length > 0 ? tagstokens[0] : command;

                    List<MethodItem> methodItems = clientOpc.GetMethodInfo(methodName);

                    // Only items passing IsObjectMethod count as input arguments and decide how
                    // many tokens are read as inputs.
                    var methodsOPC = methodItems.Where(MethodFilterCache.Instance.IsObjectMethod).ToList();

                    var methodsOPCComputados = methodItems.Where(MethodFilterCache.Instance.IsMethodCall).ToList();

                    // Inputs without a matching token stay null in this array.
                    var valuesTags = new object[methodsOPC.Count];

                    int index = 0;
                    while (index < methodsOPC.Count)
                    {
                        if (tagstokens.Length > index + 1)
                        {
                            var expression = tagstokens[index + 1];

                            if (expression != null)
                            {
                                var type = methodsOPC[index].Type;

                                // "@Name" reads the current value string of runtime tag Name; if
                                // no such tag exists, the text keeps its '@' and is parsed as is.
                                // A token in double quotes has its quotes removed.
                                if (expression.StartsWith('@'))
                                {
                                    ITag tag = TagManager.GetRuntimeTagFromTagName(expression.Substring(1)) as ITag;

                                    if (tag != null)
                                    {
                                        expression = tag.Value.ValueString;
                                    }
                                }
                                else if (expression.StartsWith("\"") && expression.EndsWith("\""))
                                {
                                    expression = expression.Substring(1, expression.Length - 2);
                                }

                                var ParsedValue = clientOpc.ParseValue(type, expression);

                                if (ParsedValue == null)
                                {
                                    // A value that fails to parse abandons the whole event, so no
                                    // method call is made.
                                    return;
                                }

                                valuesTags[index] = ParsedValue;
                            }
                        }

                        index++;
                    }

                    List<ITag> tagsTypes = null;

                    // Tokens after the inputs name the tags that receive the call's outputs; the
                    // list stays null when there are none.
                    if (tagstokens.Length > methodsOPC.Count + 1)
                    {
                        tagsTypes = new List<ITag>();

                        for (int tokenIndex = methodsOPC.Count + 1; tokenIndex < tagstokens.Length; tokenIndex++)
                        {
                            var tagToken = tagstokens[tokenIndex];

                            ITag tagWrite = null;

                            if (tagToken != null && tagToken.StartsWith('@'))
                            {
                                // The '@' is stripped from the name passed here, as in the input
                                // lookup; a token without '@' adds a null entry
                                // so positions still line up.
                                tagWrite = TagManager.GetRuntimeTagFromTagName(tagToken.Substring(1)) as ITag;
                            }

                            tagsTypes.Add(tagWrite);
                        }
                    }

                    clientOpc.Call(methodName, valuesTags, tagsTypes);

                    break;

                case EngineEventTypes.ValueChanged:
                    // Changes raised by this engine itself are ignored, so values it put into tags
                    // are not written back to the server.
                    if (ev.From != null && ev.From.Engine == this)
                        return;

                    // Info is expected as [item, document, flag]; a true flag stops the write
                    // after the index is set.
                    object[] args = ev.Info as object[];

                    if (args == null)
                        return;

                    context.Item = args[0] as OPCUAItem;

                    if (context.Item == null)
                    {
                        RuntimeLogger.LogInvalidEvent(LogLevel.MessageSeverity.Warning, RuntimeSource.OPCUA_Client, ev);
                        return;
                    }

                    OPCUAClientEditor.OPCUADocument docOpc = args[1] as OPCUAClientEditor.OPCUADocument;

                    if (!docOpc.EvaluateEnable())
                        return;

                    // Aux carries the element index for vector tags; a missing or non-numeric
                    // value falls back to 0.
                    if (!string.IsNullOrEmpty(ev.Aux) && int.TryParse(ev.Aux, out var currentIndex))
                    {
                        context.Item.CurrentIndex = currentIndex;
                    }
                    else
                    {
                        context.Item.CurrentIndex = 0;
                    }

                    if ((bool)args[2])
                        return;

                    var channelName = docOpc.GetChannelName(false);

                    if (!clientWrappers.ContainsKey(channelName))
                        return;

                    context.ItemName = docOpc.FullNameDocument;

                    context.Client = clientWrappers[channelName];

                    // Only the exact string "TRUE" writes synchronously here; any other value
                    // hands the write to the thread pool through RegisterItem.
                    if (docOpc.SyncWrite == "TRUE")
                    {
                        WriteItemValue(context.Client, context.Item, context.ItemName);
                        return;
                    }

                    // Each event builds its own context, so the background task does not share it
                    // with later events.
                    Task.Run(context.RegisterItem);
                    break;
            }


            return;
        }


        /// <summary>
        /// Returns true as soon as any document linked to the client evaluates as enabled, and
        /// false for a null client, no names or no enabled match.
        /// </summary>
        private bool HasEnabledDocument(SVClientUaWrapper opcClient)
        {
            if (opcClient == null)
            {
                return false;
            }

            var tagsOpcClient = opcClient.GetDocName();

            if (tagsOpcClient == null)
            {
                return false;
            }

            foreach (var tagName in tagsOpcClient)
            {
                var masterTagEnName = tagName.Replace(" ", "_").Replace("\\", "_").Replace("/", "_").Replace("-", "_").ToUpper();

                if (!documents.TryGetValue(masterTagEnName, out var doc))
                {
                    continue;
                }

                if (doc.EvaluateEnable())
                {
                    return true;
                }
            }


            return false;
        }

    }

}
