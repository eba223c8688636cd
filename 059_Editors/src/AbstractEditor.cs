/*
 * Base class for editors that tie documents of one file extension to a folder inside the project.
 * CreateDocument resolves a path against Path and then either opens an existing file (tried as
 * given, then with the extension appended) or, when running locally, picks an unused name for a
 * new unnamed document. In remote mode the existence checks go through a file service client that
 * is created and closed around each call. CreateView wraps such a document with the view factory,
 * and LoadAllDocuments, GetAllDocuments and Groups walk the folder tree recursively. Events let
 * outside code supply the list of opened documents and receive tag-update and migration notices,
 * and their register methods keep each handler subscribed at most once.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Threading;
using ConfigSuite;
using Kernel;
using Kernel.Clients;
using System.Runtime.InteropServices;

namespace Editors
{
    /// <summary>
    /// Subclasses must supply Name, Extention, DocDirectory and DocumentIconUri. Nearly every other
    /// member is virtual, with permissive or empty defaults that subclasses override.
    /// </summary>
    public abstract class AbstractEditor : IEditor
    {
        /// <summary>
        /// Holds a live client only between InitFileServiceClient and FinalizeFileServiceClient
        /// inside the remote branch of CreateDocument, and is null at all other times.
        /// </summary>
        protected FileServiceClients fileServiceClient;
        public delegate List<string> GetOpenedDocumentsHandler(string extension);
        public delegate void UpdatedTagsDocument();

        protected IDocumentFactory m_docFactory;
        protected IViewFactory m_viewFactory;
        private IViewContainer m_container;
        public static IList<IEditor> SupportedServers = new List<IEditor>();
        /// <summary>
        /// Counter shared by every editor instance, since it is static. CreateDocument raises it
        /// while searching for a free unnamed file name and sets it back to 1 once a document is
        /// opened or named.
        /// </summary>
        public static int _unnamedIndex = 1;
        public IList<string> docs = new List<string>();

        public abstract string Name { get; }
        public abstract string Extention { get; }
        public abstract string DocDirectory { get; }
        public abstract Uri DocumentIconUri { get; }

        /// <summary>
        /// Any previous client is closed first, so each editor holds at most one client at a time.
        /// </summary>
        protected void InitFileServiceClient()
        {
            
            FinalizeFileServiceClient();
            fileServiceClient = new FileServiceClients();
        }

        /// <summary>
        /// Setting the field to null makes repeated calls harmless.
        /// </summary>
        protected void FinalizeFileServiceClient()
        {
            if (fileServiceClient != null)
                fileServiceClient.Close();
            fileServiceClient = null;
        }

        public event GetOpenedDocumentsHandler GetOpenedDocumentsEvent;

        public IDocumentFactory DocFactory
        {
            get { return this.m_docFactory; }
        }
        public AbstractEditor(IDocumentFactory docFactory, IViewFactory viewFactory)
        {
            this.m_docFactory = docFactory;
            this.m_viewFactory = viewFactory;
        }
        /// <summary>
        /// Returns null when nobody is subscribed. Otherwise it passes this editor's extension to
        /// the handler and returns that list sorted by string value. With several handlers, only
        /// the last one's return value is used.
        /// </summary>
        public List<string> OnGetOpenedDocuments() => GetOpenedDocumentsEvent == null ? null : GetOpenedDocumentsEvent(Extention).OrderBy(oDoc => oDoc.ToString()).ToList();
        public virtual IDocument CreateDocument(string path)
        {
            // The containment test ignores case. A path that already includes the editor folder is
            // kept as is, and any other path is combined with that folder.
            if (!path.ToUpper().Contains(this.Path.ToUpper()))
                path = Kernel.Helpers.Paths.FormPath(this.Path, path);
            IDocument doc = m_docFactory.Create();
            doc.Editor = this;

            // The remote branch never creates an unnamed document. It returns an opened document,
            // or null when neither candidate file exists or any call throws.
            if (ConfigSuite.RuntimeConfiguration.Program.IsRemote)
            {
                InitFileServiceClient();
                try
                {
                    // Prepoznavanje fajla da li je postojeci ili u momentu kreiranja
                    if (fileServiceClient.Exists(path))
                    {
                        _unnamedIndex = 1;
                        doc = doc.Open(path);
                    }
                    else
                        if (fileServiceClient.Exists(path + "." + this.Extention))
                    {
                        doc = doc.Open(path + "." + this.Extention);
                    }
                    else
                        doc = null;
                }
                catch
                {
                    doc = null;
                }
                finally
                {
                    // Runs on success and on failure, so the client never outlives this call.
                    FinalizeFileServiceClient();
                }
                return doc;
            }

            IDocument newDoc = null;
            Mutex mtx = null;
            bool createdNew = false;
            try
            {
                if (!path.ToUpper().Contains(this.Path.ToUpper()))
                    path = Kernel.Helpers.Paths.FormPath(this.Path, path);

                string oldpath = null;
                if (System.IO.Path.IsPathRooted(path))
                {
                    oldpath = path;
                }
                else
                {
                    oldpath = System.IO.Path.GetDirectoryName(path);
                }

                // The mutex name is the path with each directory separator replaced by "_". On
                // Windows, "C:\P\Screens\A" becomes "C:_P_Screens_A". Processes that use the same
                // path therefore share one named mutex.
                string mutexID = oldpath.Replace(System.IO.Path.DirectorySeparatorChar.ToString(), "_");
                // The constructor asks for initial ownership. If the mutex already existed,
                // WaitOne then blocks until its current owner releases it.
                mtx = new Mutex(true, mutexID, out createdNew);
                if (!createdNew)
                    mtx.WaitOne();

                newDoc = m_docFactory.Create();
                newDoc.Editor = this;

                // Prepoznavanje fajla da li je postojeci ili nov
                if (File.Exists(path))
                {
                    _unnamedIndex = 1;
                    newDoc = newDoc.Open(path);
                }
                else if (File.Exists(path + "." + this.Extention))
                {
                    newDoc = newDoc.Open(path + "." + this.Extention);
                }
                else if (CanCreateDocument)
                {
                    #region Temporary Unnamed Files
                    // The four listed extensions take their base name from the string table. Any
                    // other extension uses the editor's Name after getValidEditorName and
                    // RemoveDiacritics.
                    string extention = this.Extention;
                    if (extention == "db")
                        extention = ConfigSuite.Internationalization.StringTable.Driver_NewWorksheet_DefaultName;
                    else if (extention == "drv")
                        extention = ConfigSuite.Internationalization.StringTable.Driver_NewWorksheet_DefaultName;
                    else if (extention == "opcdacl")
                        extention = ConfigSuite.Internationalization.StringTable.Driver_NewWorksheet_DefaultName;
                    else if (extention == "opcuacl")
                        extention = ConfigSuite.Internationalization.StringTable.Driver_NewWorksheet_DefaultName;
                    else
                    {
                        extention = Kernel.Helpers.Paths.RemoveDiacritics(Kernel.Helpers.Paths.getValidEditorName(this.Name));
                    }

                    List<string> openedDocs = OnGetOpenedDocuments();
                    // The name is built as path + base + counter + "." + extension. For path "X",
                    // base "Screen" and extension "gra", the first try is "XScreen1.gra". If that
                    // name exists on disk or is among the opened documents, "XScreen2.gra" is
                    // tried next, and so on.
                    string newPath = path + extention + _unnamedIndex + "." + this.Extention;
                    while (File.Exists(newPath) || (openedDocs != null && openedDocs.Contains(newPath)))
                    {
                        _unnamedIndex += 1;
                        newPath = path + extention + _unnamedIndex + "." + this.Extention;
                    }
                    #endregion

                    // Only the Path of the new document is set; nothing is written to disk here.
                    newDoc.Path = newPath;
                    _unnamedIndex = 1;
                }
                else
                    newDoc = null;
            }
            catch (Exception)
            {
                // Any exception during lookup, naming or opening makes the method return null.
                newDoc = null;
            }
            finally
            {
                if (mtx != null)
                {
                    // Runs in finally, so the mutex is released even when an exception occurred.
                    mtx.ReleaseMutex();
                }
            }
            return newDoc;
        }

        public virtual IView CreateView(string path)
        {
            IDocument doc = CreateDocument(path);
            // The document is passed by ref, so the view factory can replace the local reference.
            return doc == null ? null : m_viewFactory.Create(ref doc);
        }
        public virtual IView CreateView(IDocument doc)
        {
            return doc == null ? null : m_viewFactory.Create(ref doc);
        }
        public virtual void DeleteDocument(string path)
        {
            
            // Clears the communication string of every tag whose comm value names this document,
            // and saves each tag's parent.
            string fullDocumentName = Kernel.Helpers.Paths.GetFullNameFromPath(path);
            // A CommURI built from an empty string supplies the URI given to each cleared tag. It
            // is disposed after the loop.
            IDisposable pushdocument = new Kernel.Helpers.CommURI("");
            // Strips the first " Client" occurrence, so "Pumps Client" is matched as "Pumps".
            if (fullDocumentName.Contains(" Client"))
                fullDocumentName = fullDocumentName.Remove(fullDocumentName.IndexOf(" Client"),(" Client").Length);
            using (IEnumerator<Kernel.Tag.ITag> tagsEnumerator = Kernel.Tag.TagManager.RetrieveAllTags(true).GetEnumerator())
            {
                while (tagsEnumerator.MoveNext())
                {
                    Kernel.Tag.ITag currentTag = tagsEnumerator.Current;
                    string formName = Kernel.Helpers.Paths.GetFullNameFromTagCommString(currentTag.Comm.ValueString);

                    // Tag names and the document name are compared without regard to case.
                    if (fullDocumentName.ToUpper() == formName.ToUpper())
                    {
                        currentTag.Comm.Value = "";
                        currentTag.CommUri.Uri = ((Kernel.Helpers.ICommURI)pushdocument).Uri;
                        ((Kernel.Tag.ITypeString)currentTag).GetParent().Save();
                    }
                }
            }
            ((IDisposable)pushdocument).Dispose();
            
        }
        public virtual void InitializeFolder(string path)
        {

        }
        public virtual void RenameFolder(string oldPath, string newPath, List<string> filesToRename = null)
        {

        }
        public virtual bool CanSaveAsDocument
        {
            get { return true; }
        }
        public virtual bool CanCreateDocument
        {
            get { return true; }
        }
        public virtual bool CanDeleteDocument
        {
            get { return true; }
        }
        public virtual bool CanRenameDocument
        {
            get { return true; }
        }
        public virtual bool CanRenameFolder(string folderName, string parentPath)
        {
            return true;
        }
        public virtual bool CanCreateFolderDoc
        {
            get { return true; }
        }
        public virtual bool IsImages
        {
            get { return false; }
        }
        public virtual bool IsLanguage
        {
            get { return false; }
        }
        public virtual bool IsSymbolLibrary
        {
            get { return false; }
        }
        public virtual bool IsDeletable(string sPath)
        {
            return CanDeleteDocument;
        }
        /// <summary>
        /// Depth-first walk that handles subfolders before the files of the current folder. A
        /// missing folder or a null list makes it a no-op, and files whose Open returns null are
        /// skipped.
        /// </summary>
        protected virtual void LoadDocuments(string path, IList<IDocument> docs)
        {
            if (!Directory.Exists(path)||docs==null)
                return;

            if (Directory.Exists(path))
            {
                // Enter all subdirectories
                string[] dirs = Directory.GetDirectories(path);

                if (dirs != null)
                {
                    foreach (string sdir in dirs)
                        LoadDocuments(sdir, docs);
                }

                // Load all objects in dir

                foreach (string file in Directory.GetFiles(path, "*." + this.Extention))
                {
                    IDocument doc = m_docFactory.Create();
                    doc.Editor = this;

                    doc = doc.Open(file);
                    if (doc != null)
                        docs.Add(doc);
                }
            }

        }

        public virtual IList<IDocument> LoadAllDocuments()
        {
            IList<IDocument> docs = new List<IDocument>();
            // On Linux, backslashes in Path are turned into forward slashes before the walk.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                string osPath = this.Path.Replace("\\", "/");
                LoadDocuments(osPath, docs);
            }
            else
                LoadDocuments(this.Path, docs);
            return docs;
        }
        
        public virtual string GetFilePath(string path, string filename)
        {
            string result = "";
            // Searches every subfolder for "<filename>.gra" and returns the first match. It
            // returns "" when the folder does not exist or holds no match.
            if (Directory.Exists(path))
                result = Directory.EnumerateFiles(path, "*.*", SearchOption.AllDirectories)
                .Where(t => t.EndsWith(".gra")).Where(t => System.IO.Path.GetFileName(t).Equals(filename + ".gra")).ToList().FirstOrDefault() ?? "";
            return result;
        }

        /// <summary>
        /// Collects document names rather than documents, in the same subfolders-first order as
        /// LoadDocuments.
        /// </summary>
        public virtual void GetDocuments(string path, IList<string> docs)
        {

            if (Directory.Exists(path))
            {
                // Enter all subdirectories
                string[] dirs = Directory.GetDirectories(path);

                if (dirs != null)
                {
                    foreach (string sdir in dirs)
                        GetDocuments(sdir, docs);
                }

                // Load all objects in dir
                foreach (string file in Directory.GetFiles(path, "*." + this.Extention))
                {
                    // Drops the first DocDirectory.Length + 1 characters, which expects each name
                    // to start with DocDirectory plus one separator. With DocDirectory "Screens",
                    // the name "Screens/Main" becomes "Main". A shorter name makes Substring
                    // throw.
                    docs.Add(Kernel.Helpers.Paths.GetFullNameFromPath(file).Substring(this.DocDirectory.Length + 1));
                }
            }
        }
        public virtual IList<string> GetAllDocuments()
        {
            IList<string> res = new List<string>();
            GetDocuments(this.Path, res);
            return res;
        }

        /// <summary>
        /// Scans the disk again on every read, and leaves out names whose upper-cased form starts
        /// with the fixed prefix below.
        /// </summary>
        public virtual IList<string> Groups
        {
            get
            {
                IList<string> all_groups = GetAllDocuments();

                IList<string> all_filtered_groups = new List<string>();
                foreach(string s in all_groups)
                {
                    if(!s.ToUpper().StartsWith("TUN___F381D1D201A24018B6CD792B2A344A37"))
                        all_filtered_groups.Add(s);
                }

                return all_filtered_groups;
            }
        }

        /// <summary>
        /// Combines DocDirectory with the project path. If a subclass's DocDirectory throws
        /// NotImplementedException, Name is used instead. On Linux, both results have their
        /// backslashes turned into forward slashes.
        /// </summary>
        public virtual string Path
        {
            get
            {
                try
                {
                    if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                    {

                        return Kernel.Helpers.Paths.AppendProjectPath(DocDirectory).Replace("\\", "/"); ;
                    }
                    else
                        return Kernel.Helpers.Paths.AppendProjectPath(DocDirectory); ;
                }
                catch (NotImplementedException)
                {
                    if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                        return Kernel.Helpers.Paths.AppendProjectPath(Name).Replace("\\", "/");
                    return Kernel.Helpers.Paths.AppendProjectPath(Name);
                }

            }
        }
        public virtual string Server
        {
            get
            {
                // Returns the name of the ServerType enum's default (zero) value.
                return default(Kernel.Helpers.ServerType).ToString();
            }
        }
        /// <summary>
        /// The event is static, so handlers registered through any editor instance are called.
        /// </summary>
        public void UpdatePropertyWindow()
        {
            if (UpdatedTagsDocumentEvent != null)
                UpdatedTagsDocumentEvent();
        }

        public static event UpdatedTagsDocument UpdatedTagsDocumentEvent;

        
        /// <summary>
        /// Any existing subscription of the same method on the same target is removed before
        /// adding, so repeated registration leaves one copy.
        /// </summary>
        public static void RegisterUpdatedTagsDocument(UpdatedTagsDocument handler)
        {
            if (UpdatedTagsDocumentEvent == null)
            {
                UpdatedTagsDocumentEvent = handler;
                return;
            }
            UnregisterUpdatedTagsDocument(handler);
            UpdatedTagsDocumentEvent += handler;

        }
        public static void UnregisterUpdatedTagsDocument(UpdatedTagsDocument handler)
        {
            if (UpdatedTagsDocumentEvent == null)
                return;

            // Take a snapshot of the event before we start inspecting it
            Delegate[] subscribers = UpdatedTagsDocumentEvent.GetInvocationList();

            // Check if the handler is currently subscribed
            foreach (Delegate existingHandler in subscribers)
            {
                // Matches on Method and Target rather than on delegate identity, so a new delegate
                // for the same method on the same object counts as already subscribed.
                if (existingHandler.Method == handler.Method &&
                    existingHandler.Target == handler.Target)
                {
                    UpdatedTagsDocumentEvent -= (UpdatedTagsDocument)existingHandler;
                }
            }
        }
        public void CheckVersionParent()
        {
            // Compares the configured version with this assembly's file version. A negative result
            // calls UpgradeVersionParent, which does nothing here. CheckVersion runs either way,
            // and its result is ignored.
            if (ConfigSuite.Configuration.Version.CompareVersion(System.Diagnostics.FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion) < 0)
                UpgradeVersionParent();
            CheckVersion();
        }
        public virtual bool CheckVersion()
        {
            return false;
        }
        public void UpgradeVersionParent()
        {
        }
        public virtual void UpgradeVersion()
        {
        }
        public event UpdateMigratingDocument UpdateMigratingDocumentEvent;
        /// <summary>
        /// Same at-most-once registration as RegisterUpdatedTagsDocument, but for a per-instance
        /// event.
        /// </summary>
        public void RegisterOnUpdateMigratingDocument(UpdateMigratingDocument handler)
        {
            if (UpdateMigratingDocumentEvent == null)
            {
                UpdateMigratingDocumentEvent = handler;
                return;
            }
            UnregisterOnUpdateMigratingDocument(handler);
            UpdateMigratingDocumentEvent += handler;

        }
        public void UnregisterOnUpdateMigratingDocument(UpdateMigratingDocument handler)
        {
            if (UpdateMigratingDocumentEvent == null)
                return;

            // Take a snapshot of the event before we start inspecting it
            Delegate[] subscribers = UpdateMigratingDocumentEvent.GetInvocationList();

            // Check if the handler is currently subscribed
            for (int i = 0; i < subscribers.Length; i++)
            {
                Delegate existingHandler = subscribers[i];

                // Identity is decided by method and target, as in UnregisterUpdatedTagsDocument.
                if (existingHandler.Method == handler.Method &&
                    existingHandler.Target == handler.Target)
                {
                    UpdateMigratingDocumentEvent -= (UpdateMigratingDocument)existingHandler;
                }
            }
        }
        /// <summary>
        /// Passes this editor as the sender along with the document name, and does nothing when
        /// nobody is subscribed.
        /// </summary>
        public void OnUpdateMigratingDocument(string fullDocumentName)
        {
            if (UpdateMigratingDocumentEvent == null)
                return;
            else
                UpdateMigratingDocumentEvent(this, fullDocumentName);
        }

        /// <summary>
        /// By default, neither the editor nor its documents appear in the logical tree.
        /// </summary>
        public virtual bool IncludeInLogicalTree
        {
            get { return false; }
        }
        public virtual bool IncludeDocsInLogicalTree
        {
            get { return false; }
        }

        public virtual ELogicalTreeOrder getLogicalTreeOrder
        {
            get
            {
                return ELogicalTreeOrder.None;
            }
        }

        public virtual string DeviceExtention
        {
            get
            {
                // Default extension reported for device documents; subclasses may override it.
                return "chnl";
            }
        }
        public virtual Uri EditorIconUri
        {
            get
            {
                return null;
            }
        }
        public virtual string ComboName
        {
            get
            {
                return "";
            }
        }
        /// <summary>
        /// Empty hook; subclasses that cache or rely on folder paths can override it.
        /// </summary>
        public virtual void UpdateFolderPath()
        {

        }
        /// <summary>
        /// Empty hook by default, so calling it on this base class creates nothing.
        /// </summary>
        public virtual void CreateDeviceDocument(string path, object info = null)
        {

        }
    }
}
