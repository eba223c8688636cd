/*
 * GMenu is a designer object that stores menu settings as data-contract members (config tree,
 * brushes, font, orientation) and builds a WPF Menu from them. CreateComponent creates the Menu on
 * its first call and reuses it afterwards. On each call it picks a horizontal or vertical
 * StackPanel as the items panel from the orientation selection, then passes the config's tree
 * items to FromGTree. AddMenu appends a header item to that same Menu and measures the header text
 * with System.Drawing when a font size is set, keeping the largest width and height seen.
 */
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Graphics.Objects
{
    [DataContract(Name = "GMenu", Namespace = "Graphics.Objects")]
    [AttributeHelper.AttributeDisplayName("DisplayName_GMenu")]
    public partial class GMenu : AbstractObjectWithItems, ICloneable
    {
        /// <summary>
        /// Shared by CreateComponent and AddMenu; it stays null until CreateComponent first runs,
        /// and AddMenu does nothing while it is null.
        /// </summary>
        public Menu m_oMenu;
        //Properties
        [DataMember(Name = "MenuConfig")]
        private GMenuConfig menuConfig;
        [DataMember(Name = "Background")]
        private GPropBrush backgroundBrush;
        [DataMember(Name = "Foreground")]
        private GPropBrush foregroundBrush;
        [DataMember(Name = "PressedBrush")]
        private GPropBrush pressedBrush;
        [DataMember(Name = "Format")]
        private GFont fontFormat;
        [DataMember(Name = "Orientation")]
        private GPropCombo orientationCombo = new GPropCombo()
        {
            SelectedIndex = 0
        };

        //Others
        private GBrushes brushes;
        private Dictionary<GHotKeys, List<GTreeItem>> hotKeyItems = new Dictionary<GHotKeys, List<GTreeItem>>();
        /// <summary>
        /// Running maxima that start at 0 and are raised only in AddMenu, when a measured item is
        /// larger.
        /// </summary>
        private int maxItemWidth = 0;
        private int maxItemHeight = 0;

        /// <summary>
        /// Defaults for a new menu: 200 by 200 size, white background, black foreground and gray
        /// pressed brush, with the image picker hidden for the foreground and pressed brushes.
        /// </summary>
        public GMenu()
        {
            menuConfig = new GMenuConfig();
            backgroundBrush = new GPropBrush();
            foregroundBrush = new GPropBrush();
            pressedBrush = new GPropBrush();
            fontFormat = new GFont();

            Size._Width = 200;
            Size._Height = 200;

            backgroundBrush.SelectedBrush = Brushes.White;

            foregroundBrush.ShowImage = Visibility.Collapsed;
            foregroundBrush.SelectedBrush = Brushes.Black;

            pressedBrush.SelectedBrush = Brushes.Gray;
            pressedBrush.ShowImage = Visibility.Collapsed;
        }

        #region Properties

        [Browsable(false)]
        public override string NamePrefix
        {
            get
            {
                return StringTable.GMenu_NamePrefix;
            }
        }

        [AttributeHelper.AttributeCategory("Category_Configuration")]
        [AttributeHelper.AttributeDisplayName("DisplayName_MenuConfig")]
        [AttributeHelper.AttributeDescription("Description_MenuConfig")]
        [AttributeHelper.AttributeTooltip("PropertyGrid_Config_MenuConfig")]
        [OrderCategory(1)]
        public GMenuConfig MenuConfig
        {
            get { return menuConfig; }
            set { menuConfig = value; }
        }
        [Browsable(false)]
        [AttributeHelper.AttributeDisplayName("DisplayName_Foreground")]
        [AttributeHelper.AttributeDescription("Description_ForegroundColor")]
        [AttributeHelper.AttributeTooltip("PropertyGrid_Brushes_Foreground")]
        public GPropBrush Foreground
        {
            get
            {
                return foregroundBrush;
            }
            set
            {
                SetChanging("MForeground");
                foregroundBrush = value;
                SetChanged("Foreground");
            }
        }
        [Browsable(false)]
        [AttributeHelper.AttributeDisplayName("DisplayName_BackgroundColor")]
        [AttributeHelper.AttributeDescription("Description_BackgroundColor")]
        [AttributeHelper.AttributeTooltip("PropertyGrid_Brushes_Background")]
        public GPropBrush Background
        {
            get
            {
                return backgroundBrush;
            }
            set
            {
                SetChanging("MBackground");
                backgroundBrush = value;
                SetChanged("Background");
            }
        }
        [Browsable(false)]
        [AttributeHelper.AttributeDisplayName("DisplayName_SelectedBrush")]
        [AttributeHelper.AttributeDescription("Description_SelectedBrush")]
        [AttributeHelper.AttributeTooltip("PropertyGrid_Brushes_Selected")]
        public GPropBrush PressedBrush
        {
            get
            {
                return pressedBrush;
            }
            set
            {
                SetChanging("MPressedBrush");
                pressedBrush = value;
                SetChanged("PressedBrush");
            }
        }
        [AttributeHelper.AttributeDisplayName("DisplayName_GBrushes")]
        [AttributeHelper.AttributeDescription("Description_GBrushes")]
        [AttributeHelper.AttributeTooltip("PropertyGrid_Brushes")]
        [AttributeHelper.AttributeCategory("Category_Brushes")]
        [OrderCategory(AttributeHelper.CategoryIndex.Brushes)]
        public GBrushes _Brushes
        {
            get
            {
                // After disposal this returns null instead of building a new GBrushes. Otherwise a
                // single GBrushes owned by this menu is created on first access and cached.
                if (disposed)
                    return null;

                if (brushes == null)
                    brushes = new GBrushes(this);

                return brushes;
            }
        }

        [AttributeHelper.AttributeCategory("Category_Configuration")]
        [AttributeHelper.AttributeDisplayName("DisplayName_Font")]
        [AttributeHelper.AttributeDescription("Description_Font")]
        [OrderCategory(2)]
        public GFont Format
        {
            get { return fontFormat; }
            set { fontFormat = value; }
        }

        [AttributeHelper.AttributeCategory("Category_Configuration")]
        [AttributeHelper.AttributeDisplayName("DisplayName_GMenuOrientation")]
        [AttributeHelper.AttributeDescription("Description_GMenuOrientation")]
        [AttributeHelper.AttributeTooltip("PropertyGrid_Config_MenuOrientation")]
        [OrderCategory(3)]
        public GPropCombo Orientation
        {
            get { return orientationCombo; }
            set { orientationCombo = value; }
        }

        #endregion

        protected override FrameworkElement CreateComponent()
        {
            // Returns null for a disposed object, so callers get no component.
            if (disposed)
                return null;

            FrameworkElementFactory factory;

            // Only the first call builds the Menu and gives it a default horizontal, top-aligned
            // panel. Later calls reconfigure the same instance.
            if (m_oMenu == null)
            {
                m_oMenu = new Menu();

                factory = new(typeof(StackPanel));

                factory.SetValue(StackPanel.OrientationProperty, System.Windows.Controls.Orientation.Horizontal);
                factory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
                factory.SetValue(Panel.BackgroundProperty, Brushes.Transparent);

                m_oMenu.ItemsPanel = new ItemsPanelTemplate(factory);
            }

            // The options are rebuilt from the string table on every call, so the combo always
            // shows the current localized texts.
            List<string> options = new()
            {
                StringTable.GMenuOrientation_Horizontal,
                StringTable.GMenuOrientation_Vertical
            };

            Orientation.Options = options;

            m_oMenu.Width = 200;
            m_oMenu.Height = 200;

            // The panel is vertical only when the selected value equals the localized vertical
            // text exactly. Any other value takes the horizontal branch, including a null value or
            // text from another language.
            if (Orientation.SelectedValue == StringTable.GMenuOrientation_Vertical)
            {
                // A fresh template replaces whichever panel was set before. Vertical items stack
                // left-aligned, and the menu itself is aligned left.
                factory = new(typeof(StackPanel));

                factory.SetValue(StackPanel.OrientationProperty, System.Windows.Controls.Orientation.Vertical);
                factory.SetValue(StackPanel.HorizontalAlignmentProperty, HorizontalAlignment.Left);
                factory.SetValue(Panel.BackgroundProperty, Brushes.Transparent);

                m_oMenu.ItemsPanel = new ItemsPanelTemplate(factory);
                m_oMenu.HorizontalAlignment = HorizontalAlignment.Left;
            }
            else
            {
                factory = new(typeof(StackPanel));

                factory.SetValue(StackPanel.OrientationProperty, System.Windows.Controls.Orientation.Horizontal);
                factory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
                factory.SetValue(Panel.BackgroundProperty, Brushes.Transparent);

                m_oMenu.ItemsPanel = new ItemsPanelTemplate(factory);
            }

            // The menu is filled from the config tree only after the items panel is chosen.
            FromGTree(MenuConfig.TreeViewItems);

            return m_oMenu;
        }

        public void AddMenu(string s, Style style = null)
        {
            if (m_oMenu == null)
                return;

            MenuItemSV oItem = new MenuItemSV();
            oItem.Header = s;

            // Text is measured only for a positive font size. Otherwise the item is left to WPF's
            // automatic sizing.
            if (Format.Size > 0)
            {
                // The size passes through its string form to reach a float, and GraphicsUnit.Point
                // treats it as points. For example, a size of 12 becomes 12f.
                System.Drawing.Font fontDrawing = new(Format.Family, float.Parse(Format.Size.ToString()), System.Drawing.GraphicsUnit.Point);
                // A 1 by 1 bitmap exists only to provide a Graphics context for MeasureString.
                System.Drawing.Graphics image = System.Drawing.Graphics.FromImage(new System.Drawing.Bitmap(1, 1));

                // The width comes from MeasureString for the header text, and the height from the
                // font's line height.
                oItem.Width = image.MeasureString(oItem.Header.ToString(), fontDrawing).Width;
                oItem.Height = fontDrawing.Height;

                // Convert.ToInt32 rounds to the nearest integer. For example, a measured width of
                // 83.4 against a maximum of 80 sets the maximum to 83.
                if (oItem.Width > maxItemWidth)
                    maxItemWidth = Convert.ToInt32(oItem.Width);

                if (oItem.Height > maxItemHeight)
                    maxItemHeight = Convert.ToInt32(oItem.Height);
                // The font and the Graphics object are disposed once measuring is done.
                fontDrawing.Dispose();
                image.Dispose();
            }

            // A style is applied only when the caller passes one. Otherwise the item keeps its
            // default style.
            if (style != null)
                oItem.Style = style;

            m_oMenu.Items.Add(oItem);
        }
    }
}
