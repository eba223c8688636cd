/*
 * Reads OPC UA node values into runtime tags, one node per call. Read checks the client and the
 * pending action, parses the item string as a NodeId and reads that node's Value attribute. It
 * then sets the tag's quality and value, reports a driver status for each entry in Documents and
 * logs the result. ReadAll runs Read for each entry of a dictionary that maps tags to their item
 * strings.
 */
using ConfigSuite;
using LibUA.Core;
using Kernel.Helpers;
using System;
using System.Collections.Generic;
using SLogger = Kernel.Helpers.RuntimeLogger;
using Kernel;
using Kernel.Tag;
using Kernel.Messages;
using ConfigSuite.Internationalization;

namespace LibUA
{
    public partial class SVClientUaWrapper
    {
        #region Public
        public void Read(string item, ITag tag)
        {
            DataValue[] values = null;
            string OPCAddress = default;
            string message = default;
            try
            {
                if (!CheckClient())
                    return;

                if (uaClient == null)
                    return;

                // Returns without reading while any action other than NONE, Read or READ_ALL is
                // pending, so the tag keeps its previous value and quality.
                if (PendingAction != Actions.NONE && PendingAction != Actions.Read && PendingAction != Actions.READ_ALL)
                    return;

                // When the client reports it is not connected, the tag is marked Bad and a Debug
                // message is logged.
                if (!uaClient.IsConnected)
                {
                    if (Documents != null)
                        foreach (string document in Documents)
                            UpdateDriverStatusByDocName(5, 1, document);

                    tag.Quality.Value = (int)EnumQuality.Bad;
                    OPCAddress = uaClient.Target + (string.IsNullOrEmpty(uaClient.Path) ? "" : "/" + uaClient.Path);
                    message = string.Format(StringTable.OPCUAClient_Read_Error, "Server is not connected", OPCAddress, tag.CommUri.Item);
                    SLogger.Log(ProjectSettings.LogLevel.MessageSeverity.Debug, RuntimeSource.OPCUA_Client, message);
                }

                values = null;
                // TryParse yields null for a malformed item string, which the next branch treats
                // as a configuration error and logs at Error severity.
                NodeId nodeId = NodeId.TryParse(item);

                if (nodeId == null)
                {
                    message = string.Format(StringTable.OPCUAClient_Read_Error, item, StringTable.OPCUaClient_InvalidNodeId);
                    SLogger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.OPCUA_Client, message);
                    tag.Quality.Value = (int)EnumQuality.Bad;

                    if (Documents != null)
                        foreach (string document in Documents)
                            UpdateDriverStatusByDocName(2, 1, document);
                    return;
                }

                // Only the Value attribute of the single node is requested, so values holds at
                // most one entry of interest.
                uaClient.Read(new[] { new ReadValueId(nodeId, NodeAttribute.Value, null, default(QualifiedName)) }, out values);

                // If the read returns no values, the tag's quality and value are left unchanged
                // and nothing is logged.
                if (values != null && values.Length > 0)
                {
                    if (Documents != null)
                        foreach (string document in Documents)
                            UpdateDriverStatusByDocName(0, 1, document);

                    // In OPC UA the top bit of a status code marks Bad severity. A value like
                    // 0x40000000 (Uncertain) leaves it clear, so it falls through and is stored as
                    // Good.
                    if (values[0].StatusCode.HasValue && ((uint)values[0].StatusCode.Value & 0x80000000) != 0)
                    {
                        tag.Quality.Value = (int)EnumQuality.Bad;
                        OPCAddress = uaClient.Target + (string.IsNullOrEmpty(uaClient.Path) ? "" : "/" + uaClient.Path);
                        message = string.Format(StringTable.OPCUAClient_Read_Error, "Bad status code 0x" + ((uint)values[0].StatusCode.Value).ToString("X8"), OPCAddress, tag.CommUri.Item);
                        SLogger.Log(ProjectSettings.LogLevel.MessageSeverity.Debug, RuntimeSource.OPCUA_Client, message);
                        return;
                    }

                    tag.Quality.Value = (int)EnumQuality.Good;
                    // EngineInfo.Info is overwritten on each read with the tag's server and group
                    // before the value is passed along with it.
                    uaClient.EngineInfo.Info = tag.CommUri.Server + "_" + tag.CommUri.Group;
                    tag.SetValueWithEngineInfo(values[0].Value, uaClient.EngineInfo);
                    OPCAddress = uaClient.Target + (string.IsNullOrEmpty(uaClient.Path) ? "" : "/" + uaClient.Path);
                    message = string.Format(StringTable.OPCUAClient_Read, OPCAddress, tag.CommUri.Item, values[0].Value);
                    SLogger.Log(ProjectSettings.LogLevel.MessageSeverity.Debug, RuntimeSource.OPCUA_Client, message);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the steps above marks the tag Bad and is logged at Debug
                // severity rather than rethrown.
                tag.Quality.Value = (int)EnumQuality.Bad;

                if (Documents != null)
                    foreach (string document in Documents)
                        UpdateDriverStatusByDocName(6, 1, document);

                OPCAddress = uaClient.Target + (string.IsNullOrEmpty(uaClient.Path) ? "" : "/" + uaClient.Path);
                message = string.Format(StringTable.OPCUAClient_Read_Error, ex.Message, OPCAddress, tag.CommUri.Item);
                SLogger.Log(ProjectSettings.LogLevel.MessageSeverity.Debug, RuntimeSource.OPCUA_Client, message);
            }
        }
        /// <summary>
        /// Items are read one at a time in dictionary order. An empty dictionary reads nothing.
        /// </summary>
        public void ReadAll(Dictionary<ITag, string> dic)
        {
            foreach (KeyValuePair<ITag, string> item in dic)
                Read(item.Value, item.Key);
        }
        #endregion
    }
}
