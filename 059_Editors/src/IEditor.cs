#nullable disable
using System;
using System.Collections.Generic;

namespace Editors
{
    /// <summary>
    /// Reports each document name an editor touches while it migrates documents to a newer version.
    /// </summary>
    public delegate void UpdateMigratingDocument(IEditor oEditor, string fullDocumentName);

    /// <summary>
    /// Contract for an editor: it manages one kind of document, its folder, tree icons and version
    /// upgrades.
    /// </summary>
    public interface IEditor
    {
        /// <summary>
        /// return the editor's document factory
        /// </summary>
        IDocumentFactory DocFactory { get; }

        /// <summary>
        /// verify if document root is on the server or local for the mac's implementation
        /// </summary>
        string Server { get; }

        /// <summary>
        /// Root directory of this editor's documents.
        /// </summary>
        string DocDirectory { get; }

        /// <summary>
        /// return a new document with the specified path
        /// </summary>
        /// <param name="path">document path</param>
        IDocument CreateDocument(string path);

        /// <summary>
        /// deletes a document
        /// </summary>
        /// <param name="path">path file to deleta</param>
        void DeleteDocument(string path);

        /// <summary>
        /// Updates property window
        /// </summary>
        void UpdatePropertyWindow();

        /// <summary>
        /// Initializes a specific folder setup the editor
        /// </summary>
        /// <param name="path">folder</param>
        void InitializeFolder(string path);

        /// <summary>
        /// Rename a specific folder
        /// </summary>
        /// <param name="oldPath">folder's oldPath</param>
        /// <param name="newPath">folder's newPath</param>
        /// <param name="filesToRename">files renamed</param>
        void RenameFolder(string oldPath, string newPath, List<string> filesToRename = null);

        /////////////icons//////////
        /// <summary>
        /// return the editor icon to be used at tree view
        /// </summary>
        Uri EditorIconUri { get; }

        /// <summary>
        /// return the document icon to be used at tree view
        /// </summary>
        Uri DocumentIconUri { get; }

        /// <summary>
        /// Editor name
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Editor path
        /// </summary>
        string Path { get; }

        /// <summary>
        /// Editor file's extention
        /// </summary>
        string Extention { get; }

        /// <summary>
        /// verify if it is possible to use the command Save As
        /// </summary>
        bool CanSaveAsDocument { get; }

        /// <summary>
        /// verify if it is possible to use the command new
        /// </summary>
        bool CanCreateDocument { get; }

        /// <summary>
        /// verify if it is possible to use the command delete
        /// </summary>
        bool CanDeleteDocument { get; }

        /// <summary>
        /// Per-path check, unlike CanDeleteDocument, which applies to the editor as a whole.
        /// </summary>
        bool IsDeletable(string sPath);

        /// <summary>
        /// verify if it is possible to use the command rename
        /// </summary>
        bool CanRenameDocument { get; }

        /// <summary>
        /// verify if it is possible to rename the folder
        /// </summary>
        bool CanRenameFolder(string folderName, string parentPath);

        /// <summary>
        /// verify if it is possible to create a folder
        /// </summary>
        bool CanCreateFolderDoc { get; }

        /// <summary>
        /// These flags mark special editors that the host treats differently from ordinary document
        /// editors.
        /// </summary>
        bool IsImages { get; }

        bool IsLanguage { get; }

        bool IsSymbolLibrary { get; }

        /// <summary>
        /// LoadAllDocuments opens every document, while GetAllDocuments only lists their paths, so
        /// prefer it when paths are enough.
        /// </summary>
        IList<IDocument> LoadAllDocuments();
        IList<string> GetAllDocuments();

        IList<string> Groups { get; }

        bool IncludeInLogicalTree { get; }

        bool IncludeDocsInLogicalTree { get; }

        /// <summary>
        /// Sort order for this editor's nodes in the logical tree; ignored unless
        /// IncludeInLogicalTree is true.
        /// </summary>
        ELogicalTreeOrder getLogicalTreeOrder { get; }

        string ComboName { get; }

        /// <summary>
        /// Check Version at parent
        /// </summary>
        void CheckVersionParent();

        /// <summary>
        /// Chedck version Editor
        /// </summary>
        bool CheckVersion();

        
        /// <summary>
        /// Upgrade Version at parent
        /// </summary>
        void UpgradeVersionParent();
        /// <summary>
        /// UpgradeVersion migrates this editor, while UpgradeVersionParent does it at the parent
        /// level; migration progress is reported by OnUpdateMigratingDocument.
        /// </summary>
        void UpgradeVersion();

        event UpdateMigratingDocument UpdateMigratingDocumentEvent;
        void RegisterOnUpdateMigratingDocument(UpdateMigratingDocument handler);
        void UnregisterOnUpdateMigratingDocument(UpdateMigratingDocument handler);
        void OnUpdateMigratingDocument(string fullDocumentName);

        void UpdateFolderPath();

        /// <summary>
        /// Create a new device document with specified path and import information.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="info"></param>
        public void CreateDeviceDocument(string path, object info = null);
    }

    /// <summary>
    /// None keeps insertion order; Type groups nodes by kind.
    /// </summary>
    public enum ELogicalTreeOrder
    {
        None,
        NameAsc,
        NameDesc,
        Type
    }

    /// <summary>
    /// Gives the server name and credentials a document uses to connect.
    /// </summary>
    public interface IPIDocumet
    {
        string GetServerName();
        string GetUser();
        string GetPassword();
    }

    public interface IHDADocumentHelper
    {
        string GetHDADocAction();
        string GetServer();

        string GetRemotePC();
    }

    public interface IPIDocumentHelper
    {
        int GetPIType();
    }
}
