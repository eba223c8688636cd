/*
 * Holds three redundancy settings (port, logger path, projects path) in static fields that
 * ReadConfigFile fills from a RedundancyConfig.json placed beside the executing assembly. The
 * public properties combine those fields with RedundancyHelper, and the two sources rank
 * differently for the port than for the paths. ReadConfigFile must run before the properties are
 * read for file values to count.
 */
using Kernel.Helpers;
using Newtonsoft.Json.Linq;

namespace SharedRunTimeLibrary.Helpers
{
	//************************************************************************************
	/// <summary>
	/// Help to get redundancy configurations json file data
	/// </summary>
	//************************************************************************************
	public class RedundancyConfigHelper
	{
		/// <summary>
		/// Defaults to 9002 until a readable "Port" entry in the config file replaces it.
		/// </summary>
		private static int _port = 9002;
		private static string _redundancyLoggerPath;
		private static string _redundancyProjectsPath;

		//************************************************************************************
		/// <summary>
		/// When default port is given, no redundancy config file can be included 
		/// </summary>
		//************************************************************************************
		public static int Port
		{
			get
			{
				// A non-empty RedundancyHelper.RedundancyPort wins over the file value, so "9100"
				// yields 9100 even if the file set 9003; int.Parse throws on a non-numeric string.
				return RedundancyHelper.RedundancyPort == ""
					? _port
					: int.Parse(RedundancyHelper.RedundancyPort);
			}
		}

		public static string RedundancyLoggerPath
		{
			get
			{
				// Here the file value wins; a missing key or an empty string falls back to
				// RedundancyHelper.
				return string.IsNullOrEmpty(_redundancyLoggerPath)
					? RedundancyHelper.RedundancyLoggerPath
					: _redundancyLoggerPath;
			}
		}

		public static string RedundancyProjectsPath
		{
			get
			{
				return string.IsNullOrEmpty(_redundancyProjectsPath)
					? RedundancyHelper.RedundancyProjectsPath
					: _redundancyProjectsPath;
			}
		}

		//************************************************************************************
		/// <summary>
		/// Reads redundancy config file if exists otherwise load default configs
		/// </summary>
		//************************************************************************************
		public static void ReadConfigFile()
		{
			string? dirPath;
			// Any failure, such as an unreadable file or malformed JSON, is swallowed, keeping
			// whatever fields were already assigned.
			try
			{
				var assembly = System.Reflection.Assembly.GetExecutingAssembly();
				dirPath = System.IO.Path.GetDirectoryName(assembly.Location);
				if (string.IsNullOrEmpty(dirPath))
					return;

				var configPath = System.IO.Path.Combine(dirPath, "RedundancyConfig.json");
				if (System.IO.File.Exists(configPath))
				{
					var configJsonObject = JObject.Parse(System.IO.File.ReadAllText(configPath));
					if (configJsonObject == null)
						return;

					// Case-insensitive lookup, so "port" or "PORT" also match.
					var portToken = configJsonObject.GetValue("Port", StringComparison.CurrentCultureIgnoreCase);
					if (portToken != null)
					{
						// TryParse writes 0 on failure, so the default is restored; "abc" gives 0,
						// then 9002.
						if (!int.TryParse(portToken.ToString(), out _port))
						{
							_port = 9002;
						}
					}

					var redundancyLoggerPathToken = configJsonObject.GetValue("RedundancyLoggerPath", StringComparison.CurrentCultureIgnoreCase);
					if (redundancyLoggerPathToken != null)
						_redundancyLoggerPath = redundancyLoggerPathToken.ToString();

					var redundancyProjectsPathToken = configJsonObject.GetValue("RedundancyProjectsPath", StringComparison.CurrentCultureIgnoreCase);
					if (redundancyProjectsPathToken != null)
						_redundancyProjectsPath = redundancyProjectsPathToken.ToString();
				}
			}
			catch
			{
				//ignore
			}
		}

		/// <summary>
		/// Starts both paths empty so the properties use RedundancyHelper until a config file
		/// supplies values.
		/// </summary>
		static RedundancyConfigHelper()
		{
			_redundancyLoggerPath = "";
			_redundancyProjectsPath = "";
		}
	}


}
