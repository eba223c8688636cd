/*
 * Registers the driver editor with the editor framework, supplying its document and view
 * factories, names, file extension, folder and icons, and upgrades stored driver documents. An
 * upgrade compares the configuration version with fixed thresholds to decide which steps run:
 * rebuild each worksheet DLL, then also save each worksheet, then move worksheets into per-device
 * folders. The device migration groups worksheets by driver type and device-level properties. It
 * creates one channel document per group, moves the worksheet files under it and deletes their old
 * DLLs. It then rewrites the matching tag communication groups and saves each affected root tag
 * manager once.
 */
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
			// Returns true exactly when CompareVersion against the running assembly's file version
			// is negative.
			return ConfigSuite.Configuration.Version.CompareVersion(FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion) < 0;
		}

		public override void UpgradeVersion()
		{
			// The base upgrade runs first, before any per-document step.
			base.UpgradeVersion();
			try
			{
				// The three thresholds are checked independently, so one upgrade call can run
				// several steps in sequence.
				if (ConfigSuite.Configuration.Version.CompareVersion("0.9") < 0)
				{
					IList<IDocument> list = LoadAllDocuments();
					if (list != null)
					{
						foreach (IDocument item in list)
						{
							// Each document is reported as migrating before its DLL is rebuilt.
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
							// Unlike the first step, this one saves every document after
							// rebuilding it.
							iDocument.Save();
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
				if (ConfigSuite.Configuration.Version.CompareVersion("4.1.3.0") < 0)
				{
					// MigrateToDriverAsDevice catches its own exceptions and shows them in a
					// message box instead of throwing.
					MigrateToDriverAsDevice();
				}
			}
			catch
			{
			}
		}

		public override bool CanRenameFolder(string folderName, string parentPath)
		{
			// Renaming is allowed only for folders under the driver path.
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
			// The driver type is the text before the first backslash once the driver path is
			// removed. Renaming is allowed when that type is built in or has a matching .json file
			// in the driver config folder.
			string value = parentPath.Replace(Paths.DriverPath, "").Split('\\').First();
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
			// An existing file is never overwritten, so calling this again for the same device
			// does nothing.
			if (File.Exists(path))
			{
				return;
			}
			DriverDocument driverDocument = new DriverDocument();
			driverDocument.Editor = new DriverEditor();
			driverDocument.Path = path;
			driverDocument.Type = DriverTypes.Driver_Device;
			driverDocument.IsDriverDevice = true;
			// When called from the migration, the new device inherits the group's device-level
			// properties, copied into a new list, and its first non-empty status.
			DriverDeviceMigrator driverDeviceMigrator = info as DriverDeviceMigrator;
			if (driverDeviceMigrator != null)
			{
				if (driverDeviceMigrator.DocsConverted != null)
				{
					driverDocument.PropsDocument = new List<DriverDocumentProperty>(driverDeviceMigrator.PropsDocument);
				}
				if (!string.IsNullOrEmpty(driverDeviceMigrator.Status))
				{
					driverDocument.Status = driverDeviceMigrator.Status;
				}
			}
			// Unlike a normal save, the forced save writes the new document to disk.
			driverDocument.SaveForced();
		}

		public bool MigrateToDriverAsDevice()
		{
			bool result = false;
			try
			{
				IList<IDocument> list = LoadAllDocuments();
				if (list == null)
				{
					// Nothing to migrate counts as success.
					return true;
				}
				// Caches worksheet-level property names per driver type, so DriverUtil is queried
				// once per type.
				Dictionary<string, List<string>> dictionary = new Dictionary<string, List<string>>();
				List<DriverDeviceMigrator> deviceMigrators = new List<DriverDeviceMigrator>();
				foreach (IDocument item in list)
				{
					DriverDocument driverDoc = item as DriverDocument;
					if (driverDoc == null || driverDoc.PropsDocument == null)
					{
						continue;
					}
					List<string> value;
					if (!dictionary.TryGetValue(driverDoc.DriverType, out value))
					{
						value = DriverUtil.GetWorksheetsProperties(driverDoc.DriverType);
						dictionary.Add(driverDoc.DriverType, value);
					}
					// Keeps only device-level properties, meaning those not listed as worksheet
					// properties for this driver type.
					List<DriverDocumentProperty> props = (from prop in driverDoc.PropsDocument
						where !value.Contains(prop.Name)
						select prop).ToList();
					// Worksheets of one driver type whose device-level properties are equal in value
					// and order share one device; a different order yields a separate device.
					DriverDeviceMigrator driverDeviceMigrator = deviceMigrators.FirstOrDefault((DriverDeviceMigrator migrator) => migrator.Type == driverDoc.DriverType && migrator.PropsDocument != null && migrator.PropsDocument.SequenceEqual(props));
					if (driverDeviceMigrator == null)
					{
						// Keys are numbered per driver type. With two devices of this type already
						// made, num is 2 and the new key ends in 3.
						int num = deviceMigrators.Count((DriverDeviceMigrator migrator) => migrator.Type == driverDoc.DriverType);
						driverDeviceMigrator = new DriverDeviceMigrator
						{
							Type = driverDoc.DriverType,
							Key = StringTable.StudioTreeView_Device + (num + 1),
							PropsDocument = new List<DriverDocumentProperty>(props),
							DocsConverted = new List<string>()
						};
						deviceMigrators.Add(driverDeviceMigrator);
					}
					driverDeviceMigrator.DocsConverted.Add(driverDoc.FullNameDocument);
					// The device takes the status of the first worksheet in its group that has a
					// non-empty status.
					if (string.IsNullOrEmpty(driverDeviceMigrator.Status))
					{
						driverDeviceMigrator.Status = driverDoc.Status;
					}
				}
				foreach (DriverDeviceMigrator deviceMigrator in deviceMigrators)
				{
					// Each device gets the folder DriverPath\Type\Key holding Key.chnl.
					string deviceFolder = System.IO.Path.Combine(Paths.DriverPath, System.IO.Path.Combine(deviceMigrator.Type, deviceMigrator.Key));
					if (!System.IO.Directory.Exists(deviceFolder))
					{
						System.IO.Directory.CreateDirectory(deviceFolder);
					}
					CreateDeviceDocument(System.IO.Path.Combine(deviceFolder, deviceMigrator.Key + ".chnl"), deviceMigrator);
					foreach (string convertedDoc in deviceMigrator.DocsConverted)
					{
						// convertedDoc is a name relative to the driver path, such as Type\Sheet,
						// so the old file is DriverPath\Type\Sheet.drv.
						string oldFilePath = System.IO.Path.Combine(Paths.DriverPath, convertedDoc + ".drv");
						string directoryName = System.IO.Path.GetDirectoryName(oldFilePath);
						if (File.Exists(oldFilePath))
						{
							// Removing the type prefix moves Type\Sheet.drv to Type\Key\Sheet.drv.
							// Any subfolders after the type are kept under the device folder.
							string relativeName = convertedDoc.Replace(deviceMigrator.Type + System.IO.Path.DirectorySeparatorChar, "");
							string newFilePath = System.IO.Path.Combine(deviceFolder, relativeName + ".drv");
							string newDirectory = System.IO.Path.GetDirectoryName(newFilePath);
							if (!System.IO.Directory.Exists(newDirectory))
							{
								System.IO.Directory.CreateDirectory(newDirectory);
							}
							File.Move(oldFilePath, newFilePath);
							// The old folder is removed only when no .drv file remains under it at
							// any depth. The type folder itself survives because the device folder
							// inside it now holds .drv files.
							if (System.IO.Directory.GetFiles(directoryName, "*.drv", SearchOption.AllDirectories).Length == 0)
							{
								System.IO.Directory.Delete(directoryName, recursive: true);
							}
							// The compiled DLL is named after the old document path, so it no
							// longer matches the moved worksheet.
							string oldDllPath = System.IO.Path.Combine(Paths.DriverPath, "ValroVo.CustomLogic." + convertedDoc + ".dll");
							if (File.Exists(oldDllPath))
							{
								File.Delete(oldDllPath);
							}
						}
					}
				}
				// Tags are loaded fresh so their communication URIs can be rewritten on disk.
				Kernel.Tag.TagManager.Init(false, true);
				IList<ITag> iList = Kernel.Tag.TagManager.RetrieveAllTags(false);
				List<Kernel.Tag.TagManager> rootManagers = new List<Kernel.Tag.TagManager>();
				for (int i = 0; i < iList.Count; i++)
				{
					ITag iTag = iList[i];
					string server = iTag.CommUri.Server;
					ServerType serverType = ServerType.Driver;
					if (server == serverType.ToString())
					{
						// Only driver tags whose group is exactly a converted document name are
						// rewritten.
						DriverDeviceMigrator devMig = deviceMigrators.FirstOrDefault((DriverDeviceMigrator migrator) => migrator.DocsConverted.Contains(iTag.CommUri.Group));
						if (devMig != null)
						{
							string[] array = iTag.CommUri.Group.Split(System.IO.Path.DirectorySeparatorChar);
							if (array.Length > 1)
							{
								string driverType = array[0];
								string path = string.Join(System.IO.Path.DirectorySeparatorChar.ToString(), array.Skip(1).ToArray());
								// A group Type\Sheet becomes Type\Key\Sheet. Groups with no
								// separator are left unchanged.
								iTag.CommUri.Group = driverType + System.IO.Path.DirectorySeparatorChar + devMig.Key + System.IO.Path.DirectorySeparatorChar + path;
								// The stored communication value is refreshed from the edited URI.
								iTag.Comm.Value = iTag.CommUri.Uri;
								TagManager tagManager = iTag.GetParent();
								if (tagManager != null)
								{
									// Climbs to the root manager and collects each root once, so
									// every file is saved a single time.
									while (tagManager.GetParent() != null)
									{
										tagManager = tagManager.GetParent();
									}
									if (!rootManagers.Contains(tagManager))
									{
										rootManagers.Add(tagManager);
									}
								}
							}
						}
					}
				}
				foreach (Kernel.Tag.TagManager rootManager in rootManagers)
				{
					rootManager.Save();
				}
				// Resets the tag manager after saving.
				Kernel.Tag.TagManager.Reset();
				result = true;
				return result;
			}
			catch (Exception ex)
			{
				// Files moved before a failure stay moved, and the caller receives false.
				CustomMessageBox.Show(string.Format(StringTable.DriverAsDevice_Migration_Error, ex.Message), StringTable.Error, MessageBoxButton.OK, MessageBoxImage.Hand);
				return false;
			}
		}
	}
}
