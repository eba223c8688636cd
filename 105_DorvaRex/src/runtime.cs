/*
 * Wraps an S7CommPlus client connection to a PLC and offers connect, disconnect, tag read, tag
 * write and tag listing to a host that passes DriverItem lists and listens to read, write and log
 * events. Connect opens the client. On its first success only, it browses the PLC's symbols into a
 * shared table and rewrites their names with "Tags.Table." or "Blocks." prefixes; Read, Write and
 * GetPLCTags all rely on that table and on those prefixes. Read and Write resolve each item's
 * address to a PlcTag, send one batched request, set each item's Status and raise a finish event
 * per item. A failed batch calls Disconnect, which clears the client so IsConnected reports false
 * until the next Connect.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using S7CommPlusDriver;
using S7CommPlusDriver.ClientApi;

using ErrorID = System.Int32;

namespace DorvaRex
{
    public class Runtime
    {
        #region Object Variables
        /// <summary>
        /// True at construction and after Disconnect, false after Connect; IsConnected waits on the
        /// connecting and disconnecting flags only while this is true.
        /// </summary>
        bool m_is_enabled=false;
        /// <summary>
        /// Set true by the first Connect that opens the client; later Connect calls then skip CPU
        /// info, datablock listing and browsing, and keep the earlier symbol table.
        /// </summary>
        bool stopAutoConnect;
        /// <summary>
        /// Raised for the duration of Connect and polled by IsConnected; cleared in Connect's
        /// finally block and at the start of Disconnect.
        /// </summary>
        bool m_is_connecting = false;
        bool m_is_disconnecting = false;
        /// <summary>
        /// Taken only by Disconnect.
        /// </summary>
        object m_read_lck;
        /// <summary>
        /// Serialises Connect, the batched ReadTags call in Read and the whole of Write; its hash
        /// code is logged so that messages from one runtime can be matched up.
        /// </summary>
        object m_write_lck;
        Configuration SvPLCConfiguration;
        S7CommPlusConnection SvS7Client;
        /// <summary>
        /// Browsed symbols after prefix rewriting; Read and Write match item addresses against
        /// these names, and Write takes each item's data type from here.
        /// </summary>
        List <VarInfo> SvS7Table;
        List<S7CommPlusConnection.DatablockInfo> SvDBlocks;
        public event ReadFinishHandler ReadFinishEvent;
        public event WriteFinishHandler WriteFinishEvent;
        public event SendLogHandler SendLogEvent;
        #endregion
        #region Softdatatypes
        /// <summary>
        /// Softdatatype codes compared with VarInfo.Softdatatype; Write builds tags only for these
        /// thirteen codes.
        /// </summary>
        const uint SOFTDATATYPE_BOOL = 1;
        const uint SOFTDATATYPE_BYTE = 2;
        const uint SOFTDATATYPE_WORD = 4;
        const uint SOFTDATATYPE_INT = 5;
        const uint SOFTDATATYPE_DWORD = 6;
        const uint SOFTDATATYPE_DINT = 7;
        const uint SOFTDATATYPE_REAL = 8;
        const uint SOFTDATATYPE_STRING = 19;
        const uint SOFTDATATYPE_LREAL = 48;
        const uint SOFTDATATYPE_USINT = 52;
        const uint SOFTDATATYPE_UINT = 53;
        const uint SOFTDATATYPE_UDINT = 54;
        const uint SOFTDATATYPE_SINT = 55;
        #endregion
        #region Public methods
        /// <summary>
        /// Starts enabled, with an empty symbol table and no client, so IsConnected reports false
        /// and GetPLCTags returns an empty list until Connect succeeds.
        /// </summary>
        public Runtime()
        {
            m_is_enabled = true;
            m_read_lck = new object();
            m_write_lck = new object();
            SvS7Table = new List<VarInfo>();
		}

		/// <summary>
		/// Returns 0 when the client connects, 6 when connecting, listing datablocks or browsing
		/// fails, and 5 when an exception is thrown; every failure path sets the client to null.
		/// The finally block clears m_is_connecting and m_is_enabled on every exit.
		/// </summary>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]  // For .net
		[System.Security.SecurityCritical]  // For .net 4.0
		public ErrorID Connect(Configuration config)
        {
            try
            {
                lock (m_write_lck)
                {
                    SvPLCConfiguration = config;
                    m_is_connecting = true;
                    int timeout = config.Timeout;

                    // For example, a configured timeout of 0 or -1 becomes 5000 before it is
                    // passed to the client.
                    if (timeout <= 0) // Avoid Hang up the program
                        timeout = 5000;

                    SendLogEvent?.Invoke(4, "Driver Siemens-TIA-TLS - v1.0-beta1");
					// From here on, Console output goes to an in-memory StringWriter instead of
					// the console.
					Console.SetOut(new StringWriter()); // We have to do this because something is freezing the Console OUT,we dont have any idea whats the cause

                    // Any previous client is disconnected before it is replaced, so repeated
                    // Connect calls do not leave an earlier session open.
                    if (SvS7Client != null)
                        SvS7Client.Disconnect();
                    SvS7Client = new S7CommPlusConnection();

					if (SvS7Client.Connect(SvPLCConfiguration.IpAddress, SvPLCConfiguration.Password, SvPLCConfiguration.User, timeout) != 0)
                    {
                        SendLogEvent?.Invoke(1, "Driver Siemens-TIA-TLS - Error on Connect");
                        SvS7Client = null;
                        return 6;
                    }

                    // Skipped once stopAutoConnect has been set by an earlier call, so the symbol
                    // table is browsed only once per Runtime.
                    if (!stopAutoConnect)
					{
                        // cpuInfo is filled through the ref parameter and is used only for the log
                        // lines below.
                        S7CommPlusConnection.CpuInfo cpuInfo = default;
                        SvS7Client.GetCpuInfos(ref cpuInfo);

						SendLogEvent?.Invoke(4, "Driver Siemens-TIA-TLS - MLFB: " + cpuInfo.CpuMlfb);
						SendLogEvent?.Invoke(4, "Driver Siemens-TIA-TLS - CPU Firmware: " + cpuInfo.CpuFirmware);
						SendLogEvent?.Invoke(4, "Driver Siemens-TIA-TLS - PlcName: " + cpuInfo.PlcName);
						SendLogEvent?.Invoke(4, "Driver Siemens-TIA-TLS - Version Tia: " + cpuInfo.VersionTia);
						SendLogEvent?.Invoke(4, "Driver Siemens-TIA-TLS - Project Name: " + cpuInfo.ProjectName);

                        //Get the list of datablocks
                        if (SvS7Client.GetListOfDatablocks(out SvDBlocks) != 0)
                        {
                            SendLogEvent?.Invoke(1, "Driver Siemens-TIA-TLS - Error getting DB list");
                            SvS7Client = null;
                            return 6;
                        }

                        //Get a table of tags
                        if (SvS7Client.Browse(out SvS7Table) != 0)
						{
							SendLogEvent?.Invoke(1, "Driver Siemens-TIA-TLS - Error getting Tags list");
                            SvS7Client = null;
                            return 6;
						}

                        // Rewrites names so they match the address prefixes that Read and Write
                        // parse. For example, "MArea.Speed" drops its first six characters and
                        // becomes "Tags.Table.Speed", while "DB1.Count" has none of the three
                        // markers and becomes "Blocks.DB1.Count". Substring(6) removes the first
                        // six characters wherever the matched marker was found.
                        foreach (VarInfo tag in SvS7Table)
                        {
                            if (tag.Name.Contains("MArea."))
                                tag.Name = "Tags.Table." + tag.Name.Substring(6);
                            else if (tag.Name.Contains("QArea."))
                                tag.Name = "Tags.Table." + tag.Name.Substring(6);
                            else if (tag.Name.Contains("IArea."))
                                tag.Name = "Tags.Table." + tag.Name.Substring(6);
                            else
                                tag.Name = "Blocks." + tag.Name;
                        }

						//Get a table of DBlocks
						List<DatablockInfo> blocks = new List<DatablockInfo>();
                        DatablockInfo block = new DatablockInfo();

                        // The local list gets each datablock's name and relation id, followed by
                        // five fixed entries named I, Q, M, T and C, each with its own id.
                        foreach (S7CommPlusConnection.DatablockInfo db in SvDBlocks)
                        {
                            //DB Blocks
                            block.name = db.db_name;
                            block.id = db.db_block_ti_relid;
                            blocks.Add(block);
                        }

                        // DB Inputs
                        block.name = "I";
                        block.id = 0x90010000;
                        blocks.Add(block);

                        //DB Outputs
                        block.name = "Q";
                        block.id = 0x90020000;
                        blocks.Add(block);

                        // DB Memories
                        block.name = "M";
                        block.id = 0x90030000;
                        blocks.Add(block);

                        //DB Timers
                        block.name = "T";
                        block.id = 0x90050000;
                        blocks.Add(block);

                        // DB Counters
                        block.name = "C";
                        block.id = 0x90060000;
                        blocks.Add(block);
                    }

                    // Reached after the client connected, whether or not browsing ran.
                    stopAutoConnect = true;
                    return 0; // Connected
                }
            }
            catch (Exception e)
            {
                SendLogEvent?.Invoke(1, "Driver Siemens-TIA-TLS - Error - Unexpected exception on connect: " + e.Message);
                SvS7Client = null;
                return 5; // Unexpected exception (Unknown Host?)
            }
            finally
            {
                m_is_connecting = false;
                m_is_enabled = false;
            }
        }

        /// <summary>
        /// Waits while a connection or disconnection is in progress and tells whether a client connection exists
        /// </summary>
        /// <returns></returns>
        public bool IsConnected()
        {
            // Waiting happens only while m_is_enabled is true, that is before any Connect has
            // finished or after a Disconnect. Each pass sleeps five seconds and logs, so a caller
            // blocks for at least five seconds per pass.
            if (m_is_enabled)
            {
                while (m_is_connecting)
                {
                    Thread.Sleep(5000);
                    SendLogEvent?.Invoke(4, "Driver Siemens-TIA-TLS - Is Connecting... ");
                }

                while (m_is_disconnecting)
                {
                    Thread.Sleep(5000);
                    SendLogEvent?.Invoke(4, "Driver Siemens-TIA-TLS - Is Disconnecting...");
                }
            }

            // The result reflects only whether a client object is held: a successful Connect sets
            // it, and any failure or Disconnect clears it.
            if (SvS7Client != null)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Returns 0 after clearing the client, or 4 if an exception is thrown. Either way the
        /// finally block clears m_is_disconnecting and sets m_is_enabled, so IsConnected waits on
        /// the flags again. Read and Write call this after a failed batch.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]  // For .net
        [System.Security.SecurityCritical]  // For .net 4.0
        public int Disconnect()
        {
            try
            {
                lock (m_read_lck)
                {
                    int res;
                    // Clearing m_is_connecting here stops an IsConnected loop from waiting on a
                    // connect.
                    m_is_connecting = false;
                    m_is_disconnecting = true;

                    if (SvS7Client != null)
                    {
                        SvS7Client.Disconnect();
                        SvS7Client = null;
                    }

                    // The client reference was cleared just above, so whenever this point is
                    // reached the success message is the one logged.
                    if (SvS7Client != null)
                        SendLogEvent?.Invoke(4, "Driver Siemens-TIA-TLS  - Disconnected NOT Successfully");
                    else
                        SendLogEvent?.Invoke(4, "Driver Siemens-TIA-TLS  - Disconnected Successfully");

                    res = 0;
                    return res;
                }
            }
            catch (Exception e)
            {
                SendLogEvent?.Invoke(1, "Driver Siemens-TIA-TLS - Unexpected exception on disconnecting: " + e.Message);
                return 4; // Unexpected exception (Unknown Host?)
            }
            finally
            {
                m_is_disconnecting = false;
                m_is_enabled = true;
            }
        }

        /// <summary>
        /// Looks the code up in Errors.TableOfErrors and returns null for a code that has no entry.
        /// </summary>
        public String GetErrorInfo(ErrorID error)
        {
            if (Errors.TableOfErrors.ContainsKey(error))
                return Errors.TableOfErrors[error];
            else
                return null;
        }

        /// <summary>
        /// Resolves each item to a PlcTag, reads all resolved tags in one request and reports every
        /// resolved item through ReadFinishEvent; items whose symbol or tag is not found get Status
        /// 7 and no event here. Returns 0 even when the batch read fails, leaving item statuses to
        /// carry the error and dropping the connection; returns 2 if an exception escapes.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]  // For .net
		[System.Security.SecurityCritical]  // For .net 4.0
		public ErrorID Read(Configuration config, List<DriverItem> items)
        {
            SendLogEvent?.Invoke(4, "Driver Siemens-TIA-TLS - Read init - IDLock: " + m_write_lck.GetHashCode());
			SendLogEvent?.Invoke(4, "Driver Siemens-TIA-TLS - Number of tags: " + items.Count);

			int res = 0;
            List<DriverItem> itemsOk = new List<DriverItem>();
            List<PlcTag> plcTagList = new List<PlcTag>();
            try
            {
                // An address such as "\"Tags.Table.Speed\"" matches the table name
                // "Tags.Table.Speed" because quotes are stripped before comparing.
                foreach (DriverItem dI in items)
				{
					// Symbol exists on PLC?
					if (SvS7Table.Any(v => v.Name == dI.Address.Replace("\"", "")))
					{
                        dI.Status = 0;

                        // I need to know if the tag is instance or absolute postion
                        string TagAddress = "";
                        // Addresses containing "Blocks." lose their first seven characters and are
                        // passed unquoted, so "Blocks.DB1.Count" becomes "DB1.Count". Any other
                        // address loses its first eleven characters, the length of "Tags.Table.",
                        // and is quoted, so "Tags.Table.Speed" becomes "\"Speed\"". The original
                        // address is used here, not the quote-stripped one.
                        if (dI.Address.Contains("Blocks."))
                        {
                            TagAddress = dI.Address.Substring(7);
                        }
                        else
                        {
                            TagAddress = "\"" + dI.Address.Substring(11) + "\"";
                        }

                        //Registering plc tags
                        PlcTag plcTag = SvS7Client.getPlcTagBySymbol(TagAddress);
                        // With no client held, the call above throws NullReferenceException and
                        // control goes to the catch block. A null tag only leaves this item out of
                        // the batch.
                        if (plcTag != null)
                        {
                            // itemsOk and plcTagList grow together, so one index pairs each item
                            // with its tag when results are copied back.
                            plcTagList.Add(plcTag);
                            itemsOk.Add(dI);
                        }
                        else
                        {
                            SendLogEvent?.Invoke(1, "Driver Siemens-TIA-TLS - READ - Tag NULL: " + dI.Address);
                            dI.Status = 7;
                        }
					}
					else
					{
						SendLogEvent?.Invoke(1, "Driver Siemens-TIA-TLS - READ - Symbol not found: " + dI.Address);
						dI.Status = 7;
					}
				}

				//Read tags
				lock (m_write_lck)
                {
                    // Only this request holds m_write_lck; the symbol resolution above runs
                    // outside the lock.
                    res = PlcTags.ReadTags(SvS7Client, plcTagList);
				}

				//Update values and log
				int i = 0;
				// Items that failed resolution are not in itemsOk and get no ReadFinishEvent in
				// this loop.
				foreach (DriverItem dI in itemsOk)
                {
                    if (res == 0)
					{
						//Update tag Value and Status
						List<object> values = new List<object>();
						// The value is the tag's string form with its first four characters
						// dropped, stored as a one-element list holding a string.
						string value = plcTagList[i].ToString();
						values.Add(value.Substring(4));
						dI.Values = values;
						dI.Status = 0;
					}
					else
					{
						//Update status
						dI.Values = null;
						dI.Status = 7;
					}
					//Dispatch event
					ReadFinishEvent?.Invoke(dI);
					i++;
                }

				if (res != 0)
				{
					// res is logged as eight hex digits, and the failed batch leads to Disconnect,
					// after which IsConnected reports false.
					SendLogEvent?.Invoke(1, "Driver Siemens-TIA-TLS - Read error: " + res.ToString("X8")  + " - m_last_Error: " + SvS7Client.m_LastError.ToString() + " - IDLock: " + m_write_lck.GetHashCode());
					Disconnect();
				}

				SendLogEvent?.Invoke(4, "Driver Siemens-TIA-TLS - Read finish - IDLock: " + m_write_lck.GetHashCode());
                // Returned even when the batch failed; callers learn of the failure through item
                // statuses and events.
                return 0; // ok
            }
            catch (Exception e)
			{
				SendLogEvent?.Invoke(1, "Driver Siemens-TIA-TLS - Unexpected exception on read: " + e.Message + " - res: " + res + " - IDLock: " + m_write_lck.GetHashCode());
				
				// Every item in the request, resolved or not, gets Status 7 and an event here.
				foreach (DriverItem dI in items)
				{
					dI.Status = 7;
					ReadFinishEvent?.Invoke(dI);
				}

				// Disconnect runs only if the batch read had already returned non-zero before the
				// exception.
				if (res != 0)
					Disconnect();

				return 2;
            }
        }

        /// <summary>
        /// Builds a typed PlcTag for each item from its browsed data type and first value, writes
        /// the batch in one request and raises WriteFinishEvent for every item. Returns 3 when no
        /// client is held (with no events) or when an exception escapes; otherwise returns 0, even
        /// if the batch failed. Failed items carry Status 9 throughout.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]  // For .net
		[System.Security.SecurityCritical]  // For .net 4.0
		public ErrorID Write(Configuration config, List<DriverItem> items)
        {
			SendLogEvent?.Invoke(4, "Driver Siemens-TIA-TLS - Write init - IDLock: " + m_write_lck.GetHashCode());

			if (SvS7Client == null)
            {
                return 3;
            }
            List<PlcTag> plcTagList = new List<PlcTag>();
            try
            {
				// Prepare and check data before send it
				lock (m_write_lck)
                {
                    foreach (DriverItem dI in items)
					{
						// Get the tag that match the table
						VarInfo tag = SvS7Table.FirstOrDefault(v => v.Name == dI.Address.Replace("\"", ""));
						if (tag != null)
						{
							dI.Status = 0;

							// I need to know if the tag is instance or absolute postion
							string TagAddress = "";
							if (dI.Address.Contains("Blocks."))
							{
								TagAddress = dI.Address.Substring(7);
							}
							else
							{
								TagAddress = "\"" + dI.Address.Substring(11) + "\"";
							}

							//Registering plc tags
							PlcTag plcTag = SvS7Client.getPlcTagBySymbol(TagAddress);
							// The resolved tag's access string is reused to build a fresh
							// ItemAddress for each typed tag below; it is null when no tag was
							// found, and in that case it is not used.
							string tagAccessType = plcTag?.Address.GetAccessString();

							if (plcTag != null)
							{
								// The type comes from the browsed VarInfo, not from the resolved
								// tag.
								uint DataType = tag.Softdatatype;
								switch (DataType)
								{
									case SOFTDATATYPE_BOOL:
										PlcTagBool pb = new PlcTagBool(TagAddress, new ItemAddress(tagAccessType), SOFTDATATYPE_BOOL);
										// This is a direct cast, so a boxed value that is not a
										// bool throws InvalidCastException; the whole call then
										// goes to the catch block and every item is marked 9.
										pb.Value = (bool)dI.Values[0];
										plcTagList.Add(pb);
										break;

									case SOFTDATATYPE_BYTE:
										PlcTagByte pby = new PlcTagByte(TagAddress, new ItemAddress(tagAccessType), SOFTDATATYPE_BYTE);
										// Convert.ToByte and the other Convert calls below accept
										// strings and other numeric types. Out-of-range or
										// unparsable input, such as 300 for a byte, throws, as
										// does an empty Values list, and that fails the whole call
										// through the catch block.
										pby.Value = Convert.ToByte(dI.Values[0]);
										plcTagList.Add(pby);
										break;

									case SOFTDATATYPE_USINT:
										PlcTagUSInt puint = new PlcTagUSInt(TagAddress, new ItemAddress(tagAccessType), SOFTDATATYPE_USINT);
										puint.Value = Convert.ToByte(dI.Values[0]);
										plcTagList.Add(puint);
										break;

									case SOFTDATATYPE_SINT:
										PlcTagSInt ppsint = new PlcTagSInt(TagAddress, new ItemAddress(tagAccessType), SOFTDATATYPE_SINT);
										ppsint.Value = Convert.ToSByte(dI.Values[0]);
										plcTagList.Add(ppsint);
										break;

									case SOFTDATATYPE_INT:
										PlcTagInt ppint = new PlcTagInt(TagAddress, new ItemAddress(tagAccessType), SOFTDATATYPE_INT);
										ppint.Value = Convert.ToInt16(dI.Values[0]);
										plcTagList.Add(ppint);
										break;

									case SOFTDATATYPE_WORD:
										PlcTagWord ppword = new PlcTagWord(TagAddress, new ItemAddress(tagAccessType), SOFTDATATYPE_WORD);
										ppword.Value = Convert.ToUInt16(dI.Values[0]);
										plcTagList.Add(ppword);
										break;

									case SOFTDATATYPE_UINT:
										PlcTagUInt ppuint = new PlcTagUInt(TagAddress, new ItemAddress(tagAccessType), SOFTDATATYPE_UINT);
										ppuint.Value = Convert.ToUInt16(dI.Values[0]);
										plcTagList.Add(ppuint);
										break;

									case SOFTDATATYPE_DINT:
										PlcTagDInt ppdint = new PlcTagDInt(TagAddress, new ItemAddress(tagAccessType), SOFTDATATYPE_DINT);
										ppdint.Value = Convert.ToInt32(dI.Values[0]);
										plcTagList.Add(ppdint);
										break;

									case SOFTDATATYPE_DWORD:
										PlcTagDWord ppdword = new PlcTagDWord(TagAddress, new ItemAddress(tagAccessType), SOFTDATATYPE_DWORD);
										ppdword.Value = Convert.ToUInt32(dI.Values[0]);
										plcTagList.Add(ppdword);
										break;

									case SOFTDATATYPE_UDINT:
										PlcTagUDInt ppudint = new PlcTagUDInt(TagAddress, new ItemAddress(tagAccessType), SOFTDATATYPE_UDINT);
										ppudint.Value = Convert.ToUInt32(dI.Values[0]);
										plcTagList.Add(ppudint);
										break;

									case SOFTDATATYPE_REAL:
										PlcTagReal ppreal = new PlcTagReal(TagAddress, new ItemAddress(tagAccessType), SOFTDATATYPE_REAL);
										ppreal.Value = Convert.ToSingle(dI.Values[0]);
										plcTagList.Add(ppreal);
										break;

									case SOFTDATATYPE_LREAL:
										PlcTagLReal pplreal = new PlcTagLReal(TagAddress, new ItemAddress(tagAccessType), SOFTDATATYPE_LREAL);
										pplreal.Value = Convert.ToDouble(dI.Values[0]);
										plcTagList.Add(pplreal);
										break;

									case SOFTDATATYPE_STRING:
										//0xFE here means maximum string length
										PlcTagString ps = new PlcTagString(TagAddress, new ItemAddress(tagAccessType), SOFTDATATYPE_STRING, 0xFE);
										ps.Value = dI.Values[0].ToString();
										plcTagList.Add(ps);
										break;

									// Unsupported codes, such as those ConvertTypeToString maps to
									// DateTime, are marked 9 and left out of the batch.
									default:
										dI.Status = 9;
										SendLogEvent?.Invoke(1, "Driver Siemens-TIA-TLS - Write - Tag Type not found: " + dI.Address + " - Type: " + tag.Softdatatype.ToString());
										break;
								}
							}
							else
							{
								dI.Status = 9;
								SendLogEvent?.Invoke(1, "Driver Siemens-TIA-TLS - Write - Tag NULL: " + dI.Address);
							}
						}
						else
						{
							dI.Status = 9;
							SendLogEvent?.Invoke(1, "Driver Siemens-TIA-TLS - Write - Symbol not found: " + dI.Address);
						}
					}

					int res = 0;

					// All prepared tags go out in one request; items marked 9 above are not in it.
					res = PlcTags.WriteTags(SvS7Client, plcTagList);

					// Status is set to 9 for every item when the batch write fails. When it
					// succeeds, items that were marked 9 above and never sent keep status 9.
					foreach (DriverItem dI in items)
					{
						if (res != 0)
						{
							dI.Status = 9;
						}
						else if (dI.Status != 9)
						{
							dI.Status = 0;
						}

						WriteFinishEvent?.Invoke(dI);
					}
					// A failed write drops the connection through Disconnect while m_write_lck is
					// still held.
					if (res != 0)
					{
						SendLogEvent?.Invoke(1, "Driver Siemens-TIA-TLS - Write error: " + res.ToString("X8") + " - m_last_Error: " + SvS7Client.m_LastError.ToString() + " - IDLock: " + m_write_lck.GetHashCode());
						Disconnect();
					}
					SendLogEvent?.Invoke(4, "Driver Siemens-TIA-TLS - Write finish - IDLock: " + m_write_lck.GetHashCode());
					return 0;
				}
            }
            catch (Exception e)
			{
				SendLogEvent?.Invoke(1, "Driver Siemens-TIA-TLS - Unexpected exception on write: " + e.Message + " - IDLock: " + m_write_lck.GetHashCode());
				
				// Every item is marked 9 and reported, whatever state it had reached before the
				// exception.
				foreach (DriverItem dI in items)
				{
					dI.Status = 9;
					WriteFinishEvent?.Invoke(dI);
				}
				return 3;
            }
        }


        /// <summary>
        /// Lists the browsed symbols as DriverItems, each carrying its rewritten name as Address
        /// plus a type name. These addresses are in the form Read and Write expect, and the list is
        /// empty until a Connect has browsed.
        /// </summary>
        public List<DriverItem> GetPLCTags()
        {
            List<DriverItem> driverItems = new List<DriverItem>();
            foreach (var Item in SvS7Table)
            {
                DriverItem driverItem = new DriverItem();
                driverItem.Address = Item.Name;
                driverItem.SVType = ConvertTypeToString(Item.Softdatatype);
                driverItems.Add(driverItem);
            }

            return driverItems.ToList<DriverItem>();
        }

        /// <summary>
        /// Maps a Softdatatype code to Boolean, Integer, Float, DateTime or String; a code without
        /// a case, for example 3, falls through to String.
        /// </summary>
        string ConvertTypeToString(uint item)
        {

            switch(item)
            {
                case SOFTDATATYPE_BOOL:
                    return "Boolean";
                case SOFTDATATYPE_BYTE:
                    return "Integer";
                case SOFTDATATYPE_WORD:
                    return "Integer";
                case SOFTDATATYPE_INT:
                    return "Integer";
                case SOFTDATATYPE_DWORD:
                    return "Integer";
                case SOFTDATATYPE_DINT:
                    return "Integer";
                case SOFTDATATYPE_REAL:
                    return "Float";
                case 9:
                    return "DateTime";
                case 10:
                    return "DateTime";
                case 11:
                    return "DateTime";
                case 12:
                    return "DateTime";
                case 14:
                    return "DateTime";
                case SOFTDATATYPE_STRING:
                    return "String";
                case 28:
                    return "Integer";
                case 29:
                    return "Integer";
                case 40:
                    return "Boolean";
                case SOFTDATATYPE_LREAL:
                    return "Float";
                case 49:
                    return "Integer";
                case 50:
                    return "Integer";
                case 51:
                    return "Integer";
                case SOFTDATATYPE_USINT:
                    return "Integer";
                case SOFTDATATYPE_UINT:
                    return "Integer";
                case SOFTDATATYPE_UDINT:
                    return "Integer";
                case SOFTDATATYPE_SINT:
                    return "Integer";

                default:
                    break;
            }
            return "String";

        }
        #endregion
        #region Delegates EventHandlers
        /// <summary>
        /// Both finish events pass the same DriverItem instance that was in the request list, after
        /// its Status (and, for reads, its Values) has been set.
        /// </summary>
        public delegate void ReadFinishHandler(DriverItem item);
        public delegate void WriteFinishHandler(DriverItem item);
		/// <summary>
		/// This code uses severity 1 for errors and 4 for progress and information messages.
		/// </summary>
		public delegate void SendLogHandler(int severity, string message);
		#endregion
	}
}
