/*
 * Reads values for a driver document by calling the loaded driver's runtime instance through
 * reflection. ReadDriver finds the document's DriverExternDll by driver key and checks whether the
 * driver is connected. It then hands off to ReadDriverItems when a combined read/write method
 * exists, or builds a typed item list for a plain Read call. It shares tagsByItem,
 * tagManagersByItem, WritingTimestamps and StagedTimestamps with the rest of the engine. The two
 * timestamp maps are locked while used here, and items being written or with a recent staged read
 * are left out.
 */
namespace DriverEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using DriverEditor;

using Editors;

using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Messages;
using Kernel.Tag;

using Helpers = Kernel.Helpers;


using ConfigSuite.Internationalization;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;


public partial class DriverEngine : AbstractEngine
{
	public void ReadDriver( DriverDocument doc )
	{
		// Return if document doesn't exist
		if( doc == null )
		{
			return;
		}

		// Stops early while the document or the engine is shutting down, so no driver call starts
		// during teardown.
		if (doc.IsFinishing || isStopping)
		{
			return;
		}

		var driverKey = doc.GetDriverKey();

		if (externDlls == null || !externDlls.ContainsKey(driverKey))
		{
			return;
		}

		DriverExternDll driverInterface = externDlls[driverKey];

		if (driverInterface.RuntimeInstance == null)
		{
			return;
		}
		if (driverInterface.DriverItemsDic == null)
		{
			return;
		}
		// Check if driver is connected
		MethodInfo isConnectedMethod = driverInterface.IsConnected;

		if (isConnectedMethod != null)
		{
			// IsConnected is invoked without arguments, and only a result whose text is "FALSE" in
			// any letter case counts as disconnected. A null result or a missing method lets the
			// read go on.
			object isConnected = isConnectedMethod.Invoke(driverInterface.RuntimeInstance, null);

			if (isConnected != null && isConnected.ToString().ToUpper() == "FALSE")
			{
				// A document with no entry in DriverItemsDic yields an empty sequence. Each item's
				// tags come from tagsByItem first, and tagManagersByItem is only consulted when
				// the item has no direct tag list.
				foreach (object item in driverInterface.DriverItemsDic.ContainsKey(doc) ? driverInterface.DriverItemsDic[doc] : Enumerable.Empty<object>())
				{
					if (tagsByItem.TryGetValue(item, out List<ITag> itemCollectionList))
					{
						foreach (ITag tag in itemCollectionList)
						{
							SetTagQuality(tag, 0);
						}
					}
					else if (tagManagersByItem.TryGetValue(item, out List<TagManager> tagManagerList))
					{
						foreach (TagManager tm in tagManagerList)
						{
							foreach (ITag tag in tm.FlatTags)
							{
								SetTagQuality(tag, 0);
							}
						}
					}
				}

				if (IsDocumentDriverLoadable(doc))
				{
					RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, $"Document '{doc.Name}' read error - Not Connected");
				}
				return;
			}
		}

		MethodInfo readWriteMethod = driverInterface.ReadWriteMethod;

		// A combined read/write method takes precedence, so the plain Read path below is used only
		// without it.
		if (readWriteMethod != null)
		{
			ReadDriverItems(doc, driverInterface, readWriteMethod);
			return;
		}

		MethodInfo readMethod = driverInterface.ReadMethod;

		if (readMethod == null)
		{
			// Falls back to a public method named Read on the runtime type when no read method was
			// recorded.
			readMethod = driverInterface.RuntimeInstance.GetType().GetMethod("Read");
		}

		if (readMethod == null)
		{
			return;
		}

		if (!driverInterface.DriverItemsDic.ContainsKey(doc))
		{
			return;
		}

		List<DriverDocument> driversToCreateList;

		// When the document's items need subscribing, every document in DriverItemsDic with the
		// same driver key is read in this call, not only doc.
		if (JsonHelper.NeedSubscribeItems(doc.FullName))
		{
			driversToCreateList = (from a in driverInterface.DriverItemsDic where a.Key.GetDriverKey() == driverKey select a.Key).ToList();
		}
		else
		{
			driversToCreateList = new List<DriverDocument> { doc };
		}

		foreach (DriverDocument driverToCreate in driversToCreateList)
		{
			bool isLoadable = IsDocumentDriverLoadable(driverToCreate);
			List<object> driverItems = driverInterface.DriverItemsDic[driverToCreate];

			// The second parameter of Read fixes the list type. If an instance of that type is not
			// an IList, a List of that type is created instead.
			Type readMethodParameter = readMethod.GetParameters()[1].ParameterType;
			object readFromDriverList = Activator.CreateInstance(readMethodParameter);

			if (!(readFromDriverList is IList))
			{
				readFromDriverList = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(readMethodParameter));
			}

			foreach (object item in driverItems)
			{
				if (!tagsByItem.ContainsKey(item) && !tagManagersByItem.ContainsKey(item))
				{
					continue;
				}

				List<ITagComm> commTags = GetCommunicatingTags(item, driverToCreate);

				if (commTags.Count == 0)
				{
					continue;
				}

				lock (WritingTimestamps)
				{
					// Items with a write in progress are skipped for this cycle.
					if (WritingTimestamps.ContainsKey(item))
					{
						if (isLoadable)
						{
							foreach (ITagComm commTag in commTags)
							{
								string parcialPath = GetTagParcialPath(commTag);

								if (!string.IsNullOrEmpty(parcialPath))
								{
									RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.System, string.Format(StringTable.Driver_Read_Error_Writing, parcialPath));
								}
							}
						}
						continue;
					}
				}

				lock (StagedTimestamps)
				{
					if (StagedTimestamps.ContainsKey(item))
					{
						DateTime readMethodExecutionStartTime = StagedTimestamps[item];
						TimeSpan ts = DateTime.Now - readMethodExecutionStartTime;

						// A staged read older than 10 seconds is dropped and the item is read
						// again. For example, staged 4 seconds ago gives 4, not over 10, so the
						// item is skipped; after 11 seconds the entry is cleared and reading
						// continues.
						if (ts.TotalSeconds > 10)
						{
							StagedTimestamps.Remove(item);
						}
						else
						{
							if (isLoadable)
							{
								foreach (ITagComm commTag in commTags)
								{
									string parcialPath = GetTagParcialPath(commTag);

									if (!string.IsNullOrEmpty(parcialPath))
									{
										RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.System, string.Format("Read not executed for Tag='{0}' Doc='{1}'. Last attempt was not finished.", parcialPath, driverToCreate.Name));
									}
								}
							}
							continue;
						}
					}
					else if (IsQueueEmpty(item))
					{
						StagedTimestamps.Add(item, DateTime.Now);
					}
				}

				if (isLoadable)
				{
					foreach (ITagComm commTag in commTags)
					{
						string parcialPath = GetTagParcialPath(commTag);

						if (!string.IsNullOrEmpty(parcialPath))
						{
							RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.System, string.Format(StringTable.DriverExternDll_Read, parcialPath, driverToCreate.Name));
						}
					}
				}

				((IList)readFromDriverList).Add(item);
			}

			try
			{
				if (((IList)readFromDriverList).Count > 0)
				{
					// The configuration is looked up by the name of the document being read, not
					// necessarily doc.
					object[] parameters = new object[2]
					{
						driverInterface.ConfigurationInstance[driverToCreate.Name],
						readFromDriverList
					};

					readMethod.Invoke(driverInterface.RuntimeInstance, parameters);
				}
			}
			catch
			{
				// Any failure from the driver call is swallowed. The staging entries of all the
				// document's items are removed so the next cycle can read them again.
				foreach (object item in driverItems)
				{
					lock (StagedTimestamps)
					{
						if (StagedTimestamps.ContainsKey(item))
						{
							StagedTimestamps.Remove(item);
						}
					}
				}
			}
		}

		static string GetTagParcialPath(ITagComm commTag)
		{
			if (commTag is ITag objAsITag)
			{
				// A name containing a slash yields its second segment, so "A/B/C" gives "B";
				// otherwise the atomic name is used.
				return objAsITag.Name.ValueString.Contains("/") ? objAsITag.Name.ValueString.Split('/')[1] : objAsITag.AtomicName;
			}

			if (commTag is TagManager commTagManager)
			{
				return Paths.GetParcialPath(commTagManager.Name);
			}

			return null;
		}
	}
}
