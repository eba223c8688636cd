/*
 * Shows a saved template document (a .tplt file) as one graphic object drawn on a WPF Canvas, and
 * stores the template reference, object tags, background, stretch and a script flag through
 * data-contract serialization. The TemplateDocument getter finds and opens the template file once
 * and caches it. CreateComponent uses that document to build the canvas: it checks permission,
 * tries a second template path, then rebuilds children from the template, sizes them and applies
 * the background. The isTemplateOpening flag is shared state: the TemplateDocument getter raises
 * it while a file is opening, and the Background and ObjectTags setters read it to hold back
 * change notification.
 */
using System.Runtime.Serialization;
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Helpers;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.Generic;
using Kernel.Tag;
using WPFHelpers.Collections;

namespace Graphics.Objects
{
    /// <summary>
    /// This class represents a objects inside other objects (templates)
    /// </summary>
    [DataContract(Name = "GUserObject",
                    Namespace = "Graphics.Objects")]
    [AttributeDisplayName("DisplayName_GUserObject")]
    public partial class GUserObject : AbstractGObjectWithActionRotatable, IEventHandler
    {
        /// <summary>
        /// Serialized template reference; its ParentName is the file name, without extension, that
        /// TemplateDocument and CreateComponent look for.
        /// </summary>
        [DataMember(Name = "TemplateParentInfo")]
        private GTemplateParent templateParentInfo;


        [DataMember(Name = "ObjectTags")]
        private GDictionaryOfObjectTags objectTags;
        [DataMember(Name = "Background")]
        private GPropBrush backgroundBrush;
        [DataMember(Name = "Stretch")]
        private GPropCombo stretchCombo;
        [DataMember(Name = "RunOnTagChangedScriptOnBeggining")]
        private GPropBool runOnTagChangedScript;
        [DataMember(Name = "TemplateParent")]
        private string templateParent;
        /// <summary>
        /// Created on the first CreateComponent call and reused after that, so later calls fill and
        /// return the same Canvas.
        /// </summary>
        private Canvas canvas;
        private GSize size;
        private bool isChangeNotifying;
        public bool IsGeneratedByDashboard;
        private PHIObservableCollectionWpf<IGraphicObject> childObjects;
        private Dictionary<ITagProperty, IEvent> tagEventMap = new Dictionary<ITagProperty, IEvent>();
        private GBrushes brushes;
        /// <summary>
        /// Cache for TemplateDocument; once set, the getter returns it without going back to disk.
        /// </summary>
        private GDocument templateDocument;
        private bool ignoreSelectionChange;
        private bool forceNotifyFlag;
        private bool isResizing;
        private bool canvasSizeUpdating;
        private bool isCanvasReady;
        private bool inUndoRedoState;
        /// <summary>
        /// True only while the TemplateDocument getter is inside Open; the Background and
        /// ObjectTags setters skip SetChanged while it is set.
        /// </summary>
        private bool isTemplateOpening;
        private Dictionary<string, string> attributes;
        private bool isSubscribed;
        private static GUserObject cachedInstance4;

        [Browsable(false)]
        public PHIObservableCollectionWpf<IGraphicObject> Children
        {
            set { childObjects = value; }
            get { return childObjects; }
        }

        [Browsable(false)]
        [AttributeDisplayName("DisplayName_BackgroundColor")]
        [AttributeDescription("Description_BackgroundColor")]
        [AttributeTooltip("PropertyGrid_Brushes_Background")]
        public GPropBrush Background
        {
            set
            {
                backgroundBrush = value;
                // The value is stored before notification, so listeners reading Background during
                // SetChanged see the new brush.
                if (isTemplateOpening == false)
                    SetChanged("UserObjectBackground");
            }
            get { return backgroundBrush; }
        }

        [AttributeCategory("Category_Info")]
        [AttributeDisplayName("DisplayName_ParentTemplate")]
        [AttributeDescription("Description_ParentTemplate")]
        [ReadOnly(true)]
        [AttributeTooltip("PropertyGrid_Info_DocumentTemplate")]
        public GTemplateParent TemplateParentInfo
        {
            set
            {
                templateParentInfo = value;
            }
            get { return templateParentInfo; }
        }

        [AttributeDisplayName("DisplayName_RunOnTagChangedScriptOnBeggining")]
        [OrderCategory(1)]
        [AttributeCategory("Category_Configuration")]
        [AttributeTooltip("PropertyGrid_Config_RunScriptsOnOpen")]
        [AttributeDescription("Description_RunOnTagChangedScriptOnBeggining")]
        public GPropBool RunOnTagChangedScriptOnBeggining
        {
            get
            {
                return runOnTagChangedScript;
            }
            set
            {
                // This is a reference comparison, so assigning the same instance returns early;
                // neither branch raises a change notification.
                if (runOnTagChangedScript == value) return;                
                runOnTagChangedScript = value;
            }

        }
        [AttributeCategory("Category_Configuration")]
        [OrderCategory(1)]
        [AttributeDisplayName("DisplayName_ObjectTags")]
        [AttributeDescription("Description_ObjectTags")]
        [AttributeTooltip("PropertyGrid_Config_ObjectTags")]
        public GDictionaryOfObjectTags ObjectTags
        {
            set
            {
                // SetChanging and SetChanged bracket the assignment; undo/redo suppresses only the
                // first, and template opening suppresses only the second.
                if (inUndoRedoState == false)
                    SetChanging("ObjectTags");
                objectTags = value;
                if (isTemplateOpening == false)
                    SetChanged("ObjectTags");
            }
            get
            {
                // Created lazily and given GetParentView, so this getter never returns null.
                if (objectTags == null)
                {
                    objectTags = new GDictionaryOfObjectTags();
                    objectTags.RegisterGetGviewEvent(GetParentView);
                }
                return objectTags;
            }
        }


        [AttributeTooltip("PropertyGrid_Config_Stretch")]
        [OrderCategory(2)]
        [AttributeCategory("Category_Configuration")]
        [AttributeDescription("Description_Stretch")]
        [AttributeDisplayName("DisplayName_Stretch")]
        public GPropCombo Stretch
        {
            get
            {
                return stretchCombo;
            }
            set
            {
                if (stretchCombo == value) return;
                stretchCombo = value;
            }
        }

        [AttributeCategory("Category_Brushes")]
        [AttributeTooltip("PropertyGrid_Brushes")]
        [OrderCategory(4)]
        [AttributeDisplayName("DisplayName_GBrushes")]
        [AttributeDescription("Description_GBrushes")]
        public GBrushes _Brushes
        {
            get
            {
                // After disposal this returns null and creates nothing; otherwise one GBrushes
                // bound to this object is created and cached.
                if (disposed) return null;
                if (brushes != null) return brushes;
                return brushes = new GBrushes(this);
            }
        }

        /// <inheritdoc/>
        [Browsable(false)]
        public bool IncludeBackground
        {
            get
            {
                // With no loadable template, the background is treated as not included.
                if (TemplateDocument == null)
                    return false;
                return TemplateDocument.IncludeBackground;
            }
        }

        /// <summary>
        /// This property loads the template document from file
        /// </summary>
        [Browsable(false)]
        public GDocument TemplateDocument
        {
            set { templateDocument = value; }

            get
            {
                if (templateDocument != null)
                    return templateDocument;

                // With no template reference there is no file name to build, so nothing is loaded
                // and nothing is cached.
                if (TemplateParentInfo == null)
                    return null;

                // A remote viewer reads templates from the remote project folder. For example,
                // ParentName "Pump" gives "<project>\Templates\Pump.tplt".
                var directory = ConfigSuite.RuntimeConfiguration.Program
                                .IsRemoteViewer
                                ? Paths.RemoteProjectPath
                                : Paths.ProjectPath;
                var templatePath = Paths.FormPath(directory, @"Templates\");
                var file = $"{templatePath}{TemplateParentInfo.ParentName}.tplt";
                // A missing file returns null without caching, so every later access checks the
                // disk again.
                if (!File.Exists(file))
                    return null;

                isTemplateOpening = true;
                // Because of the as cast, a result that is not a GDocument leaves the cache null,
                // and the next access tries again.
                templateDocument = new GDocument(true).Open(file) as GDocument;
                isTemplateOpening = false;

                return templateDocument;

            }
        }

        /// <summary>
        /// verify if can open template
        /// </summary>
        public bool CanOpenTemplate()
        {
            // With no template there is nothing to restrict, so opening is allowed.
            if (TemplateDocument != null)
                return TemplateDocument.CanOpenTemplate();
            else
                return true;

        }

        [Browsable(false)]
        public override string NamePrefix
        {
            get { return StringTable.GUserObject_NamePrefix; }
        }

        /// <summary>
        /// Builds the control in a fixed order: containers first, then permission, then template
        /// lookup, then layout from the template, then the background. Each failure case returns a
        /// Label in place of the canvas.
        /// </summary>
        protected override FrameworkElement CreateComponent()
        {
            if (disposed) return null;
            if (canvas == null)
                canvas = new Canvas();

            if (childObjects == null)
                childObjects = new PHIObservableCollectionWpf<IGraphicObject>();

            // CanOpenTemplate returns false only when a document exists, so TemplateDocument.Name
            // has a value in this message.
            if (CanOpenTemplate() == false)
                return new Label
                {
                    Content = string.Format(StringTable.TemplateSecurity_WithoutPermission, TemplateDocument.Name)
                };

            if (TemplateDocument == null)
            {
                // Second attempt when the getter found nothing: the file is looked for under
                // Paths.TemplatesPath rather than the project Templates folder.
                if (templateParentInfo != null && string.IsNullOrEmpty(templateParentInfo.ParentName) == false)
                {
                    TemplateDocument = new GDocument(true).Open(Paths.TemplatesPath + templateParentInfo.ParentName + ".tplt") as GDocument;
                }

                if (TemplateDocument == null)
                {
                    // If templateParentInfo is null, the ?. operator gives null and the formatted
                    // name is empty.
                    return new Label
                    {
                        Content = string.Format(StringTable.TemplateNotFoundException, templateParentInfo?.ParentName)
                    };
                }
            }

            // Size is read before the rebuild, and the children's width and the canvas size are
            // updated only after the children exist.
            size = GetSize(false);
            RebuildFromTemplate();
            GetCanvasObject();
            UpdateChildrenSize("Width");
            UpdateCanvasSize();

            // The background needs both a brush and a selected brush; in every other case the
            // canvas is made transparent, so a previously set background does not carry over.
            if (backgroundBrush != null && backgroundBrush.SelectedBrush != null)
            {
                backgroundBrush.UpdateImageSource();
                canvas.Background = backgroundBrush.SelectedBrush;
                backgroundBrush.CreateGifBackground(canvas);
            }
            else
            {
                canvas.Background = Brushes.Transparent;
            }

            // Child layout is synced last, after children, sizes and background are in place; the
            // same canvas field is returned.
            SyncChildLayout();
            return canvas;
        }
    }
}
