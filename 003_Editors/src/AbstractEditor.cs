using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using ConfigSuite.Configuration;
using ConfigSuite.Internationalization;
using Kernel;
using Kernel.Clients;
using Kernel.Helpers;
using Kernel.Tag;

namespace Editors
{
    public abstract partial class AbstractEditor : IEditor
    {
        protected FileServiceClients fileServiceClient;
        public delegate List<string> GetOpenedDocumentsHandler(string extension);
        public delegate void UpdatedTagsDocument();

        protected IDocumentFactory m_docFactory;
        protected IViewFactory m_viewFactory;
        private IViewContainer m_container;
        private ToolBar m_editorToolbar;

        public static IList<IEditor> SupportedServers = new List<IEditor>();
        public static int _unnamedIndex = 1;
        public IList<string> docs;

        protected void InitFileServiceClient()
        {
            // Any previous client is closed before a new one is made, so at most one client is
            // held at a time.
            FinalizeFileServiceClient();
            fileServiceClient = new FileServiceClients();
        }

        protected void FinalizeFileServiceClient()
        {
            if (fileServiceClient == null)
            {
                return;
            }

            fileServiceClient.Close();
            fileServiceClient = null;
        }

        public event GetOpenedDocumentsHandler GetOpenedDocumentsEvent;

        /// <summary>Gets the document factory.</summary>
        public IDocumentFactory DocFactory { get { return m_docFactory; } }

        /// <summary>Gets the document icon for this type of document; none unless the editor gives one.
        /// Typed object: an editor that loads on Linux (no WPF there) must not name a WPF type in its signature.</summary>
        public virtual object DocumentIcon { get { return null; } }
        
        /// <summary>Gets the name of this driver.</summary>
        public abstract string Name { get; }

        /// <summary>Gets the document extention.</summary>
        public abstract string Extention { get; }
        
        /// <summary>Gets the document directory.</summary>
        public abstract string DocDirectory { get; }

        /// <summary>Gets the document icon URI for this type of document.</summary>
        public abstract System.Uri DocumentIconUri { get; }

        /// <summary>Class constructor.</summary>
        public AbstractEditor(IDocumentFactory docFactory, IViewFactory viewFactory)
        {
            docs = new List<string>();
            m_viewFactory = viewFactory;
            m_docFactory = docFactory;
        }


        /// <summary>Activates or passivates the editor.</summary>
        /// <param name="sender">Method invocator.</param>
        /// <param name="e">Event arguments.</param>
        public virtual void ActivateChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The toolbar is enabled only while the active view is of this editor's view type, so
            // switching to another editor's view disables it.
            if (Container != null && Container.ActiveView != null && m_editorToolbar != null)
                m_editorToolbar.IsEnabled = m_viewFactory.ViewType.Equals(Container.ActiveView.GetType());
        }

        /// <summary>Called when get open documents.</summary>
        public List<string> OnGetOpenedDocuments()
        {
            // Returns null when no handler is attached. Otherwise the open documents with this
            // editor's extension are returned, sorted by their text.
            return GetOpenedDocumentsEvent == null ?  null : GetOpenedDocumentsEvent(Extention).OrderBy(oDoc => oDoc.ToString()).ToList();
        }
        /// <summary>Creates a document using the specified path.</summary>
        /// <param name="path">Document path.</param>
        /// <returns>Document created.</returns>
        public virtual IDocument CreateDocument(string path)
        {
            // The project folder is prefixed only when the path does not already contain it. The
            // comparison ignores case, so a relative name and a full path both resolve inside the
            // editor folder.
            if (!path.ToUpper().Contains(Path.ToUpper()))
                path = Paths.FormPath(Path, path);

            IDocument res = m_docFactory.Create();
            res.Editor = this;

            if (ConfigSuite.RuntimeConfiguration.Program.IsRemote)
            {
                InitFileServiceClient();

                try
                {
                    // In remote mode the existence checks go through the file service rather than
                    // the local disk, and no default name is generated, so a path that matches
                    // nothing returns null.
                    if (fileServiceClient.Exists(path))
                    {
                        _unnamedIndex = 1;
                        res = res.Open(path);
                    }
                    else if (fileServiceClient.Exists(path + "." + Extention))
                    {
                        res = res.Open(path + "." + Extention);
                    }
                    else
                    {
                        res = null;
                    }
                }
                catch
                {
                    res = null;
                }
                finally
                {
                    // The service client is closed and cleared after every remote call, whether it
                    // succeeded or threw; a new one is created for each call.
                    FinalizeFileServiceClient();
                }

                return res;
            }

            bool createdNew = false;
            Mutex m = null;

            try
            {
                if (!path.ToUpper().Contains(Path.ToUpper()))
                    path = Paths.FormPath(Path, path);

                string appName = System.IO.Path.IsPathRooted(path) ? path : System.IO.Path.GetDirectoryName(path);

                // The mutex name is the rooted path with every directory separator replaced by
                // "_", so editors creating documents under the same path share one named system
                // mutex. Constructing with initiallyOwned true grants ownership only when the
                // mutex is new; otherwise WaitOne blocks until the current owner releases it,
                // which serializes unique-name selection across processes.
                m = new Mutex(true, appName.Replace(System.IO.Path.DirectorySeparatorChar.ToString(), "_"), out createdNew);
                if (!createdNew)
                    m.WaitOne();

                res = m_docFactory.Create();
                res.Editor = this;

                if (System.IO.File.Exists(path))
                {
                    _unnamedIndex = 1;
                    res = res.Open(path);
                }
                else if (System.IO.File.Exists(path + "." + Extention))
                {
                    res = res.Open(path + "." + Extention);
                }
                else if (CanCreateDocument)
                {
                    string DocName;

                    switch (Extention)
                    {
                        // These extensions share the localized worksheet default name. Every other
                        // editor derives its default from its own name with diacritics removed,
                        // keeping the file name plain.
                        case "db":
                        case "drv":
                        case "opcdacl":
                        case "opcuacl":
                            DocName = StringTable.Driver_NewWorksheet_DefaultName;
                            break;
                        default:
                            DocName = Paths.RemoveDiacritics(Paths.getValidEditorName(Name));
                            break;
                    }

                    string docdir = DocName;

                    var docs = OnGetOpenedDocuments();
                    // The path is used here as a folder prefix and the name is appended directly,
                    // so the result is the folder plus the default name plus the counter plus the
                    // extension.
                    string newPath = path + docdir + _unnamedIndex + "." + Extention;

                    // The name must be free both on disk and among documents opened in the editor
                    // but not yet saved, since those have a path but no file. Example: with
                    // "Worksheet1.db" on disk and "Worksheet2.db" open, the loop settles on
                    // "Worksheet3.db".
                    while (System.IO.File.Exists(newPath) || (docs != null && docs.Contains(newPath)))
                    {
                        _unnamedIndex++;
                        newPath = path + docdir + _unnamedIndex + "." + Extention;
                    }

                    res.Path = newPath;
                    // The counter is shared by every editor through the static field, so it is
                    // reset after each pick to restart the next search from 1 rather than from the
                    // last number used.
                    _unnamedIndex = 1;
                }
                else
                {
                    res = null;
                }
            }
            catch
            {
                // Any failure while opening or naming yields null, which callers such as
                // CreateView treat as "no document".
                res = null;
            }
            finally
            {
                // The mutex is released in finally even when opening or naming throws, so other
                // processes waiting on the same name are not left blocked.
                if (m != null)
                {
                    m.ReleaseMutex();
                }
            }

            return res;
        }


        /// <summary>Creates a view using the specified path.</summary>
        /// <param name="path">View path.</param>
        /// <returns>View created.</returns>
        public virtual IView CreateView(string path)
        {
            IDocument doc = CreateDocument(path);
            return doc == null ? null : m_viewFactory.Create(ref doc);
        }

        /// <summary>Creates a view using the specified document.</summary>
        /// <param name="doc">View document.</param>
        /// <returns>View created.</returns>
        public virtual IView CreateView(IDocument doc)
        {
            return doc == null ? null : m_viewFactory.Create(ref doc);
        }

        /// <summary>Deletes a document using the specified path.</summary>
        /// <param name="path">Document path.</param>
        public virtual void DeleteDocument(string path)
        {
            string doc;

            doc = Paths.GetFullNameFromPath(path);

            if (doc.Contains(" Client"))
            {
                // The " Client" marker is removed where it stands, so the tag comparison below
                // matches the document name without that marker.
                doc = doc.Remove(doc.IndexOf(" Client"), " Client".Length);
            }

            IList<ITag> variables = TagManager.RetrieveAllTags(true);

            ICommURI comm = new CommURI("");
            // Every tag bound to the deleted document has its communication string and URI cleared
            // and its parent saved at once, so no tag still points to a document that is gone.
            // Names are compared without regard to case.
            foreach (ITag o in variables)
            {
                string oURI = Paths.GetFullNameFromTagCommString(o.Comm.ValueString);
                if (doc.ToUpper() == oURI.ToUpper())
                {
                    o.Comm.Value = "";
                    o.CommUri.Uri = comm.Uri;
                    o.GetParent().Save();
                }
            }
            comm.Dispose();
        }

        /// <summary>Gets the editor icon.</summary>
        public virtual object EditorIcon
        {
            get { return null; }
        }

        /// <summary>Gets or sets the target container.</summary>
        public virtual IViewContainer Container
        {
            set
            {
                // The handler is detached from the old container before the new one is attached,
                // so replacing the container never leaves ActivateChanged subscribed twice.
                if (m_container != null)
                    m_container.UnregisterOnPropertyChanged(ActivateChanged);

                m_container = value;

                if (m_container != null)
                    m_container.RegisterOnPropertyChanged(ActivateChanged);
            }
            get { return m_container; }
        }

        /// <summary>Gets or sets the target toolbar.</summary>
        public virtual ToolBar EditorToolbar
        {
            get { return m_editorToolbar; }
            set
            {
                m_editorToolbar = value;
                // We disable the toolbutton when created because we don't have selected 
                // the editor yet. The toolbutton will become enabled when the editor
                // is activated.
                if (m_editorToolbar != null)
                    m_editorToolbar.IsEnabled = false;
            }
        }

        /// <summary>Initializes the folder.</summary>
        /// <param name="path">Folder path.</param>     
        public virtual void InitializeFolder(String path) { }

        /// <summary>Renames a folder.</summary>
        /// <param name="oldPath">Old folder path.</param>
        /// <param name="newPath">New folder path.</param>
        public virtual void RenameFolder(String oldPath, String newPath, List<string> filesToRename= null) { }

        /// <summary>Can the editor save as document.</summary>
        /// <returns>True if the editor saves as document, otherwise false.</returns>
        public virtual bool CanSaveAsDocument
        {
            get { return true; }
        }

        /// <summary>Can the editor create document.</summary>
        /// <returns>True if the editor creates document, otherwise false.</returns>
        public virtual bool CanCreateDocument
        {
            get { return true; }
        }

        /// <summary>Can the editor delete document.</summary>
        /// <returns>True if the editor deletes document, otherwise false.</returns>
        public virtual bool CanDeleteDocument
        {
            get { return true; }
        }

        /// <summary>Can the editor rename file document.</summary>
        /// <returns>True if the editor renames file document, otherwise false.</returns>
        public virtual bool CanRenameDocument
        {
            get { return true; }
        }

        /// <summary>Can the editor rename folder.</summary>
        /// <returns>True if the editor renames folder, otherwise false.</returns>
        public virtual bool CanRenameFolder(String folderName, String parentPath)
        { return true; }

        /// <summary>Can the editor create a document in the folder.</summary>
        /// <returns>True if the editor can create a document in the folder, otherwise false.</returns>
        public virtual bool CanCreateFolderDoc
        { get { return true; } }

        /// <summary>Is there image association.</summary>
        /// <returns>True if the editors have images association, otherwise false.</returns>
        public virtual bool IsImages
        { get { return false; } }

        /// <summary>Is there language association.</summary>
        /// <returns>True if the editors have language association, otherwise false.</returns>
        public virtual bool IsLanguage
        { get { return false; } }

        /// <summary>Is there symbol association.</summary>
        /// <returns>True if the editors have symbol association, otherwise false.</returns>
        public virtual bool IsSymbolLibrary
        { get { return false; } }

        /// <summary>Is object deletable.</summary>
        /// <param name="sPath">Path of object</param>
        /// <returns>True if object is deletable, otherwise false.</returns>
        public virtual bool IsDeletable(String sPath)
        { return CanDeleteDocument; }

        protected virtual void LoadDocuments(String path, IList<IDocument> docs)
        {
            if (!Directory.Exists(path) || docs == null)
                return;

            if (Directory.Exists(path))
            {
                string[] subdirs = Directory.GetDirectories(path);
                if (subdirs != null)
                    foreach (string subdir in subdirs)
                        LoadDocuments(subdir, docs);

                // Subdirectories are loaded before the files of the current folder, so documents
                // in nested folders come first in the list. Documents whose Open returns null are
                // skipped.
                string[] filePaths = Directory.GetFiles(path, "*." + Extention);
                foreach (string file in filePaths)
                {
                    IDocument doc = m_docFactory.Create();
                    doc.Editor = this;
                    doc = doc.Open(file);
                    if (doc != null)
                        docs.Add(doc);
                }
            }
        }

        /// <summary>Loads all project documents.</summary>
        /// <returns>List of the loaded documents.</returns>
        public virtual IList<IDocument> LoadAllDocuments()
        {
            IList<IDocument> res = new List<IDocument>();

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                LoadDocuments(Path.Replace("\\","/"), res);
            else
                LoadDocuments(Path, res);

            return res;
        }

        public virtual String GetFilePath(String path, String filename)
        {
            String result;

            if (!Directory.Exists(path))
            {
                result = "";
                return result;
            }
            
            List <String> files = Directory.EnumerateFiles(path, "*.*", SearchOption.AllDirectories).Where(s => s.EndsWith(".gra")).ToList();

            // Only files ending in ".gra" are searched, at any depth. A missing folder or no match
            // gives an empty string.
            return files.Where(t => System.IO.Path.GetFileName(t).Equals(filename + ".gra")).FirstOrDefault() ?? "";
        }

        /// <summary>Gets all project documents.</summary>
        public virtual void GetDocuments(String path, IList<String> docs)
        {
            if (Directory.Exists(path))
            {
                string[] subdirs = Directory.GetDirectories(path);
                if (subdirs != null)
                    foreach (string subdir in subdirs)
                        GetDocuments(subdir, docs);

                string[] filePaths = Directory.GetFiles(path, "*." + Extention);
                foreach (string file in filePaths)
                    docs.Add(Paths.GetFullNameFromPath(file).Substring(DocDirectory.Length + 1));
            }
        }

        /// <summary>Gets all project documents.</summary>
        public virtual IList<String> GetAllDocuments()
        {
            IList<string> res = new List<string>();
            GetDocuments(Path, res);

            return res;
        }

        /// <summary>Gets driver groups.</summary>
        public virtual IList<String> Groups
        {
            get
            {
                IList<string> docs = GetAllDocuments();
                IList<string> res = new List<string>();
                foreach (var doc in docs)
                {
                    if (!doc.ToUpper().StartsWith("TUN___F381D1D201A24018B6CD792B2A344A37"))
                        res.Add(doc);
                }
                return res;
            }
        }

        /// <summary>Gets driver path.</summary>
        public virtual String Path
        {
            get
            {
                String res;
                try
                {
                    if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                        res = Paths.AppendProjectPath(DocDirectory).Replace("\\","/"); //add prefix for global/project folders of each editor
                    else
                        res = Paths.AppendProjectPath(DocDirectory);
                }
                catch (NotImplementedException)
                {
                    if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                        res = Paths.AppendProjectPath(Name).Replace("\\","/");
                    else
                        res = Paths.AppendProjectPath(Name);
                }
                return res;
            }
        }

        /// <summary>Gets server name.</summary>
        public virtual String Server
        {
            get
            {
                ServerType res = default(ServerType);
     
                return res.ToString();
            }
        }

        /// <summary>Updates property window content with the current selection from explorer.</summary>
        public void UpdatePropertyWindow()
        {
            if (UpdatedTagsDocumentEvent != null)
                UpdatedTagsDocumentEvent.Invoke();
        }

        public static event UpdatedTagsDocument UpdatedTagsDocumentEvent;

        public static void RegisterUpdatedTagsDocument(UpdatedTagsDocument handler)
        {
            if (UpdatedTagsDocumentEvent != null)
            {
                // Any existing registration of the same method and target is removed first, so
                // registering again never makes the handler fire twice.
                UnregisterUpdatedTagsDocument(handler);
            }

            UpdatedTagsDocumentEvent += handler;
        }


        public static void UnregisterUpdatedTagsDocument(UpdatedTagsDocument handler)
        {
            if (UpdatedTagsDocumentEvent == null) return;
            var invocationList = UpdatedTagsDocumentEvent.GetInvocationList();

            for (var i = 0; i < invocationList.Length; i++)
            {
                var @delegate = invocationList[i];

                // Delegates are matched by method and target, so a separately created delegate for
                // the same instance method still counts as the same handler.
                if (@delegate.Method != handler.Method || @delegate.Target != handler.Target) continue;

                UpdatedTagsDocumentEvent -= (UpdatedTagsDocument) @delegate;
            }
        }

        /// <summary>Checks the version.</summary>
        public void CheckVersionParent()
        {
            // The upgrade step runs only when the comparison against this assembly's file version
            // returns a negative value. The editor's own CheckVersion runs in every case.
            if (ConfigSuite.Configuration.Version.CompareVersion(FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion) < 0)
                UpgradeVersionParent();

            CheckVersion();
        }

        /// <summary>Checks the driver version.</summary>
        public virtual bool CheckVersion()
        { return false; }

        /// <summary>Upgrades the version.</summary>
        public void UpgradeVersionParent()
        { }

        /// <summary>Converts driver documents to the current driver version.</summary>
        public virtual void UpgradeVersion()
        { }

        public event UpdateMigratingDocument UpdateMigratingDocumentEvent;
        
        public void RegisterOnUpdateMigratingDocument(UpdateMigratingDocument handler)
        {
            if (UpdateMigratingDocumentEvent != null)
            {
                // Registering removes an earlier identical subscription first, so each handler is
                // called once per migration notice.
                UnregisterOnUpdateMigratingDocument(handler);
            }

            UpdateMigratingDocumentEvent += handler;
        }

        public void UnregisterOnUpdateMigratingDocument(UpdateMigratingDocument handler)
        {
            if (UpdateMigratingDocumentEvent == null) return;
            var invocationList = UpdateMigratingDocumentEvent.GetInvocationList();

            for (var i = 0; i < invocationList.Length; i++)
            {
                var @delegate = invocationList[i];

                if (@delegate.Method != handler.Method || @delegate.Target != handler.Target) continue;

                UpdateMigratingDocumentEvent -= handler;
            }
        }

        /// <summary>Called when migration is performed.</summary>
        /// <param name="fullDocumentName">Document name.</param>
        public void OnUpdateMigratingDocument(string fullDocumentName)
        {
            if (UpdateMigratingDocumentEvent != null)
                UpdateMigratingDocumentEvent(this, fullDocumentName);
        }

        /// <summary>For project tree view.</summary>
        public virtual bool IncludeInLogicalTree
        {
            get { return false; }
        }

        /// <summary>For project tree view.</summary>
        public virtual bool IncludeDocsInLogicalTree
        {
            get { return false; }
        }

        /// <summary>For project tree view.</summary>
        public virtual ELogicalTreeOrder getLogicalTreeOrder
        {
            get { return ELogicalTreeOrder.None; }
        }

        /// <summary>Gets the extension of device documents.</summary>
        public virtual string DeviceExtention
        {
            get { return "chnl"; }
        }

        /// <summary>Gets the editor icon URI.</summary>
        public virtual Uri EditorIconUri
        {
            get { return null; }
        }

        /// <summary>For picking.</summary>
        public virtual String ComboName
        {
            get { return ""; }
        }

        /// <summary>Whether the editor's documents may be edited; editors that allow it say so.</summary>
        public virtual bool IsEditable
        {
            get { return false; }
        }


        /// <summary>Update occured in explorer</summary>
        public virtual void UpdateFolderPath() { }

         /// <summary>Update occured in explorer</summary>
        public virtual void CreateDeviceDocument(string path, object info = null) { }
    }
}
