using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Security;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Security;

namespace Graphics
{
    /// <summary>The handler told of each object while a screen is exported to HTML.</summary>
    public delegate void UpdateSaveHTMLObjectsHandler(string documentName, string objectName);

    /// <summary>
    /// The members of the document that its pieces use and no piece declares: handlers, names of
    /// objects, the compile of the screen logic, security, templates and the HTML export's helpers.
    /// </summary>
    public partial class GDocument
    {
        /// <summary>The name of the thread that exports screens to HTML.</summary>
        public const string SAVE_HTML_THREAD_NAME = "SaveHTMLThread";

        /// <summary>The type screen tags are declared with in generated code.</summary>
        private const string ScreenTagDefaultName = "Kernel.Tag.ScriptTagWrapper";

        /// <summary>An index that is a plain number (kept inside a tag key as it is).</summary>
        private static readonly Regex SimpleIndexRegex = new Regex(@"^\s*\d+\s*$");

        private static readonly LogicalFactory logicalFactory = new LogicalFactory();

        /// <summary>The objects in the order the runtime view stacks them (saved with the screen).</summary>
        [DataMember(Name = "RuntimeViewObjectsOrder", IsRequired = false)]
        private List<string> RuntimeViewObjectsOrder;

        private volatile bool stopRequested;
        private volatile bool compileRequested;
        private volatile bool isCompiling;
        private bool validateNames;
        private bool containsTabs;
        private CancellationTokenSource m_lIdleActions;
        private List<string> titleDependencies = new List<string>();
        private object documentHost;
        private object documentOwner;
        private object documentContext;
        private string currentObjectName = "";
        private Dictionary<string, string> htmlObjectScripts;
        private UpdateSaveHTMLObjectsHandler updateSaveHTMLObjects;

        /// <summary>Script names per script type ("IGroupScreen": "Gs1|Gs2"), as FixObjectCalls reads them.</summary>
        [Browsable(false)]
        public Dictionary<string, string> RegexObjects { get; } = new Dictionary<string, string>();

        /// <summary>Raised when the editor's view must follow a new window size.</summary>
        public event Action WindowResizeEvent;

        /// <summary>Set while the editor copies objects to the clipboard.</summary>
        [Browsable(false)]
        public bool CopyExecuted { get; set; }

        /// <summary>Set while the editor's view puts the document's objects on its surface.</summary>
        [Browsable(false)]
        public bool IsInitializingObjects { get; set; }

        /// <summary>The objects by name (grouping children included).</summary>
        [Browsable(false)]
        public Dictionary<string, IGraphicObject> GraphicObjectMap => objectsByName;

        /// <summary>Set while an undo/redo step restores the document.</summary>
        [Browsable(false)]
        public bool InUndoRedo { get; set; }

        /// <summary>The user object whose template this document is (its security applies).</summary>
        [Browsable(false)]
        public IObjectSecurity TemplateSecurity { get; set; }

        /// <summary>Set when the images of a system template are to be moved on Save As.</summary>
        [Browsable(false)]
        public bool NeedDeleteSystemImages { get; set; }

        /// <summary>Whether the window of the (user object) screen can be resized.</summary>
        [Browsable(false)]
        public bool CanResize
        {
            get => ResizeMode == GraphicsDocProperty.GraphicResizeMode.CanResize;
            set => ResizeMode = value ? GraphicsDocProperty.GraphicResizeMode.CanResize : GraphicsDocProperty.GraphicResizeMode.NoResize;
        }

        /// <summary>Whether the document is one of the templates installed with the product.</summary>
        [Browsable(false)]
        public bool IsSystemTemplate
        {
            get
            {
                string root = ConfigSuite.RuntimeConfiguration.Program.IsRemoteViewer ? Paths.RemoteSystemTemplatePath : Paths.SystemTemplatesInstallPath;
                return !string.IsNullOrEmpty(Path) && !string.IsNullOrEmpty(root) && Path.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
        }

        private List<string> ServiceList => serviceNames ??= Paths.GetServiceNames();

        /// <summary>Whether the window that shows the screen is kept in the cache.</summary>
        [Browsable(false)]
        public bool IsCached => Window != null && Window.IsCached;

        /// <summary>Runs the screen's OnOpen logic on the thread of the window that shows it.</summary>
        public void InvokeOnOpenAction()
        {
            if (Window is System.Windows.Threading.DispatcherObject shown && !shown.CheckAccess())
                shown.Dispatcher.Invoke(OnOpenGraphic);
            else
                OnOpenGraphic();
        }

        #region Handlers

        private void OnDocumentClosed(object sender, EventArgs e)
        {
            stopRequested = true;
            if (!isCompiling)
                ReleaseScriptObjects();
        }

        private void OnScreenTagChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!InUndoRedo)
                SetChanged("ScreenTag");
        }

        private void OnConfigurePermissions(LocalSecurityConfig config)
        {
            if (Thread.CurrentThread.Name == SAVE_HTML_THREAD_NAME || config == null)
                return;
            List<PermissionConfig> permissions = PermissionsOf(config);
            if (permissions != null && (config.PermissionSource == null || config.PermissionSource.Count != permissions.Count))
                config.PermissionSource = permissions;
        }

        private List<PermissionConfig> PermissionsOf(LocalSecurityConfig config)
        {
            if (config == m_oCanEditDoActionPermissions)
                return PermissionHandler.getCanEditDoActionPermissions(this);
            if (config == m_oCanOpenThisGraphicPermissions)
                return PermissionHandler.getCanOpenGraphicsPermissions(this);
            if (config == m_oCanCloseThisGraphicPermissions)
                return PermissionHandler.getCanCloseGraphicsPermissions(this);
            return null;
        }

        /// <summary>Gives the document's permission settings their lists of choices.</summary>
        public void UpdateSecurity()
        {
            if (Thread.CurrentThread.Name == SAVE_HTML_THREAD_NAME)
                return;
            foreach (LocalSecurityConfig config in new[] { m_oCanEditDoActionPermissions, m_oCanOpenThisGraphicPermissions, m_oCanCloseThisGraphicPermissions })
            {
                if (config == null)
                    continue;
                config.canUpdateSource = true;
                config.PermissionSource = PermissionsOf(config);
                config.UpdateItemsSource();
            }
        }

        /// <summary>Shows the texts of every object in the language now selected.</summary>
        private void UpdateOutdatedDocument()
        {
            foreach (IGraphicObject graphicObject in Items)
            {
                graphicObject.UpdateLanguageExpression();
                graphicObject.UpdateLanguageChanged();
            }
        }

        #endregion

        #region Names

        /// <summary>
        /// Accepts the (new) name of an object when no other object of the document uses it; the
        /// object is then found under that name.
        /// </summary>
        public bool AcceptGraphicObjectName(GValidatedPropEdit property, IGraphicObject graphicObject)
        {
            string name = !string.IsNullOrEmpty(property?.NewValue) ? property.NewValue : property?.Text;
            if (string.IsNullOrEmpty(name))
                return false;
            IGraphicObject holder = getGraphicObjectByName(name) ?? graphicObjects?.OfType<GGrouping>().Select(g => g.FindChildByName(name)).FirstOrDefault(o => o != null);
            if (holder != null && holder != graphicObject)
                return false;
            string oldName = graphicObject?.Name?.Text;
            if (graphicObject != null && oldName != name && oldName != null && objectsByName.TryGetValue(oldName, out IGraphicObject old) && old == graphicObject)
            {
                objectsByName.Remove(oldName);
                objectsByName[name] = graphicObject;
            }
            return true;
        }

        /// <summary>The first free name prefix1, prefix2, ... in the document (and in group).</summary>
        public string getNewNameForGraphicObject(string prefix, GGrouping group = null)
        {
            for (int i = 1; ; i++)
            {
                string name = prefix + i;
                if (getGraphicObjectByName(name) == null && group?.FindChildByName(name) == null
                    && (graphicObjects == null || !graphicObjects.OfType<GGrouping>().Any(g => g.FindChildByName(name) != null)))
                    return name;
            }
        }

        /// <summary>The first free name after baseName's prefix (prefix when baseName is null).</summary>
        public string getNewNameForGraphicObject(string prefix, string baseName)
        {
            return getNewNameForGraphicObject(string.IsNullOrEmpty(baseName) ? prefix : baseName.TrimEnd("0123456789".ToCharArray()), (GGrouping)null);
        }

        /// <summary>The object of that name (grouping children included), or null.</summary>
        public IGraphicObject getGraphicObjectByName(string name)
        {
            if (name == null || objectsByName == null)
                return null;
            return objectsByName.TryGetValue(name, out IGraphicObject graphicObject) ? graphicObject : null;
        }

        /// <summary>Moves the object by offset places in the document's (stacking) order.</summary>
        public void ChangeItemParent(IGraphicObject item, int offset)
        {
            int index = graphicObjects.IndexOf(item);
            if (index < 0 || offset == 0)
                return;
            int target = Math.Max(0, Math.Min(graphicObjects.Count - 1, index + offset));
            graphicObjects.RemoveAt(index);
            graphicObjects.Insert(target, item);
        }

        /// <summary>Puts the object at position in the document's (stacking) order.</summary>
        public void reorderObject(IGraphicObject graphicObject, int position)
        {
            if (!graphicObjects.Remove(graphicObject))
                return;
            graphicObjects.Insert(Math.Max(0, Math.Min(graphicObjects.Count, position)), graphicObject);
        }

        /// <summary>Takes the object out of the document; with removeNames its names (and its children's) too.</summary>
        public void removeObjectFromList(IGraphicObject graphicObject, bool removeNames)
        {
            if (graphicObject == null || graphicObjects == null || !graphicObjects.Remove(graphicObject))
                return;
            graphicObject.UnregisterOnPropertyChanged(OnSubordinatePropertyChanged);
            graphicObject.UnregisterAcceptGraphicObjectNameHandler(AcceptGraphicObjectName);
            if (removeNames)
            {
                if (graphicObject is GGrouping)
                    RemoveChildName(graphicObject);
                RemoveNameUngrouping(graphicObject);
            }
            if (graphicObject == viewElement)
                viewElement = null;
        }

        public void ClearObjectList()
        {
            (RuntimeViewObjectsOrder ??= new List<string>()).Clear();
        }

        public void FillObjectList(string objectName)
        {
            (RuntimeViewObjectsOrder ??= new List<string>()).Add(objectName);
        }

        #endregion

        #region Compile

        /// <summary>Builds and compiles the screen logic on a worker thread.</summary>
        private void CompileAsync()
        {
            compileRequested = true;
            isCompiling = true;
            Task.Run(() =>
            {
                try
                {
                    BuildLogic();
                }
                finally
                {
                    BuildCompilationUnits();
                    compileRequested = false;
                }
            });
        }

        /// <summary>
        /// Run when a compile ends: a document disposed meanwhile releases the script objects its
        /// Dispose left in place.
        /// </summary>
        private void CheckSecurity()
        {
            if (isDisposed)
                ReleaseScriptObjects();
        }

        /// <summary>Detaches and releases the compiled screen logic.</summary>
        private void ReleaseScriptObjects()
        {
            IDocumentLogic logic = DocLogic;
            DocLogic = null;
            if (graphicObjects != null)
                foreach (IGraphicObject graphicObject in graphicObjects)
                    if (graphicObject != null && graphicObject.CompiledObject == logic)
                        graphicObject.CompiledObject = null;
            (logic as IDisposable)?.Dispose();
        }

        #endregion

        #region Templates

        /// <summary>
        /// A locked template opens only under the licence it was made with or one it lists.
        /// </summary>
        public bool CanOpenTemplate()
        {
            if (!isLocked)
                return true;
            string serial = Kernel.ProjectInfo.LicenseInfo.LicenseSerialNumber;
            return serial == serialNumber || (templateSecurityItems != null && templateSecurityItems.Any(item => item.SerialNumber == serial));
        }

        /// <summary>The folder of a system template's images in the installation, or null.</summary>
        public string GetSystemImagesTemplateInstallPath()
        {
            if (!IsSystemTemplate)
                return null;
            string root = ConfigSuite.RuntimeConfiguration.Program.IsRemoteViewer ? Paths.RemoteSystemTemplatePath : Paths.SystemTemplatesInstallPath;
            string relative = System.IO.Path.ChangeExtension(Path.Substring(root.Length), null).TrimStart('\\', '/');
            return System.IO.Path.Combine(Paths.SystemImagesTemplateInstallPath, relative);
        }

        /// <summary>Saves a picture of the template under UserObjectsIcons in the project.</summary>
        public void SaveObjectIcon()
        {
            string folder = System.IO.Path.Combine(ConfigSuite.RuntimeConfiguration.Program.IsRemoteViewer ? Paths.RemoteProjectPath : Paths.ProjectPath, "UserObjectsIcons");
            System.Windows.Controls.Canvas canvas = new System.Windows.Controls.Canvas { Width = WindowSize._Width, Height = WindowSize._Height, Background = Background };
            foreach (IGraphicObject graphicObject in Items)
                if (graphicObject.Component != null && graphicObject.Component.Parent == null)
                    canvas.Children.Add(graphicObject.Component);
            canvas.Measure(new Size(canvas.Width, canvas.Height));
            canvas.Arrange(new Rect(0, 0, canvas.Width, canvas.Height));
            RenderTargetBitmap bitmap = new RenderTargetBitmap(Math.Max(1, (int)canvas.Width), Math.Max(1, (int)canvas.Height), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(canvas);
            canvas.Children.Clear();
            Directory.CreateDirectory(folder);
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (FileStream stream = File.Create(System.IO.Path.Combine(folder, FullNameDocument.Replace("\\", ".") + ".png")))
                encoder.Save(stream);
        }

        #endregion

        #region HTML export

        public void RegisterOnUpdateSaveHTMLObjects(UpdateSaveHTMLObjectsHandler handler)
        {
            updateSaveHTMLObjects -= handler;
            updateSaveHTMLObjects += handler;
        }

        public void UnregisterOnUpdateSaveHTMLObjects(UpdateSaveHTMLObjectsHandler handler)
        {
            updateSaveHTMLObjects -= handler;
        }

        /// <summary>The object being exported (told to the export's progress handler).</summary>
        private void SetCurrentObjectName(string objectName)
        {
            currentObjectName = objectName ?? "";
            if (currentObjectName.Length > 0)
                updateSaveHTMLObjects?.Invoke(FullNameDocument, currentObjectName);
        }

        /// <summary>The names of the project's scripts (services), which screen code may call.</summary>
        private void LoadScriptNames()
        {
            scriptNames ??= new List<string>();
            scriptNames.Clear();
            scriptNames.AddRange(ServiceList);
        }

        /// <summary>
        /// A service started from screen code ("MyService;") becomes a call of the web client's
        /// service runner, theService.Run("MyService").
        /// </summary>
        private static string CheckServices(string code, List<string> services)
        {
            if (string.IsNullOrEmpty(code) || services == null)
                return code;
            foreach (string service in services)
                code = Regex.Replace(code, @"(?<![\w.""])" + Regex.Escape(service) + @"\s*;", "theService.Run(\"" + service.Replace("\\", "\\\\") + "\");");
            return code;
        }

        /// <summary>theService.Run("X") in exported script: the page's RunServiceClient("X").</summary>
        private static string ParseServiceScript(string code, List<string> services)
        {
            return string.IsNullOrEmpty(code) ? code : code.Replace("theService.Run(", "RunServiceClient(");
        }

        /// <summary>
        /// The length of the screen tag reference at the start of text (#Name, its members and
        /// indexes, an assignment up to the end of the statement): up to the first character
        /// outside brackets and quotes that ends it.
        /// </summary>
        private static int FindFirstSignificantIndex(string text)
        {
            int depth = 0;
            bool quoted = false;
            for (int i = 1; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '"' && text[i - 1] != '\\')
                    quoted = !quoted;
                else if (quoted)
                    continue;
                else if (c == '[' || c == '(')
                    depth++;
                else if ((c == ']' || c == ')') && depth > 0)
                    depth--;
                else if (depth == 0 && (c == ')' || c == '\r' || c == '\n' || "+-*/%&|!<>?:{}".IndexOf(c) >= 0))
                    return i;
            }
            return text.Length;
        }

        /// <summary>
        /// Script text of the page refers to tags as the viewer names them (Kernel.Tag.ViewerTagManager
        /// reads): those become reads of the page's tag values.
        /// </summary>
        private static string ReplaceViewerTagsReferences(string script)
        {
            if (string.IsNullOrEmpty(script))
                return script;
            return Regex.Replace(script, @"(Kernel\.Tag\.)?ViewerTagManager\.GetTagProperty\(\s*(""[^""]*"")[^)]*\)(\.Value)?", "ScriptTagValues[GetKey($2)]");
        }

        /// <summary>Copies the web server's files (the page's scripts and styles) to the web folder.</summary>
        private void CopyWebServerFiles(string sourceDirectory, string webPath)
        {
            if (Directory.Exists(sourceDirectory))
                DirectoryCopy(sourceDirectory, webPath);
        }

        /// <summary>Writes the scripts the page's objects added (name: file under the web folder).</summary>
        private void GenerateWebResources(string webPath)
        {
            if (htmlObjectScripts == null)
                return;
            foreach (KeyValuePair<string, string> script in htmlObjectScripts)
            {
                string file = System.IO.Path.Combine(webPath, System.IO.Path.HasExtension(script.Key) ? script.Key : script.Key + ".js");
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
                File.WriteAllText(file, script.Value);
            }
        }

        /// <summary>
        /// Writes the scripts of the screen's net controls into the NetControl&lt;screen&gt;.js the page
        /// includes.
        /// </summary>
        private void WriteNetControlScripts(string webPath, Dictionary<string, string> netControlScripts)
        {
            if (netControlScripts == null || netControlScripts.Count == 0)
                return;
            StringBuilder scripts = new StringBuilder();
            foreach (string script in netControlScripts.Values)
                scripts.AppendLine(script);
            File.WriteAllText(System.IO.Path.Combine(webPath, "NetControl" + FullNameDocument.Replace("\\", "_") + ".js"), scripts.ToString());
        }

        /// <summary>Copies the project's images into the Images folder of the web folder.</summary>
        public static void CopyAllImages()
        {
            string source = Paths.ImagesPath;
            if (string.IsNullOrEmpty(source) || !Directory.Exists(source))
                return;
            string target = System.IO.Path.Combine(ProjectSettingsHandler.DefaultWebFolder, "Images");
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string copy = System.IO.Path.Combine(target, System.IO.Path.GetRelativePath(source, file));
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(copy));
                File.Copy(file, copy, true);
            }
        }

        /// <summary>
        /// The character tests the C#-to-script conversion counts with: generic brackets must pair
        /// before a declaration is split at its commas.
        /// </summary>
        private static class DelegateCache
        {
            internal static class DelegateCache2
            {
                internal static readonly Func<char, bool> StatementCharFilterA = c => c == '<';
                internal static readonly Func<char, bool> StatementCharFilterB = c => c == '>';
            }
        }

        /// <summary>Brackets of a call: the rest of a line after a tag read must pair them.</summary>
        private static bool IsFirstCountedChar(char c) => c == '(';

        private static bool IsSecondCountedChar(char c) => c == ')';

        #endregion
    }
}
