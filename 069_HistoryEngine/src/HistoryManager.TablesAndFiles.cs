/*
 * Sets up the manager's lookup tables, queues and counters, and maps a history document to the
 * database tables or proprietary files its tags write to. GetAllTagsNames walks the document's
 * items, resolving each runtime tag and expanding vectors into their element tags.
 * GetDatabaseTables adds the database manager's suffix to those names unless the document uses a
 * single table, and GetProprietaryFiles turns the same names into .HF file paths.
 * CheckOneTablePerTag takes the list from GetDatabaseTables, creates any missing tables, and adds
 * a tsformatted column when a formatted timestamp is configured. The shared DataBaseManager
 * property is replaced whenever the document's connection differs from the one it holds.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Windows;
using Editors;
using HistoryEditor;
using Kernel;
using Kernel.DataBaseHelper;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.History;
using Kernel.Tag;
using PostConstructInitialization;

namespace HistoryEngine
{
	public partial class HistoryManager
	{
		// Main functions

		public HistoryManager()
		{
			ItemsByName = new Dictionary<string, HistoryItem>();

			DocumentTags = new ConcurrentDictionary<HistoryDocument, List<ITag>>();

			// Document names are matched without regard to case, so "Doc1" and "DOC1" find the
			// same entry.
			DocumentsByName = new ConcurrentDictionary<string, HistoryDocument>(StringComparer.OrdinalIgnoreCase);

			databaseManagers = new Dictionary<string, DatabaseManager>();

			m_timedHistoryItems = new Dictionary<string, HistoryItem>();

			OpenDocuments = new List<HistoryDocument>();

			HistoryFolder = Paths.HistoryPath;

			PendingItemRecords = new Dictionary<HistoryItem, Dictionary<string, List<HistoryEngItem>>>();

			ProcessedItemRecords = new Dictionary<HistoryItem, Dictionary<string, List<HistoryEngItem>>>();

			NestedRecordsByName = new Dictionary<string, Dictionary<string, List<HistoryEngItem>>>();

			// These cover 24-hour and 12-hour AM/PM timestamps, both with milliseconds.
			TimestampFormats = new[] { "yyyy-MM-dd HH:mm:ss.fff", "yyyy-MM-dd hh:mm:ss.fff tt" };
		}

		/// <summary>
		/// These fields are static, so every HistoryManager instance shares the same queues,
		/// counters and saved lists.
		/// </summary>
		static HistoryManager()
		{
			SavedDocuments = new List<HistoryDocument>();
			SavedTimestamps = new List<DateTime>();
			SequenceNumber = 0;
			RetryCount = 0;
			TimedItemQueue = new ConcurrentQueue<KeyValuePair<HistoryItem, Dictionary<string, List<HistoryEngItem>>>>();
			DocumentItemQueue = new ConcurrentQueue<(HistoryDocument, List<DataBaseItems>)>();
			ActiveWorkers = 0;
		}

		// Class functions

		private static string GetTableNameFromTag(object c)
		{
			// A name with no slash is used whole. Otherwise only the second segment is kept, so
			// "a/b/c" becomes "b".
			if (!((string)c).Contains('/'))
			{
				return DatabaseManager.TagNameToTableName((string)c);
			}

			c = ((string)c).Split('/')[1];
			return DatabaseManager.TagNameToTableName((string)c);
		}

		public bool CheckOneTablePerTag(HistoryDocument doc)
		{
			List<DataBaseItems> dataBaseItems;

			var columnStatus = true;
			if (doc is null)
			{
				return false;
			}

			var defaultItem = doc.DefaultItem;
			if (defaultItem is null)
			{
				return false;
			}

			if (defaultItem.DatabaseConnection is null)
			{
				return false;
			}

			if (DataBaseManager is null
			    || DataBaseManager.DatabaseConnection != doc.DefaultItem.DatabaseConnection)
			{
				// The manager is swapped before any table work so that the checks below run
				// against this document's connection.
				DataBaseManager = GetOrCreateDatabaseManager(doc.DefaultItem.DatabaseConnection);
			}

			// If the connection fails, the method returns false before any table is checked or
			// created.
			if (!DataBaseManager.TryConnect(10))
			{
				return false;
			}

			dataBaseItems = DataBaseManager.GetDefaultDataBaseItems(doc.DefaultItem.TsFormatTypeIndex != 0);

			foreach (var tableName in GetDatabaseTables(doc))
			{
				var tablePreexists = DataBaseManager.CheckTableExists(tableName);
				// A table that already exists counts as created. Only missing tables are built,
				// using the default columns.
				var columnCreated = tablePreexists
					? true
					: DataBaseManager.CreateTable(tableName, dataBaseItems);

				// Column names are compared without regard to case, so an existing "TSFORMATTED"
				// column blocks a duplicate.
				if (columnCreated
				    && doc.DefaultItem.TsFormatTypeIndex != 0
				    && !new Dictionary<string, string>
					    (DataBaseManager.GetColumnsName(tableName),
					     StringComparer.InvariantCultureIgnoreCase).ContainsKey("tsFormatted"))
				{
					// The length depends on the provider: 1000 for Oracle and ODBC MySQL, MAX for
					// SqlClient, and no length for any other provider.
					var columnType = "VARCHAR";
					if (DataBaseManager.IsOracle)
					{
						columnType += "(1000)";
					}
					else if (DataBaseManager.IsOdbcMySql())
					{
						columnType += "(1000)";
					}
					else if (DataBaseManager.IsSqlClient)
					{
						columnType += "(MAX)";
					}

					// Adding the column counts as success only when CreateColumn returns -1. Any
					// other value clears columnStatus.
					columnStatus &= DataBaseManager.CreateColumn(tableName, "tsformatted", columnType) == -1;
				}

				// Because of &=, one failed table makes the result false, yet the loop still
				// processes the remaining tables.
				columnStatus &= columnCreated;
			}

			return columnStatus;
		}

		public List<string> GetAllTagsNames(HistoryDocument historyDocument)
		{
			var tags = new List<string>();
			// Items are skipped when the tag is blank, does not resolve to an ITypeString, or is a
			// dummy tag.
			foreach (var item in historyDocument.Items)
			{
				if (!string.IsNullOrWhiteSpace(item.Tag))
				{
					if (TagManager.GetRuntimeTagFromTagName(item.Tag) is not ITypeString tag)
					{
						continue;
					}

					if (TagManager.IsDummyTag(tag))
					{
						continue;
					}

					if (tag is AbstractVector vector)
					{
						var vcTags = vector.GetTags();
						foreach (var abstractTypeString in vcTags)
						{
							if (abstractTypeString is not ITag i)
							{
								continue;
							}

							// Vector elements pass through GetTableNameFromTag. Plain tags, by
							// contrast, are added as the item's raw tag text.
							tags.Add(GetTableNameFromTag(i.AtomicName));
						}
					}
					else if (tag is ITag)
					{
						tags.Add(item.Tag);
					}
				}
			}

			return tags;
		}

		public List<string> GetDatabaseTables(HistoryDocument historyDocument)
		{
			// With no connection, or in single-table mode, the document's one TableName is
			// returned without touching the database manager.
			if (historyDocument.DefaultItem.DatabaseConnection is null || historyDocument.IsSingleTable)
			{
				return new List<string> { historyDocument.TableName };
			}

			if (DataBaseManager == null
			    || DataBaseManager.DatabaseConnection != historyDocument.DefaultItem.DatabaseConnection)
			{
				DataBaseManager = GetOrCreateDatabaseManager(historyDocument.DefaultItem.DatabaseConnection);
			}

			var suffix = DataBaseManager.GetSuffix();
			// The suffix is appended to every name. For example, a suffix of "_h" turns tag
			// "Tank1" into "Tank1_h".
			return GetAllTagsNames(historyDocument).Select(tagName => tagName + suffix)
				.ToList();
		}

		/// <summary>
		///     Returns the proprietary history file path of each tag of the document
		/// </summary>
		/// <param name="historyDocument"></param>
		/// <returns></returns>
		public List<string> GetProprietaryFiles(HistoryDocument historyDocument)
		{
			// Each name is upper-cased and placed under the project's history files folder, so
			// "tank1" becomes "TANK1.HF".
			return GetAllTagsNames(historyDocument)
				.Select(tagName => Path.Combine(Paths.AppendProjectPath(HistoryFilesFolder), tagName.ToUpper() + ".HF"))
				.ToList();
		}

		private void RunDeferredRefresh()
		{
			WriteQueuedDatabaseItems();
		}

		private void RunDeferredCleanup()
		{
			WriteQueuedHistoryItems();
		}
	}
}
