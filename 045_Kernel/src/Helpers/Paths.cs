/*
 * Builds every file-system path the program uses and wraps file access for local, remote and
 * remote-viewer modes. Paths come from three shared static fields: the install folder, taken from
 * the executing assembly's location, plus the project folder and project file name set through
 * Project, ProjectPath or ProjectFile. Most document-folder getters go through CreateSubFolder, so
 * reading one creates that folder. GetStream, GetDirectories, GetFiles, Exists and DirectoryExists
 * branch on the global IsRuntime, IsRemote and IsRemoteViewer flags, using a lazily created
 * FileServiceClients for remote calls. Outside runtime, existence checks go through a one-minute
 * dictionary cache that a background task prunes until FinalizeCacheThread stops it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.IO;
using System.Text;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Xml.Serialization;
using Kernel;
using Logic = Kernel.Logic;
using Kernel.AppClient;
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using System.Runtime.Loader;
using Kernel.Clients;

namespace Kernel.Helpers
{
    /// <summary>
    /// Every member is static or const, so the class is used without instances; the static
    /// constructor sets the shared state before the first member is touched.
    /// </summary>
    public abstract class Paths
    {
		/// <summary>
		/// Has no leading dot; the Project getter adds "." before appending it.
		/// </summary>
		public const string PROJECT_EXT = "prj";
		public const string DEFAULT_HISTORY_FOLDER_NAME = "History";
        public const string DEFAULT_PROJECT_BACKUP_FOLDER_NAME = "Backups";
        public const string DEFAULT_PROJECT_MIGRATION_BACKUP_FOLDER_NAME = "Migrations";
        public const string TEMPLATE_LICENSE_NAME = "TemplatesLicenses.tpltLic";
        public const string VIEWER_CONFIG_JSON = "Viewer.config.json";


        /// <summary>
        /// _exePath backs InstallPath and is set in the static constructor. _projectPath and
        /// _projectFile are set together by the Project setter, or one at a time through
        /// ProjectPath and ProjectFile, and the project-relative paths below derive from them.
        /// </summary>
        static string _exePath, _projectPath, _projectFile;

        public const char HDA_URI_PARAM = '-';
        public const char PI_URI_PARAM = '¨';
        public const char CSV_SEP = (char)19;
        public const string IMP_EXP_SEP = "|#|";
        public const char CSV_QUEBRA_LINHA = ';';
        public const string HTML_FOLDER_SEP = "/";

        /// <summary>
        /// _redundancyServerPort starts at 8400 in the static constructor. While they are null or
        /// empty, the other two fields are replaced in their getters by DefaultProjectPath and
        /// DefaultLoggerPath.
        /// </summary>
        static string _redundancyProjectPath;
        static int? _redundancyServerPort;
        static string _loggerPath;

        #region remote
        /// <summary>
        /// Extensions, each with its leading dot, that GetStream(path, mode) opens through RStream
        /// in remote mode; a file with any other extension gets a plain FileStream on the mapped
        /// remote path.
        /// </summary>
        static List<string> _remoteExtensions;

        public const int MAX_UPLOAD_PACKAGE_SIZE = 16384;   //16KB
        public const int MAX_DOWNLOAD_PACKAGE_SIZE = 61440;   //60KB

        #endregion

        #region directories

        /// <summary>
        /// Folder names relative to the project folder. Names containing a backslash, such as the
        /// Driver ones, are nested, and CreateSubFolder turns that backslash into '/' before
        /// joining.
        /// </summary>
        public const string DOC_DIRECTORY_ALARMS = "Alarms";
        public const string DOC_DIRECTORY_ALARMNOTIFICATION = "Alarm Notification";
        public const string DOC_DIRECTORY_TAGS = "Tags";
        public const string DOC_DIRECTORY_DATATYPES = "Data Types";
        public const string DOC_DIRECTORY_USEROBJECTS = "Templates";
        public const string DOC_DIRECTORY_SYSTEMTEMPLATES = "System Templates";
        public const string DOC_DIRECTORY_USERTEMPLATES = "User Templates";
        public const string DOC_DIRECTORY_GRAPHICS = "Graphics";
        public const string DOC_DIRECTORY_VXL = "VXL";
        public const string DOC_DIRECTORY_SERVICE = "Service";
        public const string DOC_DIRECTORY_EVENTS = "Events";
        public const string DOC_DIRECTORY_TUNNELING = "Tunneling";

        /// <summary>
        /// Resolves to "Tags\Tags Group", so TagsGroupPath creates the folder inside the Tags
        /// folder.
        /// </summary>
        public const string DOC_DIRECTORY_TAGSGROUP = DOC_DIRECTORY_TAGS + @"\Tags Group";
        public const string DOC_DIRECTORY_IMAGES = "Images";
        public const string DOC_DIRECTORY_VIDEOS = "Videos";
        public const string DOC_DIRECTORY_SYMBOLLIBRARY = "Symbol Library";
        /// <summary>
        /// ReturnCompiledGroupName returns null for document names that start with this old
        /// top-level name.
        /// </summary>
        public const string DOC_DIRECTORY_DATABASE_OLD = "Database";
        public const string DOC_DIRECTORY_DATABASE = "Driver" + @"\Database";
        public const string DOC_DIRECTORY_OPCDA = "Driver" + @"\OPC DA Client";
        public const string DOC_DIRECTORY_OPCUA = "Driver" + @"\OPC UA Client";
        public const string DOC_DIRECTORY_OPCHDA = "Driver" + @"\OPC HDA Client";
        public const string DOC_DIRECTORY_HISTORY = "History";
        public const string DOC_DIRECTORY_RECIPE = "Recipe";
        public const string DOC_DIRECTORY_REPORTS = "Reports";
        public const string DOC_DIRECTORY_FUNCTIONLIBRARY = "FunctionLibrary";
        public const string DOC_DIRECTORY_PI = "Driver" + @"\PI";

        public const string DOC_DIRECTORY_DRIVER = "Driver";
        public const string DOC_DIRECTORY_LANGUAGE = "Language";

        public const string DOC_DIRECTORY_DUMP = "DumpFiles";
        public const string DUMP_FILES_EXTENSION = "dump";
        public const string LOG_FILES_EXTENSION = "txt";

        public const string DOC_DIRECTORY_RULEBASEDSYSTEM = "Rule Based System";

        #endregion

        #region file extention

        /// <summary>
        /// Extensions are stored without a dot; callers add "." or a "*." search pattern, as
        /// GetServiceNames does with "*.script".
        /// </summary>
        public const string FILE_EXTENSION_ALARMS = "alm";
        public const string FILE_EXTENSION_ALARMNOTIFICATION = "anot";
        public const string FILE_EXTENSION_DATABASE = "db";
        public const string FILE_EXTENSION_DRIVER = "drv";
        public const string FILE_EXTENSION_EVENTS = "events";
        public const string FILE_EXTENSION_FUNCTIONLIBRARY = "flb";
        public const string FILE_EXTENSION_PHIFUNCTIONLIBRARY = "plb";
        public const string FILE_EXTENSION_GRAPHICS = "gra";
        public const string FILE_EXTENSION_USEROBJECT = "tplt";
        public const string FILE_EXTENSION_HISTORY = "hist";
        public const string FILE_EXTENSION_LANGUAGE = "lang";
        public const string FILE_EXTENSION_OPCDA = "opcdacl";
        public const string FILE_EXTENSION_OPCUA = "opcuacl";
        public const string FILE_EXTENSION_OPCHDA = "opchda";
        public const string FILE_EXTENSION_PI = "pi";
        public const string FILE_EXTENSION_RECIPE = "rcp";
        public const string FILE_EXTENSION_REPORT = "rep";
        public const string FILE_EXTENSION_SERVICE = "script";
        public const string FILE_EXTENSION_TAGS = "tg";
        public const string FILE_EXTENSION_DATATYPES = "dt";
        public const string FILE_EXTENSION_TUNNELING = "tun";
        public const string FILE_EXTENSION_IMAGES = "img";
        public const string FILE_EXTENSION_TAGSGROUP = "tgr";
        public const string FILE_EXTENSION_VXL = "VXL";
        public const string FILE_EXTENSION_RULEBASEDSYSTEM = "rbs";
        // The rule based system editor's documents; a copy it leaves while editing ends in "~".
        public const string EDITOR_EXTENSION = FILE_EXTENSION_RULEBASEDSYSTEM;
        public const string FILE_EXTENSION_DRIVERDEVICE = "chnl";
        public const string ImportedControlsFolder = "Imported .Net Controls";

        #endregion

        /// <summary>
        /// Shared remote file client; while it is null, file access is local. InitializeClient
        /// creates it and FinalizeClient closes it and clears it; outside remote mode, GetStream
        /// opens an RStream whenever it is non-null.
        /// </summary>
        static FileServiceClients fileServiceClient;

        #region Client

        private static void InitializeClient()
        {
            // Creates a client only when none exists, so code that needs a fresh connection calls
            // FinalizeClient first, as GetStream does.
            if (fileServiceClient is null)
                fileServiceClient = new FileServiceClients();
        }

        /// <summary>
        /// Fecha o client.
        /// </summary>
        public static void FinalizeClient()
        {
            if (fileServiceClient != null)
                fileServiceClient.Close();

            // Cleared even when it was already null, so the next InitializeClient always builds a
            // new client.
            fileServiceClient = null;
        }

        /// <summary>
        /// Runs once, before the first use of any member. Web paths are left null so their getters
        /// supply defaults, and the cache dictionary starts empty with no pruning task.
        /// </summary>
        static Paths()
        {
            fileServiceClient = null;

            // The leading dot matches the form Path.GetExtension returns, for example ".gra",
            // which GetStream compares against this list.
            _remoteExtensions = new List<string> { "." + FILE_EXTENSION_GRAPHICS, "." + FILE_EXTENSION_USEROBJECT, "." + FILE_EXTENSION_LANGUAGE };

            _serviceNames = null;
            _webApiJqPlotPath = null;
            _webApiFlotPath = null;
            _webApiPathTrend = null;
            _webApiJqueryUIPath = null;
            _webServerPath = null;
            _redundancyServerPort = 8400;

            // How long an existence result stays in _directoryFileCache; Exists and
            // DirectoryExists add it to DateTime.Now.
            _cacheTime = new TimeSpan(0, 1, 0);

            // Matches one or more ASCII letters, digits or underscores and nothing else, so
            // "Tank_1" matches but "Tank 1" and "" do not.
            _validePath = new Regex("^[_A-Za-z0-9]+$");
            _directoryFileCache = new Dictionary<string, (bool Exists, DateTime Expiration)>();
            tokenSource = null;

            // The folder of the assembly that holds this class; the InstallPath setter can replace
            // it later.
            _exePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        #endregion Fim Client Remoto

        /// <summary>
        /// Joins two parts with exactly one separator between them. The separator is '/' when part1
        /// looks like a Unix path or is empty, and otherwise the platform's separator. On Windows,
        /// "C:\P\" with "\Tags" gives "C:\P\Tags", "C:\P" with "Tags" gives "C:\P\Tags", and ""
        /// with "Tags" gives "/Tags".
        /// </summary>
        public static string FormPath(string part1, string part2)
        {
            string separ;

            if ((CrossPlataformHelper.IsUnixTypeOSPath(part1) == true) || (part1 == string.Empty))
            {
                separ = "/";
            }
            else
            {
                separ = Path.DirectorySeparatorChar.ToString();
            }

            // Four cases, depending on whether part1 ends and part2 starts with the chosen
            // separator. Only a single duplicated separator is removed, and only when both sides
            // have one.
            if (part1.EndsWith(separ))
            {
                if (part2.StartsWith(separ))
                {
                    return part1.Substring(0, part1.Length - 1) + part2;
                }
                else
                {
                    return part1 + part2;
                }
            }
            else
            {
                if (part2.StartsWith(separ))
                {
                    return part1 + part2;
                }
                else
                {
                    return part1 + separ + part2;
                }
            }
        }

        #region "Set Path"

        /// <summary>
        /// This getter and the ones below it up to SnmpMibsFolderPath use Path.Combine directly.
        /// Unlike the CreateSubFolder getters further down, they never create the folder.
        /// </summary>
        public static string DumpFilesPath
        {
            get { return Path.Combine(ProjectPath, DOC_DIRECTORY_DUMP); }
        }

        public static string ViewerDumpFilesPath
        {
            get { return Path.Combine(InstallPath, DOC_DIRECTORY_DUMP); }
        }

        public static string ProjectBackupPath
        {
            get { return Path.Combine(ProjectPath, DEFAULT_PROJECT_BACKUP_FOLDER_NAME); }
        }

        public static string ProjectMigrationBackupPath
        {
            // The migrations folder sits inside the Backups folder, for example
            // ProjectPath\Backups\Migrations.
            get { return Path.Combine(ProjectPath, DEFAULT_PROJECT_BACKUP_FOLDER_NAME, DEFAULT_PROJECT_MIGRATION_BACKUP_FOLDER_NAME); }
        }

        public static string RuntimePath
        {
            get { return Path.Combine(InstallPath, "Runtime.exe"); }
        }

        public static string RemoteProjectsPath
        {
            // Path.Combine does not collapse "..", so the result keeps it, for example
            // C:\Suite\bin\..\Projects. It is also the root under which GetRemotePath maps project
            // files.
            get { return Path.Combine(InstallPath, "..\\Projects"); }
        }

        public static string RemoteProjectPath
        {
            // The remote mirror of the project: a folder named after ProjectFile, which is the
            // project name without extension. The Remote*Path getters below hang off it.
            get { return Path.Combine(RemoteProjectsPath, ProjectFile); }
        }

        public static string RemoteGraphicsPath
        {
            get { return Path.Combine(RemoteProjectPath, DOC_DIRECTORY_GRAPHICS); }
        }

        public static string RemoteImagesPath
        {
            get { return Path.Combine(RemoteProjectPath, DOC_DIRECTORY_IMAGES); }
        }

        public static string RemoteVideosPath
        {
            get { return Path.Combine(RemoteProjectPath, DOC_DIRECTORY_VIDEOS); }
        }

        public static string RemoteLanguagePath
        {
            get { return Path.Combine(RemoteProjectPath, DOC_DIRECTORY_LANGUAGE); }
        }

        public static string RemoteFunctionLibraryPath
        {
            get { return Path.Combine(RemoteProjectPath, DOC_DIRECTORY_FUNCTIONLIBRARY); }
        }

        public static string RemoteSymbolPath
        {
            // Unlike its neighbours, this sits under the shared projects root and not inside one
            // project's folder.
            get { return Path.Combine(RemoteProjectsPath, DOC_DIRECTORY_SYMBOLLIBRARY); }
        }

        public static string RemoteTemplatePath
        {
            get { return Path.Combine(RemoteProjectPath, DOC_DIRECTORY_USEROBJECTS); }
        }

        public static string RemoteSystemTemplatePath
        {
            get { return Path.Combine(RemoteTemplatePath, DOC_DIRECTORY_SYSTEMTEMPLATES); }
        }

        public static string TemplateLicensesPath
        {
            get
            {
                // Path.Combine starts over at any rooted argument, so when TemplatesPath is
                // absolute the Project part drops out and the result is the Templates folder plus
                // the license file name. Reading it also creates the Templates folder through
                // TemplatesPath.
                return Path.Combine(Project, TemplatesPath, TEMPLATE_LICENSE_NAME);
            }
        }

        public static string RemoteTagsPath
        {
            get { return Path.Combine(RemoteProjectPath, DOC_DIRECTORY_TAGS); }
        }

        public static string SnmpMibsFolderPath
        {
            get { return Path.Combine(InstallPath, @"mibs"); }
        }
        #endregion

        public static string AppendInstallPath(string fileName)
        {
            // Uses FormPath, not Path.Combine, so a leading separator on fileName is merged with
            // the trailing one of InstallPath and not treated as a new root.
            return FormPath(Paths.InstallPath, fileName);
        }

        public static string GetLicensePath(string fileName)
        {
            // Adds the ".Ticket" suffix to the given name, so "abc" becomes
            // InstallPath\abc.Ticket.
            return FormPath(Paths.InstallPath , fileName + ".Ticket");
        }

        public static string InstallPath
        {
            get { return _exePath; }
            // Replaces the assembly-derived folder; every install-relative path, and WPFScadaPath,
            // follows the new value.
            set { _exePath = value; }
        }



        /// <summary>
        /// This getter and the web path getters below store their default back into the field
        /// whenever the field is null or empty, so assigning "" restores the default on the next
        /// read.
        /// </summary>
        static string _webApiJqPlotPath;
        public static string WebApiJqPlotPath
        {
            get
            {
                if (string.IsNullOrEmpty(_webApiJqPlotPath))
                {
                    _webApiJqPlotPath = "API/jqplot/dist.1.0.8";
                }
                return _webApiJqPlotPath;
            }
            set
            {
                _webApiJqPlotPath = value;
            }
        }

        static string _webApiFlotPath;
        public static string WebApiFlotPath
        {
            get
            {
                if (string.IsNullOrEmpty(_webApiFlotPath))
                {
                    _webApiFlotPath = "API/flot";
                }
                return _webApiFlotPath;
            }
            set
            {
                _webApiFlotPath = value;
            }
        }

        static string _webApiPathTrend;
        public static string WebApiPathTrend
        {
            get
            {
                if (string.IsNullOrEmpty(_webApiPathTrend))
                {
                    _webApiPathTrend = "API/trend";
                }
                return _webApiPathTrend;
            }
            set
            {
                _webApiPathTrend = value;
            }
        }

        static string _webApiJqueryUIPath;
        public static string WebApiJqueryUIPath
        {
            get
            {
                if (string.IsNullOrEmpty(_webApiJqueryUIPath))
                {
                    _webApiJqueryUIPath = "API/jquery ui/custom 1.12.1";
                }
                return _webApiJqueryUIPath;
            }
            set
            {
                _webApiJqueryUIPath = value;
            }
        }
        static string _webServerPath;
        public static string WebServerPath
        {
            get
            {
                if (string.IsNullOrEmpty(_webServerPath))
                {
                    _webServerPath = "C:\\inetpub\\wwwroot\\QUAMELINValroVoWebServer";
                }
                return _webServerPath;
            }
            set
            {
                _webServerPath = value;
            }
        }

        public static string HelperPath
        {
            // Built from WPFScadaPath, the parent of the install folder, not from InstallPath
            // itself.
            get { return Path.Combine(WPFScadaPath, @"Docs\HelpValroVoEnglish.chm"); }
        }

        public static string HIDExePath
        {
            get { return Path.Combine(InstallPath, "HID.exe"); }
        }

        public static string HIDTxtPath
        {
            get { return Path.Combine(InstallPath, "HardwareID.txt"); }
        }


        #region install path

        public static string PhiSuiteLicense
        {
            get { return Path.Combine(InstallPath, "license.lic"); }
        }

        public static string ReleasePath
        {
            get { return Path.Combine(WPFScadaPath, "Release"); }
        }

        public static string WPFScadaPath
        {
            // The parent of the install folder, for example C:\Suite\bin gives C:\Suite;
            // ReleasePath and HelperPath are built on it.
            get
            {
                DirectoryInfo oDirectory = new DirectoryInfo(InstallPath);
                return oDirectory.Parent.FullName;
            }
        }

        public static string DotNumericsPath
        {
            get { return Path.Combine(InstallPath, "DotNumerics.dll"); }
        }
        #endregion

        /// <summary>
        /// Strips the project root from a full path by length alone, without comparing the text,
        /// and then drops the text from the last '.'. With ProjectPath "C:\P\" and path
        /// "C:\P\Tags\T1.tg", the result is "Tags\T1". A null path, or one no longer than the root,
        /// gives "".
        /// </summary>
        public static string GetFullNameFromPath(string path)
        {
            string Str;
            int ind;

            if (path == null)
            {
                return "";
            }

            if (ConfigSuite.RuntimeConfiguration.Program.IsRemoteViewer)
            {
                // RemoteProjectPath comes from Path.Combine and has no trailing separator, so the
                // +1 also skips the separator that follows it.
                if (path.Length > (RemoteProjectPath.Length + 1))
                {
                    Str = path.Substring(RemoteProjectPath.Length + 1); //retira nome da pasta raiz
                }
                else
                {
                    return "";
                }
            }
            else
            {
                // Removes no extra character, so this relies on ProjectPath ending with a
                // separator, as the Project setter leaves it through GetFolderFromPath; otherwise
                // the result starts with one.
                if (path.Length > ProjectPath.Length)
                {
                    Str = path.Substring(ProjectPath.Length); //retira nome da pasta raiz
                }
                else
                {
                    return "";
                }
            }

            if (Str == null)
            {
                return "";
            }

            // Looks for the last '.' anywhere in the remaining text, so for a name without an
            // extension a dot in a folder name would cut there instead.
            ind = Str.LastIndexOf('.');//Verifica se tem extencao

            if (ind < 0)
            {
                return Str;
            }

            return Str.Substring(0, ind);
        }

        /// <summary>
        /// Removes editorPath, with its trailing separator made consistent, and the text "." +
        /// extention. For path "C:\P\Graphics\Sub\G1.gra", editorPath "C:\P\Graphics" and extention
        /// "gra", the result is "Sub\G1". Replace removes every occurrence, not only a leading or
        /// trailing one.
        /// </summary>
        public static string GetDocumentFullNameFromPath(string path, string editorPath, string extention)
        {
            if (path == null)
            {
                return "";
            }

            // Only the lengths are compared here; whether path really starts with the root is
            // never checked.
            if (ConfigSuite.RuntimeConfiguration.Program.IsRemoteViewer)
            {
                if (path.Length < RemoteProjectPath.Length)
                {
                    return "";
                }
            }
            else
            {
                if (path.Length < ProjectPath.Length)
                {
                    return "";
                }

            }

            // On a Unix-style path, editorPath is switched to forward slashes first so that the
            // Replace below can match it.
            if (CrossPlataformHelper.IsUnixTypeOSPath(path))
            {
                editorPath = editorPath.Replace("\\", "/");

                if (!editorPath.EndsWith("/"))
                {
                    editorPath += "/";
                }
            }
            else if (!editorPath.EndsWith("\\"))
            {
                editorPath += "\\";
            }
            
            return path.Replace(editorPath, "").Replace("." + extention, "");
        }

        /// <summary>
        /// Returns the file name without folders or the last extension, for example
        /// "C:\P\Tags\T1.tg" gives "T1"; null or "" gives "". The Project setter uses it to get the
        /// project name.
        /// </summary>
        public static string GetNameFromPath(string path)
        {
            if (path == null)
            {
                return "";
            }

            if (path.Length < 1)
            {
                return "";
            }

            return Path.GetFileNameWithoutExtension(path);
        }

        public static string DefaultProjectPath
        {
            // The project folder plus the bare project name, without ".prj"; RedundancyProjectPath
            // falls back to it.
            get { return Path.Combine(ProjectPath, ProjectFile); }
        }

        public static string DefaultLoggerPath
        {
            get { return Path.Combine(ProjectPath, "SuiteLog.log"); }
        }

        public static string DefaultLogFolderPath
        {
            // The log folders below are built with Path.Combine and are not created here.
            get { return Path.Combine(ProjectPath, "Logs"); }
        }

        public static string DefaultRuntimeLogPath
        {
            get { return Path.Combine(ProjectPath, "Logs", "RuntimeLogs"); }
        }

        public static string DefaultRemoteLogPath
        {
            get { return Path.Combine(ProjectPath, "Logs", "RemoteLogs"); }
        }

        public static string DefaultEngineeringLogPath
        {
            get { return Path.Combine(ProjectPath, "Logs", "EngineeringLogs"); }
        }
        public static string DriverConfigPath
        {
            get { return Path.Combine(InstallPath, "DriversConfiguration"); }
        }


        /// <summary>
        /// Metodo utilizado para retirar o caminho completo do documento e retornar somente o caminho referente a pasta do projeto.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string GetRelativeFolderFromPath(string path)
        {
            // Keeps only the folder part of GetFullNameFromPath, including its trailing platform
            // separator. "Tags\Group\T1" gives "Tags\Group\", and a name with no separator gives
            // "". A '/' does not count as a separator here.
            string fullName = GetFullNameFromPath(path);

            int index = fullName.LastIndexOf(Path.DirectorySeparatorChar);

            if (index < 0)
            {
                return "";
            }
            else if (index == (fullName.Length - 1))
            {
                return fullName;
            }

            return fullName.Substring(0, index + 1);
        }

		/// <summary>
		/// Makes an absolute path relative to relativeTo when both start with the same two
		/// characters, usually the drive letter and colon. Uri.MakeRelativeUri treats the last
		/// segment of a base without a trailing slash as a file name, so "C:\P\" with
		/// "C:\P\Images\a.png" gives "Images\a.png". Escapes such as %20 are undone and '/' becomes
		/// '\'.
		/// </summary>
		public static string GetPathRelativeFromProjectPath(string oPath, bool isRelative, string relativeTo = "")
		{
			string convertedPath;
			try
			{
				if (string.IsNullOrEmpty(oPath))
					return oPath;

				// A path that already starts with "." is taken as relative and returned unchanged.
				if (oPath.StartsWith("."))
				{
					convertedPath = oPath;
				}
				else if (!string.IsNullOrEmpty(relativeTo) && oPath.Substring(0, 2).Equals(relativeTo.Substring(0, 2)))
				{

					//https://learn.microsoft.com/pt-br/dotnet/api/system.uri.makerelativeuri?view=net-7.0
					//https://learn.microsoft.com/en-us/dotnet/api/system.uri.makerelativeuri?view=net-7.0#remarks

					var uri = new Uri(oPath);

					convertedPath = Uri.UnescapeDataString(new Uri(relativeTo)
						.MakeRelativeUri(uri)
						.OriginalString)
						.Replace("/", "\\");
				}
				else
				{
					// Also reached when relativeTo is empty, so the error is logged and the path
					// is returned as given.
					Logger.Log(LogLevel.MessageSeverity.Error, StringTable.Editor_RelativePathDifferentDriver);
					convertedPath = oPath;
				}
			}
			catch
			{
				// Any failure, such as a one-character oPath making Substring throw or a path Uri
				// cannot parse, returns the input unchanged.
				convertedPath = oPath;
			}
			return convertedPath;
		}

		/// <summary>
		/// Given a path returns the one modified depending on the relative flag.
		/// </summary>
		/// <param name="path">Path.</param>
		/// <param name="relative">Calculates path relative to the project.</param>
		/// <returns>The given path modified.</returns>
		public static string ChangePathMode(string path, string relativeTo, bool relative)
		{
            if (string.IsNullOrEmpty(path))
                return string.Empty;

			// Values beginning with '@' or '#' are not file paths for this method and are returned
			// untouched.
			if (path.StartsWith('@'))
				return path;
			if (path.StartsWith('#'))
				return path;

			// A relative input is first resolved against relativeTo; it is then either returned
			// absolute or made relative again with Path.GetRelativePath, which normalises forms
			// such as ".\a" to "a".
			if (!Path.IsPathRooted(path))
			{
				if (relative)
				{
					return System.IO.Path.GetRelativePath(relativeTo, GetPathAbsolutFromProjectPath(path, relativeTo));
				}
				else
				{
					return GetPathAbsolutFromProjectPath(path, relativeTo);
				}
			}

			// A rooted input has to name an existing file; otherwise the result is "", not the
			// input.
			if (!Path.IsPathRooted(path) || !File.Exists(path))
				return String.Empty;

			if (relative)
			{
				return System.IO.Path.GetRelativePath(relativeTo, path);
			}
			else
			{
				// A rooted path comes back from GetPathAbsolutFromProjectPath unchanged, so this
				// returns the path as it was given.
				return GetPathAbsolutFromProjectPath(path, relativeTo);
			}
		}

		/// <summary>
		/// Resolves a relative path against relativeTo, or against ProjectPath when relativeTo is
		/// empty. A path starting with "." goes through Uri so that ".." collapses:
		/// "C:\P\Graphics\" with "..\Images\a.png" gives "C:\P\Images\a.png". Rooted paths are
		/// returned as they are, and any exception returns the input.
		/// </summary>
		public static string GetPathAbsolutFromProjectPath(string oPath, string relativeTo = "")
		{
			string FilePath;
			try
			{
				if (string.IsNullOrEmpty(oPath))
					return oPath;

				if (string.IsNullOrEmpty(relativeTo))
					relativeTo = ProjectPath;

				if (oPath.StartsWith("."))
				{
					var path = new Uri(Path.Combine(relativeTo, oPath), UriKind.RelativeOrAbsolute);
					if (path.IsAbsoluteUri)
					{
						var result = path.LocalPath;
						oPath = result;
						FilePath = oPath;
					}
					else
					{
						// Reached when the combined text does not form an absolute Uri, for
						// example when relativeTo is itself relative; the path is then joined to
						// ProjectPath without collapsing "..".
						FilePath = Path.Combine(ProjectPath, oPath);
					}
				}
				else if (!Path.IsPathRooted(oPath))//se o path é completo ignora esse comando.
				{
					// Uri resolution replaces the last segment of a base without a trailing
					// separator, so "C:\P\Graphics" with "a.png" gives "C:\P\a.png", while
					// "C:\P\Graphics\" gives "C:\P\Graphics\a.png".
					if (!string.IsNullOrEmpty(relativeTo))
						FilePath = new Uri(new Uri(relativeTo), oPath).LocalPath;
					else if (ProjectPath.Contains('/'))
						FilePath = Path.Combine(ProjectPath, oPath);
					else
						FilePath = new Uri(new Uri(ProjectPath), oPath).LocalPath;
				}
				else
				{
					FilePath = oPath;
				}
			}
			catch
			{
				FilePath = oPath;
			}
			return FilePath;
		}

		/// <summary>
		/// Returns the folder part of a path, always ending with a separator; null or "" gives "".
		/// On Windows, "C:\P\Demo.prj" gives "C:\P\", "C:\P\" stays "C:\P\", and "C:\P\Sub" without
		/// a trailing separator gives "C:\P\".
		/// </summary>
		public static string GetFolderFromPath(string path)
        {
            while (true)
            {
                if (path == null)
                    return "";

                if (path == "")
                    return "";

                if (CrossPlataformHelper.IsUnixTypeOSPath(path))
                {
                    var list = path.Split('/');

                    // A last segment containing '.' is taken as a file name and dropped. The loop
                    // then runs again on the shortened path, whose last segment is now empty, so
                    // "/home/p/demo.prj" ends as "/home/p/". A folder name that contains a dot is
                    // dropped the same way.
                    if (list[list.Length - 1].Contains('.'))
                        path = string.Join('/', list, 0, list.Length - 1) + "/";
                    else
                        return path;
                }
                else
                {
                    path = Path.GetDirectoryName(path);

                    if (!path.EndsWith(Path.DirectorySeparatorChar))
                        path += Path.DirectorySeparatorChar;

                    return path;
                }
            }

        }

        /// <summary>
        /// Joins the first two tab-separated fields with a backslash, so "Tags\tT1\tx" gives
        /// "Tags\T1"; an empty string gives "".
        /// </summary>
        public static string GetFullNameFromTagCommString(string CommString)
        {
            string[] NameVect;

            NameVect = CommString.Split('\t');

            if (CommString == "")
            {
                return "";
            }
            else
            {
                return NameVect[0] + "\\" + NameVect[1];
            }
        }

        /// <summary>
        /// Splits on '/' and skips the first two parts, then joins the rest with each part preceded
        /// by a tab. "a/b/c/d" gives "\tc\td", while "a/b" or a string without '/' gives "".
        /// </summary>
        public static string GetParcialPath(string NameString)
        {
            string ParcialPath;
            int cont;
            string[] NameVect;

            ParcialPath = "";

            if (NameString == null)
            {
                return "";
            }

            NameVect = NameString.Split('/');

            cont = 2;
            while (cont < NameVect.Length)
            {
                ParcialPath = ParcialPath + "\t" + NameVect[cont];
                cont++;
            }

            if (NameVect.Length <= 1)
            {
                return "";
            }

            return ParcialPath;
        }

        /// <summary>
        /// Cuts positionally between the length of TagsPath and the last '.'. With TagsPath
        /// "C:\P\Tags\", "C:\P\Tags\Mgr.tg" gives "Mgr". Reading TagsPath also creates the Tags
        /// folder.
        /// </summary>
        public static string GetManagerNameFromFullPath(string path)
        {
            if (path == null)
                return "";

            return path.Substring(TagsPath.Length, path.LastIndexOf('.') - TagsPath.Length);
        }

        /// <summary>
        /// Splits on backslashes, always drops the first element and joins the rest with '/'.
        /// "\Tags\T1" gives "Tags/T1", but "Tags\T1" gives only "T1", and a string without a
        /// backslash gives "".
        /// </summary>
        public static string GetNamePath(string NameString)
        {
            string[] NameVect;
            string StringName;
            int cont;

            if (NameString == null)
            {
                return "";
            }

            NameVect = NameString.Split('\\');

            StringName = "";
            if (NameVect.Length > 1)
            {
                StringName = NameVect[1];//[0] e ""
            }

            cont = 2;
            while (cont < NameVect.Length)
            {
                StringName = StringName + "/" + NameVect[cont];
                cont++;
            }

            return StringName;


        }

        /// <summary>
        /// Cria os diretorios principais do projeto.
        /// </summary>
        static string CreateSubFolder(object path, object subfolder)
        {
            string retorno;

            try
            {
                if (string.IsNullOrEmpty((string)path))
                {
                    return "";
                }

                char separator;

                if (CrossPlataformHelper.IsUnixTypeOSPath((string)path))
                {
                    separator = '/';
                }
                else
                {
                    separator = Path.DirectorySeparatorChar;
                }
                // Backslashes in nested names become '/', so on Windows "C:\P\" with
                // "Driver\Database" gives "C:\P\Driver/Database\", a mixed-separator path that
                // Windows accepts.
                subfolder = ((string)subfolder).Replace(@"\", "/");
                path = FormPath((string)path, (string)subfolder + separator);

                if (!DirectoryExists((string)path))
                {
                    System.IO.Directory.CreateDirectory((string)path);
                }
                retorno = (string)path;
            }
            catch (Exception e)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, e);
                retorno = "";
            }

            return retorno;

        }

        public static string ReturnCompiledGroupName(string docFullName, string dir)
        {
            // Same as the three-argument form with replaceChar true, so separators, spaces and
            // hyphens in the result become underscores.
            return ReturnCompiledGroupName(docFullName, dir, true);
        }

        /// <summary>
        /// Turns a document's full name into the name of its compiled group, or returns null when
        /// there is none; a null or empty docFullName or dir gives null.
        /// </summary>
        public static string ReturnCompiledGroupName(string docFullName, string dir, bool replaceChar)
        {
            string retorno;

            if (string.IsNullOrEmpty(docFullName))
            {
                return null;
            }
            if (string.IsNullOrEmpty(dir))
            {
                return null;
            }

            dir = dir.Replace("\\", "/");

            // A name under dir ("Driver/Database/Chan/Doc1"), or under dir's last folder as a tag's
            // group holds it ("Database/Chan/Doc1"), keeps the part below it ("Chan_Doc1"); the
            // checks further down are for names outside dir.
            string lastFolder = dir.Substring(dir.LastIndexOf('/') + 1) + "/";
            string slashName = docFullName.Replace("\\", "/");
            if (slashName.StartsWith(dir + "/") || (lastFolder != dir + "/" && slashName.StartsWith(lastFolder)))
            {
                retorno = docFullName.Substring(slashName.IndexOf(lastFolder) + lastFolder.Length);
                return replaceChar ? retorno.Replace("\\", "_").Replace("/", "_").Replace(" ", "_").Replace("-", "_") : retorno;
            }

            int ind, indiceFim;

            ind = 0;
            indiceFim = docFullName.Length;

            retorno = docFullName.Substring(ind, indiceFim - ind);

            // The result is -1 only when the name has neither '/' nor '\', for example "Doc1" with
            // dir "Tags". Such a name is returned whole.
            indiceFim = Math.Max(docFullName.IndexOf("/"), docFullName.IndexOf("\\"));
            if (indiceFim < ind)
            {
                retorno = docFullName;

                return retorno.Replace("\\", "_");
            }
            // From here the name is cut positionally, as if it began with dir plus one separator;
            // it is not checked against dir.
            ind = ind + dir.Length + 1;

            // Driver documents, and names under the old Database folder, give null; names starting
            // with "OPC " or "PI" plus a separator are returned unchanged, without any character
            // replacement.
            if (docFullName.StartsWith("Driver\\"))
            {
                return null;
            }

            if (docFullName.StartsWith("Driver/"))
            {
                return null;
            }

            if (docFullName.StartsWith("OPC "))
            {
                return docFullName;
            }

            if (docFullName.StartsWith(DOC_DIRECTORY_DATABASE_OLD))
            {
                return null;
            }

            if (docFullName.StartsWith("PI\\"))
            {
                return docFullName;
            }

            if (docFullName.StartsWith("PI/"))
            {
                return docFullName;
            }

            retorno = docFullName.Substring(ind);

            if (replaceChar)
            {
                // On Unix only '/' is replaced, so a backslash in the name stays as it is.
                if (Path.DirectorySeparatorChar.ToString() == "/")
                {
                    retorno = retorno.Replace("/", "_");
                }
                else
                {
                    retorno = retorno.Replace("\\", "_");
                    retorno = retorno.Replace("/", "_");
                }
                retorno = retorno.Replace(" ", "_");
                retorno = retorno.Replace("-", "_");
            }

            return retorno;
        }

    
        /// <summary>
        /// Retorna o caminho completo de um document tags 
        /// </summary>
        /// <param name="fileName">Nome do documento</param>
        public static string AppendTagsPath(string fileName)
        {
            // Reading TagsPath creates the Tags folder if it is missing, and FormPath keeps a
            // single separator between it and fileName.
            return Paths.FormPath(Paths.TagsPath, fileName);
        }

        /// <summary>
        /// Retorna o caminho completo de um document UDT
        /// </summary>
        /// <param name="fileName">Nome do documento</param>
        public static string AppendUDTPath(string fileName)
        {
            return Paths.FormPath(UDTPath, fileName);
        }

        public static string TagsPath
        {
            // This getter and those below that call CreateSubFolder create the folder under
            // ProjectPath on first read and return it with a trailing separator. They return ""
            // while ProjectPath is empty.
            get { return CreateSubFolder(ProjectPath, DOC_DIRECTORY_TAGS); }
        }

        public static string TagsGroupPath
        {
            get
            {
                return CreateSubFolder(Paths.ProjectPath, DOC_DIRECTORY_TAGSGROUP);
            }
        }

        public static string AlarmNotificationPath
        {
            get
            {
                return CreateSubFolder(Paths.ProjectPath, DOC_DIRECTORY_ALARMNOTIFICATION);
            }
        }

        public static string UDTPath
        {
            get { return CreateSubFolder(ProjectPath, DOC_DIRECTORY_DATATYPES); }
        }

        public static string VXLPath
        {
            get { return CreateSubFolder(ProjectPath, "VXL"); }
        }

        public static string ServicePath
        {
            get { return CreateSubFolder(ProjectPath, DOC_DIRECTORY_SERVICE); }
        }

        public static string LanguagePath
        {
            get { return CreateSubFolder(ProjectPath, DOC_DIRECTORY_LANGUAGE); }
        }

        public static string EventsPath
        {
            get { return CreateSubFolder(ProjectPath, DOC_DIRECTORY_EVENTS); }
        }

        public static string TunnelingPath
        {
            get { return CreateSubFolder(ProjectPath, DOC_DIRECTORY_TUNNELING); }
        }

		public static string GraphicsPath
		{
			get
			{
				// The explicit empty check returns the same "" that CreateSubFolder would give for
				// an empty ProjectPath.
				return string.IsNullOrEmpty(ProjectPath) ? "" : CreateSubFolder(ProjectPath, DOC_DIRECTORY_GRAPHICS);
			}
		}

        public static string TemplatesPath
        {
            get
            {
                return string.IsNullOrEmpty(ProjectPath) ? "" : CreateSubFolder(ProjectPath, DOC_DIRECTORY_USEROBJECTS);
            }
        }

        public static string SystemTemplatesPath
        {
            get
            {
                // Path.Combine leaves no trailing separator, and only the Templates folder is
                // created, not System Templates.
                return string.IsNullOrEmpty(ProjectPath) ? "" : Path.Combine(TemplatesPath, DOC_DIRECTORY_SYSTEMTEMPLATES);
            }
        }


        public static string SystemImagesInstallPath
        {
            get
            {
                // Under the install folder, joined with FormPath; nothing is created.
                return AppendInstallPath("System Images");
            }
        }
        public static string SystemImagesTemplateInstallPath
        {
            get
            {
                return Path.Combine(SystemImagesInstallPath, DOC_DIRECTORY_USEROBJECTS);
            }
        }

        public static string SystemImagesPath
        {
            get
            {
                // Reading ImagesPath creates the Images folder, but the System folder inside it is
                // not created.
                return string.IsNullOrEmpty(ProjectPath) ? "" : Path.Combine(ImagesPath, "System");
            }
        }

        public static string SystemTemplatesInstallPath
        {
            // Unlike the other install paths, the literal keeps a trailing backslash.
            get { return Path.Combine(InstallPath, "System Templates\\"); }
        }
        public static string ImagesPath
        {
            get { return CreateSubFolder(ProjectPath, DOC_DIRECTORY_IMAGES); }
        }

        public static string VideosPath
        {
            get { return CreateSubFolder(ProjectPath, DOC_DIRECTORY_VIDEOS); }
        }

        public static string SymbolLibraryPath
        {
            get
            {
                // Created under InstallPath rather than the project folder, so every project
                // shares it.
                return CreateSubFolder(InstallPath, DOC_DIRECTORY_SYMBOLLIBRARY);
            }
        }

        public static string DatabasePath
        {
            get
            {
                // On Unix, any backslashes left in the created path are switched to the platform
                // separator; elsewhere the CreateSubFolder result is returned as is.
                return Environment.OSVersion.Platform == PlatformID.Unix ? CreateSubFolder(ProjectPath, DOC_DIRECTORY_DATABASE).Replace(@"\", Path.DirectorySeparatorChar.ToString()) : CreateSubFolder(ProjectPath, DOC_DIRECTORY_DATABASE);
            }
        }

        public static string LanaguagePath
        {
            // Same folder as LanguagePath; ExistLocalViewer compares paths against this one.
            get { return CreateSubFolder(ProjectPath, DOC_DIRECTORY_LANGUAGE); }
        }

        public static string OPCDAClientPath
        {
            get { return CreateSubFolder(ProjectPath, DOC_DIRECTORY_OPCDA); }
        }

        public static string OPCUAClientPath
        {
            get { return Environment.OSVersion.Platform == PlatformID.Unix ? CreateSubFolder(ProjectPath, DOC_DIRECTORY_OPCUA).Replace(@"\", Path.DirectorySeparatorChar.ToString()) : CreateSubFolder(ProjectPath, DOC_DIRECTORY_OPCUA); }
        }

        public static string OPCHDAClientPath
        {
            get { return CreateSubFolder(ProjectPath, DOC_DIRECTORY_OPCHDA); }
        }

        public static string HistoryPath
        {
            get { return CreateSubFolder(ProjectPath, DOC_DIRECTORY_HISTORY); }
        }

        public static string RecipePath
        {
            get { return CreateSubFolder(ProjectPath, DOC_DIRECTORY_RECIPE); }
        }

        public static string ReportPath
        {
            get { return CreateSubFolder(ProjectPath, DOC_DIRECTORY_REPORTS); }
        }

        public static string FunctionLibraryPath
        {
            get { return CreateSubFolder(ProjectPath, DOC_DIRECTORY_FUNCTIONLIBRARY); }
        }

        public static string PIPath
        {
            get { return CreateSubFolder(ProjectPath, DOC_DIRECTORY_PI); }
        }

        public static string DriverPath
        {
            get { return CreateSubFolder(ProjectPath, DOC_DIRECTORY_DRIVER); }
        }
        public static string AlarmsPath
        {
            get { return CreateSubFolder(ProjectPath, DOC_DIRECTORY_ALARMS); }
        }

        public static string RuleBasedSystemPath
        {
            get { return CreateSubFolder(ProjectPath, DOC_DIRECTORY_RULEBASEDSYSTEM); }
        }

        public static string CalviLinRecipePath
        {
            get
            {

                // When the project folder has a parent, the result is a "Projetos" folder inside
                // that parent, returned at the first pass of the loop and not created. Only a
                // project folder without a parent falls through to the project's Recipe folder.
                var directoryInfo = new DirectoryInfo(ProjectPath);

                while (directoryInfo != null)
                {
                    if (directoryInfo.Parent != null)
                    {
                        return Path.Combine(directoryInfo.Parent.FullName, "Projetos");
                    }
                    directoryInfo = directoryInfo.Parent;
                }

                return CreateSubFolder(ProjectPath, DOC_DIRECTORY_RECIPE);
            }
        }

        public static string AppendProjectPath(string fileName)
        {
            // Joins with FormPath under the current ProjectPath; the Project getter uses it to
            // build the project file path.
            return Paths.FormPath(Paths.ProjectPath, fileName);
        }

        public static string Project
        {
            // Rebuilds the project file path as folder plus name plus ".prj" and gives "" when no
            // name is set.
            get
            {
                if (string.IsNullOrEmpty(_projectFile))
                    return "";

                return Paths.AppendProjectPath(_projectFile) + "." + Paths.PROJECT_EXT;
            }
            set
            {
                // Splits a full project file path into its folder and its bare name, so
                // "C:\P\Demo.prj" sets ProjectPath "C:\P\" and ProjectFile "Demo", and the getter
                // gives the same path back.
                _projectPath = GetFolderFromPath(value);
                _projectFile = GetNameFromPath(value);
            }
        }

        public static string ProjectFile
        {
            get
            {
                // A null name reads as "", so the paths built on it never see null.
                if (_projectFile == null)
                    return "";

                return _projectFile;
            }
            set
            {
                _projectFile = value;
            }
        }

        public static string ProjectPath
        {
            get
            {
                // A null folder reads as "", so the CreateSubFolder getters then return "" and
                // create nothing.
                if (_projectPath == null)
                    return "";

                return _projectPath;
            }
            set
            {
                _projectPath = value;
            }
        }

        public static string ABLogFile
        {
            get
            {
                return Paths.AppendInstallPath("driver_ab.log");
            }
        }

        public static string ProjectInfoPath
        {
            get
            {
                // Uses the field directly, so a null project folder is not turned into "" the way
                // the ProjectPath getter does.
                return Path.Combine(_projectPath, "ProjectInfo.proj");
            }
        }

        /// <summary>
        /// Verifica se o nome do documento está valido
        /// </summary>
        public static bool verifyDocName(string sDocName)
        {
            string regexp;

            // Only the first character is restricted: it must not be a digit and may be any other
            // character. The rest may only be word characters, '.' or '-'. "1abc" fails,
            // "Tank_1.a" passes and "" fails.
            regexp = @"^[^0-9][\w.-]*$";

            return Regex.IsMatch(sDocName, regexp);
        }

        static Regex _validePath;
        public static Regex ValidPath
        {
            get
            {
                return _validePath;
            }
        }



        public static string getValidEditorName(string sEditorName)
        {
            // Only spaces become underscores; every other character is kept.
            return sEditorName.Replace(' ', '_');
        }

        /// <summary>
        /// Changes the list in place so that each entry keeps only the text after its last '/' or
        /// '\'. "Tags\Group\T1" becomes "T1". An entry whose only separator is at index 0 stays
        /// unchanged, since ind must be above 0.
        /// </summary>
        public static void GetNameWithoutFolders(IList<string> docs)
        {
            int ind;
            for (int i = 0; i < docs.Count(); i++)
            {
                ind = Math.Max(docs[i].LastIndexOf("/"), docs[i].LastIndexOf("\\"));
                if (ind > 0)
                {
                    // The substring still starts with the separator, which the two Replace calls
                    // then remove.
                    docs[i] = docs[i].Substring(ind, docs[i].Length - ind);
                    docs[i] = docs[i].Replace("\\", "");
                    docs[i] = docs[i].Replace("/", "");
                }
            }
        }

        #region Cache Services Names

        /// <summary>
        /// Recurses depth-first, listing subfolders before the current folder's files, and adds
        /// names without folder or extension. Files with the same name in different folders
        /// therefore appear more than once; extension is a search pattern such as "*.script".
        /// </summary>
        public static void GetDocuments(string path, IList<string> serviceNames, string extension)
        {
            foreach (string folder in GetDirectories(path))
                GetDocuments(folder, serviceNames, extension);

            foreach (string file in GetFiles(path, extension))
                serviceNames.Add(GetNameFromPath(file));
        }

        public static void CleanServiceCache()
        {
            // Clears the list before dropping it, so a caller still holding the list from
            // GetServiceNames sees it empty.
            if (_serviceNames != null)
                _serviceNames.Clear();

            _serviceNames = null;
        }

        public static void ResetCache()
        {
            Paths.CleanServiceCache();
            Kernel.Logic.LogicalCompiler.ResetCacheAssemblies();
        }

        /// <summary>
        /// Filled on the first GetServiceNames call and kept until CleanServiceCache sets it back
        /// to null.
        /// </summary>
        static List<string> _serviceNames;

        public static List<string> GetServiceNames()
        {
            // The first call scans ServicePath recursively, which also creates the folder. Later
            // calls return the same list instance without rescanning, so new script files appear
            // only after CleanServiceCache or ResetCache.
            if (_serviceNames == null)
            {
                _serviceNames = new List<string>();
                Paths.GetDocuments(Paths.ServicePath, _serviceNames, "*." + FILE_EXTENSION_SERVICE);
            }
            return _serviceNames;
        }

        #endregion

        /// <summary>
        /// Like GetDocuments, but each name keeps its subfolder prefix, built up through
        /// subFolderPath with the platform separator. In Graphics, "Sub\G2.gra" is listed as
        /// "Sub\G2" and a top-level "G1.gra" as "G1"; the initial subFolderPath is "".
        /// </summary>
        public static void GetDocumentsWithSubFolders(string path, IList<string> docsNames, string extension, string subFolderPath)
        {
            if (docsNames == null)
                docsNames = new List<string>();

            //Carrega as subpastas.
            string[] folders = Paths.GetDirectories(path);
            if (folders != null)
            {
                foreach (string folder in folders)
                {
                    string[] folderDirectory;

                    // Takes the last folder name by splitting on '/' when present, else on '\', so
                    // paths that use either separator give the right prefix.
                    if (folder.Contains('/'))
                        folderDirectory = folder.Split('/');
                    else
                        folderDirectory = folder.Split('\\');

                    GetDocumentsWithSubFolders(folder, docsNames, extension, (subFolderPath != "" ? subFolderPath + Path.DirectorySeparatorChar : "") + folderDirectory[folderDirectory.Length - 1]);
                }
            }

            //Agora carrega os documentos da pasta atual.
            string[] files = Paths.GetFiles(path, extension);
            if (files != null)
            {
                //Adiciona os arquivos da pasta principal, com o nome relativo da subpasta.
                //Por exemplo: $Graphics/Graphic1 --> Graphics/Graphic1
                //Por exemplo: $Graphics/SubFolder/Graphic2 --> Graphics/SubFolder/Graphic2
                foreach (string file in files)
                    docsNames.Add((subFolderPath != "" ? subFolderPath + Path.DirectorySeparatorChar : "") + Paths.GetNameFromPath(file));
            }
        }

        /// <summary>
        /// Depth-first search by exact, case-sensitive name. The search stops at the first match,
        /// in the current folder or in a subfolder.
        /// </summary>
        public static string FindFileInSubFolder(string pathFolder, string fileName)
        {
            string fullFileName = "";

            DirectoryInfo currFolder = new DirectoryInfo(pathFolder);

            if (currFolder.Exists)
            {
                System.IO.FileSystemInfo[] filesFolder = currFolder.GetFileSystemInfos();
                for (int i = 0; i < filesFolder.Length; i++)
                {
                    FileSystemInfo file = filesFolder[i];
                    // The name comparison is exact, and the Attributes test is an equality, so a
                    // folder that also has another attribute set, such as Hidden, is not searched.
                    // A missing pathFolder gives "".
                    if (fileName == file.Name)
                    {
                        fullFileName = file.FullName;
                        break;
                    }
                    else if (file.Attributes == FileAttributes.Directory)
                    {
                        fullFileName = FindFileInSubFolder(file.FullName, fileName);
                        if (fullFileName != "")
                        {
                            break;
                        }
                    }
                }
            }
            return fullFileName;
        }

        /// <summary>
        /// Realiza o controle de criação de stream de arquivos unico da aplicação. 
        /// </summary>
        /// <param name="path"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public static Stream GetStream(string path, FileMode mode)
		{
			Stream fileStream = null;

			try
			{
				if (ConfigSuite.RuntimeConfiguration.Program.IsRemote)
				{
					string remotePath;

					string trimmed = path.Trim();
					// A path that starts with "\\" and has no further backslash, such as
					// "\\server", is used as it is. Any other path goes through GetRemotePath,
					// where a null result means it lies outside the project.
					if (trimmed.StartsWith(@"\\") && (trimmed.IndexOf('\\', trimmed.Length > 2 ? 2 : 1) == -1))
						remotePath = trimmed;
					else
                        remotePath = GetRemotePath(path);

					if (!string.IsNullOrEmpty(remotePath))
					{
						//Em caso de stream de fonte, exe ou dll não utilizar GDFStream
						string extension = Path.GetExtension(path);
						// The extension is compared with its leading dot and case-sensitively, so
						// ".GRA" does not count as ".gra".
						if (_remoteExtensions.Contains(extension))
						{
							path = remotePath;
							fileStream = new RStream(path, fileServiceClient);
						}
						else
						{
							//caso contrario não pode ser remoto;
							path = remotePath;
							fileStream = new FileStream(path, mode);
						}
					}
					else
					{
						// A path that cannot be mapped is opened locally, exactly as given.
						fileStream = new FileStream(path, mode);
					}
				}

				else
				{
					if (ConfigSuite.RuntimeConfiguration.Program.IsRemoteViewer)
					{
						Paths.FinalizeClient();
						InitializeClient();
					}

					if (fileServiceClient == null)
						fileStream = new FileStream(path, mode);
					else
						fileStream = new RStream(path, fileServiceClient);
				}
			}
			catch (System.IO.IOException e)
			{
				// Recognises the sharing violation only by the end of the exception message, in
				// Portuguese or English; any other IOException is rethrown at once.
				if (e.Message != null && (e.Message.EndsWith("outro processo.") || e.Message.EndsWith("another process.")))
				{
					//Tentar 10x a cada 100ms para definir o stream.
					for (int i = 0; i < 10; i++)
					{
						try
						{
							Thread.Sleep(100);
							if (ConfigSuite.RuntimeConfiguration.Program.IsRemote || ConfigSuite.RuntimeConfiguration.Program.IsRemoteViewer)
							{
								Paths.FinalizeClient();
								InitializeClient();
							}

							// If the first attempt got as far as the FileStream, path already
							// holds the mapped remote path, so the retry opens that path.
							if (ConfigSuite.RuntimeConfiguration.Program.IsRemote == false && fileServiceClient != null)
								fileStream = new RStream(path, fileServiceClient);
							else
								fileStream = new FileStream(path, mode);

							break;
						}
						catch (System.Exception)
						{
							// The first nine failures are swallowed, and only the tenth is
							// rethrown, about one second after the first attempt.
							if (i == 9)
								throw;
						}
					}
				}
				else
					throw;
			}

			return fileStream;
		}

		/// <summary>
		/// Realiza o controle de criação de stream de arquivos unico da aplicação. 
		/// </summary>
		/// <param name="path"></param>
		/// <param name="mode"></param>
		/// <returns></returns>
		public static Stream GetStream(string path, FileMode mode, FileAccess access, bool isImageStream = false, bool reuseImgStream = true)
        {
            if (ConfigSuite.RuntimeConfiguration.Program.IsRemote)
            {
                if (reuseImgStream)
                {
                    RStream.VerifyImagesCache(path, out Stream REF);

                    if (REF != null)
                        return REF;
                }

                if (ConfigSuite.RuntimeConfiguration.Program.IsRemoteViewer && !string.IsNullOrEmpty(path) && path.StartsWith(Paths.ImagesPath))
                {
                    // Reading ImagesPath creates the project Images folder, and the part after it
                    // is joined onto the mirror: "C:\P\Images\a.png" maps to
                    // RemoteImagesPath\a.png.
                    string absolutPath = path.Substring(Paths.ImagesPath.Length);
                    string pathDtMont = Path.Combine(Paths.RemoteImagesPath, absolutPath);

                    if (File.Exists(pathDtMont))
                        return new FileStream(pathDtMont, mode, access);
                }

                return new RStream(path, Paths.fileServiceClient, isImageStream);
            }
            else if (Paths.Exists(path))
                return new FileStream(path, mode, access);
            else
                return null;
		}

        #region File Routines

        /// <summary>
        /// Never returns null: any failure is logged and gives an empty array. At runtime a remote
        /// instance asks the file service, while a local one lists directly and a missing folder is
        /// logged. Outside runtime a missing folder gives an empty array without a log.
        /// </summary>
        public static string[] GetDirectories(string path)
        {
            string[] retorno = new string[0];

            try
            {
                if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                {
                    if (ConfigSuite.RuntimeConfiguration.Program.IsRemote)
                    {
                        InitializeClient();

                        retorno = fileServiceClient.GetDirectories(path);
                    }
                    else
                        retorno = Directory.GetDirectories(path);
                }
                else
                {
                    if (Directory.Exists(path))
                        retorno = Directory.GetDirectories(path);
                    else
                        retorno = new string[0];
                }
            }
            catch (Exception e)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, string.Format(StringTable.GetDirectoriesError, path, e.Message));
                retorno = new string[0];
            }

            return retorno;
        }

        /// <summary>
        /// Same branching as GetDirectories; extension is a search pattern such as "*.tg", not a
        /// bare extension.
        /// </summary>
        public static string[] GetFiles(string path, string extension)
        {
            string[] retorno;

            try
            {
                if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                {
                    if (ConfigSuite.RuntimeConfiguration.Program.IsRemote)
                    {
                        InitializeClient();

                        retorno = fileServiceClient.GetFiles(path, extension);
                    }
                    else
                    {
                        retorno = Directory.GetFiles(path, extension);
                    }
                }
                else
                {
                    if (Directory.Exists(path))
                    {
                        retorno = Directory.GetFiles(path, extension);
                    }
                    else
                    {
                        retorno = new string[0];
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, string.Format(StringTable.GetDirectoriesError, path, e.Message));
                retorno = new string[0];
            }

            return retorno;
        }

        /// <summary>
        /// Same as the two-argument form, but SearchOption can include subfolders; remote calls
        /// pass the option through to the service.
        /// </summary>
        public static string[] GetFiles(string path, string extension, SearchOption options)
        {
            string[] retorno;

            try
            {
                if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                {
                    if (ConfigSuite.RuntimeConfiguration.Program.IsRemote)
                    {
                        InitializeClient();

                        retorno = fileServiceClient.GetFiles(path, extension, options);
                    }
                    else
                    {
                        retorno = Directory.GetFiles(path, extension, options);
                    }
                }
                else
                {
                    if (Directory.Exists(path))
                    {
                        retorno = Directory.GetFiles(path, extension, options);
                    }
                    else
                    {
                        retorno = new string[0];
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, string.Format(StringTable.GetDirectoriesError, path, e.Message));
                retorno = new string[0];
            }

            return retorno;
        }

        #endregion File Routines

        /// <summary>
        /// _directoryFileCache is shared by Exists and DirectoryExists, keyed by the upper-cased
        /// path, and holds the result with its expiry time. tokenSource is non-null while a pruning
        /// task runs.
        /// </summary>
        static TimeSpan _cacheTime;
        static Dictionary<string, (bool Exists, DateTime Expiration)> _directoryFileCache;
        static CancellationTokenSource tokenSource = null;

        /// <summary>
        /// At runtime it never caches: it asks the remote service, or the local viewer mirror and
        /// then File.Exists, which is false for folders. Outside runtime, a cached true returns at
        /// once, while anything else is looked up again and the result stored for _cacheTime.
        /// </summary>
        public static bool Exists(string path)
        {
            bool retorno;

            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                if (ConfigSuite.RuntimeConfiguration.Program.IsRemote)
                {
                    InitializeClient();
                    retorno = fileServiceClient.Exists(path);
                }
                else if (ExistLocalViewer(path))
                    return true;
                else
                {
                    retorno = System.IO.File.Exists(path);
                }
            }
            else if (CheckCache(path, out retorno))
                return retorno;
            else
            {
                // Rebuilt here because FinalizeCacheThread sets the dictionary to null.
                if (_directoryFileCache == null)
                    _directoryFileCache = new Dictionary<string, (bool Exists, DateTime Expiration)>();

                if (ConfigSuite.RuntimeConfiguration.Program.IsRemote)
                {
                    InitializeClient();

                    retorno = fileServiceClient.Exists(path);
                }
                else
                    retorno = System.IO.File.Exists(path);
                try
                {
                    Monitor.Enter(_directoryFileCache);
                    {
                        // Keys are upper-cased, so "c:\p\a.png" and "C:\P\A.PNG" share one entry.
                        if (_directoryFileCache.ContainsKey(path.ToUpper()))
                            _directoryFileCache[path.ToUpper()] = (retorno, DateTime.Now + _cacheTime);
                        else
                            _directoryFileCache.Add(path.ToUpper(), (retorno, DateTime.Now + _cacheTime));

                        // Starts the pruning task only once; tokenSource becomes null again only
                        // when CheckCacheTime sees a cancellation.
                        if (tokenSource == null)
                        {
                            tokenSource = new CancellationTokenSource();
                            Task.Run(() => CheckCacheTime(), tokenSource.Token);
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(_directoryFileCache);
                }
            }

            return retorno;
        }

        /// <summary>
        /// Maps a project Images, Graphics, Language or FunctionLibrary path onto the same relative
        /// path under RemoteProjectPath and checks that file. Any other path gives false. With
        /// ProjectPath "C:\P\", "C:\P\Images\a.png" is checked as RemoteImagesPath\a.png.
        /// </summary>
        public static bool ExistLocalViewer(string path)
        {
            string absolutPath = "";

            // Reading each of these properties creates its project folder, and the prefix match is
            // case-sensitive.
            if (!path.StartsWith(Paths.ImagesPath))
            {
                if (path.StartsWith(Paths.GraphicsPath))
                {
                    absolutPath = path.Substring(Paths.GraphicsPath.Length);
                    absolutPath = Path.Combine(Paths.RemoteGraphicsPath, absolutPath);
                }
                else if (path.StartsWith(Paths.LanaguagePath))
                {
                    absolutPath = path.Substring(Paths.LanaguagePath.Length);
                    absolutPath = Path.Combine(Paths.RemoteLanguagePath, absolutPath);
                }
                else if (path.StartsWith(Paths.FunctionLibraryPath))
                {
                    absolutPath = path.Substring(Paths.FunctionLibraryPath.Length);
                    absolutPath = Path.Combine(Paths.RemoteFunctionLibraryPath, absolutPath);
                }
                else
                {
                    absolutPath = null;
                }
            }
            else
            {
                absolutPath = path.Substring(Paths.ImagesPath.Length);
                absolutPath = Path.Combine(Paths.RemoteImagesPath, absolutPath);
            }
            bool retorno = false;
            if (absolutPath != null)
            {
                retorno = System.IO.File.Exists(absolutPath);
            }
            return retorno;
        }


        /// <summary>
        /// At runtime it always uses the local Directory.Exists, even for a remote instance, and
        /// skips the cache. Outside runtime it shares the cache and its rules with Exists,
        /// including that only a cached true short-circuits.
        /// </summary>
        public static bool DirectoryExists(string path)
        {
            bool retorno;

            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                retorno = Directory.Exists(path);

            else if (CheckCache(path, out retorno))
                return retorno;
            else
            {
                if (ConfigSuite.RuntimeConfiguration.Program.IsRemote)
                {
                    InitializeClient();

                    retorno = fileServiceClient.DirectoryExists(path);
                }
                else
                    retorno = Directory.Exists(path);

                if (_directoryFileCache == null)
                    _directoryFileCache = new Dictionary<string, (bool Exists, DateTime Expiration)>();

                try
                {
                    Monitor.Enter(_directoryFileCache);
                    {
                        if (_directoryFileCache.ContainsKey(path.ToUpper()))
                            _directoryFileCache[path.ToUpper()] = (retorno, DateTime.Now + _cacheTime);
                        else
                            _directoryFileCache.Add(path.ToUpper(), (retorno, DateTime.Now + _cacheTime));

                        if (tokenSource == null)
                        {
                            tokenSource = new CancellationTokenSource();
                            Task.Run(() => CheckCacheTime(), tokenSource.Token);
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(_directoryFileCache);
                }
            }

            return retorno;
        }


        public static int? RedundancyServerPort
        {
            get
            {
                return _redundancyServerPort;
            }

            set
            {
                _redundancyServerPort = value;
            }
        }

        public static string RedundancyProjectPath
        {
            get
            {
                // Falls back to the project folder plus project name while no value has been set.
                if (string.IsNullOrEmpty(_redundancyProjectPath))
                    return Paths.DefaultProjectPath;

                return _redundancyProjectPath;
            }
            set
            {
                _redundancyProjectPath = value;
            }
        }



        public static string RedundancyLoggerPath
        {
            get
            {
                if (string.IsNullOrEmpty(_loggerPath))
                    return Paths.DefaultLoggerPath;

                return _loggerPath;
            }

            set
            {
                // Comparing with the getter makes assigning the current effective value a no-op.
                // Setting DefaultLoggerPath while unset leaves the field null, so the logger path
                // keeps following later changes to ProjectPath.
                if (RedundancyLoggerPath == value)
                    return;

                _loggerPath = value;
            }
        }

        public static string NetControlPath
        {
            get
            {
                // Joined by plain concatenation; it relies on the trailing separator from
                // GraphicsPath, and with an empty project it is just the relative folder name.
                return Paths.GraphicsPath + @"Imported .Net Controls";
            }
        }










        /// <summary>
        /// Remove characteres especiais da string
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string RemoveDiacritics(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return string.Empty;

            text = text.Normalize(NormalizationForm.FormD);
            StringBuilder sb = new StringBuilder();

            foreach (char letter in text)
                if (CharUnicodeInfo.GetUnicodeCategory(letter) != UnicodeCategory.NonSpacingMark)
                    sb.Append(letter);

            return sb.ToString().Normalize(NormalizationForm.FormC);
        }

        /// <summary>
        /// Returns the folder with the ProjectPath text removed, plus the platform separator and
        /// the file name without any character outside letters, digits, '.', '_', ' ', '(', ')' and
        /// '-'. With ProjectPath "C:\P\", "C:\P\Images\Foto ç#1.png" gives "Images\Foto 1.png".
        /// </summary>
        public static string ConverterImageWebPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return "";
            }

            string remotePath = Path.GetDirectoryName(path);
            string nomeArquivo = Path.GetFileName(path);

            var re = new Regex("[^a-zA-Z0-9._ ()-]");
            //Sanitize the file name
            var newFileName = re.Replace(nomeArquivo, "");

            return remotePath.Replace(Paths.ProjectPath, "") + Path.DirectorySeparatorChar + newFileName;
        }

        /// <summary>
        /// Returns the cached value itself, so the result is true only when an entry exists and
        /// says the path exists. It never checks Expiration, so an entry counts until the pruning
        /// task removes it; any exception reads as false.
        /// </summary>
        static bool CheckCache(string path, out bool exists)
        {
            exists = false;

            try
            {
				if (_directoryFileCache != null && _directoryFileCache.ContainsKey(path.ToUpper()))
					exists = _directoryFileCache[path.ToUpper()].Exists;
			}
            catch (Exception)
            {
				exists = false;
			}

            return exists;
        }

        /// <summary>
        /// Every 60 seconds it removes expired entries under the dictionary lock. It stops when
        /// AbortAllGraphicsThreads is set, or when it sees cancellation at the top of the loop,
        /// which happens only after the current sleep. A cancellation resets tokenSource to null,
        /// so the next lookup can start a new task.
        /// </summary>
        static void CheckCacheTime()
        {
            try
            {
				while (true)
				{
					if (tokenSource == null)
						break;

					var ct = tokenSource.Token;
					
					ct.ThrowIfCancellationRequested();

					Thread.Sleep(60000);

					if (_directoryFileCache != null)
					{
						List<string> keys;

						try
						{
							Monitor.Enter(_directoryFileCache);

							// The keys are copied first, because removing entries from a
							// Dictionary while enumerating its Keys would throw.
							keys = new List<string>(_directoryFileCache.Keys);

							for (int i = keys.Count - 1; i > -1; i--)
							{
								string key = keys[i];
								if (_directoryFileCache[key].Expiration < DateTime.Now)
								{
									_directoryFileCache.Remove(key);
								}
							}
						}
						finally
						{
							Monitor.Exit(_directoryFileCache);
						}
					}

					if (ConfigSuite.RuntimeConfiguration.Program.AbortAllGraphicsThreads)
						break;
				}
            }
            catch (OperationCanceledException)
            {
               tokenSource = null;
            }
            catch
            { }
        }

        public static void FinalizeCacheThread()
        {
			// Sets the global flag before cancelling. This class never resets it, so a pruning
			// task started later exits after its first sweep.
			ConfigSuite.RuntimeConfiguration.Program.AbortAllGraphicsThreads = true;

            if (tokenSource != null)
                tokenSource.Cancel();

            if(_directoryFileCache != null)
                _directoryFileCache.Clear();

            // Dropping the dictionary discards every cached result; the next Exists or
            // DirectoryExists call outside runtime builds a new one.
            _directoryFileCache = null;
        }

        public static string GetRemotePath(string path)
        {
            // Maps a project path into the remote projects tree: with ProjectPath "C:\P\" and
            // ProjectFile "Demo", "C:\P\Graphics\G1.gra" becomes
            // RemoteProjectsPath\Demo\Graphics\G1.gra. This needs ProjectPath to end with a
            // separator, or the leftover part would start with one and Path.Combine would treat it
            // as a root.
            if (path.StartsWith(Paths.ProjectPath))
            {
                path = path.Substring(Paths.ProjectPath.Length);

                path = Path.Combine(RemoteProjectsPath, ProjectFile, path);

                return path;
            }

            // Network paths are returned as they are, and anything else gives null, which
            // GetStream treats as a local file.
            if (path.StartsWith(@"\\"))
            {
                return path;
            }

            return null;
        }

        /// <summary>
        /// Realiza o get do diretório recebido e retorna uma lista com os nomes dos diretorios e opcionalmente os nomes dos arquivos com as extensões dadas
        /// </summary>
        /// <param name="dirPath">Diretório que deseja buscar</param>
        /// <param name="showFiles">Mostrar os arquivos</param>
        /// <param name="topNode">Nome do diretório superior ao que foi chamado</param>
        /// <param name="extensions">Extenções dos nomes que virão no retorno</param>
        /// <returns></returns>
        public static Google.Protobuf.Collections.MapField<string, bool> GetNodeNames(string dirPath, bool showFiles, ref string topNode, string[] extensions)
        {
            // An empty dirPath lists roots: on Windows, each fixed drive such as "C:\" under the
            // top node "My Computer"; on other systems, an empty map under "/". Otherwise folders
            // map to true and files to false, with files filtered by "*" plus each extension.
            // Unlike GetDirectories, I/O errors here are not caught.
            Google.Protobuf.Collections.MapField<string, bool> retorno = new Google.Protobuf.Collections.MapField<string, bool>();

            if (string.IsNullOrEmpty(dirPath))
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    topNode = "My Computer";

                    DriveInfo[] drives = DriveInfo.GetDrives();


                    foreach(DriveInfo drive in drives)
                    {
                        if (drive.DriveType == DriveType.Fixed)
                        {
                            retorno.Add(drive.Name, true);
                        }
                    }
                }
                else
                {
                    topNode = "/";
                }
            }
            else
            {
                topNode = "";
                string[] dirs = System.IO.Directory.GetDirectories(dirPath);
                if (dirs != null)
                {
                    foreach (string dir in dirs)
                    {
                        retorno.Add(dir, true);
                    }
                }

                if (showFiles)
                {
                    if (extensions != null && extensions.Length > 0)
                    {
                        foreach (string s in extensions)
                        {
                            if (!string.IsNullOrEmpty(s))
                            {
                                string[] files = System.IO.Directory.GetFiles(dirPath, "*" + s);

                                foreach (string file in files)
                                {
                                    retorno.Add(file, false);
                                }
                            }
                        }
                    }
                    else
                    {
                        string[] files = System.IO.Directory.GetFiles(dirPath);

                        foreach (string file in files)
                        {
                            retorno.Add(file, false);
                        }
                    }


                }
            }
            return retorno;
        }

        /// <summary>
        /// Realiza o get do diretório recebido e retorna uma lista com os nomes dos diretorios e opcionalmente os nomes dos arquivos com a extensão dada
        /// </summary>
        /// <param name="dirPath">Diretório que deseja buscar</param>
        /// <param name="showFiles">Mostrar os arquivos</param>
        /// <param name="topNode">Nome do diretório superior ao que foi chamado</param>
        /// <param name="extension">Extenção desejada dos arquivos</param>
        /// <returns></returns>
        public static Google.Protobuf.Collections.MapField<string, bool> GetNodeNames(string dirPath, bool showFiles, ref string topNode, string extension)
        {
            // A null or empty extension becomes a null array, which the other overload treats as
            // "list every file".
            return GetNodeNames(dirPath, showFiles, ref topNode, String.IsNullOrEmpty(extension) ? null : new string[] { extension});
        }
    }
}
