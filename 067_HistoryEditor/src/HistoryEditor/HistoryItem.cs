/*
 * Holds one tag's history-recording settings as a data-contract object that a bound editor view
 * edits, raising PropertyChanging and PropertyChanged around most setters. A new item starts from
 * fixed defaults and, when built from a HistoryDocument, copies that document's DefaultItem; a
 * loaded item is repaired by OnDeserialized instead. The Tag setter checks the name with
 * GeneralTagEnumerator and sets IsValid, which the IDataErrorInfo indexer reports back to the
 * view. existsOldFile looks for earlier history either as .HF files in the project History folder
 * or as a database table. Each Register method first removes any handler with the same method,
 * then adds the new one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Windows;

using Kernel.Messages;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.DataBaseHelper;
using Kernel.Tag;

using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;

namespace HistoryEditor
{
	/// <summary>
	/// Inner data class
	/// </summary>
	[DataContract(Name = "HistoryItem", Namespace = "HistoryEditor")]
	public partial class HistoryItem : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IDataErrorInfo, IReferencedObject, IDisposable, IHistoryItem
	{
		#region Private data

		/// <summary>
		/// The Name values are the element names in stored XML, so changing one stops older files
		/// from filling that field. DataContractSerializer runs neither constructors nor field
		/// initializers, so these defaults apply only to items created in code.
		/// </summary>
		[DataMember(Name = "TagName")]
		private string tagName = "";
		[DataMember(Name = "NeverDeleteHistory")]
		private bool neverDeleteHistory = false;
		[DataMember(Name = "CheckTablesOnStart")]
		private bool checkTablesOnStart = true;
		[DataMember(Name = "SaveToDisk")]
		private bool saveToDisk = true;
		[DataMember(Name = "DaysToKeep")]
		private int daysToKeep = 1;
		[DataMember(Name = "SaveMode")]
		private HistorySaveMode saveMode = HistorySaveMode.Null;
		[DataMember(Name = "IsOnTagChanged")]
		private bool isOnTagChanged = false;
		[DataMember(Name = "IsTimeFrequency")]
		private bool isTimeFrequency = true;
		[DataMember(Name = "IsTrigger")]
		private bool isTrigger = false;
		[DataMember(Name = "TagChangeDeadBand")]
		private double tagChangeDeadBand = 0;
		[DataMember(Name = "SaveTrigger")]
		private string saveTrigger = null;
		[DataMember(Name = "TimeFrequency")]
		private string timeFrequency = "10";
		[DataMember(Name = "HistoryType")]
		private int historyType = 0;
		[DataMember(Name = "DatabaseConnection")]
		private string databaseConnection = null;
		[DataMember(Name = "VisibilityDB")]
		private Visibility visibilityDB;
		[DataMember(Name = "VisibilityTF")]
		private Visibility visibilityTF;
		[DataMember(Name = "HistoryID")]
		private Guid id = Guid.NewGuid();
		[DataMember(Name = "DefaultConfig")]
		private bool defaultConfig = true;
		[DataMember(Name = "SaveTsFormatted")]
		private bool saveTsFormatted = false;
		[DataMember(Name = "TsFormatIndex")]
		private int tsFormatIndex = 0;
		[DataMember(Name = "TsFormatTypeIndex")]
		private int? tsFormatTypeIndex = 0;

		/// <summary>
		/// Null or empty makes the ConnectionItems getter fall back to the project's database
		/// connection names.
		/// </summary>
		private List<string> connectionItems;

		/// <summary>
		/// Receives the previous TimeFrequency each time that setter accepts a new value.
		/// </summary>
		private string lastTimeFrequency = "";

		/// <summary>
		/// Static, so one list is shared by every HistoryItem; assigning TsFormatComboBoxItems
		/// replaces it for all of them.
		/// </summary>
		private static List<string> storedTsFormatList = new List<string>
		{
			StringTable.HistoryItem_TsType_None,
			StringTable.HistoryItem_TsType_TsGmt0,
			StringTable.HistoryItem_TsType_TsLocal
		};

		private static List<string> storedTsList = new List<string>
		{
			StringTable.HistoryView_TsFormatComboBox_24HourFormat,
			StringTable.HistoryView_TsFormatComboBox_12HourFormat
		};

		private bool isDefaultItem;
		/// <summary>
		/// The HistoryType as it was when loaded; CheckOldHistories compares against it to detect a
		/// change of storage type.
		/// </summary>
		private int historyTypeSaved;
		private bool isValid;
		/// <summary>
		/// Stays null until set from outside; CheckOldHistories returns it only after the history
		/// type has changed.
		/// </summary>
		private bool? deleteOldHistory;
		private bool isNew;
		private string lastValue;
		private int lastQuality;
		private object lastEngItem;
		private int timeCounter;
		/// <summary>
		/// Set once by Dispose(bool) so that a second Dispose does nothing.
		/// </summary>
		private bool disposed;

		/// <summary>
		/// Runs after each load and restores what the serializer leaves unset or inconsistent:
		/// visibilities, an empty id, a null tag name, a null error and a missing timestamp type
		/// index.
		/// </summary>
		[OnDeserialized]
		private void OnDeserialized(StreamingContext c)
		{
			ChangeVState();

			if (HistoryID == Guid.Empty)
				HistoryID = Guid.NewGuid();

			if (tagName == null)
				tagName = "";

			// After loading, SaveToDisk is always true, whatever value was stored.
			if (saveToDisk == false)
				saveToDisk = true;

			// A stored frequency of "0" is read as change-driven saving: time mode off, tag-change
			// mode on and SaveMode set to OnTagChange.
			if (timeFrequency == "0")
			{
				isTimeFrequency = false;
				isOnTagChanged = true;
				SaveMode = HistorySaveMode.OnTagChange;
			}

			if (error == null)
				error = string.Empty;

			if (!tsFormatTypeIndex.HasValue)
			{
				tsFormatTypeIndex = saveTsFormatted ? 1 : 0;
			}

			// Al deserializar los xml antiguos, recuperamos el tipo que tenia.
			historyTypeSaved = historyType;
		}

		#endregion

		#region Public data

		/// <summary>
		/// Assigns the fields directly, so no change events are raised while the item is built.
		/// </summary>
		public HistoryItem()
		{
			tagName = "";
			checkTablesOnStart = true;
			saveToDisk = true;
			daysToKeep = 1;
			saveMode = HistorySaveMode.Null;
			isTimeFrequency = true;
			timeFrequency = "10";
			id = Guid.NewGuid();
			defaultConfig = true;
			tsFormatTypeIndex = 0;
			lastTimeFrequency = "";
			error = string.Empty;
			lastQuality = 192; //Good quality
		}

		/// <summary>
		/// Starts from the same defaults as the parameterless constructor; doc must not be null.
		/// </summary>
		public HistoryItem(HistoryDocument doc)
		{
			tagName = "";
			checkTablesOnStart = true;
			saveToDisk = true;
			daysToKeep = 1;
			saveMode = HistorySaveMode.Null;
			isTimeFrequency = true;
			timeFrequency = "10";
			id = Guid.NewGuid();
			defaultConfig = true;
			tsFormatTypeIndex = 0;

			lastTimeFrequency = "";
			error = string.Empty;
			lastQuality = 192; //Good quality

			// Without a template the item keeps plain defaults and IsNew stays false.
			if (doc.DefaultItem == null)
				return;

			// Setting IsNew also calls ChangeVState. The template is copied through the setters,
			// so TimeFrequency is normalised and lastTimeFrequency picks up "10"; TagName,
			// TagChangeDeadBand, SaveMode, DefaultConfig and TsFormatTypeIndex are not copied.
			IsNew = true;
			NeverDeleteHistory = doc.DefaultItem.NeverDeleteHistory;
			CheckTablesOnStart = doc.DefaultItem.CheckTablesOnStart;
			SaveToDisk = true;
			DaysToKeep = doc.DefaultItem.DaysToKeep;
			IsOnTagChanged = doc.DefaultItem.IsOnTagChanged;
			IsTimeFrequency = doc.DefaultItem.IsTimeFrequency;
			IsTrigger = doc.DefaultItem.IsTrigger;
			SaveTrigger = doc.DefaultItem.SaveTrigger;
			TimeFrequency = doc.DefaultItem.TimeFrequency;
			HistoryType = doc.DefaultItem.HistoryType;
			DatabaseConnection = doc.DefaultItem.DatabaseConnection;
			SaveTsFormatted = doc.DefaultItem.SaveTsFormatted;
			TsFormatIndex = doc.DefaultItem.TsFormatIndex;
		}

		#endregion

		#region Action properties

		public string TagName
		{
			get
			{
				return tagName;
			}

			set
			{
				if (tagName != value)
				{
					// No changing notice is raised when the old name is null, as happens after
					// Dispose has cleared it.
					if (tagName != null)
						OnPropertyChanging("TagName");
					tagName = value;
					// Every rename resets both visibilities to Visible.
					ChangeVState();
					OnPropertyChanged("TagName");
				}
			}
		}

		public bool NeverDeleteHistory
		{
			get
			{
				return neverDeleteHistory;
			}

			set
			{
				if (neverDeleteHistory != value)
				{
					OnPropertyChanging("NeverDeleteHistory");
					neverDeleteHistory = value;
					OnPropertyChanged("NeverDeleteHistory");
					// DaysToKeepEnable is derived from NeverDeleteHistory, so its bindings must be
					// told to re-read it.
					OnPropertyChanged("DaysToKeepEnable");
				}
			}
		}

		public bool CheckTablesOnStart
		{
			get
			{
				return checkTablesOnStart;
			}

			set
			{
				// Unlike most setters there is no equality check, so both events fire even when
				// the value is unchanged.
				OnPropertyChanging("CheckTablesOnStart");
				checkTablesOnStart = value;
				OnPropertyChanged("CheckTablesOnStart");
			}
		}

		public bool SaveToDisk
		{
			get
			{
				return saveToDisk;
			}

			set
			{
				if (saveToDisk != value)
				{
					OnPropertyChanging("SaveToDisk");
					saveToDisk = value;
					OnPropertyChanged("SaveToDisk");
					OnPropertyChanged("DaysToKeepEnable");
				}
			}
		}

		public int DaysToKeep
		{
			get
			{
				return daysToKeep;
			}

			set
			{
				if (daysToKeep != value)
				{
					OnPropertyChanging("DaysToKeep");
					daysToKeep = value;
					OnPropertyChanged("DaysToKeep");
				}
			}
		}

		public HistorySaveMode SaveMode
		{
			get
			{
				return saveMode;
			}

			// No equality check and no PropertyChanging: PropertyChanged fires on every
			// assignment.
			set
			{
				saveMode = value;
				OnPropertyChanged("SaveMode");
			}
		}

		/// <summary>
		/// Sets both visibilities to Visible unconditionally; each assignment raises its own
		/// PropertyChanged.
		/// </summary>
		public void ChangeVState()
		{
			VisibilityDB = Visibility.Visible;
			VisibilityTF = Visibility.Visible;
		}

		public bool IsOnTagChanged
		{
			get
			{
				return isOnTagChanged;
			}

			set
			{
				if (isOnTagChanged != value)
				{
					OnPropertyChanging("IsOnTagChanged");
					isOnTagChanged = value;
					OnPropertyChanged("IsOnTagChanged");
				}
			}
		}

		public bool IsTimeFrequency
		{
			get
			{
				return isTimeFrequency;
			}

			set
			{
				if (isTimeFrequency != value)
				{
					OnPropertyChanging("IsTimeFrequency");
					isTimeFrequency = value;
					OnPropertyChanged("IsTimeFrequency");
				}
			}
		}

		public bool IsTrigger
		{
			get
			{
				return isTrigger;
			}

			set
			{
				if (isTrigger != value)
				{
					OnPropertyChanging("IsTrigger");
					isTrigger = value;
					OnPropertyChanged("IsTrigger");
				}
			}
		}

		public double TagChangeDeadBand
		{
			get
			{
				return tagChangeDeadBand;
			}

			set
			{
				if (tagChangeDeadBand != value)
				{
					OnPropertyChanging("TagChangeDeadBand");
					tagChangeDeadBand = value;
					OnPropertyChanged("TagChangeDeadBand");
				}
			}
		}

		public string SaveTrigger
		{
			get
			{
				return saveTrigger;
			}

			set
			{
				if (saveTrigger != value)
				{
					// The field starts null, so the first assignment raises no changing notice.
					if (saveTrigger != null)
						OnPropertyChanging("SaveTrigger");
					saveTrigger = value;
					OnPropertyChanged("SaveTrigger");
				}
			}
		}

		public List<string> ConnectionItems
		{
			get
			{
				// The fallback builds a fresh list on every read, so edits made to the returned
				// list are lost; a list that was assigned is returned as it is.
				if ((connectionItems == null) || (connectionItems.Count == 0))
				{
					List<string> kk = new List<string>();
					foreach (string k in ProjectSettingsHandler.DataBaseConnections.Keys)
					{
						kk.Add(k);
					}
					return kk;
				}
				return connectionItems;
			}

			set
			{
				connectionItems = value;
				OnPropertyChanged("ConnectionItems");
				// DatabaseConnection is raised as well, so bindings on it re-evaluate against the
				// new list.
				OnPropertyChanged("DatabaseConnection");
			}
		}

		public string LastTimeFrequency
		{
			get
			{
				return lastTimeFrequency;
			}

			set
			{
				if (lastTimeFrequency != value)
				{
					lastTimeFrequency = value;
					OnPropertyChanged("LastTimeFrequency");
				}
			}
		}

		public string TimeFrequency
		{
			get
			{
				return timeFrequency;
			}

			// The equality check uses the raw input, so assigning "0" while "1" is stored still
			// runs and copies "1" into lastTimeFrequency. A null value throws at StartsWith.
			set
			{
				if (timeFrequency != value)
				{
					OnPropertyChanging("TimeFrequency");
					lastTimeFrequency = timeFrequency;
					int parsed;
					int.TryParse(value, out parsed);
					// Values starting with "@" are kept as they are; anything else must parse to a
					// positive integer, otherwise it becomes "1". "5" stays "5", while "0", "-3"
					// and "abc" all become "1".
					timeFrequency = value.StartsWith("@") ? value : (parsed > 0 ? value : "1");
					OnPropertyChanged("LastTimeFrequency");
					OnPropertyChanged("TimeFrequency");
				}
			}
		}

		public int HistoryType
		{
			get
			{
				return historyType;
			}

			set
			{
				if (historyType != value)
				{
					OnPropertyChanging("HistoryType");
					historyType = value;
					OnPropertyChanged("HistoryType");
					// DatabaseVisibility depends on historyType, so it is refreshed along with it.
					OnPropertyChanged("DatabaseVisibility");
				}
			}
		}

		public string DatabaseConnection
		{
			get
			{
				return databaseConnection;
			}

			set
			{
				if (databaseConnection != value)
				{
					OnPropertyChanging("DatabaseConnection");
					databaseConnection = value;
					OnPropertyChanged("DatabaseConnection");
				}
			}
		}

		public bool SaveTsFormatted
		{
			get
			{
				return saveTsFormatted;
			}

			set
			{
				if (saveTsFormatted != value)
				{
					OnPropertyChanging("SaveTsFormatted");
					saveTsFormatted = value;
					OnPropertyChanged("SaveTsFormatted");
				}
			}
		}

		public static List<string> TsFormatComboBoxItems
		{
			get
			{
				return storedTsFormatList;
			}

			set
			{
				storedTsFormatList = value;
			}
		}

		public static List<string> TsComboBoxItems
		{
			get
			{
				return storedTsList;
			}

			set
			{
				storedTsList = value;
			}
		}

		public int TsFormatTypeIndex
		{
			get
			{
				if (tsFormatTypeIndex.HasValue)
					return tsFormatTypeIndex.Value;
				// Reached only while the field is null; after any set or load the stored value
				// wins.
				return SaveTsFormatted ? 1 : 0;
			}

			set
			{
				// Comparing a null field with an int is false, so the first assignment after null
				// always stores the value.
				if (tsFormatTypeIndex == value)
					return;
				OnPropertyChanging("TsFormatTypeIndex");
				tsFormatTypeIndex = value;
				OnPropertyChanged("TsFormatTypeIndex");
			}
		}

		public int TsFormatIndex
		{
			get
			{
				return tsFormatIndex;
			}

			set
			{
				if (tsFormatIndex != value)
				{
					OnPropertyChanging("TsFormatIndex");
					tsFormatIndex = value;
					OnPropertyChanged("TsFormatIndex");
				}
			}
		}

		/// <summary>
		///  Esta funcion indica si existieron esta tag en un HistoryCenter anteriormente o no.
		///  TRUE --> Existia
		///  FALSE --> No Existia
		/// </summary>
		/// <returns></returns>
		public bool existsOldFile()
		{
			// An empty or null tag is treated as having no earlier history.
			if (string.IsNullOrEmpty(TagName)) {
				return false;
			}
			bool k = false;
			// HistoryType 0 means file storage: only the top level of the project History folder
			// is scanned.
			if (HistoryType == 0)
			{
				// Without a History folder there are no files.
				string[] files = Directory.Exists(Paths.AppendProjectPath("History")) ? Directory.GetFiles(Paths.AppendProjectPath("History")) : new string[0];
				for (int j = 0; j < files.Length; j++)
				{
					string file = Path.GetFileName(files[j]);
					// The ".HF" suffix check is case-sensitive, but the prefix check ignores case
					// and matches any file that merely starts with the tag. For example, tag
					// "Pump" matches both "PUMP.HF" and "Pump2.HF".
					if (file.EndsWith(".HF") && file.ToUpper().StartsWith(Tag.ToUpper()))
					{
						k = true;
						break;
					}
				}
			}
			else if (!string.IsNullOrEmpty(DatabaseConnection))
			{
				DatabaseManager i = new DatabaseManager(DatabaseConnection);
				string p = Tag;
				// A tag name that is not valid as a table identifier is converted before the table
				// name is built.
				if (!DatabaseManager.ValidateTableName(p))
					p = DatabaseManager.TagNameToTableName(p);
				string t = "hist_" + p + "_" + i.GetSuffix(DatabaseConnection);
				// The table counts as existing when GetMaxId returns 0 or more. With a non-zero
				// type and no connection the method returns false.
				k = i.GetMaxId(t) >= 0;
				i.Close();
			}
			return k;
		}

		public Visibility DatabaseVisibility
		{
			get
			{
				// Type 0, the file-based storage, has no database settings to show.
				if (historyType == 0)
					return Visibility.Collapsed;
				return Visibility.Visible;
			}
		}

		public Visibility VisibilityDB
		{
			get
			{
				return visibilityDB;
			}

			set
			{
				visibilityDB = value;
				OnPropertyChanged("VisibilityDB");
			}
		}

		public Visibility VisibilityTF
		{
			get
			{
				return visibilityTF;
			}

			set
			{
				visibilityTF = value;
				OnPropertyChanged("VisibilityTF");
			}
		}

		public Guid HistoryID
		{
			get
			{
				return id;
			}

			// Raises no events; Clone and OnDeserialized rely on it for plain assignment.
			set
			{
				id = value;
			}
		}

		public bool DefaultConfig
		{
			get
			{
				return defaultConfig;
			}

			set
			{
				OnPropertyChanging("DefaultConfig");
				defaultConfig = value;
				OnPropertyChanged("DefaultConfig");
				// ConfigEnable and ConfigVisibility are both derived from DefaultConfig as its
				// inverse, so they are refreshed with it.
				OnPropertyChanged("ConfigEnable");
				OnPropertyChanged("ConfigVisibility");
			}
		}

		public bool IsDefaultItem
		{
			get
			{
				return isDefaultItem;
			}

			set
			{
				isDefaultItem = value;
			}
		}

		public bool DaysToKeepEnable
		{
			get
			{
				return !NeverDeleteHistory;
			}
		}

		public bool? DeleteOldHistory
		{
			get
			{
				return deleteOldHistory;
			}

			set
			{
				deleteOldHistory = value;
			}
		}

		public string Tag
		{
			get
			{
				return TagName;
			}

			// The parser always receives the name with a leading "@", while TagName stores it
			// without one: "Motor1" and "@Motor1" both become internal "@Motor1" and stored
			// "Motor1". A null value throws at StartsWith.
			set
			{
				string internalTag;
				if (!value.StartsWith("@"))
				{
					internalTag = string.Format("{0}{1}", '@', value);
				}
				else
				{
					internalTag = value;
					value = value.Substring(1);
				}

				GeneralTagEnumerator enumerator = new GeneralTagEnumerator(internalTag, null);
				// A name that yields no element marks the item invalid and leaves TagName
				// unchanged, so the indexer reports the error.
				if (!((TagEnumerator)enumerator).MoveNext())
				{
					IsValid = false;
					return;
				}

				// Only the first parsed element decides validity. An element marked invalid is
				// still assigned as the tag name below.
				IsValid = ((TagEnumerator)enumerator).Current.IsValid;
				// Re-entering the same name refreshes IsValid but raises no Tag event.
				if (TagName == value)
					return;

				TagName = value;
				object foundTag = enumerator.FindTag(((TagEnumerator)enumerator).Current);
				// Vectors and tag managers are only logged as a warning; the name is still kept.
				if (foundTag is AbstractVector || foundTag is TagManager)
				{
					Logger.Log(LogLevel.MessageSeverity.Warning, StringTable.HistoryWarning);
				}
				OnPropertyChanged("Tag");
			}
		}

		public bool IsValid
		{
			get
			{
				return isValid;
			}

			// Only the Tag setter changes it. It starts false, so a new, loaded or cloned item
			// reports a Tag error until Tag is assigned.
			private set
			{
				if (isValid != value)
				{
					isValid = value;
					OnPropertyChanged("IsValid");
				}
			}
		}

		public bool IsNew
		{
			get
			{
				return isNew;
			}

			set
			{
				if (isNew != value)
				{
					isNew = value;
					ChangeVState();
					OnPropertyChanged("IsNew");
				}
			}
		}

		public Visibility ConfigVisibility
		{
			get
			{
				if (!DefaultConfig)
					return Visibility.Visible;
				return Visibility.Collapsed;
			}
		}

		public bool ConfigEnable
		{
			get
			{
				return !DefaultConfig;
			}
		}

		/// <summary>
		/// Static, so a single handler set serves every item; the handler returns the item's index,
		/// which prefixes each automation ID.
		/// </summary>
		public static event GetItemIndexHandler GetItemIndex;

		public string ExpHistoryAutomationID
		{
			get
			{
				// With no handler the ID is empty; otherwise index 3 gives "3ExpHistory". Each
				// getter calls the handler again on every read.
				if (GetItemIndex == null)
					return string.Empty;
				int c = GetItemIndex(this);
				return c.ToString() + "ExpHistory";
			}
		}

		public string HistoryTagPickerAutomationID
		{
			get
			{
				if (GetItemIndex == null)
					return string.Empty;
				int c = GetItemIndex(this);
				return c.ToString() + "History";
			}
		}

		public string SaveToDiskAutomationID
		{
			get
			{
				if (GetItemIndex == null)
					return string.Empty;
				int c = GetItemIndex(this);
				return c.ToString() + "SaveToDisk";
			}
		}

		public string NeverDeleteHistoryAutomationID
		{
			get
			{
				if (GetItemIndex == null)
					return string.Empty;
				int c = GetItemIndex(this);
				return c.ToString() + "NeverDeleteHistory";
			}
		}

		public string DaysToKeepAutomationID
		{
			get
			{
				if (GetItemIndex == null)
					return string.Empty;
				int c = GetItemIndex(this);
				return c.ToString() + "DaysToKeep";
			}
		}

		public string IsOnTagChangedAutomationID
		{
			get
			{
				if (GetItemIndex == null)
					return string.Empty;
				int c = GetItemIndex(this);
				return c.ToString() + "IsOnTagChanged";
			}
		}

		public string IsTimeFrequencyAutomationID
		{
			get
			{
				if (GetItemIndex == null)
					return string.Empty;
				int c = GetItemIndex(this);
				return c.ToString() + "IsTimeFrequency";
			}
		}

		public string IsTriggerAutomationID
		{
			get
			{
				if (GetItemIndex == null)
					return string.Empty;
				int c = GetItemIndex(this);
				return c.ToString() + "IsTrigger";
			}
		}

		public string DeadBandAutomationID
		{
			get
			{
				if (GetItemIndex == null)
					return string.Empty;
				int c = GetItemIndex(this);
				return c.ToString() + "DeadBand";
			}
		}

		public string TimeFreqAutomationID
		{
			get
			{
				if (GetItemIndex == null)
					return string.Empty;
				int c = GetItemIndex(this);
				return c.ToString() + "TimeFreq";
			}
		}

		/// <summary>
		/// Method to Register (subscribe) a Handler for the GetItemIndex event
		/// </summary>
		/// <param name="handler"></param>
		public static void RegisterGetItemIndex(GetItemIndexHandler handler)
		{
			// Does nothing while the application is being validated. Removing first keeps repeated
			// registration of the same method from stacking.
			if (LogicalCompiler.ValidatingApplication)
				return;
			if (GetItemIndex != null)
				UnregisterGetItemIndex(handler);
			GetItemIndex += handler;
		}

		/// <summary>
		/// Method to Unregister (unsubscribe) a Handler for the GetItemIndex event
		/// </summary>
		/// <param name="handler"></param>
		public static void UnregisterGetItemIndex(GetItemIndexHandler handler)
		{
			// Matches on Method alone, ignoring the target, so a handler with the same method
			// bound to another object is removed too. The loop walks a copied invocation array, so
			// removing inside it is fine.
			if (GetItemIndex == null)
				return;
			Delegate[] handlers = GetItemIndex.GetInvocationList();
			for (int i = 0; i < handlers.Length; i++)
			{
				Delegate d = handlers[i];
				if (d.Method == handler.Method)
					GetItemIndex -= (GetItemIndexHandler)d;
			}
		}

		#endregion

		#region INotifyPropertyChanged
		/// <summary>
		/// <see cref="INotifyPropertyChanged"/>
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Property names are passed as plain strings and must match the property names exactly for
		/// bindings to refresh.
		/// </summary>
		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Same pattern as RegisterGetItemIndex, but per instance: skipped during validation, and a
		/// prior handler with the same method is replaced.
		/// </summary>
		public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
		{
			if (LogicalCompiler.ValidatingApplication)
				return;
			if (PropertyChanged != null)
				UnregisterOnPropertyChanged(handler);
			PropertyChanged += handler;
		}

		public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
		{
			if (PropertyChanged == null)
				return;
			Delegate[] handlers = PropertyChanged.GetInvocationList();
			for (int i = 0; i < handlers.Length; i++)
			{
				Delegate d = handlers[i];
				if (d.Method == handler.Method)
					PropertyChanged -= (PropertyChangedEventHandler)d;
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;

		private void OnPropertyChanging(string propertyName)
		{
			if (PropertyChanging != null)
				PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
		}

		/// <param name="handler"></param>
		public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
		{
			// Skipped during validation, and any earlier handler with the same method is replaced
			// rather than added twice.
			if (LogicalCompiler.ValidatingApplication)
				return;
			if (PropertyChanging != null)
				UnregisterOnPropertyChanging(handler);
			PropertyChanging += handler;
		}

		/// <param name="handler"></param>
		public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
		{
			if (PropertyChanging == null)
				return;
			Delegate[] handlers = PropertyChanging.GetInvocationList();
			for (int i = 0; i < handlers.Length; i++)
			{
				Delegate d = handlers[i];
				if (d.Method == handler.Method)
					PropertyChanging -= (PropertyChangingEventHandler)d;
			}
		}
		#endregion

		#region ICloneable

		/// <returns></returns>
		public object Clone()
		{
			// HistoryType, DatabaseConnection and CheckTablesOnStart are copied along with the
			// other settings.
			HistoryItem item = new HistoryItem
							   {
								   DaysToKeep = DaysToKeep,
								   NeverDeleteHistory = NeverDeleteHistory,
								   SaveMode = this.SaveMode,
								   IsOnTagChanged = IsOnTagChanged,
								   IsTimeFrequency = IsTimeFrequency,
								   IsTrigger = IsTrigger,
								   SaveToDisk = SaveToDisk,
								   SaveTrigger = this.SaveTrigger,
								   TagChangeDeadBand = TagChangeDeadBand,
								   TagName = TagName,
								   TimeFrequency = TimeFrequency,
								   HistoryType = this.HistoryType,
								   DatabaseConnection = this.DatabaseConnection,
								   CheckTablesOnStart = this.CheckTablesOnStart,
								   HistoryID = this.HistoryID,
								   DefaultConfig = this.DefaultConfig,
								   SaveTsFormatted = this.SaveTsFormatted,
								   TsFormatTypeIndex = (this.tsFormatTypeIndex.HasValue ? this.tsFormatTypeIndex.Value
									: (this.SaveTsFormatted ? 1 : 0))};

			// The copy is built through the setters on a fresh item that has no subscribers. It
			// shares HistoryID with this item. It sets TagName rather than Tag, so IsValid stays
			// false on the copy. IsNew, IsDefaultItem, DeleteOldHistory, HistoryTypeSaved, the
			// Last* values, ConnectionItems and event handlers are not copied.
			item.TsFormatIndex = this.TsFormatIndex;


			return item;
		}

		#endregion

		#region IDataErrorInfo

		/// <summary>
		/// Set to empty in both constructors and in OnDeserialized, so it is null only if assigned
		/// null.
		/// </summary>
		private string error;

		public string Error
		{
			get
			{
				return error;
			}

			set
			{
				if (value != error)
				{
					error = value;
					OnPropertyChanged("Error");
				}
			}
		}

		public string this[string columnName]
		{
			get
			{
				// Only the "Tag" column can report an error, and only while IsValid is false; null
				// means no error for any other column.
				string resultString = null;
				if (columnName == "Tag" && !IsValid)
					resultString = StringTable.HistoryView_TagError;
				return resultString;
			}
		}

		#endregion

		/// <summary>
		/// Supplies the result of EvaluateSaveTrigger.
		/// </summary>
		public event CheckDocumentStatusHandler OnCheckDocumentStatus;

		public string LastValue
		{
			get
			{
				return lastValue;
			}

			set
			{
				lastValue = value;
			}
		}

		public int LastQuality
		{
			get
			{
				return lastQuality;
			}

			set
			{
				lastQuality = value;
			}
		}

		public object LastEngItem
		{
			get
			{
				return lastEngItem;
			}

			set
			{
				lastEngItem = value;
			}
		}

		public int TimeCounter
		{
			get
			{
				return timeCounter;
			}

			set
			{
				timeCounter = value;
			}
		}

		public int HistoryTypeSaved
		{
			get
			{
				return historyTypeSaved;
			}

			set
			{
				historyTypeSaved = value;
			}
		}

		public bool? CheckOldHistories()
		{
			// Null when the storage type still matches the loaded one. Otherwise the decision in
			// DeleteOldHistory is returned, and it may itself be null. For example, type 0 loaded
			// and now 1 returns DeleteOldHistory.
			if (HistoryType == HistoryTypeSaved)
				return (null);
			return (DeleteOldHistory);
		}

		public bool EvaluateSaveTrigger()
		{
			// With several handlers subscribed, the multicast call returns the last handler's
			// result.
			if (OnCheckDocumentStatus != null)
				return OnCheckDocumentStatus();
			return false;
		}

		public void RegisterOnCheckDocumentStatus(CheckDocumentStatusHandler handler)
		{
			// Unlike the other Register methods, this one does not check
			// LogicalCompiler.ValidatingApplication.
			if (OnCheckDocumentStatus != null)
				UnregisterOnCheckDocumentStatus(handler);
			OnCheckDocumentStatus += handler;
		}

		/// <param name="handler"></param>
		public void UnregisterOnCheckDocumentStatus(CheckDocumentStatusHandler handler)
		{
			if (OnCheckDocumentStatus == null)
				return;
			Delegate[] handlers = OnCheckDocumentStatus.GetInvocationList();
			for (int i = 0; i < handlers.Length; i++)
			{
				Delegate d = handlers[i];
				if (d.Method == handler.Method)
					OnCheckDocumentStatus -= (CheckDocumentStatusHandler)d;
			}
		}

		/// <returns></returns>
		public EditorReference GetEditorReference()
		{
			// The reference carries only HistoryID, so after Dispose it would hold Guid.Empty.
			return new HistoryEditorReference(HistoryID);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			// A second call returns at once.
			if (disposed)
				return;
			if (disposing)
			{
				// Fields are cleared directly, so no change events fire; event subscriptions are
				// left in place.
				id = Guid.Empty;
				lastEngItem = null;
				saveTrigger = null;
				tagName = null;
			}
			disposed = true;
		}
	}
}
