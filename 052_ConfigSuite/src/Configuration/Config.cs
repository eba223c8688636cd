/*
 * Keeps application settings in an appsettings.json file and reads and writes them through one
 * shared configuration root. InitializeConfiguration builds that root; when the file is missing or
 * fails to load, it calls ConvertToJson, which rebuilds the file from built-in defaults overlaid
 * with setting elements from the most recently accessed user.config under local application data.
 * GetConfigurationValue and SetConfigurationValue initialize on first use. Reads fall back to the
 * defaults, and writes rewrite the whole file through SaveConfigFile, which backs up the old file,
 * checks that the new one loads, restores the backup on failure and logs errors through Dump.
 */
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml; 
using System.Text;
using System.Threading;
using System.Linq;

namespace ConfigSuite.Configuration
{
	public class Config
	{

		/// <summary>
		/// Shared configuration root, null until a build succeeds; the get and set methods retry
		/// initialization while it stays null.
		/// </summary>
		private static IConfigurationRoot _configurationBuilder;
		/// <summary>
		/// Directory holding appsettings.json, empty until the first InitializeConfiguration sets
		/// it to the executing assembly's folder.
		/// </summary>
		private static string _configurationPath = "";
		/// <summary>
		/// True while a save is running, so an overlapping SaveConfigFile call returns without
		/// writing.
		/// </summary>
		private static bool _isConfigurationLogged = false;

		public static void InitializeConfiguration()
		{
			try
			{
				if (!string.IsNullOrEmpty(_configurationPath))
				{
					if(File.Exists(_configurationPath + "/appsettings.json"))
					{
						_configurationBuilder = new ConfigurationBuilder()
							.SetBasePath(_configurationPath)
							.AddJsonFile("appsettings.json")
							.Build();
					}
					else
					{
						ConvertToJson();

						_configurationBuilder = new ConfigurationBuilder()
							.SetBasePath(_configurationPath)
							.AddJsonFile("appsettings.json")
							.Build();
					}
				}
				else
				{
					// The path is unset on the first call, so the file loads without conversion;
					// AddJsonFile is not optional, so a missing file throws and the general catch
					// below converts.
					_configurationPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
	
					_configurationBuilder = new ConfigurationBuilder()
						.SetBasePath(_configurationPath)
						.AddJsonFile("appsettings.json")
						.Build();
				}
			}
			catch (FormatException)
			{
				// A FormatException means the JSON could not be parsed, so it is regenerated and
				// loaded once more; if that also fails the root stays null and later calls try
				// again.
				try
				{
					ConvertToJson();
		
					_configurationBuilder = new ConfigurationBuilder()
						.SetBasePath(_configurationPath)
						.AddJsonFile("appsettings.json")
						.Build();
				}
				catch (Exception)
				{
				}
			}
			catch (Exception)
			{
				// Any other failure, such as a missing file, removes the existing file before
				// regenerating it; exceptions from this retry reach the caller.
				if (File.Exists(_configurationPath + "/appsettings.json"))
				{
					File.Delete(_configurationPath + "/appsettings.json");
				}

				ConvertToJson();

				_configurationBuilder = new ConfigurationBuilder()
					.SetBasePath(_configurationPath)
					.AddJsonFile("appsettings.json")
					.Build();
			}
		}

		private static void ConvertToJson()
        {
			// A missing data folder, installation or user.config never stops conversion: each
			// early return still writes the defaults.
			var appDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                                                                                            
			// Attach the Quamelin directory to directory path
			var quamelinAppDataPath = appDataPath + "\\Quamelin";
                                                   
			var values = new Dictionary<string, string>();
			
			//path to user configuration for suite 
			var XmlPath = "";

			string[] dirs;
			
			//Get this Quamelin installation
			if(Directory.Exists(quamelinAppDataPath))
            {
				// Candidate installations are the subdirectories whose names match the pattern; if
				// none match, newestDir stays null.
				dirs = Directory.GetDirectories(quamelinAppDataPath, "Suite.exe_Url*");
			} else
			{
				//Save default configuration values
				SaveConfigFile(GetDefaults());
				return;
            }             
			
			// Starts at DateTime.MinValue, so any real access time replaces it; the
			// strictly-greater test keeps the first of folders with equal times.
			DateTime d = new DateTime();

			string newestDir = null;

			//find the most recently used installation
			for (int i = 0; i < dirs.Length; i++)
            {
				var dir = dirs[i];

				var accessTime = new DirectoryInfo(dir).LastAccessTime;
                 
				if(accessTime > d) {
					
					newestDir = dir;
					d = accessTime;
				}	
			}
			
			values = GetDefaults(); 
			//Set user configuration path
			if (newestDir != null)
			{
				XmlPath = newestDir + "\\1.0.0.0\\user.config";
			}
			else { 
				//Datadirectory doesn't exist, save default config values
				SaveConfigFile(values);
				return;
			}

			//no user configuration, save the defaults
			if (!File.Exists(XmlPath))
            {
				SaveConfigFile(values);
				return;
            }

			//Load the user configuration
			var xmlDocument = new XmlDocument();

			xmlDocument.Load(XmlPath);

			// Each setting's first attribute is the key and its first child's inner text is the
			// value, so a user value replaces the default and an unknown key is added; for
			// example, a TimeFormat setting with child text 24H replaces 12H.
			foreach (var node in xmlDocument.GetElementsByTagName("setting"))
            {
				XmlNode configNode = (XmlNode)node;

				if(configNode.Attributes.Count > 0)
                {

					if (configNode.Attributes[0].Value == null) continue;

					if (configNode.FirstChild == null) continue;
					//add to dictionary for new secure config
					if (!values.ContainsKey(configNode.Attributes[0].Value))
					{
						values.Add(configNode.Attributes[0].Value, configNode.FirstChild.InnerText);
						continue;
					}
					//used by user
					values[configNode.Attributes[0].Value] = configNode.FirstChild.InnerText;

				}
			}
			//Save the file
			SaveConfigFile(values);
		}

		private static Dictionary<string, string> GetDefaults() {
			return new Dictionary<string, string>

			{
				{ "TimeFormat", "12H" },
				{ "SplashPos", "0,0" },
				{ "SkinValue", "0" },
				{ "Separator", "/" },
				{ "RecentItems", "" },
				{ "LastProjectDirOpened", "" },
				{ "LastProject", "" },
				{ "LastDownloadedDemo", "" },
				{ "DateFormat", "MM DD YYYY" },
				{ "LicenseType", "Softkey" }
			};
		}

		/// <summary>
		/// Returns the loaded value, or the built-in default when the root is null or lacks the
		/// key; a key found in neither yields null.
		/// </summary>
		public static string GetConfigurationValue(string key)
		{
			string value = null;

			if (_configurationBuilder == null)
			{
				InitializeConfiguration();
			}
			
			if (_configurationBuilder != null)
			{
					value = _configurationBuilder[key];
			}

			if (value == null) {
				var defaults = GetDefaults();

				if (defaults.ContainsKey(key))
				{
					return defaults[key];
				}
			}

			return value;
		}

		/// <summary>
		/// Sets the value in memory, then saves every pair of the root as the new file; exceptions
		/// are swallowed, and nothing is saved if the root cannot be built.
		/// </summary>
		public static void SetConfigurationValue(string key, string value)
		{
			if (_configurationBuilder == null)
			{
				InitializeConfiguration();
			}

			if(_configurationBuilder != null)
            {
				try
				{	
					_configurationBuilder[key] = value;
						// Null values in these pairs are written as empty strings by
						// SaveConfigFile.
						var configurationDict = _configurationBuilder.AsEnumerable().ToList();

						var convert = new Dictionary<string, string>();

						foreach(KeyValuePair<string, string> valuePair in configurationDict)
                        {
							convert.Add(valuePair.Key, valuePair.Value);
                        }
					SaveConfigFile(convert);
				}
				catch (Exception) { }
			}
			
			return;
		}

		//Save configuration file a the new json
		private static void SaveConfigFile(Dictionary<string, string> values)
		{
			if (_isConfigurationLogged)
			{
				return;
			}

			// Keeps a copy of the current file so it can be restored if writing or the reload
			// check fails.
			if (File.Exists(Path.Combine(_configurationPath, "appsettings.json")))
			{
				File.Copy(Path.Combine(_configurationPath, "appsettings.json"), Path.Combine(_configurationPath, "appsettings_cloned.json"), true);
			}
			_isConfigurationLogged = true;

			try
			{
				using StreamWriter file = new StreamWriter(Path.Combine(_configurationPath, "appsettings.json"));
				file.WriteLine("{");

				foreach (var key in values)
				{
					// Writes each pair as a flat JSON string property, doubling backslashes so
					// Windows paths survive parsing.
					file.WriteLine("\t\"" + key.Key + "\": \"" + (key.Value ?? "").Replace("\\", "\\\\") + "\",");
				}
				
				file.WriteLine("}");
			}
			catch (System.UnauthorizedAccessException ex)
			{
				// Access denied does not restore the backup here; the check in the finally block
				// still does if the file will not load.
				Dump(ex);
			}
			catch (Exception ex)
			{
				if (File.Exists(Path.Combine(_configurationPath, "appsettings_cloned.json")))
				{
					File.Copy(Path.Combine(_configurationPath, "appsettings_cloned.json"), Path.Combine(_configurationPath, "appsettings.json"), true);
				}

				Dump(ex);
			}
			finally
			{
				try
				{
					// Builds a throwaway root only to confirm the written file parses, restoring
					// the backup if it does not; the shared root is not replaced here.
					new ConfigurationBuilder()
					.SetBasePath(_configurationPath)
					.AddJsonFile("appsettings.json")
					.Build();

				} 
				catch (Exception)
				{
					if (File.Exists(Path.Combine(_configurationPath, "appsettings_cloned.json")))
					{
						File.Copy(Path.Combine(_configurationPath, "appsettings_cloned.json"), Path.Combine(_configurationPath, "appsettings.json"), true);
					}
				}
				// The backup is removed and the guard cleared whatever happened above.
				if (File.Exists(_configurationPath + "/appsettings_cloned.json")) 
				File.Delete(_configurationPath + "/appsettings_cloned.json");
				
				_isConfigurationLogged = false;
			}
		}

		private static void Dump(object obj)
        {

			// Dumps go to a hidden DumpFiles folder beside the assembly; if it cannot be created,
			// the error is dropped.
			var path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + System.IO.Path.DirectorySeparatorChar + "DumpFiles";

			var now = DateTime.Now;

			if (!Directory.Exists(path))
			{
				try
				{
					System.IO.Directory.CreateDirectory(path).Attributes = FileAttributes.Hidden | FileAttributes.Directory;
				}
				catch
				{
					return;
				}
			}

			Mutex mutex = null;
			var hasMutex = false;

			try
			{

				bool createdNew;

				// A named mutex serializes appends to the dump file across threads and processes;
				// ownership is requested at creation, and WaitOne is needed only when the mutex
				// already existed.
				mutex = new Mutex(true, "DUMP_MUTEX", out createdNew);

				if (!createdNew)
				{
					mutex.WaitOne();
				}

				hasMutex = true;

				// One file per day, named from the current date in yyyyMMdd form and opened for
				// appending.
				using (var writeFile = new StreamWriter(Path.Combine(path, string.Format("SuiteDump_{0:yyyyMMdd}.dump", now)), true))
				{

					var builder = new StringBuilder();

					builder.AppendLine(string.Format("-------------------------------\t{0:yyyy/MM/dd - HH:mm:ss}\t-------------------------------", now));
					builder.AppendLine("\tVersion: " + Version.PhiSuiteVersion);
					// The argument is cast to Exception; any other object makes the cast throw,
					// and the catch below absorbs it.
					builder.AppendLine("\t" + ((Exception)obj).InnerException);
					builder.AppendLine("\t" + ((Exception)obj).Message);
					builder.AppendLine("\t" + ((Exception)obj).StackTrace);
					builder.AppendLine(string.Format("-------------------------------------------------------------------------------------"));
					builder.AppendLine("");

					writeFile.WriteLine(builder.ToString());
					writeFile.Close();
					writeFile.Dispose();
				}

				return;
			}
			catch {
				return;
			}
			finally
			{
				// Released only if acquired, since ReleaseMutex throws when the calling thread
				// does not own the mutex.
				if (mutex != null)
				{
					if (hasMutex)
					{
						mutex.ReleaseMutex();
					}

					mutex = null;
				}
			}
		}
	}
}
