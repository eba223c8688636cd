/*
 * Collects, for each subdirectory of the symbol library path, the ToolTip text of every .xaml file
 * inside it. AllSymbolsByCategories fills itself on first read through PrepareSearchDictionary,
 * which loads the subdirectories in parallel into one shared dictionary. Warmup is a separate pass
 * that opens each .xaml file and reads up to its first 1024 bytes, with IsWarming set for the
 * duration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Xml;

namespace Kernel.Helpers
{
	public class SymbolLibraryCache
	{
		private bool _IsWarming;

		private Dictionary<string, List<string>> _AllSymbolsByCategories;

		public bool IsWarming
		{
			get
			{
				return _IsWarming;
			}
			set
			{
				_IsWarming = value;
			}
		}

		public Dictionary<string, List<string>> AllSymbolsByCategories
		{
			get
			{
				if (_AllSymbolsByCategories == null)
				{
					PrepareSearchDictionary();
				}
				return _AllSymbolsByCategories;
			}
		}

		public void PrepareSearchDictionary()
		{
			// The dictionary is created before the parallel loop because each LoadCategory call
			// locks on it and writes into it. Calling this again replaces any earlier result.
			string[] directories = Directory.GetDirectories(Paths.SymbolLibraryPath);
			_AllSymbolsByCategories = new Dictionary<string, List<string>>();
			Parallel.ForEach(directories, LoadCategory);
		}

		public void Warmup()
		{
			string[] array = null;
			string text = null;
			FileStream fileStream = null;
			IsWarming = true;
			try
			{
				string[] directories = Directory.GetDirectories(Paths.SymbolLibraryPath);
				int i = 0;
				for (int directoryCount = directories.Length; i < directoryCount; i++)
				{
					array = Directory.GetFiles(directories[i]);
					int j = 0;
					for (int fileCount = array.Length; j < fileCount; j++)
					{
						text = array[j];
						if (text.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase))
						{
							fileStream = new FileStream(text, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
							try
							{
								byte[] buffer = new byte[1024];
								fileStream.Read(buffer, 0, buffer.Length);
							}
							finally
							{
								if (fileStream != null)
								{
									fileStream.Dispose();
								}
							}
						}
					}
				}
			}
			catch
			{
			}
			// Any exception ends the pass silently, but IsWarming is still cleared here.
			IsWarming = false;
		}

		/// <summary>
		/// Returns the first non-empty ToolTip attribute in document order. It returns an empty
		/// string for a null or empty path, for a file with no ToolTip, or for a file that fails to
		/// parse.
		/// </summary>
		private string ReadToolTip(string filePath)
		{
			string result = "";
			if (!string.IsNullOrEmpty(filePath))
			{
				try
				{
					using (XmlReader xmlReader = XmlReader.Create(filePath, new XmlReaderSettings
					{
						IgnoreComments = true,
						IgnoreWhitespace = true
					}))
					{
						while (xmlReader.Read())
						{
							if (xmlReader.NodeType != XmlNodeType.Element || !xmlReader.HasAttributes)
							{
								continue;
							}
							string attribute = xmlReader.GetAttribute("ToolTip");
							if (!string.IsNullOrEmpty(attribute))
							{
								result = attribute;
								break;
							}
						}
					}
				}
				catch
				{
				}
			}
			return result;
		}

		private void LoadCategory(string directory)
		{
			string[] files = Directory.GetFiles(directory);
			List<string> list = new List<string>();
			string[] array = files;
			string text;
			for (int i = 0; i < array.Length; i++)
			{
				text = array[i];
				if (text.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase))
				{
					// Files without a ToolTip still add an empty string, so the list holds one
					// entry per .xaml file.
					list.Add(ReadToolTip(text));
				}
			}
			// The key is the last path segment; for example, a directory ending in Valves gives
			// the key Valves.
			string fileName = Path.GetFileName(directory);
			lock (_AllSymbolsByCategories)
			{
				_AllSymbolsByCategories[fileName] = list;
			}
		}
	}
}
