/*
 * GTab holds the editable configuration of a tab object: brushes, orientation choices, a tab
 * configuration, corner radius, spacing, font, cache settings and scroll flags. Only fields marked
 * DataMember are saved by the data contract serializer; the runtime tab control, item lists, maps
 * and selection state are not. The constructor gives every serialized property a default so the
 * property grid has something to edit straight away. Setters report edits through the inherited
 * SetChanging and SetChanged, but some assign silently, and the TabConfig setter calls BuildTabs.
 * Subscriptions to SelectionChanged are updated lock-free with compare-and-swap loops.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Design;
using System.Printing;
using System.Runtime.Serialization;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;

using Editors;
using System.Threading;
using ConfigSuite;
using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;
using Microsoft.Windows.Controls.PropertyGrid.Attributes;

namespace Graphics.Objects
{
    [DataContract(Name = "GTab", Namespace = "Graphics.Objects")]
    [AttributeHelper.AttributeDisplayName("DisplayName_GTab")]
    public partial class GTab : AbstractGObjectWithoutAction, ICloneable
    {
        /// <summary>
        /// Runtime list of tab items; it has no DataMember attribute, so it is not serialized and
        /// starts out null after deserialization.
        /// </summary>
        private ObservableCollection<TabItem> tabItems;

        #region Events

        //Selection Changed
        private SelectionChangedEventHandler selectionChangedHandler;
        /// <summary>
        /// Custom accessors replace the default event field so that handlers can be added and
        /// removed from several threads without a lock.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged
        {
            add
            {
                // Takes a snapshot of the current delegate. Combine builds a new delegate, and
                // CompareExchange stores it only if the field still holds the snapshot. Otherwise
                // CompareExchange returns the newer value, and the loop retries with it, so a
                // concurrent add is never lost.
                SelectionChangedEventHandler handler = this.selectionChangedHandler;
                SelectionChangedEventHandler handler2;
                do
                {
                    handler2 = handler;
                    handler = Interlocked.CompareExchange(ref this.selectionChangedHandler, (SelectionChangedEventHandler)System.Delegate.Combine(handler2, value), handler);
                }
                while ((object)handler != (object)handler2);
            }
            remove
            {
                // Same compare-and-swap retry as add. Delegate.Remove returns null once the last
                // handler is removed, so the field goes back to null when there are no
                // subscribers.
                SelectionChangedEventHandler handler = this.selectionChangedHandler;
                SelectionChangedEventHandler handler2;
                do
                {
                    handler2 = handler;
                    handler = Interlocked.CompareExchange(ref this.selectionChangedHandler,
                        (SelectionChangedEventHandler)System.Delegate.Remove(handler2, value), handler);
                }
                while ((object)handler != (object)handler2);
            }
        }
        #endregion

        #region Attributes

        #region Graphics Properties
        //Background
        [DataMember(Name = "Background")] 
        private GPropBrush backgroundBrush;
        //Foreground
        [DataMember(Name = "Foreground")]
        private GPropBrush foregroundBrush;
        //Orientation
        [DataMember(Name = "Orientation")] 
        private GPropCombo orientationCombo;
        //Tab Config
        [DataMember(Name = "Config")]
        private GTabConfig config;
        //BackgroundHeader
        [DataMember(Name = "BackgroundHeader")] 
        private GPropBrush backgroundHeaderBrush;
        //Corner Radius
        [DataMember(Name = "CornerRadius")] 
        private GCornerRadius buttonCornerRadius; 
        //Spacing
        [DataMember(Name = "Spacing")] 
        private GCornerRadius spacing;
        //Font
        [DataMember(Name = "Format")] 
        private GFont formatFont;
        //Cache
        [DataMember(Name = "Cache")] 
        private GPropCache cache;

        /// <summary>
        /// Wrapper built on first read of _Brushes. It is not a DataMember, so it is rebuilt after
        /// loading instead of being restored.
        /// </summary>
        private Properties.GBrushes brushesSet;
        #endregion

        //Scrolls
        [DataMember(Name = "HorizontalScroll")]
        protected GPropBool m_bHorizontalScroll;
        /// <summary>
        /// Scroll flags are protected rather than private so derived classes can reach them. They
        /// are still saved under the names HorizontalScroll and VerticalScroll.
        /// </summary>
        [DataMember(Name = "VerticalScroll")]
        protected GPropBool m_bVerticalScroll;

        /// <summary>
        /// Backing field for IsCaching. It and the runtime fields that follow carry no DataMember,
        /// so they reset to their defaults when an instance is deserialized.
        /// </summary>
        private bool caching;
        private bool isLoaded;
        private bool layoutPending;
        /// <summary>
        /// Public runtime tab control instance; it is not part of the saved state.
        /// </summary>
        public TabControlSV m_oTab;
        private List<string> SpanIds = new List<string>();
        private List<string> orientationLabels = new List<string>();
        private List<string> documentNames;
        private string headObjectsConstructors = "";
        private string emptyText = "";
        private Dictionary<string, string> stringMap;
        private Dictionary<Properties.GHotKeys, List<int>> HotKeyTabIndexes;
        /// <summary>
        /// Public and not serialized, so a loaded object starts with 0 here.
        /// </summary>
        public int m_iLastSelectedIndex;
        #endregion

        #region Constructor
        /// <summary>
        /// Runs only for new instances. The data contract serializer does not call constructors, so
        /// loaded objects get their values from the stored DataMember fields instead.
        /// </summary>
        public GTab()
            : base()
        {
            #region Background

            this.backgroundBrush = new GPropBrush();
            // Default tab body background is white.
            backgroundBrush.SelectedBrush = System.Windows.Media.Brushes.White;
            #endregion

            #region Foreground
            this.foregroundBrush = new GPropBrush();
            // Only the foreground brush hides its image option; the other brushes keep the
            // GPropBrush default.
            this.foregroundBrush.ShowImage = Visibility.Collapsed;
            foregroundBrush.SelectedBrush = System.Windows.Media.Brushes.Black;
            #endregion

            #region Tab Orientation
            this.orientationCombo = new GPropCombo();
            List<String> sOption = new List<string>();
            // Option order fixes the indices: Top is option 0 and Left is option 1. Reordering
            // these lines changes which stored selection maps to which orientation.
            sOption.Add(StringTable.DisplayName_Top);
            sOption.Add(StringTable.DisplayName_Left);
            this.orientationCombo.Options = sOption;
            #endregion

            #region Tab Config
            this.config = new GTabConfig();
            // The initial object size of 200 by 200 is set on the inherited Size here, next to the
            // tab config creation.
            Size._Width = 200;
            Size._Height = 200;
            #endregion

            #region BackgroundHeader

            this.backgroundHeaderBrush = new GPropBrush();
            // Transparent by default, so the selected header shows whatever lies beneath it until
            // a brush is chosen.
            backgroundHeaderBrush.SelectedBrush = System.Windows.Media.Brushes.Transparent;
            #endregion

            #region Corner Radius
            this.buttonCornerRadius = new GCornerRadius();
            // Button corners start square (radius 0).
            buttonCornerRadius.CornerRadius = 0;
            #endregion

            #region Spacing
            this.spacing = new GCornerRadius();
            // Spacing reuses GCornerRadius as its value holder and starts at 0.
            spacing.CornerRadius = 0;
            #endregion

            #region Font

            this.formatFont = new GFont();
            #endregion

            #region Cache
            // Cache property built with the argument 2, passed through as given.
            this.cache = new GPropCache(2);
            #endregion

            // Scroll
            this.m_bHorizontalScroll = new GPropBool();
            // Both scroll flags take whatever default GPropBool's constructor gives them.
            this.m_bVerticalScroll = new GPropBool();
        }
        #endregion

        #region Accessors
        #region Graphic Properties
        #region Cache
        [AttributeHelper.AttributeCategory("Category_Info")]
        [AttributeHelper.OrderCategory(6)]
        [AttributeHelper.AttributeDisplayName("DisplayName_Cache"),
        AttributeHelper.AttributeDescription("Description_Cache")]
        [AttributeHelper.AttributeTooltip("PropertyGrid_Info_Cache")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [ExpandableObject]
        [AttributeHelper.IsChildCategorized(false)]
        public GPropCache Cache
        {
            // The setter skips the equality check and SetChanging that the brush setters use. It
            // reports a change on every assignment, even when the same object is set again.
            get { return this.cache; }
            set
            {
                this.cache = value;
                SetChanged("Cache");
            }
        }
        #endregion

        #region Foreground

        [AttributeHelper.AttributeDescription("Description_ForegroundColor")]
        [AttributeHelper.AttributeDisplayName("DisplayName_Foreground")]
        [AttributeHelper.AttributeTooltip("PropertyGrid_Brushes_Foreground")]
        [Browsable(false)]
        public GPropBrush Foreground
        {
            get { return this.foregroundBrush; }
            set
            {
                // An equal brush returns early, so assigning an identical brush raises no change
                // notification.
                if (this.foregroundBrush.CompareTo(value) == 0)
                {
                    return;
                }

                // SetChanging runs before the field is replaced, and SetChanged runs after it. The
                // changing key "GTabForeground" differs from the changed name "Foreground", and
                // both strings are passed as they are.
                base.SetChanging("GTabForeground");

                this.foregroundBrush = value;
                SetChanged("Foreground");
            }
        }
        #endregion

        #region Background
        [AttributeHelper.AttributeDisplayName("DisplayName_BackgroundColor")]
        [AttributeHelper.AttributeDescription("Description_BackgroundColor")]
        [AttributeHelper.AttributeTooltip("PropertyGrid_Brushes_Background")]
        [Browsable(false)]
        public GPropBrush Background
        {
            get { return this.backgroundBrush; }
            set
            {
                // Same early return on an equal brush as Foreground.
                if (this.backgroundBrush.CompareTo(value) == 0)
                {
                    return;
                }

                // Changing key "GTabBackground" is paired with the changed name "Background".
                base.SetChanging("GTabBackground");

                backgroundBrush = value;
                SetChanged("Background");
            }
        }
        #endregion

        #region BackgroundHeader
        [AttributeHelper.AttributeDisplayName("DisplayName_SelectedTabHeaderBackground")]
        [AttributeHelper.AttributeDescription("Description_HeaderBackground")]
        [AttributeHelper.AttributeTooltip("PropertyGrid_Brushes_SelectedTabHeader")]
        [Browsable(false)]
        public GPropBrush BackgroundHeader
        {
            get { return this.backgroundHeaderBrush; }
            set
            {
                // Same comparison guard, but here the changing and changed names are both
                // "BackgroundHeader".
                if (this.backgroundHeaderBrush.CompareTo(value) == 0)
                {
                    return;
                }

                base.SetChanging("BackgroundHeader");

                this.backgroundHeaderBrush = value;
                SetChanged("BackgroundHeader");
            }
        }
        #endregion

        #region Brushes
        [AttributeHelper.AttributeCategory("Category_Brushes")]
        [AttributeHelper.OrderCategory((AttributeHelper.CategoryIndex.Brushes))]
        [AttributeHelper.AttributeDisplayName("DisplayName_GBrushes")]
        [AttributeHelper.AttributeDescription("Description_GBrushes")]
        [AttributeHelper.AttributeTooltip("PropertyGrid_Brushes")]
        public Properties.GBrushes _Brushes
        {
            get
            {
                // After disposal this returns null instead of creating a wrapper, so callers
                // reading _Brushes on a disposed object must handle null.
                if (!disposed)
                {
                    if (this.brushesSet == null)
                    {
                        // Created once and cached, with this object passed in; later reads return
                        // the same instance.
                        this.brushesSet = new Properties.GBrushes(this);
                    }
                    return brushesSet;
                }
                return null;
            }
        }
        #endregion

        #region TabConfig
        [AttributeHelper.AttributeTooltip("PropertyGrid_Config_TabConfig")]
        [AttributeHelper.AttributeDisplayName("DisplayName_TabConfig")]
        [AttributeHelper.OrderCategory(1)]
        [AttributeHelper.AttributeDescription("Description_TabConfig")]
        [AttributeHelper.AttributeCategory("Category_Configuration")]
        public GTabConfig TabConfig
        {
            get { return this.config; }
            set
            {
                // No equality check and no SetChanged here; the tabs are rebuilt through BuildTabs
                // on every assignment, even with the same config.
                this.config = value;
                BuildTabs();
            }
        }
        #endregion
        #region TabOrientation
        [AttributeHelper.AttributeTooltip("PropertyGrid_Config_Orientation")]
        [AttributeHelper.AttributeDisplayName("DisplayName_Orientation")]
        [AttributeHelper.OrderCategory(2)]
        [AttributeHelper.AttributeDescription("Description_TabOrientation")]
        [AttributeHelper.AttributeCategory("Category_Configuration")]
        public GPropCombo Orientation
        {
            get { return this.orientationCombo; }
            set
            {
                // Replaces the combo object as a whole and notifies unconditionally; picking a
                // different option inside the existing combo does not pass through this setter.
                this.orientationCombo = value;
                SetChanged("Orientation");
            }
        }
        #endregion

        #region Scroll
        [AttributeHelper.AttributeTooltip("PropertyGrid_Config_HorizontalScroll")]
        [AttributeHelper.AttributeDisplayName("DisplayName_THorizontalScroll")]
        [AttributeHelper.OrderAttribute(10)]
        [AttributeHelper.OrderCategory(3)]
        [AttributeHelper.AttributeCategory("Category_Configuration")]
        [AttributeHelper.AttributeDescription("Description_THorizontalScroll")]
        public virtual GPropBool HorizontalScroll
        {
            get { return this.m_bHorizontalScroll; }
            set
            {
                // Notifies on every assignment; no comparison with the previous flag.
                this.m_bHorizontalScroll = value;
                SetChanged("HorizontalScroll");
            }
        }

        [AttributeHelper.AttributeTooltip("PropertyGrid_Config_VerticalScroll")]
        [AttributeHelper.AttributeDisplayName("DisplayName_TVerticalScroll")]
        [AttributeHelper.OrderAttribute(11)]
        [AttributeHelper.OrderCategory(4)]
        [AttributeHelper.AttributeCategory("Category_Configuration")]
        [AttributeHelper.AttributeDescription("Description_TVerticalScroll")]
        public virtual GPropBool VerticalScroll
        {
            get { return this.m_bVerticalScroll; }
            set
            {
                this.m_bVerticalScroll = value;
                SetChanged("VerticalScroll");
            }
        }
        #endregion

        #region CornerRadius
        [AttributeHelper.AttributeTooltip("PropertyGrid_Config_CornerRadius")]
        [AttributeHelper.AttributeDisplayName("DisplayName_ButtonCornerRadius")]

        [AttributeHelper.OrderCategory(5)]
        [AttributeHelper.AttributeCategory("Category_Configuration")]
        [AttributeHelper.AttributeDescription("Description_ButtonCornerRadius")]
        public GCornerRadius CornerRadius
        {
            get { return this.buttonCornerRadius; }
            // Assigns without SetChanging or SetChanged, so nothing is notified when the radius
            // object is replaced.
            set { this.buttonCornerRadius = value; }
        }
        #endregion

        #region Spacing
        [AttributeHelper.AttributeTooltip("PropertyGrid_Config_Spacing")]
        [AttributeHelper.AttributeDisplayName("DisplayName_Spacing")]
        [AttributeHelper.OrderCategory(6)]
        [AttributeHelper.AttributeDescription("Description_Spacing")]
        [AttributeHelper.AttributeCategory("Category_Configuration")]
        public GCornerRadius Spacing
        {
            get { return this.spacing; }
            // Like CornerRadius, a silent assignment with no change notification.
            set { this.spacing = value; }
        }
        #endregion

        #region Format
        [AttributeHelper.AttributeDescription("Description_Font")]
        [AttributeHelper.AttributeDisplayName("DisplayName_Font")]
        [AttributeHelper.OrderCategory(7)]
        [AttributeHelper.AttributeCategory("Category_Configuration")]
        public GFont Format
        {
            get { return this.formatFont; }
            set
            {
                // The font is replaced without any change notification.
                this.formatFont = value;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Hidden from the property grid; it is a plain wrapper over the non-serialized caching
        /// flag, so it is false after loading.
        /// </summary>
        [Browsable(false)]
        public bool IsCaching
        {
            get { return this.caching; }
            set { this.caching = value; }
        }

        #region Not in Support
        [Browsable(false)]
        public override string NamePrefix
        {
            // The prefix comes from the localized string table, so it follows the current UI
            // culture.
            get { return StringTable.GTab_NamePrefix; }
        }
        #endregion
        #endregion
    }
}
