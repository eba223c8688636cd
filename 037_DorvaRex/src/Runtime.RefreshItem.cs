using libplctag;
using System;
using System.Collections.Generic;
using System.Threading;

namespace DorvaRex
{
    /// <summary>
    /// Class that is instantiated by Syncvault and that runs the driver
    /// </summary>
    public partial class Runtime
    {
        /// <summary>
        /// Function to initialize the items writen in the config.json file with the appropriate variables (the tag variable)
        /// </summary>
        /// <param name="i"> The item we have to initialize, where we need to write the information </param>
        /// <param name="read"> A boolean variable that indicates if we need to initialize a reading or a writing tag</param>
        private void RefreshItem(DriverItem i, bool read)
        {
            Dictionary<DriverItem, Tag> readWrite = read ? tagsByItem : pendingTags;
            // No tag is created while allowInit is true.
            if (readWrite == null || i == null || string.IsNullOrEmpty(i.Address) || allowInit)
                return;

            //restrict limits to each item we have to read
            lock (readWrite)
            {
                try
                {
                    // Read and write attempts are tracked apart. Each flag is set before the tag
                    // is built, so a failed item is not tried again. The only exception is a write
                    // timeout, which clears its flag.
                    if (read ? i.triedAddRead : i.triedAddWrite) return;
                    if (readWrite.ContainsKey(i)) return;

                    if (read) i.triedAddRead = true;
                    else i.triedAddWrite = true;

                    PlcType type = GetPlcType();

                    var gateway = configuration.Ip.Split(',');

                    bool isArray = i.Address.TrimEnd().EndsWith("]");
                    int elementSize = GetDataTypeSize(i.TagType, GetPlcFamily(configuration.Model), isArray);

                    int quantity = 1;
                    // A failed parse leaves quantity at 0, so it is reset here.
                    if (int.TryParse(i.Quantity, out quantity) is false)
                    {
                        quantity = 1;
                    }

                    //BOOL arrays are read as words, so the element count is the amount of words holding the bits
                    if (quantity > 1 && i.TagType == "BOOL" && GetPlcFamily(configuration.Model) != 1)
                    {
                        // Bits per word: 16 for every family but 0, and 32 for family 0 only when
                        // the address ends in "]". Otherwise it is -1 and the count is left as is.
                        // Family 1 never reaches this line.
                        int bitsPerElement = GetPlcFamily(configuration.Model) != 0 ? 16 : (isArray ? 32 : -1);
                        if (bitsPerElement != -1)
                        {
                            // Rounds up, so a part-filled word still counts. For example, 20 BOOLs
                            // at 16 bits gives 1 word plus a remainder, so 2 words.
                            bool hasRemainder = quantity % bitsPerElement != 0;
                            quantity = quantity / bitsPerElement;
                            if (hasRemainder) quantity++;
                        }
                    }

                    //create a tag to read the selected item
                    Tag tag = new Tag()
                    {
                        //read a specific item (what is inside the brackets [1]), if the brackets was not found we read the entire tag
                        //like function16, animation, etc.
                        Name = (i.Address.Contains("/")) ? i.Address.Substring(0, i.Address.LastIndexOf("/")) : i.Address,
                        Gateway = gateway[0].Trim(),
                        Path = (gateway.Length > 2 ? $"{gateway[1].Trim()},{gateway[2].Trim()}" : null),
                        PlcType = type,
                        Protocol = Protocol.ab_eip,
                        ElementSize = elementSize,
                        ElementCount = quantity,
                        AutoSyncReadInterval = configuration.AutoRead ? TimeSpan.FromMilliseconds(autoReadIntervalMs) : null,
                        AutoSyncWriteInterval = configuration.AutoRead ? TimeSpan.FromMilliseconds(100) : null,
                        Timeout = TimeSpan.FromMilliseconds(configuration.Timeout),
                        AllowPacking = true,
                    };

                    if (read)
                    {
                        //in case we need to read the array or any array position, we need to set an event handle that will trigger when our batch is read, this will only be done one time
                        tag.ReadCompleted += HandleReadCompleted;
                    }
                    else
                    {
                        tag.WriteCompleted += OnTagWriteCompleted;
                    }

                    // Every item whose address has the same part before the last "/" maps to one
                    // tag name. Items are mapped before Initialize, so failed items stay listed
                    // too.
                    if (itemsByTagName != null)
                    {
                        if (!itemsByTagName.TryGetValue(tag.Name, out List<DriverItem>? value))
                        {
                            value = new List<DriverItem>();
                            itemsByTagName.Add(tag.Name, value);
                        }
                        //add this item to the list of driver items mapped by this tag
                        if (!itemsByTagName[tag.Name].Contains(i))
                        {
                            itemsByTagName[tag.Name].Add(i);
                        }
                    }

                    tag.Initialize();

                    if (sendLogCallback != null) sendLogCallback(4, $"Tag '{tag.Name}' was initialized at Allen Bradley '{configuration.Ip}'");

                    // The tag is stored before its status is checked, so it stays in the map even
                    // when it never reaches Ok.
                    readWrite.Add(i, tag);

                    int tries = 0;
                    // At most five polls of 500 ms each, so a pending tag waits about 2.5 s before
                    // being reported.
                    while (tag.GetStatus() == Status.Pending && tries <= 4)
                    {
                        Thread.Sleep(500);
                        tries++;
                    }

                    if (tag.GetStatus() != Status.Ok)
                    {
                        string action = read ? "read" : "write";
                        if (sendLogCallback != null) sendLogCallback(4, $"It wasn't possible to {action} item {"'" + i.Address + "'"} from document '{configuration.Ip}' because it wasn't initialized correctly");
                        NotifyFinished(i, 3, true);
                    }
                }
                catch (Exception exc)
                {
                    // Write timeouts are found by matching the exception message to the status
                    // name. Up to four retries run 100 ms apart, re-entering the same lock on the
                    // same thread. The count goes back to 0 once the nested attempt returns.
                    if (!read && exc.Message == Status.ErrorTimeout.ToString())
                    {
                        i.triedAddWrite = false;
                        if (i.retryCount <= 3)
                        {
                            Thread.Sleep(100);
                            i.retryCount++;
                            if (sendLogCallback != null) sendLogCallback(4, $"Retrying {i.retryCount} to write item '{i.Address}' from document '{configuration.Ip}'");
                            RefreshItem(i, read);
                            i.retryCount = 0;
                            return;
                        }
                    }

                    string action = read ? "read" : "write";
                    if (sendLogCallback != null) sendLogCallback(1, $"Error: '{exc.Message}'. It wasn't possible to {action} item {"'" + i.Address + "'"} from document '{configuration.Ip}' because it wasn't initialized correctly.");

                    NotifyFinished(i, 3, true);
                }
            }
        }

        /// <summary>
        /// GetPlcFamily is a simple function that is used to map the Configuration.Model 
        /// into a numeric PLC family for Allen Bradley
        /// </summary>
        /// <param name="model">The Configuration Property that contains the Model (.Model)</param>
        /// <returns>The numeric PLC family</returns>
        private int GetPlcFamily(string model)
        {
            if (int.TryParse(model, out var result))
                return result;


            // Unknown model names fall back to 3, the same as SLC500.
            return model switch
            {
                "Micro800" => 1,
                "PLC5" => 2,
                "MicroLogix" => 4,
                "ControlLogix" => 0,
                "SLC500" => 3,
                _ => 3
            };
        }

        /// <summary>
        /// GetConnectionType is a simple function that is used to map the Configuration.Protocol 
        /// into a numeric connection type for Allen Bradley
        /// </summary>
        /// <param name="protocol">The Configuration Property that contains the Protocol (.Protocol)</param>
        /// <returns>The numeric connection type</returns>
        private int GetConnectionType(string protocol)
        {
            if (int.TryParse(protocol, out int t))
            {
                return t;
            }

            // Unknown protocol names fall back to 0, the same as CSP.
            return protocol switch
            {
                "ENI" => 2,
                "CLG DH" => 3,
                "CSP" => 0,
                "EIP" => 1,
                _ => 0
            };
        }
    }
}
