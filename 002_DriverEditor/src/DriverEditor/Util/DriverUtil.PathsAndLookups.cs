using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using static Kernel.Helpers.Drivers.JsonHelper;
using Kernel.Messages;
using Kernel.ProjectInfo;
using Kernel.Tag;
using Newtonsoft.Json.Linq;
using WPFHelpers.Json;

namespace DriverEditor.Util
{
	/// <summary>
	/// Util do Editor do Driver
	/// </summary>
	public abstract partial class DriverUtil
	{
		/// <summary>
		/// Obtém o path do documento aberto sem a pasta inicial
		/// </summary>
		/// <param name="document"></param>
		/// <returns></returns>
		private static string GetRelativeDocumentPath(object document)
		{
			if (document == null)
			{
				return null;
			}

			string str = ((AbstractDocument)document).FullName;
			// Everything up to and including the first '/' is dropped, e.g. "Drivers/Line1/PLC"
			// becomes "Line1/PLC", and then '/' is replaced by the platform separator.
			int num = str.IndexOf('/');
			if (num >= 0)
			{
				int num2 = num + 1;
				str = str.Substring(num2, str.Length - num2);
			}

			return str.Replace('/', Path.DirectorySeparatorChar);
		}

		/// <summary>
		/// Busca no json do tipo de driver o nome do driver
		/// </summary>
		/// <param name="type"></param>
		/// <param name="jsonDoc"></param>
		/// <returns></returns>
		private static string GetDriverDisplayName(object type, out JObject jsonDoc)
		{
			jsonDoc = GetJsonDocByType((string)type);
			if (jsonDoc == null)
			{
				return string.Empty;
			}

			string name = (string)jsonDoc.Property("name", StringComparison.OrdinalIgnoreCase);
			if (string.IsNullOrEmpty(name))
			{
				return string.Empty;
			}

			// The JSON name is mapped to its hyphenated display form.
			if (name == "AllenBradley")
			{
				name = "Allen-Bradley";
			}

			return name;
		}

		/// <summary>
		/// Retorna o valor de configuração do item com base nos valores informados
		/// </summary>
		/// <param name="values"></param>
		/// <param name="item"></param>
		/// <returns></returns>
		private static string GetConfigurationValue(Dictionary<string, string> values, object item)
		{
			string itemName = ((ConfigurationItem)item).Name.ToUpper().Trim();
			string text = ((ConfigurationItem)item).Component;
			// Keys in values are expected upper-cased and trimmed, matching itemName.
			string defaultValue = (values.ContainsKey(itemName) ? values[itemName] : ((ConfigurationItem)item).DefaultValue);
			if (text == "combobox")
			{
				List<string> items = ((ConfigurationItem)item).Items;
				if (string.IsNullOrEmpty(defaultValue))
				{
					// An empty value shows the first item when the list has any.
					defaultValue = ((items != null && items.Count > 0) ? items[0] : defaultValue);
				}
				else if ((items == null || !items.Contains(defaultValue)) && int.TryParse(defaultValue, out var result))
				{
					defaultValue = ((items != null && items.Count > result) ? items[result] : defaultValue);
				}
			}
			else if (text == "passwordbox")
			{
				// The password is shown as one '*' per character, so its length stays visible but
				// not its content.
				int length = defaultValue.Length;
				defaultValue = "";
				for (int i = 0; i < length; i++)
				{
					defaultValue += "*";
				}
			}

			// Booleans in any casing are shown lower-case and trimmed; other values keep their
			// casing and spacing.
			return ((defaultValue.ToUpper().Trim() == "TRUE" || defaultValue.ToUpper().Trim() == "FALSE")
				? defaultValue.ToLower().Trim()
				: defaultValue);
		}

		/// <summary>
		/// Retorna o generic path atrelado ao server path relative
		/// </summary>
		/// <param name="document"></param>
		/// <returns></returns>
		private static string ResolveDocumentPath(object document)
		{
			DocumentContext zz = new DocumentContext();
			zz.FullGroupName = GetRelativeDocumentPath(document);

			// Off Windows the relative path is returned unchanged, without group prefix or list
			// lookup.
			if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
			{
				return zz.FullGroupName;
			}

			zz.GroupPrefix = string.Empty;
			IList<string> list = new List<string>();
			IEditor editor = ((AbstractDocument)document).Editor;
			if (editor is DatabaseEditor.DBEditor)
			{
				list = DBDocs;
				zz.GroupPrefix = "Database" + Path.DirectorySeparatorChar;
			}
			else if (editor is DriverEditor)
			{
				list = DriverDocs;
			}
			else if (editor is OPCDAClientEditor.OPCDAEditor)
			{
				list = OPCDADocs;
				zz.GroupPrefix = "OPC DA Client" + Path.DirectorySeparatorChar;
			}
			else if (editor is OPCUAClientEditor.OPCUAEditor)
			{
				list = OPCUADocs;
				zz.GroupPrefix = "OPC UA Client" + Path.DirectorySeparatorChar;
			}

			// Only when a registered document matches is the path replaced by prefix plus that
			// entry; otherwise the relative path stays.
			string data = list.FirstOrDefault(zz.MatchesGroup);
			if (data != null)
			{
				zz.FullGroupName = zz.GroupPrefix + data;
			}

			return zz.FullGroupName;
		}

		/// <summary>
		/// Retorna o path do documento sem a primeira pasta
		/// </summary>
		/// <param name="document"></param>
		/// <returns></returns>
		private static string GetDocumentFileName(object document)
		{
			string text = ResolveDocumentPath(document);
			// Drops the first folder of the resolved path; a path with no separator is returned
			// whole.
			int num = text.IndexOf(Path.DirectorySeparatorChar);
			if (num < 0)
			{
				return text;
			}

			int num2 = num + 1;
			return text.Substring(num2, text.Length - num2);
		}

		/// <summary>
		/// Retorna a lista de Tags existentes com base no server e no grupo especificados
		/// </summary>
		/// <param name="group"></param>
		/// <param name="server"></param>
		/// <param name="tagDocument"></param>
		/// <param name="includeVectors"></param>
		/// <returns></returns>
		private static List<string> GetEngineTagNames(object group, object server, object tagDocument, bool includeVectors = false)
		{
			List<string> list = new List<string>();
			foreach (ITypeString item in TagManager.RetrieveEngineTags((string)tagDocument))
			{
				ITag tag = item as ITag;
				bool flag;
				if (tag != null)
				{
					flag = IsGroupMatch(tag, group);
					if (((string)server).ToUpper() == tag.CommUri.Server.ToUpper() && flag)
					{
						// The part after the first '/' of the tag name is looked up with an '@'
						// prefix; the tag is listed only if that lookup yields at least one entry.
						string text = tag.Name.ValueString.Split('/')[1];
						GeneralTagEnumerator enumerator = new GeneralTagEnumerator("@" + text, null);
						if (enumerator.MoveNext())
						{
							list.Add(tag.Name.ValueString.Trim().Replace('\\', '/'));
							enumerator.Dispose();
						}
					}
				}
				else if (includeVectors)
				{
					DynamicVector dynamicVector = item as DynamicVector;
					if (dynamicVector != null)
					{
						flag = IsSameGroup(dynamicVector, group);
						if (((string)server).ToUpper() == dynamicVector.CommUri.Server.ToUpper() && flag)
						{
							object obj = dynamicVector.Current;
							string text2;
							ITag tag2 = obj as ITag;
							if (tag2 != null && tag2.Name != null)
							{
								// For a vector the index part is cut off, so "Group/Vec[3]" is
								// listed as "Group/Vec".
								text2 = tag2.Name.ValueString.Split('[')[0].Trim().Replace('\\', '/');
							}
							else
							{
								text2 = dynamicVector.AtomicName.Trim();
							}

							list.Add(text2);
						}
					}
				}
			}

			// The result is sorted ordinally per the default string comparer, whatever order the
			// engine returns.
			list.Sort();
			return list;
		}

		/// <summary>
		/// Compara o grupo do dynamic vector com o grupo informado
		/// </summary>
		/// <param name="vector"></param>
		/// <param name="group"></param>
		/// <returns></returns>
		private static bool IsSameGroup(object vector, object group)
		{
			string text = ((DynamicVector)vector).CommUri.Group;
			// Group names compare case-insensitively on Windows and exactly elsewhere.
			if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
			{
				return text.ToUpper() == ((string)group).ToUpper();
			}

			return text == (string)group;
		}

		/// <summary>
		/// Compara o grupo da tag com o grupo informado
		/// </summary>
		/// <param name="tag"></param>
		/// <param name="group"></param>
		/// <returns></returns>
		private static bool IsGroupMatch(object tag, object group)
		{
			string text = ((ITag)tag).CommUri.Group;
			if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
			{
				return text.ToUpper() == ((string)group).ToUpper();
			}

			return text == (string)group;
		}

		/// <summary>
		/// Retorna o documento com base no docName e no tipo de driver.
		/// </summary>
		/// <param name="docName"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public static AbstractDocument GetAbstractDriverDocument(string docName, string type)
		{
			if (string.IsNullOrEmpty(docName) || string.IsNullOrEmpty(type))
			{
				return null;
			}

			string driverFilePath = GetDriverFilePath(docName, type);
			if (string.IsNullOrEmpty(driverFilePath) || !File.Exists(driverFilePath))
			{
				return null;
			}

			ServerType driverServerType = GetDriverServerType(type);
			AbstractEditor abstractEditor = editors[(int)driverServerType];
			if (abstractEditor == null)
			{
				return null;
			}

			return abstractEditor.CreateDocument(driverFilePath) as AbstractDocument;
		}

		/// <summary>
		/// Retorna o driver com base no docName e no tipo de driver.
		/// </summary>
		/// <param name="docName"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public static DriverDocument GetDriverDocument(string docName, string type)
		{
			return GetAbstractDriverDocument(docName, type) as DriverDocument;
		}

		/// <summary>
		/// Retorna o Path do Driver com base no docName e no tipo de driver.
		/// </summary>
		/// <param name="docName"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public static string GetDriverFilePath(string docName, string type)
		{
			ServerType driverServerType = GetDriverServerType(type);
			// The default ServerType marks an empty type and yields no path.
			if (driverServerType == default(ServerType))
			{
				return null;
			}

			AbstractEditor abstractEditor = editors[(int)driverServerType];
			if (abstractEditor == null)
			{
				return null;
			}

			// qrutnamRpoy is indexed by the same ServerType value as editors; a null entry means
			// no base folder for that type, so no path is built.
			string text = qrutnamRpoy[(int)driverServerType];
			if (text == null)
			{
				return null;
			}

			// Siemens documents sit one folder deeper, in a subfolder named after the driver type,
			// e.g. base + "S7" + separator + docName + "." + extension.
			if (driverServerType == ServerType.Siemens)
			{
				text = string.Concat(text, type, Path.DirectorySeparatorChar.ToString());
			}

			return string.Concat(text, docName, ".", abstractEditor.Extention);
		}

		/// <summary>
		/// Retorna o ServerType do tipo de driver
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public static ServerType GetDriverServerType(string type)
		{
			if (!string.IsNullOrEmpty(type))
			{
				// Spaces are removed and the text upper-cased before lookup, so "allen bradley"
				// and "AllenBradley" both become "ALLENBRADLEY".
				type = type.Trim().Replace(" ", "").ToUpper();
				if (type.Length != 0)
				{
					// Any non-empty type not found in serverTypeByName falls back to Siemens, so
					// only a null, empty or all-blank type yields the default ServerType.
					return (serverTypeByName.TryGetValue(type, out var value))
						? value
						: ServerType.Siemens;
				}
			}
			return default(ServerType);
		}

		/// <summary>
		/// Integração de Tags com os dados do Driver
		/// </summary>
		/// <param name="tagDocument"></param>
		/// <param name="tags"></param>
		/// <param name="driverPath"></param>
		/// <returns></returns>
		public static int TagIntegration(string tagDocument, List<TagIntegrationItem> tags, string driverPath)
		{
			// 0 means every tag was processed, including any whose save failed.
			int result = 0;
			try
			{
				TagManager manager = TagManager.GetManager(tagDocument, false);
				if (manager != null)
				{
					string text = Paths.GetFullNameFromPath(driverPath).Replace('\\', '/');
					string documentFullNameFromPath = Paths.GetDocumentFullNameFromPath(driverPath, Paths.DriverPath, "drv");
					int multiIndex = GetMultiIndex(text);
					JObject jsonDoc = GetJsonDoc(text);
					List<string> list = new List<string>();
					string text2 = "";
					JsonHelperWpf.GetItemsProperties(jsonDoc, ref text2, ref list, null);
					string item = null;
					// The multi-index names the column holding the array size; a negative index or
					// one past the item list leaves item null, so every tag is created as a
					// scalar.
					if (multiIndex >= 0 && list.Count > multiIndex)
					{
						item = list[multiIndex];
					}

					foreach (TagIntegrationItem current in tags)
					{
						int num2 = 0;
						if (item != null && current.Comm.ContainsKey(item))
						{
							// A missing or non-numeric size leaves num2 at 0, which is passed on
							// as the tag size.
							int.TryParse(current.Comm[item], out num2);
						}

						// The license check runs before each tag is saved; once it fails the loop
						// stops, tags already created stay, and 6 is returned.
						if (!LicenseInfo.CanCreateNewTag(num2))
						{
							result = 6;
							break;
						}

						string message = "";
						ITag tag2 = null;
						// Sizes above 1 create a one-dimensional array; 0 or 1 create a single
						// tag.
						if (TagManager.SaveNewTag(current.TagName, current.TagType, tagDocument.ToUpper(), (num2 > 1) ? 1 : 0, num2, 0, 0, false, ref message))
						{
							ITypeString runtimeTagFromTagName = TagManager.GetRuntimeTagFromTagName(current.TagName);
							if (num2 > 1)
							{
								Vector1Dim vector1Dim = runtimeTagFromTagName as Vector1Dim;
								// For an array only element 0 receives the address; if the runtime
								// tag is not a non-empty Vector1Dim the whole tag is used instead.
								if (vector1Dim != null && vector1Dim.Size1.ValueInt > 0)
								{
									tag2 = vector1Dim[0] as ITag;
								}
							}
							if (tag2 == null)
							{
								tag2 = runtimeTagFromTagName as ITag;
							}
						}
						if (tag2 != null)
						{
							ICommURI commURI = new CommURI("")
							{
								Server = ServerType.Siemens.ToString(),
								Group = documentFullNameFromPath
							};
							// The item address is built by opening with the separator and
							// appending each column value followed by the separator, in list
							// order; a missing column leaves an empty field, e.g. columns A,B with
							// only B set gives "¨¨b¨".
							string itemUri = '¨'.ToString();
							foreach (string item2 in list)
							{
								if (current.Comm.ContainsKey(item2))
								{
									itemUri += current.Comm[item2];
								}
								itemUri += "¨";
							}

							commURI.Item = itemUri;
							tag2.Comm.Value = commURI.Uri;
						}
					}
				}
				else
				{
					// 5 signals that no tag manager exists for the document.
					result = 5;
				}
			}
			catch (Exception exception)
			{
				string arg = string.Format(StringTable.OpenTagIntegration_Exception, exception.Message);
				RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.OpcUA, arg);
				result = -1;
			}

			return result;
		}

		/// <summary>
		/// Retorna a lista de strings contendo os valores do property name das worksheets. 
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public static List<string> GetWorksheetsProperties(string type)
		{
			List<string> list = new List<string>();
			if (string.IsNullOrEmpty(type))
			{
				return list;
			}

			JObject jsonDocByType = GetJsonDocByType(type);
			if (jsonDocByType != null)
			{
				List<ConfigurationItem> docProperties = GetDocProperties(jsonDocByType);
				if (docProperties != null)
				{
					IEnumerable<ConfigurationItem> source = docProperties.Where(ConfigurationFilters.Instance.IsWorksheetItem);
					list.AddRange(source.Select(ConfigurationFilters.Instance.GetItemName).ToList());
				}
			}
			return list;
		}
	}
}
