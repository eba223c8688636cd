/*
 * Manages tag documents (.tg, under "Tags") and, when constructed with isDTE set, data type
 * documents (.dt, under "Data Types"), with most properties branching on that flag. New documents
 * come from TagsDocumentFactory, and file events keep TagManager's registry of managers in step.
 * Initializing a folder rebuilds SystemTags when needed and seeds a default Tags document.
 * Renaming and deleting rename or remove the matching managers, and upgrading reopens and resaves
 * each document.
 */
namespace TagsEditor
{
	using ConfigSuite.Internationalization;
	using Editors;
	using global::TagsEditor;
	using global::TagsEditor.DockableWindow;
	using Kernel.Helpers;
	using Kernel.Tag;
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using System.Reflection;
	using System.Windows;
	using System.Windows.Media.Imaging;
	using ConfigSuite.Configuration;
	using WPFHelpers;
	
	public class TEditor : AbstractEditor
	{
		/// <summary>
		/// Assigned only by the constructor, so the mode stays fixed for the editor's lifetime.
		/// </summary>
		private bool isDTE;

		/// <summary>
		/// Set while InitializeFolder works in tags mode and exposed through IsInitializing.
		/// </summary>
		private bool isInitializing;

		public TEditor() : base(new TagsEditorBootstrap.TagsDocumentFactory(), new EditorFactories.ViewFactory())
		{
		}

		/// <summary>
		/// isDTE selects the data types (.dt) mode.
		/// </summary>
		public TEditor(bool isDTE) : this()
		{
			this.isDTE = isDTE;
		}
	
		public override object DocumentIcon
		{
			get
			{
				if (isDTE)
				{
					return Res.LoadBmpPackedImage("\\Icons\\Udt.ico", "TagsEditor");
				}
				return Res.LoadBmpPackedImage("\\Icons\\docTag.ico", "TagsEditor");
			}
		}

		public override string Name
		{
			get
			{
				if (isDTE)
				{
					return StringTable.DataTypes_Name;
				}
				return StringTable.Tags_Name;
			}
		}

		public override string Extention
		{
			get
			{
				if (isDTE)
				{
					return "dt";
				}
				return "tg";
			}
		}

		public override object EditorIcon
		{
			get
			{
				if (isDTE)
				{
					return Res.LoadBmpPackedImage("\\Icons\\UDTs.ico", "TagsEditor");
				}
				return Res.LoadBmpPackedImage("\\Icons\\Editor.ico", "TagsEditor");
			}
		}
	
		/// <summary>
		/// The SystemTags document can never be deleted; any other name defers to
		/// CanDeleteDocument.
		/// </summary>
		public override bool IsDeletable(string docName)
		{
			if (docName.Equals("SystemTags"))
			{
				return false;
			}
			return CanDeleteDocument;
		}

		public bool IsInitializing
		{
			get
			{
				return isInitializing;
			}
			set
			{
				isInitializing = value;
			}
		}
	
		public override void InitializeFolder(string path)
		{
			// Data type folders get no initialization at all, not even the base one.
			if (isDTE)
			{
				return;
			}
			isInitializing = true;
			// SystemTags is created when missing, and rebuilt from scratch when it holds a
			// "Second" tag typed None; the loop stops at the first such tag.
			TagManager manager = TagManager.GetManager("SystemTags", false);
			if (manager == null)
			{
				TagManager.CreateSystemTags();
			}
			else
			{
				foreach (ITag tag in manager.Tags)
				{
					if (tag.AtomicName.Equals("Second") && tag.Type.Equals(EnumTagType.None))
					{
						File.Delete(Paths.TagsPath + "SystemTags" + ".tg");
						TagManager.CreateSystemTags();
						break;
					}
				}
			}
			base.InitializeFolder(path);
			// Guarantees a trailing separator so a file name can be appended below.
			if (!path.EndsWith("\\"))
			{
				path += "\\";
			}
			// A default Tags.tg is saved only into a folder with no .tg files or only
			// SystemTags.tg; a folder holding SystemTags.tg and Pumps.tg returns here.
			string[] array = Directory.GetFiles(path, "*.tg");
			if (array.GetLength(0) > 1)
			{
				return;
			}
			if (array.GetLength(0) == 1 && !array[0].EndsWith("SystemTags.tg"))
			{
				return;
			}
			string text = "Tags";
			path += text + "." + Extention;
			new TDocument
			{
				Editor = this,
				Path = path,
			}.Save();
			isInitializing = false;
		}
	
		public bool IsDTE
		{
			get
			{
				return isDTE;
			}
		}
	
		public override void RenameFolder(string oldPath, string newPath, List<string> filesToRename = null)
		{
			// Each listed file's document name is rebased from the old folder to the new one; with
			// folders "A" and "B", "A/T1" becomes "B" + "/T1" = "B/T1".
			if (filesToRename != null && filesToRename.Count > 0)
			{
				string oldFolder = Paths.GetFullNameFromPath(oldPath);
				// Drops the editor directory prefix so the folder name is relative to it.
				oldFolder = oldFolder.Substring(DocDirectory.Length);
				string newFolder = Paths.GetFullNameFromPath(newPath);
				newFolder = newFolder.Substring(DocDirectory.Length);
				if (oldFolder.StartsWith("\\"))
				{
					oldFolder = oldFolder.Remove(0, 1);
				}
				if (newFolder.StartsWith("\\"))
				{
					newFolder = newFolder.Remove(0, 1);
				}
				List<string> list = new List<string>();
				foreach (string item in filesToRename)
				{
					string oldName = Paths.GetDocumentFullNameFromPath(item, Path, Extention).Replace("\\", "/");
					string newName = newFolder + oldName.Remove(0, oldFolder.Length);
					TagManager.RenameManager(oldName, newName, isDTE);
					list.Add(newName);
				}
				// Data type renames also pass the old file list and new names to
				// OnRenameUDTFolder.
				if (isDTE)
				{
					TagManager.OnRenameUDTFolder(filesToRename, list);
				}
			}
		}
	
		public override bool CanSaveAsDocument
		{
			get
			{
				return isDTE;
			}
		}
	
		public override bool CanDeleteDocument
		{
			get
			{
				return true;
			}
		}
	
		public override bool CanCreateDocument
		{
			get
			{
				return true;
			}
		}
	
		public override IDocument CreateDocument(string path)
		{
			IDocument result = base.CreateDocument(path);
			// When a tag or UDT manager is already registered under the document's normalized name
			// (upper case, forward slashes), the new document reloads it.
			if (TagManager.Managers.ContainsKey(((TDocument)result).Manager.Name.ToUpper().Replace("\\", "/"))
				|| TagManager.UDTs.ContainsKey(((TDocument)result).Manager.Name.ToUpper().Replace("\\", "/")))
			{
				((TDocument)result).ReloadManager();
			}
			return result;
		}
	
		public override void DeleteDocument(string sPath)
		{
			// Builds the manager key by stripping the root path and extension, upper-casing and
			// using forward slashes, so TagsPath + "Area\Pumps.tg" gives "AREA/PUMPS".
			string text = sPath.Substring(IsDTE ? Paths.UDTPath.Length : Paths.TagsPath.Length);
			string path = text;
			int index = path.LastIndexOf('.');
			if (index >= 0)
			{
				text = path.Substring(0, index);
			}
			text = text.ToUpper().Replace('\\', '/');
			TagManager.RemoveManager(text, IsDTE, true);
		}

		public override string DocDirectory
		{
			get
			{
				if (isDTE)
				{
					return "Data Types";
				}
				return "Tags";
			}
		}

		public override bool IncludeInLogicalTree
		{
			get
			{
				return true;
			}
		}

		public override ELogicalTreeOrder getLogicalTreeOrder
		{
			get
			{
				return ELogicalTreeOrder.udts;
			}
		}

		public override bool IncludeDocsInLogicalTree
		{
			get
			{
				return isDTE;
			}
		}

		public override Uri DocumentIconUri
		{
			get
			{
				if (isDTE)
				{
					return Res.GetBmpPackedImageUri("/Icons/Udt.ico", "TagsEditor");
				}
				return Res.GetBmpPackedImageUri("/Icons/docTag.ico", "TagsEditor");
			}
		}

		public override Uri EditorIconUri
		{
			get
			{
				if (isDTE)
				{
					return Res.GetBmpPackedImageUri("/Icons/UDTs.ico", "TagsEditor");
				}
				return Res.GetBmpPackedImageUri("/Icons/Editor.ico", "TagsEditor");
			}
		}
	
		public override bool CheckVersion()
		{
			return ConfigSuite.Configuration.Version.CompareVersion(FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion) < 0;
		}
	
		public override void UpgradeVersion()
		{
			base.UpgradeVersion();
			try
			{
				// Migration opens each document in a view, refreshes it and saves it through the
				// view's Save command.
				if (ConfigSuite.Configuration.Version.CompareVersion("0.9") < 0)
				{
					IList<IDocument> list = LoadAllDocuments();
					if (list != null && list.Count > 0)
					{
						foreach (IDocument document in list)
						{
							base.OnUpdateMigratingDocument(document.FullNameDocument);
							TDock tDock = CreateView(document) as TDock;
							// Lets queued UI work for the new view run before it is refreshed and
							// saved.
							WPFHelper.DoEvents();
							if (tDock != null)
							{
								tDock.RefreshOnDocumentDeleting(false);
								tDock.MenuCommand("Save");
							}
						}
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
		}
	}
}
