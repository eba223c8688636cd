using ConfigSuite.Configuration;
using ConfigSuite.Internationalization;
using DriverEditor.Objects;
using DriverEditor.Objects.Properties;
using DriverEditor.Util;
using Editors;
using Kernel.Helpers;
using Kernel.Tag;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Version = ConfigSuite.Configuration.Version;

namespace DriverEditor {
	public class DriverEditor : AbstractEditor, ICommunicationEditor {
		public override string Name => StringTable.DriverEditor_Name;
		public override string Extention => "drv";
		public override string Server => ServerType.OpcUA.ToString();
		public override string DocDirectory => "Driver";
		public override string ComboName => ServerType.OpcUA.ToString();
		public override bool IncludeInLogicalTree => true;
		public override bool IncludeDocsInLogicalTree => true;
		public override ELogicalTreeOrder getLogicalTreeOrder => ELogicalTreeOrder.DRIVERS;
		public override System.Uri DocumentIconUri => null;
		public override System.Uri EditorIconUri => null;

		#region Overriden methods
		/// <summary>
		/// Uses the same negative-result test that UpgradeVersion applies to its fixed thresholds,
		/// here against this assembly's file version.
		/// </summary>
		public override bool CheckVersion() {
			return Version.CompareVersion(FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion) < 0;
		}

		/// <summary>
		/// The base upgrade runs first. An exception in either of the first two steps is rethrown
		/// and stops the later steps, while any exception from the device migration is swallowed.
		/// </summary>
		public override void UpgradeVersion() {
			base.UpgradeVersion();
			try {
				if (Version.CompareVersion("0.9") < 0) {
					var drvsDocuments = LoadAllDocuments();
					if (drvsDocuments != null && drvsDocuments.Count > 0) {
						foreach (var document in drvsDocuments) {
							this.OnUpdateMigratingDocument(document.FullNameDocument);
							document.BuildDll(false);
						}
					}
				}
			} catch (Exception) {
				throw;
			}
			try {
				if (Version.CompareVersion("0.11") < 0) {
					var docs = LoadAllDocuments();
					if (docs != null) {
						// Iterates over a snapshot, so the sequence is not enumerated live while
						// each document is rebuilt and saved.
						foreach (var doc in docs.ToList()) {
							this.OnUpdateMigratingDocument(doc.FullNameDocument);
							doc.BuildDll(false);
							doc.Save();
						}
					}
				}
			} catch (Exception) {
				throw;
			}
			// Check if version is below 4.1.3.0
			try {
				if (Version.CompareVersion("4.1.3.0") < 0) {
					this.MigrateToDriverAsDevice();
				}
			} catch {
			}
		}
		#endregion

		/// <summary>
		/// Takes the first backslash-separated segment of the path after the driver root as the
		/// driver name, so a remainder of "Modbus\Device1" is checked as "Modbus". Empty paths and
		/// paths outside the driver root are refused.
		/// </summary>
		public override bool CanRenameFolder(string folderName, string parentPath) {
			if (string.IsNullOrEmpty(parentPath))
				return false;

			if (!parentPath.StartsWith(Paths.DriverPath)) {
				return false;
			}

			// Every JSON file name in the driver configuration folder, without its extension,
			// counts as an OPC UA driver name.
			List<string> driversOPCUA = new List<string>();
			if (Directory.Exists(Paths.DriverConfigPath)) {
				var chnlFiles = Directory.GetFiles(Paths.DriverConfigPath, "*.json");
				for (int i = 0; i < chnlFiles.Length; i++) {
					var fullPath = chnlFiles[i];
					driversOPCUA.Add(Path.GetFileNameWithoutExtension(fullPath));
				}
			}

			var driverName = parentPath.Replace(Paths.DriverPath, "").Split('\\').First();
			if (Constants.SupportedDrivers.Contains(driverName)) {
				return true;
			} else if (driversOPCUA.Contains(Path.GetFileName(driverName))) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// An existing file at the path is left as it is. Properties are copied only when the
		/// migrator carries a converted-documents list, and the status is copied only when it is
		/// non-empty.
		/// </summary>
		public override void CreateDeviceDocument(string path, object info = null) {
			// Devices should not be overwrited
			if (File.Exists(path))
				return;

			var newChannel = new DriverDocument();
			newChannel.Editor = new DriverEditor();
			newChannel.Path = path;
			newChannel.Type = DriverTypes.OPCUA;
			newChannel.IsDriverDevice = true;

			if (info != null) {
				if (info is DriverDeviceMigrator infoDevice) {
					if (infoDevice.DocsConverted != null) {
						newChannel.PropsDocument = new List<DriverDocumentProperty>(infoDevice.PropsDocument);
					}
					if (!string.IsNullOrEmpty(infoDevice.Status)) {
						newChannel.Status = infoDevice.Status;
					}
				}
			}

			newChannel.SaveForced();
		}
		public bool MigrateToDriverAsDevice() {
			try {
				var syinsDocuments = LoadAllDocuments();
				if (syinsDocuments != null) {
					Dictionary<string, List<string>> worksheetsProperties = new Dictionary<string, List<string>>();
					List<DriverDeviceMigrator> migratedSyinsDocuments = new List<DriverDeviceMigrator>();
					foreach (var syinsDocument in syinsDocuments) {
						if (syinsDocument is DriverDocument syDocument && syDocument.PropsDocument != null) {
							// Counts the devices of this type that exist before any new one is
							// added. For example, the third distinct property set for a type gets
							// the device key suffix 3.
							var matchCount = migratedSyinsDocuments.Count(item => item.Type == syDocument.DriverType);
							List<string> propsToIgnore;
							// Worksheet property names are looked up once per driver type and
							// cached for later documents.
							if (!worksheetsProperties.TryGetValue(syDocument.DriverType, out propsToIgnore)) {
								propsToIgnore = DriverUtil.GetWorksheetsProperties(syDocument.DriverType);
								worksheetsProperties.Add(syDocument.DriverType, propsToIgnore);
							}
							var props = syDocument.PropsDocument.Where(item => !propsToIgnore.Contains(item.Name)).ToList();
							// Documents share one device only when they are of one driver type and
							// their properties, minus the worksheet ones, match in the same order;
							// SequenceEqual is order-sensitive, so reordered but equal lists become
							// separate devices.
							DriverDeviceMigrator migratedSyins = migratedSyinsDocuments.FirstOrDefault(item => item.Type == syDocument.DriverType && item.PropsDocument != null && item.PropsDocument.SequenceEqual(props));
							if (migratedSyins == null) {
								migratedSyins = new DriverDeviceMigrator() {
									Type = syDocument.DriverType,
									Key = StringTable.StudioTreeView_Device + (matchCount + 1),
									PropsDocument = new List<DriverDocumentProperty>(props),
									DocsConverted = new List<string>(),
								};
								migratedSyinsDocuments.Add(migratedSyins);
							}
							// A device's status comes from the first grouped document that has a
							// non-empty status.
							migratedSyins.DocsConverted.Add(syDocument.FullNameDocument);
							if (string.IsNullOrEmpty(migratedSyins.Status)) {
								migratedSyins.Status = syDocument.Status;
							}
						}
					}

					// Create the device folders and move the driver documents
					foreach (var item in migratedSyinsDocuments) {
						// Each device gets the folder DriverPath/Type/Key, and its channel
						// document is named after the key.
						string driverDestDir = Path.Combine(Paths.DriverPath, Path.Combine(item.Type, item.Key));
						if (!Directory.Exists(driverDestDir))
							Directory.CreateDirectory(driverDestDir);

						CreateDeviceDocument(Path.Combine(driverDestDir, $"{item.Key}.chnl"), item);

						foreach (var itemDoc in item.DocsConverted) {
							// A converted name such as "Modbus\Sheet1" has its type prefix removed
							// and moves to DriverPath\Modbus\Device1\Sheet1.drv.
							string path = Path.Combine(Paths.DriverPath, itemDoc + ".drv");
							if (File.Exists(path)) {
								var remove = itemDoc.Replace(item.Type + Path.DirectorySeparatorChar.ToString(), "");
								string destPath = Path.Combine(driverDestDir, remove + ".drv");
								string directory = Path.GetDirectoryName(destPath);
								if (!Directory.Exists(directory)) {
									Directory.CreateDirectory(directory);
								}
								File.Move(path, destPath);

								var dirDir = Path.GetDirectoryName(path);
								// The search includes subfolders, so the type folder still holds
								// the moved file in its device subfolder and is kept. Only a
								// source folder left with no ".drv" files is deleted.
								if (Directory.GetFiles(dirDir, "*.drv", SearchOption.AllDirectories).Length == 0) {
									Directory.Delete(dirDir, true);
								}

								// Deletes the compiled logic library that was named after the
								// document's old path.
								if (File.Exists(Path.Combine(Paths.DriverPath, $"ValroVo.CustomLogic.{itemDoc}.dll"))) {
									File.Delete(Path.Combine(Paths.DriverPath, $"ValroVo.CustomLogic.{itemDoc}.dll"));
								}
							}
						}
					}

					// Tags are loaded only after the files have moved, so each group can be
					// matched against the converted document names.
					TagManager.Init(isolated: false, createAllTags: true);

					// Retrieve all the available tags
					var tags = TagManager.RetrieveAllTags(isolated: false);
					List<TagManager> tmList = new List<TagManager>();

					// Move the driver tags to their device group
					foreach (var tag in tags) {
						if (tag.CommUri.Server == ServerType.OpcUA.ToString()) {
							var group = tag.CommUri.Group;
							DriverDeviceMigrator driverDeviceMigrator = migratedSyinsDocuments.FirstOrDefault(item => item.DocsConverted.Contains(group));
							if (driverDeviceMigrator == null)
								continue;

							// A group without a separator has no type prefix to insert the key
							// after, so it is skipped. For example, "Modbus\Sheet1" becomes
							// "Modbus\Device1\Sheet1".
							string[] groupSplit = group.Split(Path.DirectorySeparatorChar);
							if (groupSplit == null || groupSplit.Length <= 1)
								continue;

							string comparer = groupSplit[0];
							string nameToCompare = string.Join(Path.DirectorySeparatorChar.ToString(), groupSplit.Skip(1).ToArray());
							tag.CommUri.Group = comparer + Path.DirectorySeparatorChar + driverDeviceMigrator.Key + Path.DirectorySeparatorChar + nameToCompare;

							// Writes the rebuilt URI back into the communication value so that
							// saving keeps the new group.
							tag.Comm.Value = tag.CommUri.Uri;

							// Climbs to the root manager so that each root is saved once, however
							// many of its tags changed.
							var manager = tag.GetParent();
							while (manager != null && manager.GetParent() != null) {
								manager = manager.GetParent();
							}

							if (manager != null && !tmList.Contains(manager)) {
								tmList.Add(manager);
							}
						}
					}

					// Update all the drivers tags
					foreach (var manager in tmList) {
						manager.Save();
					}

					// Reset tag manager to update drivers configuration
					TagManager.Reset();
					return true;
				}
				return true;
			} catch (Exception) {
				// Any failure returns false, and files already moved stay where they were put.
				return false;
			}
		}
	}
}
