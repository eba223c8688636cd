/*
 * The abstract base for graphic objects holds serialized layout, state, name, tooltip and
 * permission settings, and gives them defaults in its constructor. Two permission configs are
 * created during construction with OnConfigurePermissions as their callback. StartSecurity and
 * UpdateSecurity later fill and refresh their sources from PermissionHandler. Selection state
 * lives on the decorator and is translated to and from a brush: Red for grouped, Blue for last
 * selected, Green for selected in group, and Black for anything else. Every security method
 * returns at once on a thread named "SaveHTMLThread". Several virtual hooks do nothing here so
 * that subclasses can override them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

using Editors;
using ConfigSuite;
using ConfigSuite.Security;
using ConfigSuite.Internationalization;

using Kernel;
using Kernel.Engine;
using Kernel.Security;
using Kernel.Helpers;
using Kernel.Tag;


using Graphics.Objects.Properties;
using Graphics.Objects.Adorners;

namespace Graphics.Objects
{
    /// <summary>
    /// Abstract class for graphical objects.
    /// </summary>
    [DataContract(Name = "AbstractGObject", Namespace = "Graphics.Objects")]
    public abstract partial class AbstractGObject : AbstractPropertyContainer, IGraphicObject, ISelectable, ICloneable, IPropertyContainer, INotifyPropertyChanged, INotifyPropertyChanging, IHelpIndex, IDisposable, IReferencedObject, IObjectSecurity, IPropertyGridHelper, IRuntimeLoggerHelp, IPropertyGridActions, ICommomProperties, IPGUserObject
    {
        // xml Attributes
        #region " XML Attributes/Properties/Components "

        [DataMember(Name = "Size")]
        private GSize size = new GSize();
        [DataMember(Name = "Location")]
        private GLocation location = new GLocation();
        [DataMember(Name = "Draggable")]
        private GPropBool draggable = new GPropBool();
        [DataMember(Name = "IsEnabled")]
        private GBool isEnabled = new GBool();
        [DataMember(Name = "IsVisible")]
        private GBool isVisible = new GBool();

        /// <summary>
        /// The full name starts as null, and nothing in this class assigns it.
        /// </summary>
        [DataMember(Name = "GraphicFullName")]
        private string graphicFullName = null;

        /// <summary>
        /// The constructor creates this field and routes accepted values through
        /// validateGraphicObjectName.
        /// </summary>
        [DataMember(Name = "Name")]
        private GValidatedPropEdit name;

        #region "Help handling properties"

        [DataMember(Name = "Tooltip")]
        private GExpr tooltipExpression;

        #endregion
        [DataMember(Name = "Validated")]
        private bool isValidated;

        // Is this graphic object a child of a user object?
        [DataMember(Name = "IsUserObjectChild")]
        private bool isUserObjectChild = false;

        /// <summary>
        /// The constructor wraps this element with WrapInContentControl only when it is already
        /// non-null at construction time.
        /// </summary>
        protected FrameworkElement _component;
        protected FrameworkElement _contentControlComponent;
        // All created GraphicalObject will have a decorator 
        public DesignerItemDecorator decorator;// Capsulates the the components displayed in the workspace        

        Dictionary<string, string> customProperties;

        bool isInitialized = false;

        //--------------- Validation Events ------------------------

        #region "Events"


        private PropertyChangedEventHandler propertyChanged;
        private AcceptGraphicObjectNameHandler acceptNameHandler;
        private GetObjectStyleHandler getStyleHandler;
        private System.EventHandler renameViewItemHandler;

        #endregion

        [DataMember(Name = "ParentSecurity")]
        protected IGraphicSecurity m_ParentSecurity;
        /// <summary>
        /// Both permission configs are data members. InitializePermissions reuses an existing
        /// instance and creates one only when the field is still null.
        /// </summary>
        [DataMember(Name = "CanEditDoActionPermissions")]
        protected GLocalSecurityConfig m_oCanEditDoActionPermissions;
        [DataMember(Name = "CanEsign")]
        protected GLocalSecurityConfig m_oCanEsignPermissions;

        private int selectedIndex = -1;
        private GGrouping grouping;
        private IDocumentLogic compiledObjectValue;
        public bool disposed;
        protected IEngine _engine;
        /// <summary>
        /// The category list starts with exactly one entry, StringTable.Category_Info.
        /// </summary>
        private List<string> categories = new List<string>() { StringTable.Category_Info };
        private string description;

        #endregion

        /// <summary>
        /// Each concrete subclass builds its own WPF element here.
        /// </summary>
        protected abstract FrameworkElement CreateComponent();

        /// <summary>
        /// Constructor
        /// </summary>
        public AbstractGObject()
        {
            // The default size is 100 wide by 25 high. It is stored both as numbers and as
            // matching tag expression strings, so the two forms start out in agreement.
            size._Height = 25;
            size._Width = 100;
            size._HeightTag.Expression = "25";
            size._WidthTag.Expression = "100";

            // New objects can be dragged by default.
            draggable.Value = true;
            draggable.IsDraggable = true;

            // Enabled and visible are held as expressions, and true.ToString() yields the string
            // "True".
            isEnabled.Expression = true.ToString();
            isVisible.Expression = true.ToString();

            name = new GValidatedPropEdit();
            name.Text = "";
            // Names typed into the property pass through validateGraphicObjectName before they are
            // accepted.
            name.RegisterOnAcceptValue(new AcceptValueHandler(validateGraphicObjectName));

            // Tooltips accept string constants and double tag identifiers but reject numeric
            // constants. They are also language-aware.
            tooltipExpression = new GExpr();
            tooltipExpression.AcceptStringConstants = true;
            tooltipExpression.AcceptNumericConstants = false;
            tooltipExpression.AcceptDoubleTagIdentifier = true;
            tooltipExpression.PropertyName = "Tooltip";
            tooltipExpression.HasLanguage = true;

            // Permission configs are set up before any component wrapping, so they exist for the
            // rest of construction.
            InitializePermissions();

            if (_component != null)
            {
                WrapInContentControl();
            }
        }


        /// <summary>
        /// Initializes the permission configurations
        /// </summary>
        private void InitializePermissions()
        {
            // On the HTML-saving thread the configs are never created and stay null.
            // UpdateSecurity null-checks them for this reason, and the other security methods bail
            // out on the same thread.
            if (System.Threading.Thread.CurrentThread.Name == "SaveHTMLThread")
            {
                return;
            }

            if (m_oCanEditDoActionPermissions == null)
            {
                m_oCanEditDoActionPermissions = new GLocalSecurityConfig(EPermissionType.CanEditDoAction);
            }
            // This subscribes OnConfigurePermissions so the config can ask this object for its
            // permission list. The handler is added on each call, and the constructor calls this
            // method once.
            m_oCanEditDoActionPermissions.canUpdateSource = true;
            m_oCanEditDoActionPermissions.ConfigurePermissionsEvent += new ConfigurePermissionsHandler(OnConfigurePermissions);

            if (m_oCanEsignPermissions == null)
            {
                m_oCanEsignPermissions = new GLocalSecurityConfig(EPermissionType.CanEsign);
            }
            m_oCanEsignPermissions.canUpdateSource = true;
            m_oCanEsignPermissions.ConfigurePermissionsEvent += new ConfigurePermissionsHandler(OnConfigurePermissions);
        }


        // Starts security
        public void StartSecurity()
        {
            if (System.Threading.Thread.CurrentThread.Name == "SaveHTMLThread")
            {
                return;
            }

            // Permissions are only pulled into the item sources once the object belongs to a
            // document. Before that, the call is a no-op.
            if (ParentDocument == null)
            {
                return;
            }

            m_oCanEditDoActionPermissions.UpdateItemsSource();
            m_oCanEsignPermissions.UpdateItemsSource();
        }

        // Permission configuration callback.
        private void OnConfigurePermissions(LocalSecurityConfig config)
        {
            if (System.Threading.Thread.CurrentThread.Name == "SaveHTMLThread")
            {
                return;
            }

            List<PermissionConfig> permissions = null;
            EPermissionType type = config.Type;

            // The cached source is replaced only when it is missing or its count differs. For
            // example, a cached list of 3 entries is kept when 3 entries are fetched, even if
            // their contents changed.
            if (type == EPermissionType.CanEditDoAction)
            {
                permissions = Kernel.Security.PermissionHandler.getCanEditDoActionPermissions(this);
                if (m_oCanEditDoActionPermissions.PermissionSource == null
                    || m_oCanEditDoActionPermissions.PermissionSource.Count != permissions.Count)
                {
                    m_oCanEditDoActionPermissions.PermissionSource = permissions;
                }
            }
            else if (type == EPermissionType.CanEsign)
            {
                // The same count-based check is applied to the e-sign permission list.
                permissions = Kernel.Security.PermissionHandler.getCanEsignPermissions(this);
                if (m_oCanEsignPermissions.PermissionSource == null
                    || m_oCanEsignPermissions.PermissionSource.Count != permissions.Count)
                {
                    m_oCanEsignPermissions.PermissionSource = permissions;
                }
            }
        }

        /// <summary>
        ///  Specifies the permission sources for the security configuration
        /// </summary>
        public void UpdateSecurity()
        {
            // Unlike the callback, this method always replaces both sources with freshly fetched
            // lists and refreshes their items. It skips any config that is null.
            List<PermissionConfig> permissions = null;

            if (System.Threading.Thread.CurrentThread.Name == "SaveHTMLThread")
            {
                return;
            }

            if (m_oCanEditDoActionPermissions != null)
            {
                permissions = Kernel.Security.PermissionHandler.getCanEditDoActionPermissions(this);
                m_oCanEditDoActionPermissions.canUpdateSource = true;
                m_oCanEditDoActionPermissions.PermissionSource = permissions;
                m_oCanEditDoActionPermissions.UpdateItemsSource();
            }

            if (m_oCanEsignPermissions != null)
            {
                permissions = Kernel.Security.PermissionHandler.getCanEsignPermissions(this);
                m_oCanEsignPermissions.canUpdateSource = true;
                m_oCanEsignPermissions.PermissionSource = permissions;
                m_oCanEsignPermissions.UpdateItemsSource();
            }
        }

        /// <summary>
        /// This is a no-op hook for subclasses that keep derived point data.
        /// </summary>
        public virtual void RecalculatePoints()
        {
            //do nothing
        }

        /// <summary>
        /// Move the marker following the move of the object
        /// </summary>
        /// <param name="offsetX">X axis offset</param>
        /// <param name="offsetY">Y axis offset</param>
        public virtual void MoveMarkers(double offsetX = 0, double offsetY = 0)
        {
            //do nothing
        }

        // Gets the stroke-markers of the resize decorator
        public Brush GetStrokeMarker()
        {
            // Without a decorator the marker is Black, which is the same colour the Normal state
            // maps to.
            if (decorator == null)
            {
                return Brushes.Black;
            }
            return StateToBrush(decorator.State);
        }

        /// <summary>
        /// Sets the stroke-markers of the resize decorator to the specified brush
        /// </summary>
        /// <param name="brush"></param>
        public virtual void SetStrokeMarker(Brush brush)
        {
            if (decorator == null)
            {
                return;
            }

            // The brush is mapped back to a state, and ChangeState is called only when that state
            // actually differs from the current one.
            SelectedObjectState state = ResolveSelectedState(brush);
            if (decorator.State == state)
            {
                return;
            }
            decorator.ChangeState(state);
        }

        // Gets the state based on the stroke-marker
        private SelectedObjectState ResolveSelectedState(Brush brush)
        {
            SelectedObjectState state = SelectedObjectState.Normal;

            // The comparison is by reference against the static Brushes instances. A separately
            // created red SolidColorBrush therefore does not match and falls through to Normal.
            if (brush == Brushes.Red)
            {
                state = SelectedObjectState.Grouped;
            }
            else if (brush == Brushes.Blue)
            {
                state = SelectedObjectState.LastSelected;
            }
            else if (brush == Brushes.Green)
            {
                state = SelectedObjectState.SelectedInGroup;
            }

            return state;
        }

        // Gets the stroke-marker for the state
        private Brush StateToBrush(SelectedObjectState state)
        {
            // This is the inverse of ResolveSelectedState. For example, Grouped becomes Red and
            // Red resolves back to Grouped. Any unlisted state becomes Black.
            Brush brush = Brushes.Black;

            if (state == SelectedObjectState.Grouped)
            {
                brush = Brushes.Red;
            }
            else if (state == SelectedObjectState.LastSelected)
            {
                brush = Brushes.Blue;
            }
            else if (state == SelectedObjectState.SelectedInGroup)
            {
                brush = Brushes.Green;
            }

            return brush;
        }

        /// <summary>
        /// Gets the resize decorator
        /// </summary>
        /// <returns></returns>
        public DesignerItemDecorator GetDecorator()
        {
            // This returns null until DefineDecorator has been called.
            return this.decorator;
        }

        /// <summary>
        /// Defines the resize decorator of the object
        /// </summary>
        /// <param name="decorator">The resize decorator</param>
        public void DefineDecorator(DesignerItemDecorator decorator)
        {
            // The first decorator assigned wins, and later calls leave it unchanged. There is no
            // way to replace it here except by writing the public field directly.
            if (this.decorator == null)
            {
                this.decorator = decorator;
            }
        }

        /// <summary>
        /// Allows to set a grid reference to a property:
        /// Sets a reference to a grid into the property, so the grid will be updated when
        /// the property is changed
        /// </summary>
        public virtual void UpdateReadOnlyComponents()
        {
            //do nothing
        }
    }
}
