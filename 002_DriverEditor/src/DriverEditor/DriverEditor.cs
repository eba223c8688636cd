using ConfigSuite;
using ConfigSuite.Configuration;
using ConfigSuite.Internationalization;
using DriverEditor.Objects;
using DriverEditor.Objects.Properties;
using DriverEditor.Util;
using Editors;
using Kernel.Helpers;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Imaging;
using WPFHelpers;
using WPFHelpers.Dialogs;

namespace DriverEditor
{
	public class DriverEditor : AbstractEditor, ICommunicationEditor
	{
		public DriverEditor() : base(new DocumentFactories.DriverDocumentFactory(), new ViewFactories.DriverViewFactory())
		{
		}

		public override string Name => StringTable.DriverEditor_Name;

		public override string Extention => "drv";

		public override string Server => ServerType.Driver.ToString();

		public override string DocDirectory => "Driver";

		public override string ComboName => ServerType.Driver.ToString();

		public override bool IncludeInLogicalTree => true;
		public override bool IncludeDocsInLogicalTree => true;
		public override object DocumentIcon => Res.LoadBmpPackedImage("\\Icons\\driverWorksheet.ico", "DriverEditor");

		public override object EditorIcon => Res.LoadBmpPackedImage("\\Icons\\DriverEditor.ico", "DriverEditor");

		public override ELogicalTreeOrder getLogicalTreeOrder => ELogicalTreeOrder.SubFolders;
		public override Uri DocumentIconUri => Res.GetBmpPackedImageUri("\\Icons\\docDriver.ico", "DriverEditor");
		public override Uri EditorIconUri => Res.GetBmpPackedImageUri("\\Icons\\DriverEditor.ico", "DriverEditor");

		public override bool CheckVersion()
		{
			// True when the configuration's version is older than this assembly's file version,
			// meaning an upgrade is due.
			return ConfigSuite.Configuration.Version.CompareVersion(FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion) < 0;
		}

		public override void UpgradeVersion()
		{
			base.UpgradeVersion();
			try
			{
				if (ConfigSuite.Configuration.Version.CompareVersion("0.9") < 0)
				{
					IList<IDocument> list = LoadAllDocuments();
					if (list != null)
					{
						foreach (IDocument item in list)
						{
							base.OnUpdateMigratingDocument(item.FullNameDocument);
							item.BuildDll(false);
						}
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
			try
			{
				if (ConfigSuite.Configuration.Version.CompareVersion("0.11") < 0)
				{
					IList<IDocument> list = LoadAllDocuments();
					if (list != null)
					{
						foreach (IDocument item2 in list)
						{
							IDocument iDocument = item2;
							base.OnUpdateMigratingDocument(iDocument.FullNameDocument);
							iDocument.BuildDll(false);
							iDocument.Save();
						}
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
			// Errors in this step are swallowed so the upgrade still completes;
			// MigrateToDriverAsDevice reports its own errors in a message box.
			try
			{
				if (ConfigSuite.Configuration.Version.CompareVersion("4.1.3.0") < 0)
				{
					MigrateToDriverAsDevice();
				}
			}
			catch
			{
			}
		}

		public override bool CanRenameFolder(string folderName, string parentPath)
		{
			if (string.IsNullOrEmpty(parentPath))
			{
				return false;
			}
			if (!parentPath.StartsWith(Paths.DriverPath))
			{
				return false;
			}
			List<string> list = new List<string>();
			if (System.IO.Directory.Exists(Paths.DriverConfigPath))
			{
				string[] files = System.IO.Directory.GetFiles(Paths.DriverConfigPath, "*.json");
				for (int i = 0; i < files.Length; i++)
				{
					string path = files[i];
					list.Add(System.IO.Path.GetFileNameWithoutExtension(path));
				}
			}
			// Takes the first path segment below the driver root, which is the driver type folder.
			string value = parentPath.Replace(Paths.DriverPath, "").Split('\\').First();
			// Folders are renamable only under a built-in driver type or one that has a JSON file
			// in the driver configuration folder.
			if (Constants.SupportedDrivers.Contains(value))
			{
				return true;
			}
			if (list.Contains(System.IO.Path.GetFileName(value)))
			{
				return true;
			}
			return false;
		}

		public override void CreateDeviceDocument(string path, object info = null)
		{
			// An existing device document is never overwritten.
			if (File.Exists(path))
			{
				return;
			}
			DriverDocument driverDocument = new DriverDocument();
			driverDocument.Editor = new DriverEditor();
			driverDocument.Path = path;
			driverDocument.Type = DriverTypes.Driver_Device;
			driverDocument.IsDriverDevice = true;
			DriverDeviceMigrator driverDeviceMigrator = info as DriverDeviceMigrator;
			if (driverDeviceMigrator != null)
			{
				// Props are copied only for migrated devices; a new device without migrator info
				// keeps the document's defaults.
				if (driverDeviceMigrator.DocsConverted != null)
				{
					driverDocument.PropsDocument = new List<DriverDocumentProperty>(driverDeviceMigrator.PropsDocument);
				}
				if (!string.IsNullOrEmpty(driverDeviceMigrator.Status))
				{
					driverDocument.Status = driverDeviceMigrator.Status;
				}
			}
			driverDocument.SaveForced();
		}

		public bool MigrateToDriverAsDevice()
		{
			bool result = false;
			try
			{
				IList<IDocument> list = LoadAllDocuments();
				// With nothing to load there is nothing to migrate, which counts as success.
				if (list == null)
				{
					return true;
				}
				Dictionary<string, List<string>> dictionary = new Dictionary<string, List<string>>();
				List<DriverDeviceMigrator> list2 = new List<DriverDeviceMigrator>();
				foreach (IDocument item in list)
				{
					DriverDocument driverDoc = item as DriverDocument;
					if (driverDoc == null || driverDoc.PropsDocument == null)
					{
						continue;
					}
					List<string> value;
					// Worksheet property names are looked up once per driver type and cached,
					// since every document of the same type needs the same list.
					if (!dictionary.TryGetValue(driverDoc.DriverType, out value))
					{
						value = DriverUtil.GetWorksheetsProperties(driverDoc.DriverType);
						dictionary.Add(driverDoc.DriverType, value);
					}
					// Keeps only the properties not listed as worksheet properties for this driver
					// type, which are treated as the device-level settings.
					List<DriverDocumentProperty> props = (from prop in driverDoc.PropsDocument
						where !value.Contains(prop.Name)
						select prop).ToList();
					// Worksheets of one driver type whose device-level properties are equal in value
					// and order share one device; a different order yields a separate device.
					DriverDeviceMigrator driverDeviceMigrator = list2.FirstOrDefault((DriverDeviceMigrator migrator) => migrator.Type == driverDoc.DriverType && migrator.PropsDocument != null && migrator.PropsDocument.SequenceEqual(props));
					if (driverDeviceMigrator == null)
					{
						// Device keys are numbered per driver type, so the first device of each
						// type gets suffix 1, e.g. a third device of one type gets suffix 3.
						int num = list2.Count((DriverDeviceMigrator migrator) => migrator.Type == driverDoc.DriverType);
						driverDeviceMigrator = new DriverDeviceMigrator
						{
							Type = driverDoc.DriverType,
							Key = StringTable.StudioTreeView_Device + (num + 1),
							PropsDocument = new List<DriverDocumentProperty>(props),
							DocsConverted = new List<string>()
						};
						list2.Add(driverDeviceMigrator);
					}
					driverDeviceMigrator.DocsConverted.Add(driverDoc.FullNameDocument);
					// The device takes the status of the first worksheet that has a non-empty one.
					if (string.IsNullOrEmpty(driverDeviceMigrator.Status))
					{
						driverDeviceMigrator.Status = driverDoc.Status;
					}
				}
				foreach (DriverDeviceMigrator item2 in list2)
				{
					string path2 = System.IO.Path.Combine(Paths.DriverPath, System.IO.Path.Combine(item2.Type, item2.Key));
					if (!System.IO.Directory.Exists(path2))
					{
						System.IO.Directory.CreateDirectory(path2);
					}
					CreateDeviceDocument(System.IO.Path.Combine(path2, item2.Key + ".chnl"), item2);
					foreach (string item3 in item2.DocsConverted)
					{
						string text3 = System.IO.Path.Combine(Paths.DriverPath, item3 + ".drv");
						string directoryName = System.IO.Path.GetDirectoryName(text3);
						if (File.Exists(text3))
						{
							string text4 = item3.Replace(item2.Type + System.IO.Path.DirectorySeparatorChar, "");
							string text5 = System.IO.Path.Combine(path2, text4 + ".drv");
							string directoryName2 = System.IO.Path.GetDirectoryName(text5);
							if (!System.IO.Directory.Exists(directoryName2))
							{
								System.IO.Directory.CreateDirectory(directoryName2);
							}
							// Moves the worksheet file itself into the device folder; the
							// remaining path below the driver type is kept, so subfolders survive
							// under the device key.
							File.Move(text3, text5);
							// The old folder is deleted only when no .drv files remain anywhere
							// beneath it, so folders still holding unmigrated worksheets stay.
							if (System.IO.Directory.GetFiles(directoryName, "*.drv", SearchOption.AllDirectories).Length == 0)
							{
								System.IO.Directory.Delete(directoryName, recursive: true);
							}
							// The compiled library built from the worksheet's old name is deleted
							// so it does not remain under the old location.
							string path4 = System.IO.Path.Combine(Paths.DriverPath, "ValroVo.CustomLogic." + item3 + ".dll");
							if (File.Exists(path4))
							{
								File.Delete(path4);
							}
						}
					}
				}
				// Tags are loaded after all files are moved and reset afterwards, so the rewritten
				// addresses are what gets saved.
				Kernel.Tag.TagManager.Init(false, true);
				IList<ITag> iList = Kernel.Tag.TagManager.RetrieveAllTags(false);
				List<Kernel.Tag.TagManager> list3 = new List<Kernel.Tag.TagManager>();
				for (int i = 0; i < iList.Count; i++)
				{
					ITag iTag = iList[i];
					string server = iTag.CommUri.Server;
					ServerType serverType = ServerType.Driver;
					if (server == serverType.ToString())
					{
						DriverDeviceMigrator devMig = list2.FirstOrDefault((DriverDeviceMigrator migrator) => migrator.DocsConverted.Contains(iTag.CommUri.Group));
						if (devMig != null)
						{
							string[] array = iTag.CommUri.Group.Split(System.IO.Path.DirectorySeparatorChar);
							// A group without a separator has no driver-type prefix to insert the
							// device key after, so it is left unchanged.
							if (array.Length > 1)
							{
								string text2 = array[0];
								string path = string.Join(System.IO.Path.DirectorySeparatorChar.ToString(), array.Skip(1).ToArray());
								// Inserts the device key after the driver type, e.g. "Type\Sheet"
								// becomes "Type\Device1\Sheet", matching the new folder layout.
								iTag.CommUri.Group = text2 + System.IO.Path.DirectorySeparatorChar + devMig.Key + System.IO.Path.DirectorySeparatorChar + path;
								// Writes the rebuilt URI back into the tag's communication value
								// so the new group is what gets stored.
								iTag.Comm.Value = iTag.CommUri.Uri;
								TagManager tagManager = ((ITypeString)iTag).GetParent();
								if (tagManager != null)
								{
									// Climbs to the root manager, since saving happens per root
									// and each root is saved only once.
									while (((AbstractTypeString)tagManager).GetParent() != null)
									{
										tagManager = ((AbstractTypeString)tagManager).GetParent();
									}
									if (!list3.Contains(tagManager))
									{
										list3.Add(tagManager);
									}
								}
							}
						}
					}
				}
				foreach (Kernel.Tag.TagManager item4 in list3)
				{
					item4.Save();
				}
				Kernel.Tag.TagManager.Reset();
				result = true;
				return result;
			}
			catch (Exception ex)
			{
				CustomMessageBox.Show(string.Format(StringTable.DriverAsDevice_Migration_Error, ex.Message), StringTable.Error, MessageBoxButton.OK, MessageBoxImage.Hand);
				return false;
			}
		}
	}
}
