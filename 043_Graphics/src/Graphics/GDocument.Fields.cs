using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using ConfigSuite.Security;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using Kernel.Engine;
using Kernel.Logic;
using WPFHelpers.Compilers;

namespace Graphics
{
    /// <summary>
    /// The state of a screen document: its objects (and their lookup by name), title, screen
    /// tags, window size and location, cache settings, the permissions of the screen, the
    /// security items of a template (user object), and the working state of the HTML export and
    /// of the compiled screen logic.
    /// </summary>
    public partial class GDocument
    {
        // Saved with the screen.
        [DataMember(Name = "GraphicObjects")]
        private List<IGraphicObject> graphicObjects;

        [DataMember(Name = "TitleExpression")]
        private GExpr titleExpr;

        /// <summary>The title of a screen saved before titles were expressions (read once, then moved to titleExpr).</summary>
        [DataMember(Name = "Title", IsRequired = false)]
        private string title;

        [DataMember(Name = "IsVisible")]
        private bool isVisible;

        [DataMember(Name = "Zoom")]
        private double zoom;

        [DataMember(Name = "TemplateSecurityItems")]
        private List<GTemplateSecurityItem> templateSecurityItems;

        [DataMember(Name = "Cache")]
        private GPropCache propCache;

        [DataMember(Name = "ScreenTags")]
        private DictionaryOfScreenTags screenTags;

        [DataMember(Name = "WindowSize")]
        private GSize windowSize;

        [DataMember(Name = "WindowLocation")]
        private GLocation windowLocation;

        [DataMember(Name = "CanOpenThisGraphic")]
        private LocalSecurityConfig m_oCanOpenThisGraphicPermissions;

        [DataMember(Name = "CanCloseThisGraphic")]
        private LocalSecurityConfig m_oCanCloseThisGraphicPermissions;

        [DataMember(Name = "CanEditDoAction")]
        private LocalSecurityConfig m_oCanEditDoActionPermissions;

        [DataMember(Name = "Guid")]
        private Guid guid;

        [DataMember(Name = "IsLocked")]
        private bool isLocked;

        [DataMember(Name = "SerialNumber")]
        private string serialNumber;

        // Working state, rebuilt after loading.
        private Dictionary<string, IGraphicObject> objectsByName;
        private List<string> scriptNames;
        private Dictionary<string, string> nameMap;
        private List<string> referencedNames;
        private GViewElement viewElement;
        private ILogicalCompiler logicalCompiler;
        private IEngine engine;
        private IGWindow hostWindow;
        private bool isDisposed;
        private bool isDisposing;
        internal static Dictionary<Type, List<string>> m_dTypeMembers;
        private List<string> serviceNames;

        // HTML export.
        private string bodyFormString;
        private string headObjectsToLoad;
        internal string headObjectsConstructors;
        private CsToJsStructure csToJsItems;
        private CsToJsStructure mtvItemStructure;
        private CsToJs csToJsCompiler;

        /// <summary>The screen tags (tags named inside the screen, bound when it is opened).</summary>
        [Browsable(false)]
        public DictionaryOfScreenTags ScreenTags
        {
            get => screenTags;
            set => screenTags = value;
        }

        /// <summary>The screen's own element (its window properties and screen logic).</summary>
        [Browsable(false)]
        public GViewElement ViewElement => viewElement;

        [Browsable(false)]
        public GSize WindowSize
        {
            get => windowSize ??= new GSize();
            set => windowSize = value;
        }

        [Browsable(false)]
        public GLocation WindowLocation
        {
            get => windowLocation ??= new GLocation();
            set => windowLocation = value;
        }

        /// <summary>True for a template (user object) document.</summary>
        private bool isUserObject;

        [Browsable(false)]
        public bool IsUserObject
        {
            get => isUserObject;
            set => isUserObject = value;
        }

        /// <summary>The compiled logic of the screen (null until compiled).</summary>
        [Browsable(false)]
        public IDocumentLogic DocLogic { get; set; }

        /// <summary>
        /// From the screen's exported page back to the web root: "../" once per folder the screen
        /// lies in under the graphics folder ("" for a screen at the top).
        /// </summary>
        [Browsable(false)]
        public string WebRelativePath
        {
            get
            {
                if (string.IsNullOrEmpty(Path))
                    return string.Empty;
                string relative = Path.StartsWith(Kernel.Helpers.Paths.GraphicsPath, StringComparison.OrdinalIgnoreCase)
                    ? Path.Substring(Kernel.Helpers.Paths.GraphicsPath.Length)
                    : Path;
                relative = relative.Replace('\\', '/').Trim('/');
                int depth = relative.Length == 0 ? 0 : relative.Split('/').Length;
                return string.Concat(System.Linq.Enumerable.Repeat("../", depth));
            }
        }
    }
}
