/*
 * Holds the persisted settings of one project as a single data-contract object that
 * DataContractSerializer writes and reads field by field under the given member names. Members of
 * Order 0 are emitted before those of Order 1. Accessors wrap the fields: some pass values
 * through, and others replace empty, zero, null or unsupported stored values with defaults taken
 * from the culture, the Config store or fixed constants. Users and profiles change only through
 * the add and remove methods, which, together with PropertyChanged handlers on each user and
 * profile, raise the unsaved-changes flag. Because the serializer runs neither the constructor nor
 * field initializers, a deserialization callback reattaches those handlers and restores defaults
 * for members that older files lack.
 */
namespace ConfigSuite.ProjectSettings
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.Drawing;
	using System.Net.Sockets;
	using System.Runtime.Serialization;
	using System.Linq;
	using System.IO;
	using System.Net.NetworkInformation;
	using System.Security.Cryptography;

	using ConfigSuite.Configuration;
	using ConfigSuite.Configuration.Environment;
	using ConfigSuite.Security;
	using ConfigSuite.Notifications;
	using ConfigSuite.ProjectSettings.Classes;

	/// <summary>
	/// The contract Name and Namespace fix the element names in the saved file. Renaming a C# field
	/// is harmless, but changing a DataMember Name means existing files no longer fill that member.
	/// The KnownType entries let the serializer handle the TimeZoneInfo kept in m_LocalTimeZone
	/// together with its adjustment rules, transition times and DayOfWeek values.
	/// </summary>
	[DataContract(Name = "ProjectSettings", Namespace = "ConfigSuite.ProjectSettings")]
	[KnownType(typeof(TimeZoneInfo))]
	[KnownType(typeof(TimeZoneInfo.AdjustmentRule[]))]
	[KnownType(typeof(TimeZoneInfo.AdjustmentRule))]
	[KnownType(typeof(DayOfWeek))]
	[KnownType(typeof(TimeZoneInfo.TransitionTime))]
	public class ProjectSettings
	{
		/// <summary>
		/// Order 0 members are written ahead of the Order 1 block, and within one order the
		/// serializer sorts members alphabetically by Name. Nothing in this class computes the
		/// hash; it is only stored and exposed through HashCode.
		/// </summary>
		[DataMember(Name = "HashCode", Order = 0)]
		string m_HashCode = "";

		// Project GUID
		[DataMember(Name = "Guid", Order = 0)]
		string m_Guid;


		[DataMember(Name = "UsersDomain", Order = 1)]
		string m_DomainUsers;

		/// <summary>
		/// Never handed out as a mutable list. Users returns a read-only view, and only AddUser,
		/// AddNewUser and RemoveUser change the contents, so every change also sets Changed.
		/// </summary>
		[DataMember(Name = "Users", Order = 1)]
		List<User> m_users;

		/// <summary>
		/// Exposed through UserProfiles as a read-only view. Only AddProfile and RemoveProfile
		/// change it, and each loaded entry gets its change handler back in FixObjectState.
		/// </summary>
		[DataMember(Name = "UserProfiles", Order = 1)]
		List<Profile> m_userProfiles;

		[DataMember(Name = "StartupScreen", Order = 1)]
		string m_StartupScreen;

		[DataMember(Name = "InitialUser", Order = 1)]
		string m_InitialUser;

		[DataMember(Name = "LoginUser", Order = 1)]
		string m_LoginUser;

		// labels menu
		[DataMember(Name = "ShowScreensInTrayIcon", Order = 1)]
		bool m_ShowScreensInTrayIcon = true;
		[DataMember(Name = "ShowLanguagesInTrayIcon", Order = 1)]
		bool m_ShowLanguagesInTrayIcon = false;

		[DataMember(Name = "DateFormat", Order = 1)]
		string m_DateFormat;

		[DataMember(Name = "DateSeparator", Order = 1)]
		string m_DateSeparator;

		[DataMember(Name = "LastDateSeparator", Order = 1)]
		string m_LastDateSeparator;

		[DataMember(Name = "TimeFormat", Order = 1)]
		string m_TimeFormat;

		[DataMember(Name = "ShowLocalTime", Order = 1)]
		bool m_showLocalTime = false;

		[DataMember(Name = "LocalTimeZone", Order = 1)]
		TimeZoneInfo m_LocalTimeZone;

		[DataMember(Name = "LogLevel", Order = 1)]
		LogLevel.MessageSeverity m_LogLevel;

		/// <summary>
		/// Nullable so that a file without this member loads as null. RuntimeLoggerSourceAll reads
		/// null as true, which matches the initializer used for new settings.
		/// </summary>
		[DataMember(Name = "RuntimeLoggerSourceAll", Order = 1)]
		bool? m_InitLogEverything = true;

		[DataMember(Name = "RuntimeLoggerSourceOPC", Order = 1)]
		bool m_InitLogOpc = false;

		[DataMember(Name = "RuntimeLoggerSourceDatabase", Order = 1)]
		bool m_InitLogDatabase = false;

		[DataMember(Name = "RuntimeLoggerSourceVXL", Order = 1)]
		bool m_InitLogVXL = false;

		[DataMember(Name = "RuntimeLoggerSourceGraphics", Order = 1)]
		bool m_InitLogGraphics = false;

		[DataMember(Name = "RuntimeLoggerSourceSecurity", Order = 1)]
		bool m_InitLogSecurity = false;

		[DataMember(Name = "RuntimeLoggerSourceTunneling", Order = 1)]
		bool m_InitLogTunneling = false;

		[DataMember(Name = "RuntimeLoggerSourceAlarm", Order = 1)]
		bool m_InitLogAlarm = false;

		[DataMember(Name = "RuntimeLoggerSourceSystem", Order = 1)]
		bool m_InitLogSystem = false;

		[DataMember(Name = "RuntimeLoggerSourceService", Order = 1)]
		bool m_InitLogService = false;

		[DataMember(Name = "RuntimeLoggerSourceOPCHDA", Order = 1)]
		bool m_InitLogHda = false;

		[DataMember(Name = "RuntimeLoggerSourceReport", Order = 1)]
		bool m_InitLogReport = false;

		[DataMember(Name = "RuntimeLoggerSourceRuleBasedSystem", Order = 1)]
		bool m_InitLogRule = false;

		[DataMember(Name = "RuntimeLoggerSourceRuleBasedSystemAdvanced", Order = 1)]
		bool m_InitLogAdvancedRule = false;

		[DataMember(Name = "RuntimeLoggerSourceHistory", Order = 1)]
		bool m_InitLogHistory = false;

		[DataMember(Name = "RuntimeLoggerSourceRecipe", Order = 1)]
		bool m_InitLogRecipe = false;

		[DataMember(Name = "RuntimeLoggerSourcePI", Order = 1)]
		bool m_InitLogPi = false;

		[DataMember(Name = "RuntimeLoggerSourcePIRead", Order = 1)]
		bool m_InitLogPiRead = false;

		[DataMember(Name = "RuntimeLoggerSourcePIWrite", Order = 1)]
		bool m_InitLogPiWrite = false;

		[DataMember(Name = "RuntimeLoggerSourceDriver", Order = 1)]
		bool m_InitLogDriver = false;

		[DataMember(Name = "RuntimeLoggerSourceDriverRead", Order = 1)]
		bool m_InitLogDriverRead = false;

		[DataMember(Name = "RuntimeLoggerSourceDriverWrite", Order = 1)]
		bool m_InitLogDriverWrite = false;

		[DataMember(Name = "RuntimeLoggerSourceDriverProtocolAnalyzer", Order = 1)]
		bool m_InitLogDriverProtocoAnalyzer = false;

		[DataMember(Name = "RuntimeLoggerSourceOPCRead", Order = 1)]
		bool m_InitLogOpcRead = false;

		[DataMember(Name = "RuntimeLoggerSourceOPCWrite", Order = 1)]
		bool m_InitLogOpcWrite = false;

		[DataMember(Name = "RuntimeLoggerEnableOPC", Order = 1)]
		bool m_EnableOpc = false;

		[DataMember(Name = "RuntimeLoggerSourceTrigger", Order = 1)]
		bool m_InitLogTrigger = false;

		[DataMember(Name = "RuntimeLoggerSourceViewer", Order = 1)]
		bool m_InitLogViewer = false;

		[DataMember(Name = "RuntimeLoggerSourceWeb", Order = 1)]
		bool m_InitLogWeb = false;

		[DataMember(Name = "RuntimeLoggerSourceOpcUaClient", Order = 1)]
		bool m_InitLogOpcUaClient = false;

		[DataMember(Name = "RuntimeLoggerSourceOpcUaServer", Order = 1)]
		bool m_InitLogOpcUaServer = false;

		[DataMember(Name = "RuntimeLoggerSourceUserMessage", Order = 1)]
		bool m_InitLogUserMessage = false;

		[DataMember(Name = "RuntimeLoggerSourceAudit", Order = 1)]
		bool m_InitAudit = false;

		[DataMember(Name = "RuntimeLoggerSourceTags", Order = 1)]
		bool m_InitLogTags = false;

		/// <summary>
		/// Left null until a list is assigned. GetRuntimeLoggerSourceTagsConfigured substitutes an
		/// empty list for null, while the driver and rule dictionaries below are returned exactly
		/// as stored, null included.
		/// </summary>
		[DataMember(Name = "RuntimeLoggerSourceTagsConfigured", Order = 1)]
		List<string> m_InitLogTagsConfigured = null;

		[DataMember(Name = "RuntimeLoggerSourceDriversConfigured", Order = 1)]
		Dictionary<string, List<string>> m_InitLogDriversConfigured = null;

		[DataMember(Name = "RuntimeLoggerSourceRbsConfigured", Order = 1)]
		Dictionary<string, List<string>> m_InitLogRbsConfigured = null;

		[DataMember(Name = "RuntimeLoggerSourceExtra01", Order = 1)]
		bool m_InitLogExtra01 = false;

		[DataMember(Name = "RuntimeLoggerSourceExtra02", Order = 1)]
		bool m_InitLogExtra02 = false;

		[DataMember(Name = "RuntimeLoggerSourceExtra03", Order = 1)]
		bool m_InitLogExtra03 = false;

		[DataMember(Name = "RuntimeLoggerSourceExtra04", Order = 1)]
		bool m_InitLogExtra04 = false;

		[DataMember(Name = "RuntimeLoggerSourceExtra05", Order = 1)]
		bool m_InitLogExtra05 = false;

		[DataMember(Name = "RuntimeLoggerSourceExtra06", Order = 1)]
		bool m_InitLogExtra06 = false;

		[DataMember(Name = "RuntimeLoggerSourceExtra07", Order = 1)]
		bool m_InitLogExtra07 = false;

		[DataMember(Name = "RuntimeLoggerSourceExtra08", Order = 1)]
		bool m_InitLogExtra08 = false;

		[DataMember(Name = "RuntimeLoggerSourceExtra09", Order = 1)]
		bool m_InitLogExtra09 = false;

		[DataMember(Name = "RuntimeLoggerSourceExtra10", Order = 1)]
		bool m_InitLogExtra10 = false;

		[DataMember(Name = "RuntimeLoggerSourceExtra11", Order = 1)]
		bool m_InitLogExtra11 = false;

		[DataMember(Name = "RuntimeLoggerSourceExtra12", Order = 1)]
		bool m_InitLogExtra12 = false;

		[DataMember(Name = "RuntimeLoggerSourceExtra13", Order = 1)]
		bool m_InitLogExtra13 = false;

		[DataMember(Name = "RuntimeLoggerSourceExtra14", Order = 1)]
		bool m_InitLogExtra14 = false;

		[DataMember(Name = "RuntimeLoggerSourceExtra15", Order = 1)]
		bool m_InitLogExtra15 = false;

		[DataMember(Name = "RuntimeLoggerSourceExtra16", Order = 1)]
		bool m_InitLogExtra16 = false;

		[DataMember(Name = "RuntimeLoggerSourceExtra17", Order = 1)]
		bool m_InitLogExtra17 = false;

		[DataMember(Name = "RuntimeLoggerSourceExtra18", Order = 1)]
		bool m_InitLogExtra18 = false;

		[DataMember(Name = "RuntimeLoggerSourceExtra19", Order = 1)]
		bool m_InitLogExtra19 = false;

		[DataMember(Name = "RuntimeLoggerSourceExtra20", Order = 1)]
		bool m_InitLogExtra20 = false;

		[DataMember(Name = "RuntimeLoggerSourceExtra21", Order = 1)]
		bool m_InitLogExtra21 = false;

		[DataMember(Name = "RuntimeLoggerSourceExtra22", Order = 1)]
		bool m_InitLogExtra22 = false;

		[DataMember(Name = "RuntimeLoggerSourceExtra23", Order = 1)]
		bool m_InitLogExtra23 = false;

		/// <summary>
		/// Both text dictionaries stay null until assigned. RuntimeLoggerSourceText and
		/// RuntimeLoggerSourceTextFilter return them without substituting an empty dictionary.
		/// </summary>
		[DataMember(Name = "RuntimeLoggerSourceText", Order = 1)]
		Dictionary<string, List<string>> m_InitLogText = null;

		[DataMember(Name = "RuntimeLoggerSourceTextFilter", Order = 1)]
		Dictionary<string, List<string>> m_InitLogTextFilter = null;

		[DataMember(Name = "SaveEventsToDisk", Order = 1)]
		bool m_SaveEventsToDisk = false;

		/// <summary>
		/// Null means no retention period has been chosen; DaysToKeepEvents passes the null through
		/// unchanged.
		/// </summary>
		[DataMember(Name = "DaysToKeepEvents", Order = 1)]
		int? m_DaysToKeepEvents = null;

		[DataMember(Name = "NeverDeleteEventsHistory", Order = 1)]
		bool m_NeverDelEventsHist = false;

		/// <summary>
		/// Read and written through the overloaded Decimals method pair, not a property. A new
		/// object starts at 2 digits.
		/// </summary>
		[DataMember(Name = "Decimals", Order = 1)]
		int m_Decimals = 2;

		[DataMember(Name = "UseNumericDll", Order = 1)]
		bool m_UseNumericDll = false;

		// Disable Security when a port number is equal to any item in the list
		[DataMember(Name = "SecurityOff", Order = 1)]
		string m_SecurityOff;

		/// <summary>
		/// Null in files that lack this member. FixObjectState replaces the null with 9002 once
		/// loading finishes.
		/// </summary>
		[DataMember(Name = "Port", Order = 1)]
		int? m_Port;

		// Tags refresh rate on screen in ms
		[DataMember(Name = "RefreshRate", Order = 1)]
		int? m_RefreshRate;

		[DataMember(Name = "RefreshRateWeb", Order = 1)]
		int? m_RefreshRateWeb;

		// Timeout for viewer/web client when inactive
		[DataMember(Name = "TimeoutWebViewer", Order = 1)]
		int? m_TimeoutWebViewer;

		// Operation Mode
		// 0: Operation mode
		// 1: Development mode
		// 2: Analysis mode
		[DataMember(Name = "ModeOfOperation", Order = 1)]
		int? m_ModeOfOperation;

		// If true, project local tags can be read/wrote by OPC clients and other installations
		// If false, local tags read/write will be forbitten
		[DataMember(Name = "IsLocalTagServer", Order = 1)]
		bool? m_IsLocalTagServer;

		// Normal Backgroun Color
		[DataMember(Name = "Background", Order = 1)]
		string m_Background;

		/// <summary>
		/// Saved with the project, but FixObjectState forces it to false on every load. A loaded
		/// project therefore starts out of full screen until IsFullScreen is set again.
		/// </summary>
		[DataMember(Name = "IsFullScreen", Order = 1)]
		bool m_IsFullScreen = false;

		// net controls
		[DataMember(Name = "ImportedNetControl", Order = 1)]
		List<string> m_ImportedNetControl = new List<string>();

		[DataMember(Name = "EventFallThroughObjects", Order = 1)]
		bool m_EventFallThroughObjects = false;

		[DataMember(Name = "SaveHTMLWithDocument", Order = 1)]
		bool m_SaveHTMLWithDocument = false;

		[DataMember(Name = "KioskMode", Order = 1)]
		bool m_KioskMode = false;

		// This tag must be available due to runtime project load
		[DataMember(Name = "KioskLanguage", Order = 1)]
		string m_KioskLanguage = "English";

		// IsAppRedundant is true if redundance is configured between 2 computers
		[DataMember(Name = "IsAppRedundant", Order = 1)]
		bool m_IsAppRedundant = false;

		// Main IP (LISTEN_IP from config file)
		[DataMember(Name = "MainIP", Order = 1)]
		string m_MainIP;

		// Redundant IP
		[DataMember(Name = "RedundantIP", Order = 1)]
		string m_RedundantIP;

		// Current project IP (MainIP or RedundantIP)
		[DataMember(Name = "ActiveIP", Order = 1)]
		string m_ActiveIP;

		// Redundancy Project Path
		[DataMember(Name = "RedundancyProjectPath", Order = 1)]
		string m_RedundancyProjectPath;

		[DataMember(Name = "RedundancyLoggerPath", Order = 1)]
		string m_RedundancyLoggerPath;

		[DataMember(Name = "Server1", Order = 1)]
		string m_Server1;

		[DataMember(Name = "Server2", Order = 1)]
		string m_Server2;

		// Port reserved for redundancy communications
		[DataMember(Name = "RedundancyPort", Order = 1)]
		int m_RedundancyPort;

		// Default server
		[DataMember(Name = "DefaultMainServer", Order = 1)]
		string m_DefaultMainServer = "None";

		// Project ID
		[DataMember(Name = "ProjectID", Order = 1)]
		Guid m_ProjectID;

		// Project version (used to track an outdated project)
		[DataMember(Name = "ProjectVersion", Order = 1)]
		int m_ProjectVersion = 0;

		// scripts references
		// <library,reference_path>
		[DataMember(Name = "ScriptReferences", Order = 1)]
		Dictionary<string, string> m_ScriptsReferences = new Dictionary<string, string>();

		// Graphics Resolution (Height)
		[DataMember(Name = "ResolutionHeight", Order = 1)]
		double m_ResolutionHeight = 768;

		// Graphics Resolution (Width)
		[DataMember(Name = "ResolutionWidth", Order = 1)]
		double m_ResolutionWidth = 1024;

		// Only for analysis installations. Type of storage to be used.
		// 0: History Pipe (LIVE Trends)
		// 1: Database (any type of database)
		[DataMember(Name = "SaveType", Order = 1)]
		int m_SaveType = 0;

		// Only for analysis installations. Only if Save Type is Database.
		// DSN connection
		[DataMember(Name = "DatabaseConnection", Order = 1)]
		string m_DatabaseConnection;

		// PHI Configurator Version
		[DataMember(Name = "PhiSuiteVersion", Order = 0)]
		string m_VersionPhiSuite;

		// WebViewer https
		[DataMember(Name = "IsHttps", Order = 1)]
		bool m_isHttps = false;

		// Certificate type, the values represent the index value in the following order:
		//	pfxPem = 0,
		//	pfxFiles = 1,
		//	pfx = 2, (para futuro uso)
		//	pem = 3, (para futuro uso)
		//	files = 4 (para futuro uso)
		[DataMember(Name = "CertType", Order = 1)]
		int m_CertType = 0;

		// The location of the PFX file (in Configurator and Runtime).
		[DataMember(Name = "PathPfx", Order = 1)]
		string m_PathPfx = "";

		// PFX password (in Configurator and Runtime).
		[DataMember(Name = "PathPfxPassword", Order = 1)]
		string m_PathPfxPassword = "";

		// The location of the CRT file.
		[DataMember(Name = "PathCrt", Order = 1)]
		string m_PathCrt = "";

		// The location of the KEY file.
		[DataMember(Name = "PathKey", Order = 1)]
		string m_PathKey = "";

		// WebViewer port
		[DataMember(Name = "WebPort", Order = 1)]
		int m_WebPort;

		// Save dump files "*.dmp" to Monitor folder of the project
		[DataMember(Name = "SaveDumpFiles", Order = 1)]
		bool m_SaveDumpFiles = true;
		/// <summary>
		/// The retention count for dump files defaults to 5 for new settings; the accessor applies
		/// no range check.
		/// </summary>
		[DataMember(Name = "DaysToKeepDumpFiles", Order = 1)]
		int m_DaysToKeepDumpFiles = 5;

		// Save engineering log "*.log"
		[DataMember(Name = "SaveEngineeringLogFiles", Order = 1)]
		bool m_SaveEngineeringLogFiles;
		[DataMember(Name = "NumberOfEngineeringLogFilesToKeep", Order = 1)]
		int m_NumberOfEngineeringLogFilesToKeep = 5;

		// Save runtime log files "*.txt"
		[DataMember(Name = "SaveRuntimeLogFiles", Order = 1)]
		bool m_SaveRuntimeLogFiles;
		[DataMember(Name = "NumberOfRuntimeLogFilesToKeep", Order = 1)]
		int m_NumberOfRuntimeLogFilesToKeep = 5;

		/// <summary>
		/// One of a pair of resolution flags. The IsDefaultResolution getter turns this back to
		/// true whenever both it and m_IsCustomResolution are false, so at least one of the two
		/// reads true.
		/// </summary>
		[DataMember(Name = "IsDefaultResolution", Order = 1)]
		bool m_IsDefaultResolution = true;
		[DataMember(Name = "IsCustomResolution", Order = 1)]
		bool m_IsCustomResolution;
		/// <summary>
		/// Unlike the pair above, the Mod resolution flags get no correction; their method-pair
		/// accessors pass values through.
		/// </summary>
		[DataMember(Name = "IsDefaultModResolution", Order = 1)]
		bool m_IsDefaultModResolution = true;
		[DataMember(Name = "IsCustomModResolution", Order = 1)]
		bool m_IsCustomModResolution = false;

		[DataMember(Name = "UseOPCUA", Order = 1)]
		bool m_UseOPCUA = false;

		//True for Anonymous.
		//False for Certificate.
		[DataMember(Name = "OpcUaAnonymous", Order = 1)]
		bool? m_OpcUaAnonymous;

		[DataMember(Name = "OpcUaUsernamePassword", Order = 1)]
		bool m_OpcUaUsernamePassword = false;

		// Port for OPC UA TCP Connections
		[DataMember(Name = "OpcUaServerPort", Order = 1)]
		int m_OpcUaServerPort = Configuration.ValroVoPorts.OpcUaServerPort;

		// Possible security modes for OPC UA Server
		// None / All
		[DataMember(Name = "OpcUaSecurityModes", Order = 1)]
		string m_OpcUaSecurityModes = "None";

		// OPC UA Policies for Server
		[DataMember(Name = "OpcUaSecurityPolicies", Order = 1)]
		string m_OpcUaSecurityPolicies = "";

		// Automatically start OPC Server With Runtime
		[DataMember(Name = "AutomaticOPCServerInit", Order = 1)]
		bool m_AutomaticOPCServerInit = false;

		// Websockets web folder
		[DataMember(Name = "DefaultWebFolder", Order = 1)]
		string m_DefaultWebFolder = "";

		// Splash Screen Image
		[DataMember(Name = "RuntimeSplashImage", Order = 1)]
		string m_runtimeSplash = "";

		// Splash Screen Color
		[DataMember(Name = "RuntimeSplashColor", Order = 1)]
		string m_runtimeSplashAndPrintColor = "";

		// Has Engineering Password
		[DataMember(Name = "HasEngineeringAccess", Order = 1)]
		bool m_HasEngineeringAccess = false;

		// Audit Trail

		// Active Audit Trail
		[DataMember(Name = "AuditEnabled", Order = 1)]
		bool m_AuditEnabled = false;

		// Audit Database
		[DataMember(Name = "AuditDatabase", Order = 1)]
		string m_AuditDatabase = "";

		// Engineering Access Password (Encripted)
		// New encryption password
		[DataMember(Name = "EngineeringAccessPassword", Order = 1)]
		string m_EngineeringAccessPassword = "";

		// Show the grid during designing
		[DataMember(Name = "ShowGrid", Order = 1)]
		bool m_ShowGrid = true;

		[DataMember(Name = "ShowTooltip", Order = 1)]
		bool m_ShowTooltip;

		// Character to separate data exports in csv format.
		[DataMember(Name = "ExportSeparator", Order = 1)]
		string m_ExportSeparator;

		// This field is used to export data from Trends that consume
		// History Pipe (LIVE).
		// Format: Time:10000:Multiplier|Date:10000:Multiplier|Tag:1000:Multiplier
		// Default: 1
		// Example: 10000:1.2 means, when exporting data from Trends to Excel, it will
		// export 10000 * 1.2, if 10000 is all the data that the pipe contains.
		[DataMember(Name = "TrendPointsMultipliers", Order = 1)]
		string m_TrendPointsMultipliers = "1";

		/// <summary>
		/// Null until setIntRGBList assigns a list; getIntRGBList returns it as stored.
		/// </summary>
		[DataMember(Name = "IntRGBList", Order = 1)]
		List<int> m_IntRGBList;

		[DataMember(Name = "UsingScalingModifier", Order = 1)]
		bool m_UsingScalingModifier;

		[DataMember(Name = "ScalingModifierHeight", Order = 1)]
		double m_ScalingModifierHeight;

		[DataMember(Name = "ScalingModifierWidth", Order = 1)]
		double m_ScalingModifierWidth;

		[DataMember(Name = "KeepAspectRatio", Order = 1)]
		bool m_KeepAspectRatio = false;

		// Total number of tags exported in the Engineering Database
		[DataMember(Name = "EngineeringNumberOfTags", Order = 1)]
		string m_EngineeringNumberOfTags = "";

		// This is used to refresh data in analysis installations
		// Get Queries from Database
		[DataMember(Name = "DataBaseConnections", Order = 1)]
		Dictionary<string, List<string>> m_DataBaseConnections;

		/// <summary>
		/// List of emails and SMTP setting
		/// </summary>
		[DataMember(Name = "Emails", Order = 1)]
		List<EmailSetting> m_lstEmails = new List<EmailSetting>();

		/// <summary>
		/// List of WhatsApp configuration 
		/// </summary>
		[DataMember(Name = "WhatsApps", Order = 1)]
		List<WhatsAppSetting> m_lstWhatsApps = new List<WhatsAppSetting>();

		// EPHC IP from stores host
		[DataMember(Name = "EPHC", Order = 1)]
		string m_Ephc = "";

		// Security Settings for security manager
		[DataMember(Name = "SecuritySettings", Order = 1)]
		SecuritySettings m_securitySettings = new SecuritySettings();

		// Windows Cache files for each .Net control created
		[DataMember(Name = "DicCacheWindows", Order = 1)]
		Dictionary<string, string> m_dicCacheWindows = new Dictionary<string, string>();

		/// <summary>
		/// Created empty for new settings and recreated by FixObjectState when a file lacks it. Its
		/// accessor returns null only if null is explicitly assigned.
		/// </summary>
		[DataMember(Name = "RemoteToolsSetting", Order = 1)]
		RemoteToolsSetting m_remoteToolsSetting = new RemoteToolsSetting();

		/// <summary>
		/// Holds only converter names. It is recreated empty on load when the file has none.
		/// </summary>
		[DataMember(Name = "AlarmEnumerationConfig", Order = 1)]
		List<string> m_alarmEnumerationConfigs = new List<string>();

		/// <summary>
		/// Holds only structure names. It is recreated empty on load when the file has none.
		/// </summary>
		[DataMember(Name = "DriverStructureConfig", Order = 1)]
		List<string> m_driverStructureConfigs = new List<string>();

		/// <summary>
		/// Nullable with a default of true. FixObjectState and the SetTagsOnReadAsync getter both
		/// turn a null into true.
		/// </summary>
		[DataMember(Name = "SetTagsOnReadAsync", Order = 1)]
		bool? m_setTagsOnReadAsync = true;


		/// <summary>
		/// Not a data member, so it is never saved and comes back null after loading; CopyProfiles
		/// recreates it on first read.
		/// </summary>
		List<Profile> m_CopyProfiles = new List<Profile>();

		/// <summary>
		/// Unsaved-changes flag. It is not serialized, so it is false after loading. User and
		/// profile additions, removals and property changes set it, and only the internal setter of
		/// Changed writes it.
		/// </summary>
		bool m_hasChanges = false;

		#region Multi Redundancy Support
		/// <summary>
		/// For redundancy. Set to maximum value the valid IPs in the computer
		/// </summary>
		bool m_RedundancyWrongIps = false;

		/// <summary>
		/// Not a data member, so it is null after loading, and after construction, until
		/// SearchHelper is assigned.
		/// </summary>
		private Dictionary<string, List<string>> m_SearchHelpers;
		#endregion Multi Redundancy Support

		#region Singleton Config
		// Singleton config.file
		// If a module uses the config.file, it needs to use this singleton one, because if the application is being debugged, there are 2 different config files:
		// 1) vshost.config, used by the main thread
		// 2) regular config, used by service thread (MainAppHeadless.exe.config)
		internal static ProjectSettings SingletonSettings = null;

		/// <summary>
		/// The static field is shared by every instance. These two helpers only read it; assignment
		/// goes directly to the internal field.
		/// </summary>
		internal static bool IsNullSingletonSettings() => ProjectSettings.SingletonSettings is null;
		internal static ProjectSettings GetSingletonSettings() => ProjectSettings.SingletonSettings;
		#endregion Singleton Config

		#region Accessors
		internal string Background
		{
			get
			{
				// A null or empty stored colour reads as "Black". The field itself keeps the empty
				// value.
				if (String.IsNullOrEmpty(m_Background))
				{
					return "Black";
				}
				else
				{
					return m_Background;
				}
			}
			set { m_Background = value; }
		}

		internal bool ShowGrid
		{
			get { return m_ShowGrid; }
			set { m_ShowGrid = value; }
		}

		internal bool EventFallThroughObjects
		{
			get { return m_EventFallThroughObjects; }
			set { m_EventFallThroughObjects = value; }
		}

		internal double ResolutionHeight
		{
			get
			{
				// A zero height, which is also what a file lacking this member loads as, reads as
				// 768. The stored zero is left in place.
				if (m_ResolutionHeight == 0)
				{
					return 768;
				}
				else
				{
					return m_ResolutionHeight;
				}
			}
			set { m_ResolutionHeight = value; }
		}
		
		internal double ResolutionWidth
		{
			get
			{
				// A zero width reads as 1024 in the same way, without overwriting the stored
				// value.
				if (m_ResolutionWidth == 0)
				{
					return 1024;
				}
				else
				{
					return m_ResolutionWidth;
				}
			}
			set { m_ResolutionWidth = value; }
		}

		internal int SaveType
		{
			// Collapses the stored value to the two known types: 1 stays 1, and anything else,
			// such as 2 or -1, reads as 0.
			get
			{
				// Analysis mode
				if (m_SaveType == 1)
				{
					return 1;
				}
				else
				{
					return 0;
				}
			}
			set { m_SaveType = value; }
		}
		internal string DatabaseConnection
		{
			get { return m_DatabaseConnection; }
			set { m_DatabaseConnection = value; }
		}
		/// <summary>
		/// Paired method overloads serve as getter and setter. The string is stored and returned
		/// without parsing.
		/// </summary>
		internal string SecurityOff() => m_SecurityOff;
		internal void SecurityOff(string value) => m_SecurityOff = value;

		/// <summary>
		/// Returns the stored value as is. It stays null after construction until the setter below
		/// runs or a file supplies it.
		/// </summary>
		internal string ExportSeparator() => m_ExportSeparator;

		internal void ExportSeparator(string value)
		{
			// A null or empty value is replaced by the current thread culture's list separator,
			// for example a comma under en-US or a semicolon under de-DE. Exports set up through
			// here therefore get the culture's separator rather than nothing.
			this.m_ExportSeparator = ((value == null)||(value==string.Empty))? System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator : value;
		}

		public string HashCode
		{
			get { return m_HashCode; }
			set { m_HashCode = value; }
		}

		public string Guid
		{
			get { return m_Guid; }
			set { m_Guid = value; }
		}

		/// <summary>
		/// Reads a static value from ProjectSettingsHandler rather than any field of this instance,
		/// so it is the same for every ProjectSettings object.
		/// </summary>
		public string DateTimeFormatWithSeparator => ProjectSettingsHandler.DateTimeFormatWithSeparator;

		/// <summary>
		/// The nullable numeric settings below use method pairs. Null means unset, and only Port
		/// gets a default after loading.
		/// </summary>
		internal int? Port() => m_Port;
		internal void Port(int? value) => m_Port = value;

		internal int? RefreshRate() => m_RefreshRate;
		internal void RefreshRate(int? value) => m_RefreshRate = value;
		
		internal int? RefreshRateWeb() => m_RefreshRateWeb;
		internal void RefreshRateWeb(int? value) => m_RefreshRateWeb = value;

		internal int? TimeoutWebViewer() => m_TimeoutWebViewer;
		internal void TimeoutWebViewer(int? value) => m_TimeoutWebViewer = value;

		/// <summary>
		/// Reads and writes m_ModeOfOperation. FixObjectState turns a null mode into 0 after
		/// loading.
		/// </summary>
		internal int? ServiceType() => m_ModeOfOperation;
		internal void ServiceType(int? value) => m_ModeOfOperation = value;

		public bool? IsLocalTagServer
		{
			set { m_IsLocalTagServer = value; }
			get { return m_IsLocalTagServer; }
		}

		public string TimeFormat
		{
			get
			{
				// A stored format that is not among the supported values is not returned. Instead,
				// the value configured under the key TimeFormat is looked up in the same table,
				// and the stored field stays unchanged.
				if (!DateTimeSetting.m_SupportedTimeFormat.ContainsValue(m_TimeFormat))
				{
					return DateTimeSetting.m_SupportedTimeFormat[Config.GetConfigurationValue("TimeFormat")];
				}
				else
				{
					return m_TimeFormat;
				}
			}
			set
			{
				// Stores the value without validation; only the getter normalises it.
				m_TimeFormat = value;
			}
		}

		public bool ShowLocalTime
		{
			get
			{
				return this.m_showLocalTime;
			}
			set
			{
				this.m_showLocalTime = value;
			}
		}

		public bool ShowTooltip
        {
			get
            {
				return this.m_ShowTooltip;
            }
			set
			{
				this.m_ShowTooltip = value;
			}
        }

		public TimeZoneInfo LocalTimeZone
		{
			get
			{
				// A null zone reads as the machine's TimeZoneInfo.Local on every call without
				// being stored, so the zone follows the machine until one is assigned.
				if (this.m_LocalTimeZone == null)
				{
					return TimeZoneInfo.Local;
				}
				return this.m_LocalTimeZone;
			}
			set
			{
				this.m_LocalTimeZone = value;
			}
		}

		public string DateSeparator
		{
			get
			{
				// An unsupported stored separator is not returned; the configured Separator value
				// is returned instead.
				if (DateTimeSetting.m_SupportedDateSeparatorFormat.Contains(m_DateSeparator))
				{
					return m_DateSeparator;
				}
				else
				{
					return Configuration.Config.GetConfigurationValue("Separator");
				}
			}
			// Saves the raw previous separator, not the validated one from the getter, into
			// m_LastDateSeparator before storing the new one. Setting "/" and then "-" leaves "/"
			// as last and "-" as current. Setting LastDateSeparator directly skips this step.
			set { this.m_LastDateSeparator = m_DateSeparator; m_DateSeparator = value; }
		}

		public string LastDateSeparator
		{
			get
			{
				// Falls back to the configured Separator value when the stored previous separator
				// is not a supported one.
				if (!DateTimeSetting.m_SupportedDateSeparatorFormat.Contains(m_LastDateSeparator))
				{
					return Configuration.Config.GetConfigurationValue("Separator");
				}
				else
				{
					return m_LastDateSeparator;
				}
			}
			set { m_LastDateSeparator = value; }
		}

		public string DateFormat
		{
			get
			{
				// Read before the branch because both fallbacks index a format table with it.
				string configDateFormat = Configuration.Config.GetConfigurationValue("DateFormat");
				// Uses the validated DateSeparator, so the table matches the separator actually in
				// effect: "/" selects the first table and any other separator the second. A stored
				// format that is not among the chosen table's values is replaced by that table's
				// entry for the configured DateFormat key.
				if (DateSeparator == "/")
				{
					if (DateTimeSetting.m_SupportedDateFormatSep1.ContainsValue(m_DateFormat))
						return m_DateFormat;
					else
						return DateTimeSetting.m_SupportedDateFormatSep1[configDateFormat];
				}
				else
				{
					if (DateTimeSetting.m_SupportedDateFormatSep2.ContainsValue(m_DateFormat))
						return m_DateFormat;
					else
						return DateTimeSetting.m_SupportedDateFormatSep2[configDateFormat];
				}
			}
			set { m_DateFormat = value; }
		}

		public string UsersDomain
		{
			get
			{
				return m_DomainUsers;
			}
			set
			{
				m_DomainUsers = value;
			}
		}
		public ReadOnlyCollection<User> Users
		{
			get
			{
				// The read-only wrapper is a live view, so users added later appear in it, but
				// callers cannot add or remove through it.
				return m_users.AsReadOnly();
			}
		}
		public ReadOnlyCollection<Profile> UserProfiles
		{
			get
			{
				return m_userProfiles.AsReadOnly();
			}
		}
		public List<Profile> CopyProfiles
		{
			get
			{
				// The list is created on demand because it is not serialized and comes back null
				// after loading.
				if (m_CopyProfiles == null)
					m_CopyProfiles = new List<Profile>();
                return m_CopyProfiles;
			}
		}

		public string StartupScreen
		{
			get
			{
				return m_StartupScreen;
			}
			set
			{
				m_StartupScreen = value;
			}
		}
		internal string InitialUser { get => m_InitialUser; set => m_InitialUser = value; }
		internal string UserLogin { get => m_LoginUser; set => m_LoginUser = value; }
		internal bool ShowScreensInTrayIcon { get => m_ShowScreensInTrayIcon; set => m_ShowScreensInTrayIcon = value; }
		internal bool ShowLanguagesInTrayIcon { get => m_ShowLanguagesInTrayIcon; set => m_ShowLanguagesInTrayIcon = value; }

		internal bool IsFullScreen
		{
			get { return this.m_IsFullScreen; }
			set
			{
				this.m_IsFullScreen = value;
			}
		}
		internal LogLevel.MessageSeverity LogLevel
		{
			get { return m_LogLevel; }
			set { m_LogLevel = value; }
		}

		/// <summary>
		/// A null stored value reads as true, so files saved before this member existed log every
		/// source.
		/// </summary>
		internal bool RuntimeLoggerSourceAll { get => m_InitLogEverything ?? true; set => m_InitLogEverything = value; }
		internal bool RuntimeLoggerSourceOPC { get => m_InitLogOpc; set => m_InitLogOpc = value; }
		internal bool RuntimeLoggerSourceDatabase { get => m_InitLogDatabase; set => m_InitLogDatabase = value; }
		internal bool RuntimeLoggerSourceVXL { get => m_InitLogVXL; set => m_InitLogVXL = value; }
		internal bool RuntimeLoggerSourceGraphics { get => m_InitLogGraphics; set => m_InitLogGraphics = value; }
		internal bool RuntimeLoggerSourceSecurity { get => m_InitLogSecurity; set => m_InitLogSecurity = value; }
		internal bool RuntimeLoggerSourceTunneling { get => m_InitLogTunneling; set => m_InitLogTunneling = value; }
		internal bool RuntimeLoggerSourceAlarm { get => m_InitLogAlarm; set => m_InitLogAlarm = value; }
		internal bool RuntimeLoggerSourceSystem { get => m_InitLogSystem; set => m_InitLogSystem = value; }
		internal bool RuntimeLoggerSourceService { get => m_InitLogService; set => m_InitLogService = value; }
		internal bool RuntimeLoggerSourceExtra01 { get => m_InitLogExtra01; set => m_InitLogExtra01 = value; }
		internal bool RuntimeLoggerSourceExtra02 { get => m_InitLogExtra02; set => m_InitLogExtra02 = value; }
		internal bool RuntimeLoggerSourceExtra03 { get => m_InitLogExtra03; set => m_InitLogExtra03 = value; }
		internal bool RuntimeLoggerSourceExtra04 { get => m_InitLogExtra04; set => m_InitLogExtra04 = value; }
		internal bool RuntimeLoggerSourceExtra05 { get => m_InitLogExtra05; set => m_InitLogExtra05 = value; }
		internal bool RuntimeLoggerSourceExtra06 { get => m_InitLogExtra06; set => m_InitLogExtra06 = value; }
		internal bool RuntimeLoggerSourceExtra07 { get => m_InitLogExtra07; set => m_InitLogExtra07 = value; }
		internal bool RuntimeLoggerSourceExtra08 { get => m_InitLogExtra08; set => m_InitLogExtra08 = value; }
		internal bool RuntimeLoggerSourceExtra09 { get => m_InitLogExtra09; set => m_InitLogExtra09 = value; }
		internal bool RuntimeLoggerSourceExtra10 { get => m_InitLogExtra10; set => m_InitLogExtra10 = value; }
		internal bool RuntimeLoggerSourceExtra11 { get => m_InitLogExtra11; set => m_InitLogExtra11 = value; }
		internal bool RuntimeLoggerSourceExtra12 { get => m_InitLogExtra12; set => m_InitLogExtra12 = value; }
		internal bool RuntimeLoggerSourceExtra13 { get => m_InitLogExtra13; set => m_InitLogExtra13 = value; }
		internal bool RuntimeLoggerSourceExtra14 { get => m_InitLogExtra14; set => m_InitLogExtra14 = value; }
		internal bool RuntimeLoggerSourceExtra15 { get => m_InitLogExtra15; set => m_InitLogExtra15 = value; }
		internal bool RuntimeLoggerSourceExtra16 { get => m_InitLogExtra16; set => m_InitLogExtra16 = value; }
		internal bool RuntimeLoggerSourceExtra17 { get => m_InitLogExtra17; set => m_InitLogExtra17 = value; }
		internal bool RuntimeLoggerSourceExtra18 { get => m_InitLogExtra18; set => m_InitLogExtra18 = value; }
		internal bool RuntimeLoggerSourceExtra19 { get => m_InitLogExtra19; set => m_InitLogExtra19 = value; }
		internal bool RuntimeLoggerSourceExtra20 { get => m_InitLogExtra20; set => m_InitLogExtra20 = value; }
		internal bool RuntimeLoggerSourceExtra21 { get => m_InitLogExtra21; set => m_InitLogExtra21 = value; }
		internal bool RuntimeLoggerSourceExtra22 { get => m_InitLogExtra22; set => m_InitLogExtra22 = value; }
		internal bool RuntimeLoggerSourceExtra23 { get => m_InitLogExtra23; set => m_InitLogExtra23 = value; }
		internal Dictionary<string, List<string>> RuntimeLoggerSourceText { get => m_InitLogText; set => m_InitLogText = value; }
		internal Dictionary<string, List<string>> RuntimeLoggerSourceTextFilter { get => m_InitLogTextFilter; set => m_InitLogTextFilter = value; }
		/// <summary>
		/// The remaining source flags use Get/Set method pairs instead of properties. Each pair
		/// reads and writes one field with no side effects, and none of them sets Changed.
		/// </summary>
		internal bool GetRuntimeLoggerSourceOPCHDA() => m_InitLogHda;
		internal void SetRuntimeLoggerSourceOPCHDA(bool value) => m_InitLogHda = value;
		internal bool GetRuntimeLoggerSourceReport() => m_InitLogReport;
		internal void SetRuntimeLoggerSourceReport(bool value) => m_InitLogReport = value;
		internal bool GetRuntimeLoggerSourceRuleBasedSystem() => m_InitLogRule;
		internal void SetRuntimeLoggerSourceRuleBasedSystem(bool value) => m_InitLogRule = value;
		internal bool GetRuntimeLoggerSourceRuleBasedSystemAdvanced() => m_InitLogAdvancedRule;
		internal void SetRuntimeLoggerSourceRuleBasedSystemAdvanced(bool value) => m_InitLogAdvancedRule = value;
		internal bool GetRuntimeLoggerSourceHistory() => m_InitLogHistory;
		internal void SetRuntimeLoggerSourceHistory(bool value) => m_InitLogHistory = value;
		internal bool GetRuntimeLoggerSourceRecipe() => m_InitLogRecipe;
		internal void SetRuntimeLoggerSourceRecipe(bool value) => m_InitLogRecipe = value;
		internal bool GetRuntimeLoggerSourcePI() => m_InitLogPi;
		internal void SetRuntimeLoggerSourcePI(bool value) => m_InitLogPi = value;
		internal bool GetRuntimeLoggerSourcePIRead() => m_InitLogPiRead;
		internal void SetRuntimeLoggerSourcePIRead(bool value) => m_InitLogPiRead = value;
		internal bool GetRuntimeLoggerSourcePIWrite() => m_InitLogPiWrite;
		internal void SetRuntimeLoggerSourcePIWrite(bool value) => m_InitLogPiWrite = value;
		internal bool GetRuntimeLoggerSourceDriver() => m_InitLogDriver;
		internal void SetRuntimeLoggerSourceDriver(bool value) => m_InitLogDriver = value;
		internal bool GetRuntimeLoggerSourceDriverRead() => m_InitLogDriverRead;
		internal void SetRuntimeLoggerSourceDriverRead(bool value) => m_InitLogDriverRead = value;
		internal bool GetRuntimeLoggerSourceDriverWrite() => m_InitLogDriverWrite;
		internal void SetRuntimeLoggerSourceDriverWrite(bool value) => m_InitLogDriverWrite = value;
		internal bool GetRuntimeLoggerSourceDriverProtocolAnalyzer() => m_InitLogDriverProtocoAnalyzer;
		internal void SetRuntimeLoggerSourceDriverProtocolAnalyzer(bool value) => m_InitLogDriverProtocoAnalyzer = value;
		internal bool GetRuntimeLoggerSourceOPCRead() => m_InitLogOpcRead;
		internal void SetRuntimeLoggerSourceOPCRead(bool value) => m_InitLogOpcRead = value;
		internal bool GetRuntimeLoggerSourceOPCWrite() => m_InitLogOpcWrite;
		internal void SetRuntimeLoggerSourceOPCWrite(bool value) => m_InitLogOpcWrite = value;
		internal bool GetRuntimeLoggerEnableOPC() => m_EnableOpc;
		internal void SetRuntimeLoggerEnableOPC(bool value) => m_EnableOpc = value;
		internal bool GetRuntimeLoggerSourceTrigger() => m_InitLogTrigger;
		internal void SetRuntimeLoggerSourceTrigger(bool value) => m_InitLogTrigger = value;
		internal bool GetRuntimeLoggerSourceViewer() => m_InitLogViewer;
		internal void SetRuntimeLoggerSourceViewer(bool value) => m_InitLogViewer = value;
		internal bool GetRuntimeLoggerSourceWeb() => m_InitLogWeb;
		internal void SetRuntimeLoggerSourceWeb(bool value) => m_InitLogWeb = value;
		internal bool GetRuntimeLoggerSourceOpcUaClient() => m_InitLogOpcUaClient;
		internal void SetRuntimeLoggerSourceOpcUaClient(bool value) => m_InitLogOpcUaClient = value;
		internal bool GetRuntimeLoggerSourceOpcUaServer() => m_InitLogOpcUaServer;
		internal void SetRuntimeLoggerSourceOpcUaServer(bool value) => m_InitLogOpcUaServer = value;
		internal bool GetRuntimeLoggerSourceUserMessage() => m_InitLogUserMessage;
		internal void SetRuntimeLoggerSourceUserMessage(bool value) => m_InitLogUserMessage = value;
		internal bool GetRuntimeLoggerSourceAudit() => m_InitAudit;
		internal void SetRuntimeLoggerSourceAudit(bool value) => m_InitAudit = value;
		internal bool GetRuntimeLoggerSourceTags() => m_InitLogTags;
		internal void SetRuntimeLoggerSourceTags(bool value) => m_InitLogTags = value;
		/// <summary>
		/// When the field is null this returns a fresh empty list without storing it, so items
		/// added to that returned list are not kept; SetRuntimeLoggerSourceTagsConfigured stores a
		/// list.
		/// </summary>
		internal List<string> GetRuntimeLoggerSourceTagsConfigured() => m_InitLogTagsConfigured == null ? new List<string>() : m_InitLogTagsConfigured;
		internal void SetRuntimeLoggerSourceTagsConfigured(List<string> value) => m_InitLogTagsConfigured = value;
		/// <summary>
		/// Returned as stored, so callers receive null until a dictionary has been set.
		/// </summary>
		internal Dictionary<string, List<string>> GetRuntimeLoggerSourceDriversConfigured() => m_InitLogDriversConfigured;
		internal void SetRuntimeLoggerSourceDriversConfigured(Dictionary<string, List<string>> value) => m_InitLogDriversConfigured = value;
		internal Dictionary<string, List<string>> GetRuntimeLoggerSourceRbsConfigured() => m_InitLogRbsConfigured;
		internal void SetRuntimeLoggerSourceRbsConfigured(Dictionary<string, List<string>> value) => m_InitLogRbsConfigured = value;
		internal bool GetSaveEventsToDisk() => m_SaveEventsToDisk;
		internal void SetSaveEventsToDisk(bool value) => m_SaveEventsToDisk = value;
		internal int? DaysToKeepEvents { get => m_DaysToKeepEvents; set => m_DaysToKeepEvents = value; }
		internal bool NeverDeleteEventsHistory { get => m_NeverDelEventsHist; set => m_NeverDelEventsHist = value; }
		internal int Decimals() => m_Decimals;
		internal void Decimals(int value) => m_Decimals = value;
		internal bool UseNumericDll() => m_UseNumericDll;
		internal void UseNumericDll(bool value) => m_UseNumericDll = value;

		/// <summary>
		/// Only user and profile operations and their PropertyChanged handlers set this. The other
		/// setters in the class leave it untouched, so editing those settings does not raise it.
		/// </summary>
		public bool Changed
		{
			get { return m_hasChanges; }
			internal set { m_hasChanges = value; }
		}

		/// <summary>
		/// Not serialized, so it is false after every load. While it is true it masks the saved
		/// redundancy flag.
		/// </summary>
		public bool RedundancyWrongIps
		{
			get { return m_RedundancyWrongIps; }
			set { m_RedundancyWrongIps = value; }
		}

		public bool IsAppRedundant
		{
			get
			{
				// When the IPs were marked wrong, the project reads as not redundant whatever was
				// saved. The stored m_IsAppRedundant is kept, so clearing the mark brings the
				// saved value back.
				if (m_RedundancyWrongIps == false)
				{
					return m_IsAppRedundant;
				}
				return false;
			}
			set
			{
				this.m_IsAppRedundant = value;
			}
		}

		public string MainIP
		{
			get { return m_MainIP; }
			set { m_MainIP = value; }
		}

		public string RedundantIP
		{
			get { return m_RedundantIP; }
			set { m_RedundantIP = value; }
		}
		public string ActiveIP
		{
			get { return m_ActiveIP; }
			set { m_ActiveIP = value; }
		}

		public string Server1
		{
			get { return m_Server1; }
			set { m_Server1 = value; }
		}

		public string Server2
		{
			get { return m_Server2; }
			set { m_Server2 = value; }
		}

		/// <summary>
		/// A method pair over the redundancy port; the value is stored as given, with no range
		/// check.
		/// </summary>
		internal int RedundancyPort() => m_RedundancyPort;
		internal void RedundancyPort(int value) => m_RedundancyPort = value;

		public string DefaultMainServer
		{
			get { return m_DefaultMainServer; }
			set { m_DefaultMainServer = value; }
		}

		public Guid ProjectID
		{
			get { return m_ProjectID; }
			set { this.m_ProjectID = value; }
		}

		public int ProjectVersion
		{
			get { return m_ProjectVersion; }
			set { this.m_ProjectVersion = value; }
		}

		/// <summary>
		/// Constructor should initialze security settings and users and runtim logger
		/// </summary>
		public ProjectSettings()
		{
			// Configuration settings

			#region DateFormat
			m_DateFormat = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;
			// Date format, separator and long time pattern are taken from the current thread
			// culture when the object is built, so new settings created under different cultures
			// start with different formats. The getters later check these values against the
			// supported tables.
			m_DateSeparator = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.DateSeparator;
			m_TimeFormat = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.LongTimePattern;
			#endregion

			#region Users
			// The constructor runs only for new settings, because DataContractSerializer skips it
			// on load. The default profile and user below therefore exist only in settings created
			// in code, and a loaded file keeps its own lists.
			m_users = new List<User>();
			m_userProfiles = new List<Profile>();
			// The default profile grants every listed right and is writable.
			Profile currentProfile = new Profile("Administrator");
			currentProfile.CanShutdownApp = true;
			currentProfile.CanStartApp = true;
			currentProfile.CanOpenTaskManager = true;
			currentProfile.CanSwitchTask = true;
			currentProfile.CanOpenGraphics = true;
			currentProfile.CanCloseGraphics = true;
			currentProfile.CanEditDoAction = true;
			currentProfile.IsReadOnly = false;
			currentProfile.CanEsign = true;

			// The Guest user is given the Administrator profile. Both are added through AddUser
			// and AddProfile, which attach change handlers and set Changed, so a freshly
			// constructed object already reports Changed as true.
			User currentUser = new User("Guest", "guest");
			currentUser.UserProfile = currentProfile;
			AddUser(currentUser);
			AddProfile(currentProfile);
			#endregion Users

			// Set through the property; new settings log at Error severity.
			LogLevel = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error;
		}

		/// <summary>
		/// Puts loaded settings in effect: when the date or time format differs from the previous
		/// settings (or there are none), listeners of the time format are told.
		/// </summary>
		internal void ApplyConfigurations(ProjectSettings previous)
		{
			// Compares through the getters, so two stored values that normalise to the same
			// effective format do not raise the event. A null previous always raises it.
			if (previous == null || previous.DateFormat != DateFormat || previous.TimeFormat != TimeFormat)
				ConfigHelper.RaiseUpdateTimeFormatEvent();
		}

		public void AddUser(User user)
		{
			if (user != null)
			{
				// A null password is replaced by an empty one before the duplicate check, so even
				// a user that is then rejected leaves with its password set.
				if (user.Password == null) { user.setNewPassword(""); }
				// The handler is attached first and detached again on a duplicate. Removing it
				// with a new delegate works because delegates to the same method on the same
				// target compare equal.
				user.PropertyChanged += new PropertyChangedEventHandler(user_PropertyChanged);
				bool isValid = false;
				// The scan stops at the first existing user whose Name or Login matches the new
				// one. isValid ends up true when such a clash is found, and the user is then
				// dropped without telling the caller; AddNewUser reports the clash instead.
				foreach (User u in m_users)
				{
					if (u.Name == user.Name)
					{
						isValid = true;
						break;
					}
					if (u.Login == user.Login)
					{
						isValid = true;
						break;
					}
				}
				if (isValid)
				{
					user.PropertyChanged -= new PropertyChangedEventHandler(user_PropertyChanged);
					return;
				}
				m_users.Add(user);
				Changed = true;
			}
		}

		/// <summary>
		/// Builds an array of length items, each created with new T(). For object this yields
		/// placeholder objects that AddNewUser overwrites before returning.
		/// </summary>
		private T[] setArrayValues<T>(int length) where T : new()
		{
			T[] array = new T[length];
			for (int i = 0; i < length; ++i)
			{
				array[i] = new T();
			}
			return array;
		}

		/// <summary>
		/// Same rules as AddUser, but the outcome is returned as a two-element array: the clashing
		/// value at index 0 and whether a clash occurred at index 1.
		/// </summary>
		public object[] AddNewUser(User user)
		{
			object[] returnValue = setArrayValues<object>(2);
			bool isValid = false;
			string existingValue = "";

			if (user != null)
			{
				// If the user has no password, set an empty one
				if (user.Password == null)
				{
					user.setNewPassword("");
				}
				user.PropertyChanged += new PropertyChangedEventHandler(user_PropertyChanged);

				foreach (User u in m_users)
				{
					// Validate if the username is there on the project.
					if (u.Name == user.Name)
					{
						isValid = true;
						// Reports the new user's own name, which equals the clashing one. Name is
						// checked before Login, so when one existing user matches on both, the
						// name is reported.
						existingValue = user.Name;
						break;
					}
					// Validate if the login is there on the project.
					if (u.Login == user.Login)
					{
						isValid = true;
						existingValue = user.Login;
						break;
					}
				}
				// If the user or the login is an existing one, doesn't create a new user.
				if (isValid)
				{
					user.PropertyChanged -= new PropertyChangedEventHandler(user_PropertyChanged);
				}
				else
				{
					m_users.Add(user);
					Changed = true;
				}
			}

			// With an existing user named Operator with login op1, adding a user named Shift with
			// login op1 yields { "op1", true } and nothing is added. A null user yields { "",
			// false }.
			returnValue[0] = existingValue;
			returnValue[1] = isValid;
			return returnValue;
		}

		public void RemoveUser(User user)
		{
			if (user != null)
			{
				// Changed is set even when the user was not in the list, because the result of
				// Remove is not checked.
				m_users.Remove(user);
				Changed = true;
			}
		}

		public void AddProfile(Profile userProfile)
		{
			if (userProfile != null)
			{
				// There is no duplicate check. Adding the same profile twice stores two entries
				// and subscribes the handler twice.
				userProfile.PropertyChanged += new PropertyChangedEventHandler(userProfile_PropertyChanged);
				m_userProfiles.Add(userProfile);
				Changed = true;
			}
		}

		public void RemoveProfile(Profile userProfile)
		{
			if (userProfile != null)
			{
				// As with RemoveUser, Changed is set whether or not the profile was found.
				m_userProfiles.Remove(userProfile);
				Changed = true;
			}
		}

		/// <summary>
		/// Fix null values due to backward compatibility
		/// For more details, please check the following link:
		/// http://blogs.msdn.com/b/youssefm/archive/2007/07/20/null-and-datacontract-serialization.aspx
		/// </summary>
		/// <param name="c"></param>
		[OnDeserialized]
		void FixObjectState(StreamingContext c)
		{
			// Event subscriptions are not part of the saved data, so handlers are attached again
			// to every loaded user and profile. Without this, later edits to them would not set
			// Changed.
			foreach (User u in m_users)
			{
				u.PropertyChanged += new PropertyChangedEventHandler(user_PropertyChanged);
			}
			foreach (Profile p in m_userProfiles)
			{
				p.PropertyChanged += new PropertyChangedEventHandler(userProfile_PropertyChanged);
			}

			// A KioskLanguage must be delete if is null or empty, due to existing behaviour when this field is null or empty (the initial language is set on English)
			if (String.IsNullOrEmpty(m_KioskLanguage))
			{
				m_KioskLanguage = "English";
			}

			// Members missing from older files load as null because field initializers do not run
			// on deserialization. Each one is replaced by the same default a new object gets.
			if (m_EngineeringAccessPassword == null) m_EngineeringAccessPassword = "";
			if (this.m_lstEmails == null) this.m_lstEmails = new List<EmailSetting>();
			if (this.m_lstWhatsApps == null) this.m_lstWhatsApps = new List<WhatsAppSetting>();
			if (this.m_securitySettings == null) this.m_securitySettings = new SecuritySettings();
			if (this.m_dicCacheWindows == null) this.m_dicCacheWindows = new Dictionary<string, string>();
			if (this.m_remoteToolsSetting == null) this.m_remoteToolsSetting = new RemoteToolsSetting();
			if (this.m_alarmEnumerationConfigs == null) this.m_alarmEnumerationConfigs = new List<string>();
			if (this.m_driverStructureConfigs == null) this.m_driverStructureConfigs = new List<string>();
			if (this.m_setTagsOnReadAsync == null) this.m_setTagsOnReadAsync = true;

			// Full screen is never restored from a file; it is switched off on every load.
			this.m_IsFullScreen = false;

			// Null numeric settings get fixed defaults. m_WebPort is a plain int, so a missing
			// member arrives as 0 and that triggers the replacement, which means a saved 0 is
			// replaced too.
			if (m_Port == null) m_Port = 9002;
			if (m_ModeOfOperation == null) m_ModeOfOperation = 0;
			if (m_IsLocalTagServer == null) m_IsLocalTagServer = true;
			if (m_WebPort == 0) m_WebPort = Configuration.ValroVoPorts.WebPort;
		}

		private void user_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Any property change on a registered user marks the settings as changed; the sender
			// and the property name are not examined.
			Changed = true;
		}

		private void userProfile_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Handles profile property changes the same way as user changes.
			Changed = true;
		}
		#endregion Accessors

		#region Permissions
		/// <summary>
		/// Each of the four permission builders returns one entry per profile, in UserProfiles
		/// order. The group name is the profile name plus a suffix, for example
		/// "Administrator-CanEditDoAction", and the profile's current value becomes both Permission
		/// and DefaultPermission, with UseDefault on.
		/// </summary>
		public List<PermissionConfig> getCanEditDoActionPermissions()
		{
			List<PermissionConfig> permissions = new List<PermissionConfig>();
			foreach (Profile profile in UserProfiles)
			{
				PermissionConfig permission = new PermissionConfig
				{
					ProfileId = profile.Id,
					ProfileName = profile.Name,
					GroupName = profile.Name + "-CanEditDoAction",
					Permission = profile.CanEditDoAction
				};
				// Copying the current value into DefaultPermission makes the global default equal
				// to what the profile grants right now.
				permission.DefaultPermission = permission.Permission;
				permission.Location = EPermissionLocation.Global;
				permission.UseDefault = true;
				permissions.Add(permission);
			}
			return permissions;
		}

		public List<PermissionConfig> getCanEsignPermissions()
		{
			List<PermissionConfig> permissions = new List<PermissionConfig>();
			foreach (Profile profile in UserProfiles)
			{
				PermissionConfig permission = new PermissionConfig
				{
					ProfileId = profile.Id,
					ProfileName = profile.Name,
					GroupName = profile.Name + "-CanEsign",
					Permission = profile.CanEsign
				};
				permission.DefaultPermission = permission.Permission;
				permission.Location = EPermissionLocation.Global;
				permission.UseDefault = true;
				permissions.Add(permission);
			}
			return permissions;
		}

		public List<PermissionConfig> getCanOpenGraphicsPermissions()
		{
			List<PermissionConfig> permissions = new List<PermissionConfig>();
			foreach (Profile profile in UserProfiles)
			{
				// The group suffix here is "-CanOpen", shorter than the property name, so names
				// built elsewhere for comparison must use the same suffix.
				PermissionConfig permission = new PermissionConfig
				{
					ProfileId = profile.Id,
					ProfileName = profile.Name,
					GroupName = profile.Name + "-CanOpen",
					Permission = profile.CanOpenGraphics
				};
				permission.DefaultPermission = permission.Permission;
				permission.Location = EPermissionLocation.Global;
				permission.UseDefault = true;
				permissions.Add(permission);
			}
			return permissions;
		}

		public List<PermissionConfig> getCanCloseGraphicsPermissions()
		{
			List<PermissionConfig> permissions = new List<PermissionConfig>();
			foreach (Profile profile in UserProfiles)
			{
				// The suffix "-CanClose" follows the same shortened pattern as the open
				// permission.
				PermissionConfig permission = new PermissionConfig
				{
					ProfileId = profile.Id,
					ProfileName = profile.Name,
					GroupName = profile.Name + "-CanClose",
					Permission = profile.CanCloseGraphics
				};
				permission.DefaultPermission = permission.Permission;
				permission.Location = EPermissionLocation.Global;
				permission.UseDefault = true;
				permissions.Add(permission);
			}
			return permissions;
		}
		#endregion Permissions

		/*
		 * Bellow get methods for every property
		 */
		#region Get
		internal bool KioskMode
		{
			get { return m_KioskMode; }
			set { m_KioskMode = value; }
		}

		/// <summary>
		/// Get Running Graphics Language
		/// </summary>
		internal string KioskLanguage
		{
			// FixObjectState turns a null or empty value from a file into English. Assigning null
			// here is not corrected until the next load.
			get { return m_KioskLanguage; }
			set { m_KioskLanguage = value; }
		}

		internal List<string> ImportedNetControls
		{
			// A null field reads as a fresh empty list that is not stored, so additions to it are
			// lost until a list is assigned through the setter.
			get { return m_ImportedNetControl == null ? new List<string>() : m_ImportedNetControl; }
			set { m_ImportedNetControl = value; }
		}

		internal string RedundancyProjectPath
		{
			get { return m_RedundancyProjectPath; }
			set { m_RedundancyProjectPath = value; }
		}

		internal string RedundancyLoggerPath
		{
			get { return m_RedundancyLoggerPath; }
			set { m_RedundancyLoggerPath = value; }
		}

		internal Dictionary<string, string> ScriptReferences
		{
			get
			{
				// Unlike ImportedNetControls, the dictionary created for a null field is stored,
				// so entries added to the returned instance are kept.
				if (m_ScriptsReferences == null)
					m_ScriptsReferences = new Dictionary<string, string>();
				return m_ScriptsReferences;
			}
			set { m_ScriptsReferences = value; }
		}

		internal string JalleTixVersion
		{
			// Shares m_VersionPhiSuite with GetOldProjectVersion and
			// SetMinimumPhiSuiteVersionForSaving, but returns null instead of "" when no version
			// is stored.
			get { return m_VersionPhiSuite; }
			set { m_VersionPhiSuite = value; }
		}

		/// <summary>
		/// Version of the release that saved the project last; "" when the file holds none.
		/// </summary>
		internal string GetOldProjectVersion() => m_VersionPhiSuite ?? "";

		/// <summary>
		/// Stamps the project with the running release, the oldest one that can open it once saved.
		/// </summary>
		internal void SetMinimumPhiSuiteVersionForSaving(string version) => m_VersionPhiSuite = version;
		#endregion Get

		#region Settings
		internal bool IsHttps
		{
			get { return m_isHttps; }
			set { m_isHttps = value; }
		}

		internal int CertType
		{
			get { return m_CertType; }
			set { m_CertType = value; }
		}

		internal string PathPfx
		{
			get { return m_PathPfx; }
			set { m_PathPfx = value; }
		}

		internal string PathPfxPassword
		{
			get { return m_PathPfxPassword; }
			set { m_PathPfxPassword = value; }
		}

		internal string PathCrt
		{
			get { return m_PathCrt; }
			set { m_PathCrt = value; }
		}

		internal string PathKey
		{
			get { return m_PathKey; }
			set { m_PathKey = value; }
		}

		internal int WebPort
		{
			get { return m_WebPort; }
			set { m_WebPort = value; }
		}

		internal bool SaveDumpFiles
		{
			get { return m_SaveDumpFiles; }
			set { m_SaveDumpFiles = value; }
		}

		internal int DaysToKeepDumpFiles
		{
			get { return m_DaysToKeepDumpFiles; }
			set { m_DaysToKeepDumpFiles = value; }
		}

		internal bool SaveEngineeringLogFiles
		{
			get { return m_SaveEngineeringLogFiles; }
			set { m_SaveEngineeringLogFiles = value; }
		}

		internal int NumberOfEngineeringLogFilesToKeep
		{
			get { return m_NumberOfEngineeringLogFilesToKeep; }
			set { m_NumberOfEngineeringLogFilesToKeep = value; }
		}

		internal bool SaveRuntimeLogFiles
		{
			get { return m_SaveRuntimeLogFiles; }
			set { m_SaveRuntimeLogFiles = value; }
		}

		internal int NumberOfRuntimeLogFilesToKeep
		{
			get { return m_NumberOfRuntimeLogFilesToKeep; }
			set { m_NumberOfRuntimeLogFilesToKeep = value; }
		}

		/// <summary>
		/// Graphics resolution in Default or Light mode
		/// </summary>
		internal bool IsDefaultResolution
		{
			get
			{
				// The getter writes as well as reads. If neither the default nor the custom flag
				// is set, the default flag is switched back on, so a file holding false for both
				// reads as default resolution.
				if (!m_IsCustomResolution && !m_IsDefaultResolution)
				{
					m_IsDefaultResolution = true;
				}
				return m_IsDefaultResolution;
			}
			set { m_IsDefaultResolution = value; }
		}

		internal bool IsCustomResolution
		{
			get { return m_IsCustomResolution; }
			set { m_IsCustomResolution = value; }
		}

		/// <summary>
		/// These Mod resolution accessors pass values through and apply no correction when both
		/// flags are false.
		/// </summary>
		internal bool getIsDefaultModResolution() => m_IsDefaultModResolution;
		internal void setIsDefaultModResolution(bool value) => m_IsDefaultModResolution = value;

		internal bool getIsCustomRes() => m_IsCustomModResolution;
		internal void setIsCustomRes(bool value) => m_IsCustomModResolution = value;

		internal bool getUseOPCUA() => m_UseOPCUA;
		internal void setUseOPCUA(bool value) => m_UseOPCUA = value;

		/// <summary>
		/// Null is kept as is; neither the accessors nor FixObjectState choose between anonymous
		/// and certificate access when the value is missing.
		/// </summary>
		internal bool? getOpcUaAnonymous() => m_OpcUaAnonymous;
		internal void setOpcUaAnonymous(bool? value) => m_OpcUaAnonymous = value;

		internal bool getOpcUaUsernamePassword() => m_OpcUaUsernamePassword;
		internal void setOpcUaUsernamePassword(bool value) => m_OpcUaUsernamePassword = value;

		internal int getOpcUaServerPort() => m_OpcUaServerPort;
		internal void setOpcUaServerPort(int value) => m_OpcUaServerPort = value;

		internal string getOpcUaSecurityModes() => m_OpcUaSecurityModes;
		internal void setOpcUaSecurityModes(string value) => m_OpcUaSecurityModes = value;

		internal string getOpcUaSecurityPolicies() => m_OpcUaSecurityPolicies;
		internal void setOpcUaSecurityPolicies(string value) => m_OpcUaSecurityPolicies = value;

		internal bool getAutomaticOPCServerInit() => m_AutomaticOPCServerInit;
		internal void setAutomaticOPCServerInit(bool value) => m_AutomaticOPCServerInit = value;

		internal string getDefaultWebFolder() => m_DefaultWebFolder;
		internal void setDefaultWebFolder(string value) => m_DefaultWebFolder = value;

		internal string getRuntimeSplashImage() => m_runtimeSplash;
		internal void setRuntimeSplashImage(string value) => m_runtimeSplash = value;

		internal string getRuntimeSplashColor() => m_runtimeSplashAndPrintColor;
		internal void setRuntimeSplashColor(string value) => m_runtimeSplashAndPrintColor = value;

		internal bool AuditEnabled
		{
			get { return m_AuditEnabled; }
			set { m_AuditEnabled = value; }
		}

		internal string AuditDatabase
		{
			get { return m_AuditDatabase; }
			set { m_AuditDatabase = value; }
		}

		internal bool HasEngineeringAccess
		{
			get { return this.m_HasEngineeringAccess; }
			set { this.m_HasEngineeringAccess = value; }
		}
		/// <summary>
		/// A method form that reads the same field as the HasEngineeringAccess property.
		/// </summary>
		internal bool GetHasEngineeringAccess() => m_HasEngineeringAccess;

		internal string EngineeringAccessPassword
		{
			get { return m_EngineeringAccessPassword; }
			set { m_EngineeringAccessPassword = value; }
		}
		/// <summary>
		/// A method form that reads the same field as EngineeringAccessPassword; FixObjectState
		/// ensures a loaded value is never null.
		/// </summary>
		internal string GetEngineeringAccessPassword() => m_EngineeringAccessPassword;

		/// <summary>
		/// Stored as unparsed text; any splitting into parts and multipliers happens in callers.
		/// </summary>
		internal string TrendPointsMultipliers
		{
			get { return m_TrendPointsMultipliers; }
			set { m_TrendPointsMultipliers = value; }
		}

		/// <summary>
		/// Returns null until setIntRGBList assigns a list; loading applies no default.
		/// </summary>
		internal List<int> getIntRGBList() => m_IntRGBList;
		internal void setIntRGBList(List<int> value) => m_IntRGBList = value;

		#region Database

		/// <summary>
		/// Get Engineering Database Number of tags
		/// </summary>
		internal string EngineeringNumberOfTags
		{
			get { return m_EngineeringNumberOfTags; }
			set { m_EngineeringNumberOfTags = value; }
		}

		/// <summary>
		/// <para>-Key Name</para>
		/// <para>-Data source</para>
		/// <para>-Initial Catalog</para>
		/// <para>-Table Name</para>
		/// <para>-User ID</para>
		/// <para>-Password</para>
		/// <para>Type: Dictionary</para>
		/// </summary>
		internal Dictionary<string, List<string>> DataBaseConnections
		{
			// Null until assigned, and loading does not replace a missing dictionary with an empty
			// one.
			get { return m_DataBaseConnections; }
			set { m_DataBaseConnections = value; }
		}

		#endregion Database

		internal List<EmailSetting> Emails
		{
			// Non-null after construction and after loading, because FixObjectState recreates a
			// missing list, unless null is explicitly assigned.
			get { return m_lstEmails; }
			set { m_lstEmails = value; }
		}

		/// <summary>
		/// Get or Set List with the WhatAsApp configuration
		/// </summary>
		internal List<WhatsAppSetting> WhatsApps
		{
			// Follows the same rule as Emails: a missing list is recreated empty on load.
			get { return m_lstWhatsApps; }
			set { m_lstWhatsApps = value; }
		}

		public string EPHC
		{
			get { return m_Ephc; }
			set { m_Ephc = value; }
		}

		#region Configurator

		internal bool SaveHTMLWithDocument
		{
			get { return m_SaveHTMLWithDocument; }
			set { m_SaveHTMLWithDocument = value; }
		}

		/// <summary>
		/// Security Settings for User Manager.
		/// </summary>
		internal SecuritySettings SecuritySettings
		{
			// Created for new settings and recreated on load when the file has none.
			get { return m_securitySettings; }
			set { m_securitySettings = value; }
		}

		/// <summary>
		/// Dictionary with paths to windows cache for .Net controls
		/// <key,path>, where key is the name of the control</summary>
		internal Dictionary<string, string> DicCacheWindows
		{
			// Recreated empty on load when missing.
			get { return m_dicCacheWindows; }
			set { m_dicCacheWindows = value; }
		}

		internal RemoteToolsSetting RemoteToolsSetting
		{
			get { return m_remoteToolsSetting; }
			set { m_remoteToolsSetting = value; }
		}

		/// <summary>
		/// -All alarm enumeration converters
		/// -Only consider the Converter name
		/// </summary>
		internal List<string> AlarmEnumerationConfig
		{
			get { return m_alarmEnumerationConfigs; }
			set { m_alarmEnumerationConfigs = value; }
		}

		/// <summary>
		/// -All driver structure configs
		/// -Only consider the name
		/// </summary>
		internal List<string> DriverStructureConfig
		{
			get { return this.m_driverStructureConfigs; }
			set { this.m_driverStructureConfigs = value; }
		}

		internal bool getUsingScalingModifier() => m_UsingScalingModifier;
		internal void setUsingScalingModifier(bool value) => m_UsingScalingModifier = value;

		internal double ScalingModifierHeight
		{
			// Zero unless set or loaded; nothing here treats zero as a default the way
			// ResolutionHeight does.
			get { return m_ScalingModifierHeight; }
			set { m_ScalingModifierHeight = value; }
		}

		internal double ScalingModifierWidth
		{
			get { return m_ScalingModifierWidth; }
			set { m_ScalingModifierWidth = value; }
		}

		internal bool KeepAspectRatio
		{
			get { return m_KeepAspectRatio; }
			set { m_KeepAspectRatio = value; }
		}

		internal bool SetTagsOnReadAsync
		{
			// A null stored value reads as true, matching the default of new settings.
			get { return this.m_setTagsOnReadAsync ?? true; }
			set { this.m_setTagsOnReadAsync = value; }
		}

		#endregion Configurator


		#region Multi Redundancy Support
		public Dictionary<string, List<string>> SearchHelper
		{
			// Not serialized, so it is null after every load until assigned.
			get { return m_SearchHelpers; }
			set { m_SearchHelpers = value; }
		}

		#endregion Multi Redundancy Support
		#endregion Settings
	}
}
