/*
 * Writes one tag value to an OPC UA server node and reports the result through tag quality, the
 * driver status for a document and the runtime log. Write turns the item string into a NodeId,
 * checks it with a browse, then builds the value to send. That value is either parsed from the
 * tag, or, when the item carries an array index, the node's current array read back with one
 * element replaced. GetValueAsString and NormalizeDecimalSeparator give that element text whose
 * decimal separator matches the current culture.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings.LogLevel;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using LibUA.Core;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using Action = Kernel.Helpers.Actions;
using Array = System.Array;


namespace LibUA
{
    public partial class SVClientUaWrapper
    {
        #region Public Methods
        /// <summary>
        /// Returns null when the client check fails, when the node cannot be parsed or browsed, or
        /// when the parsed value equals the old one. On success it returns the server's per-item
        /// status codes. After a failed write or an exception, it returns whatever the write call
        /// left in stCodes_Return.
        /// </summary>
        public uint[] Write(string item, ITag tag, int currentIndex, string docName)
        {
            bool                                    failed;
            uint[]                                  stCodes_Return                  = null;
            #region stCodes_Temp_Vars
            string                                  serializedUrl;
            BrowseResult[]                          browse;
            DataValue[]                             values;
            NodeId                                  nodeId;
            object                                  writeValue;
            object                                  oldValue;
            object                                  valueForArray;
            Array                                   arrayValue;
            int                                     posicionArray;
            string                                  stCodeString;
            string                                  message;
            StatusCode                              returnCode;
            #endregion
            
            try
            {
                if (CheckClient() == false)
                {
                    return null;
                }

                if (uaClient == null)
                {
                    return null;
                }

                PendingAction = Action.Write;

                if (PendingAction != Action.Write && PendingAction != Action.WriteRead && PendingAction != Action.WriteAndConfirm)
                {
                    return null;
                }

                failed              = false;
                // GetArrayIndex takes item by reference and may change it before node parsing; a
                // negative index selects the scalar path below.
                posicionArray       = TagManager.GetArrayIndex(ref item);
                nodeId              = NodeId.TryParse(item);

                if (nodeId == null)
                {
                    failed          = true;
                }
                else
                {
                    browse          = null;
                    // A browse that throws counts the same as one that returns null, so the node
                    // is treated as invalid.
                    try
                    {
                        browse      = Browse(nodeId, false, BrowseDirection.Both);
                    }
                    catch
                    {}

                    if (browse == null)
                    {
                        failed      = true;
                    }
                }

                // Invalid or unbrowsable nodes never reach the server write. The tag is marked bad
                // and driver status code 12 is set, apart from code 11 for a write failure and
                // code 13 for an exception.
                if (failed)
                {
                    Thread.Sleep(100);
                    tag.Quality.Value   = 0;
                    UpdateDriverStatusByDocName(12, 2, docName);

                    // Target plus Path, with a slash only when Path is not empty, gives the server
                    // location shown in log messages.
                    serializedUrl       = uaClient.Target +
                                            (string.IsNullOrEmpty(uaClient.Path) ? "" : "/" + uaClient.Path);
                    message             = string.Format(StringTable.OPCUAClient_Write_Error, StringTable.OPCUaClient_InvalidNodeId, serializedUrl, tag.CommUri.Item);
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.OPCUA_Client, message);
                    return null;
                }

                #region Prepare Write Value
                writeValue          = null;
                if (posicionArray < 0)
                {
                    oldValue        = null;
                    writeValue      = GetValueParsed(nodeId, tag, currentIndex, ref oldValue);
                    // The write is skipped, and null returned instead of status codes, when the
                    // value from GetValueParsed equals oldValue.
                    if (oldValue != null && oldValue.Equals(writeValue))
                    {
                        return null;
                    }
                }
                else
                {
                    // One array element is written by reading the whole current array, replacing
                    // one slot and writing the array back.
                    values          = Read(nodeId);
                    if (values != null && values.Length > 0 && values[0] != null)
                    {

                        arrayValue = values[0].Value as Array;
                        // The index must fall inside the array that was read; an empty array or an
                        // index past its end leaves writeValue null.
                        if (arrayValue != null && posicionArray < arrayValue.Length)
                        {

                            // The converter comes from the runtime type of element 0, so for an
                            // Int32 array the tag text is converted to Int32.
                            valueForArray = TypeDescriptor.GetConverter( 
                                arrayValue.GetValue(0).GetType()).ConvertFromString(
                                        GetValueAsString(tag));
                            arrayValue.SetValue(valueForArray, posicionArray);
                            writeValue = arrayValue;
                        }
                    }
                }
                // Fallback for both paths: when no parsed or array value was produced, the tag's
                // raw value is written.
                if (writeValue == null)
                {
                    writeValue     = tag.Value.Value;
                }
                #endregion

                // A single WriteValue targets the Value attribute with no index range, so the
                // whole array is sent even when only one element changed.
                returnCode      = uaClient.Write(new WriteValue[] {
                    new WriteValue(nodeId, NodeAttribute.Value, null,
                    new DataValue(writeValue))}, out stCodes_Return);

                // Status code 0 is Good in OPC UA, so success needs both a Good service result and
                // a Good first item code.
                if (returnCode == StatusCode.Good && stCodes_Return != null && stCodes_Return.Length > 0 && stCodes_Return[0] == 0)
                {
                    UpdateDriverStatusByDocName(0, 2, docName);

                    serializedUrl   = uaClient.Target +
                                        (string.IsNullOrEmpty(uaClient.Path) ? "" : "/" + uaClient.Path);
                    message         = string.Format(StringTable.OPCUAClient_Write, serializedUrl, tag.CommUri.Item, writeValue);
                    RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.OPCUA_Client, message);
                    return stCodes_Return;
                }

                Thread.Sleep(100);
                tag.Quality.Value   = 0;
                UpdateDriverStatusByDocName(11, 2, docName);

                serializedUrl       = uaClient.Target +
                                        (string.IsNullOrEmpty(uaClient.Path) ? "" : "/" + uaClient.Path);

                // When the service call itself was Good, the item's own non-zero code is the more
                // specific reason; otherwise the service result is logged.
                if (returnCode == StatusCode.Good && stCodes_Return != null && stCodes_Return.Length > 0 && stCodes_Return[0] != 0)
                {
                    stCodeString    = stCodes_Return[0].ToString();
                }
                else
                {
                    stCodeString    = returnCode.ToString();
                }

                message             = string.Format(StringTable.OPCUAClient_Write_Error, stCodeString, serializedUrl, tag.CommUri.Item);
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.OPCUA_Client, message);
            }
            catch (System.Exception ex)
            {
                // Exceptions are logged, not rethrown: driver status gets code 13 and the tag is
                // marked bad.
                UpdateDriverStatusByDocName(13, 2, docName);
                tag.Quality.Value   = 0;

                serializedUrl       = uaClient.Target +
                                        (string.IsNullOrEmpty(uaClient.Path) ? "" : "/" + uaClient.Path);
                message             = string.Format(StringTable.OPCUAClient_Write_Error, ex.Message, serializedUrl, tag.CommUri.Item);
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.OPCUA_Client, message);
            }
            finally
            {
                // This runs on every exit, including the early null returns, so PendingAction is
                // always reset to NONE.
                PendingAction = Action.NONE;
            }
            return stCodes_Return;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Returns an empty string for a null tag; only Float tags have their text passed through
        /// NormalizeDecimalSeparator.
        /// </summary>
        private string GetValueAsString(ITag tag)
        {
            string  value_kt;
            
            value_kt = "";

            if (tag != null)
            {
                value_kt        = tag.Value.ValueString;
                if (tag.Type == EnumTagType.Float)
                {
                    value_kt    = NormalizeDecimalSeparator(value_kt);
                }
                return value_kt;
            }

            return value_kt;
        }

        /// <summary>
        /// Replaces every '.' with ',' or the reverse to match the current culture's decimal
        /// separator, so "3.5" becomes "3,5" under a comma culture. Null is returned unchanged, and
        /// cultures with any other separator leave the text as it is.
        /// </summary>
        private string NormalizeDecimalSeparator(string strNumber)
        {
            string  result;
            
            result  = strNumber;

            if (result == null)
            {
                return result;
            }

            if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
            {
                if (result.Contains("."))
                {
                    result  = result.Replace(".", ",");
                }
            }
            else if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
            {
                if (result.Contains(","))
                {
                    result  = result.Replace(",", ".");
                }
            }

            return result;
        }
        #endregion
    }
}
