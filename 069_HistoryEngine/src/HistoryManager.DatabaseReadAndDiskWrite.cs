/*
 * Reads tag history back from a database and caches one day of history per tag, and queues new
 * history items for later writing to files. History is read either from a per-tag table or from a
 * shared single table that holds one value/quality column pair per tag. When the requested range
 * reaches close to the present, reads combine in-memory items that are not yet stored with the
 * stored rows. Writes go into PendingItemRecords or ProcessedItemRecords, chosen by isWorkerBusy.
 * A timer calls WriteFiles every minute, and stopping it flushes whatever remains.
 */
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using Kernel;
using Kernel.DataBaseHelper;
using Kernel.Helpers;
using Kernel.History;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using static ConfigSuite.ProjectSettings.LogLevel;
namespace HistoryEngine
{
    public partial class HistoryManager
	{
		public List<HistoryItem> GetHistoryItemFromDatabase(string tagName, List<string> allTags, string databaseConnection, DateTime start, DateTime end)
		{
			DatabaseManager manager = GetOrCreateDatabaseManager(databaseConnection);
			List<HistoryItem> list = new List<HistoryItem>();
			// A name found in DocumentsByName marks a tag stored in a single shared table; that
			// entry may still be null, which yields an empty result.
			var isSingleTableTag = DocumentsByName.TryGetValue(tagName, out var hd);
			List<object[]> singleTableRows = null;
			if (isSingleTableTag)
			{
				if (hd == null)
				{
					return list;
				}
				if (hd.SingleTableColumnsOrder == null || hd.SingleTableColumnsOrder.Count == 0)
				{
					// Column order is loaded on first use; if it is still empty after
					// CheckSingleTable, the table cannot be mapped and the result is empty.
					CheckSingleTable(hd, false);
				}
				if (hd.SingleTableColumnsOrder == null || hd.SingleTableColumnsOrder.Count == 0)
				{
					return list;
				}
				singleTableRows = manager.GetHistSingleTableItems(hd.TableName, start, end);
			}
			// Rows stay null when the tag has no single-table document, so this branch reads the
			// tag's own table.
			if (singleTableRows == null)
			{
				var originalTagName = tagName;
				// Names that are not valid table names are converted, but originalTagName is kept
				// for the unsaved-item lookup and the returned items.
				if (!DatabaseManager.ValidateTableName(tagName))
				{
					tagName = DatabaseManager.TagNameToTableName(tagName);
				}
				var tableName = "hist_" + tagName + "_" + manager.GetSuffix(databaseConnection);
				// When the range ends within two minutes of now, or later, items not yet stored
				// are added first, before the database rows.
				if (end.AddMinutes(2.0) > DateTime.Now)
				{
					List<HistoryEngItem> unsavedHistories = GetUnsavedHistories(originalTagName);
					list.AddRange(ConvertItems(originalTagName, unsavedHistories, 0L));
				}
				list.AddRange(manager.GetHistItems(tableName, originalTagName, start, end));
				return list;
			}
			if (singleTableRows.Count == 0)
			{
				return list;
			}
			var tsColumn = -1;
			if (!hd.SingleTableColumnsOrder.TryGetValue("ts", out tsColumn) || tsColumn < 0)
			{
				return list;
			}
			bool hasTsFormat = hd.DefaultItem != null && hd.DefaultItem.TsFormatIndex != 0;
			// Minimum row width is one column per item whose ValueType is 1, doubled when quality
			// is stored, plus two, plus one more with a timestamp format. For example, 3 such
			// items with quality and no format give 3*2+2 = 8, and a shorter first row gives an
			// empty result.
			int minColumnCount = hd.Items.Count((HistoryEditor.HistoryItem x) => x.ValueType == 1) * (hd.StoreQuality ? 2 : 1) + 2 + (hasTsFormat ? 1 : 0);
			if (singleTableRows[0].Length < minColumnCount)
			{
				return list;
			}
			// With no tag list, only the requested tag is reported.
			if (allTags == null || allTags.Count == 0)
			{
				allTags = new List<string>
				{
					tagName
				};
			}
			foreach (var allTag in allTags)
			{
				HistoryEditor.HistoryItem historyItem = hd.Items.FirstOrDefault((HistoryEditor.HistoryItem xx) => xx.TagName == allTag);
				if (historyItem == null)
				{
					// A name like "Motor[3]" that has no entry of its own falls back to the entry
					// for "Motor"; any other unknown name is skipped.
					if (string.IsNullOrEmpty(allTag) || !allTag.TrimEnd().EndsWith("]"))
					{
						continue;
					}
					var bracketIndex = allTag.LastIndexOf("[");
					if (bracketIndex >= 0)
					{
						var baseTagName = allTag.Substring(0, bracketIndex);
						historyItem = hd.Items.FirstOrDefault((HistoryEditor.HistoryItem xx) => xx.TagName == baseTagName);
					}
					if (historyItem == null)
					{
						continue;
					}
				}
				var allITags = TagManager.GetAllITags(historyItem.TagName, null);
				if (allITags == null || allITags.Count == 0)
				{
					continue;
				}
				foreach (var item in allITags)
				{
					// Only the part after the first slash is reported, so "A/B" becomes "B"; names
					// without a slash stay whole.
					var reportedName = item.Name.ValueString.Contains('/') ? item.Name.ValueString.Split('/')[1] : item.Name.ValueString;
					var columnPrefix = GetTableNameFromTag(item.Name.ValueString).ToLower();
					var valueColumn = -1;
					if (hd.SingleTableColumnsOrder.TryGetValue(columnPrefix + "_value", out valueColumn) && valueColumn >= 0)
					{
						var qualityColumn = -1;
						// Without stored quality no quality column is needed; otherwise a tag
						// missing either column is skipped.
						if (!hd.StoreQuality || (hd.SingleTableColumnsOrder.TryGetValue(columnPrefix + "_quality", out qualityColumn) && qualityColumn >= 0))
						{
							// Every row yields one item for this tag, so results are grouped by
							// tag and then by row order, not merged by time. Quality falls back to
							// 192, the timestamp to default(DateTime) and the value to an empty
							// string.
							foreach (var dataRow in singleTableRows)
							{
								list.Add(new HistoryItem
								{
									TagName = reportedName,
									Timestamp = ((dataRow[tsColumn] is DateTime) ? ((DateTime)dataRow[tsColumn]) : default(DateTime)),
									Quality = ((hd.StoreQuality && dataRow.Length > qualityColumn && dataRow[qualityColumn] != null && int.TryParse(dataRow[qualityColumn].ToString(), out var result)) ? result : 192),
									Value = ((dataRow.Length > valueColumn && dataRow[valueColumn] != null) ? dataRow[valueColumn].ToString() : "")
								});
							}
						}
					}
				}
			}
			return list;
		}
		public List<HistoryEngItem> GetHistoryEngItemFromDatabase(HistoryEditor.HistoryItem item, DateTime start, DateTime end)
		{
			DatabaseManager manager = GetOrCreateDatabaseManager(item.DatabaseConnection);
			// Unlike the lookup above, the tag name is always converted to a table name here.
			var table = DatabaseManager.TagNameToTableName(item.Tag);
			return manager.GetHistoryEngItem(table, start, end, true, true);
		}
		public IList<HistoryEngItem> GetHistoryDataFromFile(string tagName, DateTime day)
		{
			if (NestedRecordsByName == null)
			{
				NestedRecordsByName = new Dictionary<string, Dictionary<string, List<HistoryEngItem>>>();
			}
			ITag systemTag = TagManager.GetSystemTag("RuntimeActivatedTime");
			// Days are cached per tag under a yyyyMMdd key, so all times within one day share an
			// entry.
			var key = string.Format("{0:yyyyMMdd}", day);
			// If the requested day's span, counted from day itself, ends after
			// RuntimeActivatedTime, the tag's whole cache is dropped, so such days are loaded
			// again rather than served from the cache.
			if (NestedRecordsByName.ContainsKey(tagName) && systemTag != null && day.AddDays(1.0).AddTicks(-1L) > systemTag.Value.ValueDateTime)
			{
				NestedRecordsByName.Remove(tagName);
			}
			if (NestedRecordsByName.ContainsKey(tagName))
			{
				var dictionary = NestedRecordsByName[tagName];
				if (dictionary.ContainsKey(key))
				{
					return dictionary[key];
				}
				var historyItem = GetHistoryItem(tagName);
				List<HistoryEngItem> list = new List<HistoryEngItem>();
				if (historyItem != null)
				{
					// HistoryType 0 reads the day from a file; any other type queries the database
					// from midnight to the last tick of the day.
					if (historyItem.HistoryType == 0)
					{
						list = LoadHistoryFromFile(tagName, day);
					}
					else
					{
						var item = historyItem;
						DateTime start = day.Date;
						var dateTime = day.Date;
						list = GetHistoryEngItemFromDatabase(item, start, dateTime.AddDays(1.0).AddTicks(-1L));
					}
				}
				// A future day that returned nothing is not cached, so it is loaded again on a
				// later call.
				if (day <= DateTime.Now || list.Count != 0)
				{
					dictionary.Add(key, list);
				}
				return list;
			}
			Dictionary<string, List<HistoryEngItem>> dictionary2 = new Dictionary<string, List<HistoryEngItem>>();
			HistoryEditor.HistoryItem historyItem2 = GetHistoryItem(tagName);
			var list2 = new List<HistoryEngItem>();
			if (historyItem2 != null)
			{
				if (historyItem2.HistoryType == 0)
				{
					list2 = LoadHistoryFromFile(tagName, day);
				}
				else
				{
					var item = historyItem2;
					DateTime start = day.Date;
					var dateTime = day.Date;
					list2 = GetHistoryEngItemFromDatabase(item, start, dateTime.AddDays(1.0).AddTicks(-1L));
				}
			}
			// A tag seen for the first time is cached even when its list is empty.
			dictionary2.Add(key, list2);
			NestedRecordsByName.Add(tagName, dictionary2);
			return list2;
		}
		public void WriteHistoryItemOnDisk(HistoryEditor.HistoryItem confItem, HistoryEngItem item, string TagName)
		{
			// Items the save trigger rejects are dropped without being queued.
			if (!confItem.EvaluateSaveTrigger())
			{
				return;
			}
			WPFHelpers.WPFHelper.DoEvents();
			var createdNew = false;
			// The named mutex is shared by every holder of this name on the machine. When it
			// already existed, this thread does not own it yet and waits; it is released in the
			// finally block even if queuing fails.
			var fileMutex = new Mutex(initiallyOwned: true, "MUTEX_KEYFILE", out createdNew);
			if (!createdNew)
			{
				fileMutex.WaitOne();
			}
			// item.Timestamp holds ticks. The full path, folder plus a file name built from the
			// tag and that time, becomes the inner key, so items for the same file collect in one
			// list.
			var fileName = BuildDiscrepancyFileName(TagName, new DateTime(item.Timestamp));
			var text = Paths.AppendProjectPath(HistoryFilesFolder) + Path.DirectorySeparatorChar + fileName;
			try
			{
				var flag = false;
				// Items go to PendingItemRecords while no worker is busy and to
				// ProcessedItemRecords while one is, grouped by configuration item and then by
				// file path.
				var dictionary = (!isWorkerBusy) ? PendingItemRecords : ProcessedItemRecords;
				try
				{
					Monitor.Enter(dictionary, ref flag);
					if (!dictionary.ContainsKey(confItem))
					{
						dictionary.Add(confItem, new Dictionary<string, List<HistoryEngItem>>());
						dictionary[confItem].Add(text, new List<HistoryEngItem>());
						dictionary[confItem][text].Add(item);
					}
					else if (!dictionary[confItem].ContainsKey(text))
					{
						dictionary[confItem].Add(text, new List<HistoryEngItem>());
						dictionary[confItem][text].Add(item);
					}
					else
					{
						dictionary[confItem][text].Add(item);
					}
				}
				finally
				{
					if (flag)
					{
						Monitor.Exit(dictionary);
					}
				}
				// This is set only after the item is queued; a failure leaves it unchanged.
				item.TimeFormatted = DateTime.Now;
			}
			catch (Exception runtimeException)
			{
				RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.RunTime, runtimeException);
			}
			finally
			{
				fileMutex.ReleaseMutex();
				fileMutex.Dispose();
			}
		}
		public void StartWriteFilesTimer()
		{
			// Restarting stops the old timer first, which also flushes queued items.
			if (saveTimer != null)
			{
				StopWriteFilesTimer();
			}
			// WriteFiles first runs one minute after start, then every minute, on a thread-pool
			// thread.
			saveTimer = new Timer(WriteFiles, null, 60000, 60000);
		}
		public void StopWriteFilesTimer()
		{
			if (saveTimer != null)
			{
				// WriteFiles is called only when the collection currently taking new items holds
				// entries.
				var records = isWorkerBusy ? ProcessedItemRecords : PendingItemRecords;
				if (records.Count > 0)
				{
					WriteFiles(null);
				}
				saveTimer.Dispose();
				saveTimer = null;
			}
			// This runs even when no timer existed and always receives PendingItemRecords: the
			// records are taken and emptied under the writers' lock, and the count the collection
			// raises is lowered here, as no worker completes for it.
			Dictionary<HistoryEditor.HistoryItem, Dictionary<string, List<HistoryEngItem>>> pending;
			lock (PendingItemRecords)
			{
				// The copy is what gets handed on, so clearing the shared collection does not
				// empty what CollectWriteableItems receives; the inner dictionaries are shared
				// with the copy.
				pending = new Dictionary<HistoryEditor.HistoryItem, Dictionary<string, List<HistoryEngItem>>>(PendingItemRecords);
				PendingItemRecords.Clear();
			}
			// CollectWriteableItems runs on this thread and receives the snapshot as the
			// DoWorkEventArgs argument.
			CollectWriteableItems(this, new DoWorkEventArgs(pending));
			Interlocked.Decrement(ref pendingWorkers);
		}
    }
}
