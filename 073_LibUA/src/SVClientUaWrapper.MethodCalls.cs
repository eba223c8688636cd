/*
 * Reads OPC UA method argument metadata and invokes methods through the connected uaClient.
 * GetMethodInfo resolves a method node's InputArguments and OutputArguments children, and
 * ReadMethodArguments turns each child's value into MethodItem entries marked Input or Output.
 * Call finds the method's parent object, sends one CallMethodRequest and copies the outputs into
 * the supplied tags by position. When there is no connected client, both public methods return
 * early, with an empty list or BadNotConnected.
 */
using ConfigSuite.ProjectSettings;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using LibUA.Core;
using LibUA;
using ConfigSuite.Internationalization;
using System.Net.Sockets;
using Kernel.Helpers;

namespace LibUA
{
    public partial class SVClientUaWrapper
    {
        public List<MethodItem> GetMethodInfo(string nodeMethod)
        {
            List<MethodItem> result = new List<MethodItem>();

            // A missing node string or a missing or disconnected client gives an empty list
            // instead of a server request.
            if (string.IsNullOrEmpty(nodeMethod) || uaClient == null || !uaClient.IsConnected)
                return result;

            var parent = NodeId.TryParse(nodeMethod);

            // The order matters: the switch below takes result index 0 as inputs and index 1 as
            // outputs.
            BrowsePath[] paths = new BrowsePath[]
            {
                new BrowsePath(parent,new RelativePathElement[] { new RelativePathElement(null,false,false,new QualifiedName("InputArguments"))}),
                new BrowsePath(parent,new RelativePathElement[] { new RelativePathElement(null,false,false,new QualifiedName("OutputArguments"))})
            };

            BrowsePathResult[] pathResults;

            var test = uaClient.TranslateBrowsePathsToNodeIds(paths, out pathResults);

            if (pathResults != null)
            {
                for (int i = 0; i < pathResults.Length; i++)
                {
                    var p = pathResults[i];
                    // A failed translation, such as for a method with no inputs, drops only that
                    // group of arguments.
                    if (p.StatusCode != StatusCode.Good)
                        continue;

                    switch (i)
                    {
                        case 0://inputarguments
                            if (p.Targets.Length == 0)
                                continue;

                            // Only the first target is used if the path resolves to more than one
                            // node.
                            NodeId nodeId1 = p.Targets[0].Target;
                            result.AddRange(ReadMethodArguments(nodeId1, Kernel.Helpers.OpcUaMethodItemType.Input));

                            continue;
                        case 1://outputarguments
                            if (p.Targets.Length == 0)
                                continue;

                            NodeId nodeId2 = p.Targets[0].Target;

                            result.AddRange(ReadMethodArguments(nodeId2, Kernel.Helpers.OpcUaMethodItemType.Output));
                            continue;
                        default:
                            continue;
                    }
                }
            }

            return result;
        }

        private List<MethodItem> ReadMethodArguments(NodeId argumentsId, Kernel.Helpers.OpcUaMethodItemType methodType)
        {
            List<MethodItem> result = new List<MethodItem>();

            if (argumentsId != null)
            {
                DataValue[] oValue = null;
                if (argumentsId != null)
                    uaClient.Read(new ReadValueId[] { new ReadValueId(argumentsId, NodeAttribute.Value, null, new QualifiedName()) }, out oValue);
                // A null read result is treated as no values, so the list stays empty.
                foreach (var inValue in oValue ?? new DataValue[0])
                {
                    if (inValue.Value is ExtensionObject[])
                    {
                        ExtensionObject[] args = (ExtensionObject[])inValue.Value;
                        foreach (var arg in args)
                        {
                            // Decoding the raw body lets Payload become an Argument; payloads of
                            // any other type are skipped.
                            arg.TryDecodeByteString();
                            if (arg.Payload is Argument)
                            {
                                Argument arg1 = (Argument)arg.Payload;
                                // A null DataType falls back to numeric identifier 12. The
                                // identifier is cast to UAConst and stored as the enum's name.
                                MethodItem item = new MethodItem() { Name = arg1.Name, Description = arg1.Description?.Text, Type = ((UAConst)(arg1.DataType == null ? 12 : arg1.DataType.NumericIdentifier)).ToString(), MethodType = methodType };
                                result.Add(item);
                            }
                        }
                    }
                }
            }

            return result;
        }

        public StatusCode Call(string methodName, object[] args, List<ITag> itagsResult)
        {
            if (uaClient == null || uaClient == null || !uaClient.IsConnected)
                return StatusCode.BadNotConnected;

            StatusCode statusCode;

            var nodeId = NodeId.TryParse(methodName);
            // The method's parent node is sent as the object that the method is called on.
            var parent = GetParentNode(nodeId);

            CallMethodRequest[] methodsToCall = new CallMethodRequest[]
            {
                new CallMethodRequest(parent,nodeId,args)
            };

            CallMethodResult[] results;

            // Only one request is sent, so only results[0] is read below.
            statusCode = uaClient.Call(methodsToCall, out results);

            //result to itags
            if (itagsResult != null && statusCode == StatusCode.Good && results.Length > 0)
            {
                CallMethodResult result = results[0];

                // Outputs map to tags by position. For example, 3 outputs and 2 tags fill tags 0
                // and 1 and drop output 2. Extra tags and null entries are left unchanged.
                for (int j = 0; j < result.Outputs.Length; j++)
                {
                    if (itagsResult.Count <= j)
                        break;

                    var outParam = result.Outputs[j];

                    if (itagsResult[j] != null)
                        itagsResult[j].Value.Value = outParam;
                }
            }

            // The status of the Call service itself is returned, whether or not any tags were
            // filled.
            return statusCode;
        }
    }
}
