/*
 * Contract for an editor that owns a folder of documents with one extension. It creates documents
 * and views, sets up and renames folders, and lists or loads all of its documents. Capability
 * flags such as CanCreateDocument, CanDeleteDocument and CanRenameDocument are meant to be checked
 * before the matching action. The editor also supplies its icons and its placement in the logical
 * tree. Version checks and upgrades report each document being migrated through
 * UpdateMigratingDocumentEvent, which also has a Register and Unregister pair.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Editors
{
    public delegate void UpdateMigratingDocument(IEditor oEditor, string fullDocumentName);

    public interface IEditor
    {
        IDocumentFactory DocFactory { get; }
        /// <summary>
        /// Create a new document.
        /// </summary>
        /// <returns>Document</returns>
        IDocument CreateDocument(string path);
        IView CreateView(string path);
        /// <summary>
        /// The path overload works from a file location, while this overload builds a view over a
        /// document the caller already holds.
        /// </summary>
        IView CreateView(IDocument doc);
        void DeleteDocument(string path);
        void UpdatePropertyWindow();
        void InitializeFolder(string path);
        /// <summary>
        /// filesToRename is optional and defaults to null.
        /// </summary>
        void RenameFolder(string oldPath, string newPath, List<String> filesToRename = null);

        object EditorIcon { get; }
        Uri EditorIconUri { get; }

        object DocumentIcon { get; }
        Uri DocumentIconUri { get; }
        String Name { get; }
        String Path { get; }
        String Extention { get; }
        ToolBar EditorToolbar { get; set; }
        IViewContainer Container { get; set; }
        bool CanSaveAsDocument { get; }
        bool CanCreateDocument { get; }
        bool CanDeleteDocument { get; }
        bool IsDeletable(string sPath);
        bool CanRenameDocument { get; }
        bool CanRenameFolder(string folderName, string parentPath);
        bool CanCreateFolderDoc { get; }
        bool IsImages { get; }
        bool IsLanguage { get; }
        bool IsSymbolLibrary { get; }
        /// <summary>
        /// LoadAllDocuments yields IDocument instances, whereas GetAllDocuments yields only
        /// strings.
        /// </summary>
        IList<IDocument> LoadAllDocuments();

        IList<string> GetAllDocuments();

        IList<String> Groups { get; }

        string Server { get; }

        string DocDirectory { get; }

        bool IncludeInLogicalTree { get; }

		bool IncludeDocsInLogicalTree { get; }

        /// <summary>
        /// Returns a single ELogicalTreeOrder value, whose members cover sort order, node position
        /// among editors and document layout.
        /// </summary>
        ELogicalTreeOrder getLogicalTreeOrder { get; }

        String ComboName { get; }

        void CheckVersionParent();

        bool CheckVersion();

        void UpgradeVersionParent();

        void UpgradeVersion();

        event UpdateMigratingDocument UpdateMigratingDocumentEvent;

        void RegisterOnUpdateMigratingDocument(UpdateMigratingDocument handler);

        void UnregisterOnUpdateMigratingDocument(UpdateMigratingDocument handler);

        void OnUpdateMigratingDocument(String fullDocumentName);

        void UpdateFolderPath();

        void CreateDeviceDocument(string path, object info = null);

    }
}
