/*
 * Editor for graphics documents and user-object templates. The constructor flag picks which kind
 * this instance serves, and that choice sets its icons, display name, extension, directory and the
 * document kind its factories build. CreateDocument resolves a path to an opened or newly named
 * document: a remote viewer fetches missing files through the file service, and local opens run
 * under a named mutex. CreateView builds its view on the result of CreateDocument. UpgradeVersion
 * runs migration passes chosen by the configured version, and sets the static IsMigrating flag
 * while documents are loaded and saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Reflection;
using System.Diagnostics;
using System.Threading;
using Editors;
using Kernel;
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.RuntimeConfiguration;
using WPFHelpers;
using System.IO;
using Kernel.Helpers;
using Kernel.Tag;
using Graphics.Objects;
using GraphicsViewBinding;

namespace Graphics
{
    /// <summary>
    /// Graph Editor
    /// </summary>
    public class GEditor : AbstractEditor
    {
		#region Member Variables

		/// <summary>
		/// Set only by the constructors, so every property answer below stays fixed for the life of
		/// the instance.
		/// </summary>
		bool m_isUserObject = false;
        /// <summary>
        /// Static, so it is shared by all GEditor instances, including the temporary template
        /// editor created during UpgradeVersion.
        /// </summary>
        static bool m_isMigrating = false;
        /// <summary>
        /// Static flag shared by every instance and exposed through IsGeneratingHTML.
        /// </summary>
        static bool m_IsGeneratingHTML = false;

		#endregion

		#region Constructor

		/// <summary>
		/// The parameterless form builds an ordinary graphics editor.
		/// </summary>
		public GEditor() : base(new GDocumentFactory(), new GraphicsViewFactory())
		{
            m_isUserObject = false;
        }

        /// <summary>
        /// Passing true builds the template editor, which uses the "tplt" extension and the
        /// "Templates" directory.
        /// </summary>
        public GEditor(bool isUserObject) : base(new GDocumentFactory(), new GraphicsViewFactory())
        {
            m_isUserObject = isUserObject;
        }

		#endregion

        public bool IsUserObject
        {
            get
            {
                return m_isUserObject;
            }
        }

		#region AbstractEditor Implementation		
		
		/// <summary>
		/// Gets the editor's icon (16*16) associated with the document
		/// </summary>
		public override object DocumentIcon
        {
			get 
			{
                // The document icon depends on the document kind, not the editor.
                if (!m_isUserObject)
                    return Res.LoadBmpPackedImage("\\Graphic.ico", "Graphics");
                else
                    return Res.LoadBmpPackedImage("\\UserObjectDoc.ico", "Graphics");
            }
        }

        /// <summary>
        /// Gets the name of this editor
        /// </summary>
        public override string Name
        {
			get 
			{
                if (!m_isUserObject)
                    return StringTable.DisplayName_GDocument;
                else
                    return StringTable.DisplayName_UserObject;
			}
		}

		/// <summary>
		/// Gets the default extention for the document handled by this editor.
		/// </summary>
		public override string Extention
        {
			// For example, an ordinary graphics editor names files "Name.gra" and a template
			// editor "Name.tplt".
			get 
			{
                if (!m_isUserObject)
                    return "gra";
                else
                    return "tplt";
			}
		}

		/// <summary>
		/// Gets the path docs handled by this editor must be saved in.
		/// </summary>
		public override string Path
		{
			get 
			{
                // Outside the remote viewer, base.Path is returned. If the base throws
                // NotImplementedException, the fallback joins the project path with the display
                // Name rather than DocDirectory.
                try
                {
                    if (!Program.IsRemoteViewer)
                       return base.Path;

                }
                catch (System.NotImplementedException ex)
                {
                    return Paths.AppendProjectPath(Name);
                }

                // Only a remote viewer reaches this point, and it roots documents under the remote
                // project path plus DocDirectory.
                return Paths.FormPath(Paths.RemoteProjectPath, DocDirectory);

			}
		}

		/// <summary>
		/// Gets the icon (16*16) for this editor
		/// </summary>
		public override object EditorIcon
        {
			get 
			{
                if (m_isUserObject)
                    return Res.LoadBmpPackedImage("\\UserObject.png", "Graphics");

                return Res.LoadBmpPackedImage("\\Editor.ico", "Graphics");
            }
		}

        /// <summary>
        /// Used by Path in the remote viewer to choose the subfolder.
        /// </summary>
        public override string DocDirectory
        {
            get
            {
                if (m_isUserObject)
                    return "Templates";

                return "Graphics";
            }
        }

        /// <summary>
        /// Indicates if the documents handled must be displayed in the logical view
        /// </summary>
        public override bool IncludeInLogicalTree => true;

        public override ELogicalTreeOrder getLogicalTreeOrder => ELogicalTreeOrder.Type;

        public override bool IncludeDocsInLogicalTree => true;
        
		/// <summary>
		/// Gets the editor's icon (16*16) associated with the document
		/// </summary>
		public override Uri DocumentIconUri
		{
			get
			{
                if (!m_isUserObject)
                    return Res.GetBmpPackedImageUri("\\Graphic.ico", "Graphics");
                else
                    return Res.GetBmpPackedImageUri("\\UserObjectDoc.ico", "Graphics");
            }
        }

		/// <summary>
		/// Gets the icon (16*16) for this editor
		/// </summary>
		public override Uri EditorIconUri
		{
			get
			{
                if (m_isUserObject)
                    return Res.GetBmpPackedImageUri("\\UserObject.png", "Graphics");

                return Res.GetBmpPackedImageUri("\\Editor.ico", "Graphics");
            }
		}
        /// <summary>
        /// Readable and writable from anywhere, so other code can tell when a migration pass is
        /// loading documents.
        /// </summary>
        public static bool IsMigrating
        {
            set
            {
                m_isMigrating = value;
            }
            get
            {
                return m_isMigrating;
            }
        }

        public static bool IsGeneratingHTML
        {
            set
            {
                m_IsGeneratingHTML = value;
            }
            get
            {
                return m_IsGeneratingHTML;
            }
        }

        /// <summary>
        /// Returns a view on the document at the given path
        /// </summary>
        /// <param name="path"></param>
        /// <returns>The requested view</returns>
        public override IView CreateView(string path)
        {
            IDocument document = null;
			// The view is built on whatever CreateDocument returns, which may be a new unnamed
			// document rather than an existing file; null is passed through.
			if ((document = CreateDocument(path)) != null)
                return (m_viewFactory as GraphicsViewFactory).Create(ref document, m_isUserObject);

			return null;
		}

        /// <summary>
        /// Returns a view on the given document
        /// </summary>
        /// <param name="doc"></param>
        /// <returns>The requested view</returns>
        public override IView CreateView(IDocument doc)
        {
            // Unlike the path overload, the given document is used as is, without resolving or
            // opening anything.
            if (doc != null)
                return (m_viewFactory as GraphicsViewFactory).Create(ref doc, m_isUserObject);

            return null;
        }

        /// <summary>
        /// Create a new document for the specific path and open it
        /// </summary>
        /// <param name="path"></param>
        /// <returns>The new IDocument</returns>
        public override IDocument CreateDocument(string path)
        {
            IDocument document;
            IDocument result = null;

            bool createMutexOk = false;
            Mutex mutex = null;

            string name;
            bool notFoundLocally = false;
            // Kept unchanged because the remote remapping below rewrites path, and the
            // file-service lookup needs the caller's form.
            string originalPath = path;

            if (Program.IsRemoteViewer)
            {
                // A remote viewer strips the local graphics root and re-roots the rest. For
                // example, GraphicsPath + "Area\\Main" becomes RemoteGraphicsPath joined with
                // "Area\\Main".
                if (path.StartsWith(Paths.GraphicsPath))
                    path = path.Substring(Paths.GraphicsPath.Length);
                path = Paths.FormPath(Paths.RemoteGraphicsPath, path);
            }

            // System templates keep their install path. Any other path that does not already
            // contain this editor's Path (compared case-insensitively) is prefixed with it.
            bool isSystemTemplate = path.StartsWith(Paths.SystemTemplatesInstallPath);
            if (!isSystemTemplate && !path.ToUpper().Contains(Path.ToUpper()))
                path = Paths.FormPath(Path, path);

            // This first document is used only by the file-service branch; the local branch
            // creates a fresh one before opening.
            document = (m_docFactory as GDocumentFactory).Create(m_isUserObject);
            document.Editor = this;

            if (Program.IsRemoteViewer)
            {
                // Remote paths get the extension appended, so "Main" is checked on disk as
                // "Main.gra".
                if (!path.EndsWith("." + Extention))
                    path = path + "." + Extention;

                if (!File.Exists(path))
                    notFoundLocally = true;
            }

            // If the file is missing locally, the service is queried with the caller's original
            // path, first bare and then with the extension. Any exception is swallowed, so the
            // unopened document created above is returned if a call throws.
            if (notFoundLocally)
            {
                path = originalPath;
                InitFileServiceClient();
                try
                {
                    if (fileServiceClient.Exists(path))
                    {
                        Editors.AbstractEditor._unnamedIndex = 1;
                        document = document.Open(path);
                    }
                    else if (fileServiceClient.Exists(path + "." + Extention))
                        document = document.Open(path + "." + Extention);
                    else
                        document = null;
                }
                catch
                {
                }
                finally
                {
                    // The client is finalized whether or not the lookup succeeded.
                    FinalizeFileServiceClient();
                }

                return document;
            }

            try
            {
                if (!isSystemTemplate && !path.ToUpper().Contains(Path.ToUpper()))
                    path = Paths.FormPath(Path, path);

                // A rooted path names the mutex itself; otherwise its directory does. Backslashes
                // are replaced because Windows reads a backslash in a mutex name as a namespace
                // separator.
                string mutexName = System.IO.Path.IsPathRooted(path) ? path : System.IO.Path.GetDirectoryName(path);
                // The mutex is requested as initially owned. If it already existed, ownership is
                // not granted, so WaitOne blocks until the other holder releases it. Opening or
                // creating the same file is therefore serialized across processes.
                mutex = new Mutex(
                    true,
                    mutexName.Replace("\\", "/"),
                    out createMutexOk);
                if (!createMutexOk)
                    mutex.WaitOne();

                document = (m_docFactory as GDocumentFactory).Create(m_isUserObject);
                document.Editor = this;

                // The exact path is tried first, then the path with the extension. A new unnamed
                // document is made only when creation is allowed and the program is not in runtime
                // mode; otherwise result stays null.
                if (File.Exists(path))
                {
                    // The shared unnamed counter is reset before an open, as in the remote branch.
                    Editors.AbstractEditor._unnamedIndex = 1;
                    result = document.Open(path);
                }
                else if (File.Exists(path + "." + Extention))
                {
                    result = document.Open(path + "." + Extention);
                }
                else if (CanCreateDocument && !Program.IsRuntime)
                {
                    List<string> openedDocuments = OnGetOpenedDocuments();

                    // The candidate name is path + the sanitized editor Name + counter +
                    // extension. If the name with counter 1 exists on disk or is already open, the
                    // counter rises to 2, and so on until the name is free.
                    name = path + Paths.RemoveDiacritics(Paths.getValidEditorName(Name)) + Editors.AbstractEditor._unnamedIndex + "." + Extention;
                    while (File.Exists(name) || (openedDocuments != null && openedDocuments.Contains(name)))
                    {
                        Editors.AbstractEditor._unnamedIndex = Editors.AbstractEditor._unnamedIndex + 1;
                        name = path + Paths.RemoveDiacritics(Paths.getValidEditorName(Name)) + Editors.AbstractEditor._unnamedIndex + "." + Extention;
                    }

                    // The document is only given the free name and is not written to disk. The
                    // shared counter then goes back to 1 for the next caller.
                    document.Path = name;
                    Editors.AbstractEditor._unnamedIndex = 1;
                    result = document;
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and give null. The finally block still releases the mutex.
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, ex);
                result = null;
            }
            finally
            {
                if (mutex != null)
                {
                    mutex.ReleaseMutex();                   
                }
            }

            return result;
        }

		#endregion

		/// <summary>
		/// Check documents to save were saved with older version
		/// </summary>
		/// <returns>true if version is older</returns>
        public override bool CheckVersion()
        {
            // Returns true when Version.CompareVersion against the executing assembly's file
            // version is negative.
            return ConfigSuite.Configuration.Version.CompareVersion(FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion) < 0 ? true : false;
        }

        /// <summary>
        /// Try to upgrade files to the current version. 
        /// </summary>
        public override void UpgradeVersion() 
        {
            // The base upgrade runs before either graphics-specific pass.
            base.UpgradeVersion();

            IList<IDocument> allFiles = null;
            IList<IDocument> allUserObjects = null;              

            // The first pass runs only when the configured version compares below 4.0.2.100.
            if (ConfigSuite.Configuration.Version.CompareVersion("4.0.2.100") < 0)
            {
                // IsMigrating is static, so other code can see a migration is underway. Exceptions
                // in this block are logged and TagManager is reset; the flag is still cleared
                // afterwards and the upgrade goes on.
                IsMigrating = true;
                try
                {
                    TagManager.Init(false, true);

                    // Load all GUserObject templates
                    //
                    allUserObjects = new GEditor(true).LoadAllDocuments(); // Opens all docs

                    if (allUserObjects != null && allUserObjects.Count > 0)
                    {
                        for (int i = 0; i < allUserObjects.Count; i++)
                        {
                            GDocument document = allUserObjects[i] as GDocument;
                            if (document == null)
                                continue;

                            OnUpdateMigratingDocument(document.FullNameDocument);

                            // Force the loading of all containers in the document
                            document.LoadAllContainers(false);

                            // Each template is saved after its containers are loaded, whether or
                            // not anything changed.
                            document.Save();
                        }
                    }

                    //  Load all GGraphiques from current directory
                    //
                    allFiles = LoadAllDocuments(); // Opens all docs

                    if (allFiles != null && allFiles.Count > 0)
                    {
                        for (int i = 0; i < allFiles.Count; i++)
                        {
                            GDocument document = allFiles[i] as GDocument;
                            if (document == null)
                                continue;

                            OnUpdateMigratingDocument(document.FullNameDocument);

                            // if document has at least a GUserObject, force it to be load
                            if (document.Items.FirstOrDefault(obj => obj is GUserObject) != null)
                            {
                                document.LoadAllContainers(true);
                                document.Save();
                            }
                        }
                    }

                    // TagManager is reset on both the success path and the error path.
                    TagManager.Reset();
                }
                catch (Exception ex)
                {
                    Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, ex);
                    TagManager.Reset();
                }
                // Cleared after the try/catch, so an error in the first pass still lets the second
                // check run.
                IsMigrating = false;
            }

            if (ConfigSuite.Configuration.Version.CompareVersion("4.0.1.3") > 0)
                return;

            try
            {
                IsMigrating = true;
                TagManager.Reload();

                // Force all documents to reload
                // This forces unresolved Tags references to be found
                allFiles = LoadAllDocuments();

                List<Editors.IDocument> allDocuments = new List<Editors.IDocument>();

                if (allFiles != null && allFiles.Count > 0)
                {
                    for (int i = 0; i < allFiles.Count; i++)
                    {
                        IDocument document = allFiles[i];

                        OnUpdateMigratingDocument(document.FullNameDocument);
                        // LoadContainer plus the discarded read of Component force each item to
                        // build, so tag references can be resolved during the reload.
                        foreach (IGraphicObject item in ((GDocument)document).Items)
                        {
                            item.LoadContainer();
                            _ = item.Component;
                        }

                        // check that tag are all connected
                        List<MultiTagViewer> T = ((GDocument)document).Items.Where(obj => obj is MultiTagViewer).Select(obj => obj as MultiTagViewer).ToList();

                        // Only documents holding at least one MultiTagViewer are queued for
                        // saving.
                        if (T.Count > 0)
                        {
                            allDocuments.Add(document);
                            T.Clear();
                        }
                    }

                    // Each queued document is saved, then UI events are pumped, then the document
                    // is disposed with any errors ignored, and its slot is cleared.
                    for (int count = 0; count < allDocuments.Count; count++)
                    {
                        allDocuments[count].Save();

                        // Lets pending UI messages run between saves.
                        WPFHelper.DoEvents();

                        try
                        {
                            allDocuments[count].Dispose();
                        }
                        catch
                        {
                        }

                        allDocuments[count] = null;
                    }
                }

                allDocuments = null;
                IsMigrating = false;
            }
            catch (Exception)
            {
                // An exception is rethrown to the caller, and IsMigrating is not cleared on that
                // path.
                throw;
            }
        }
    }
}
