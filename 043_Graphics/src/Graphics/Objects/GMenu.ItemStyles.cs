/*
 * Styles and paints the menu's items, copies the menu and routes property changes. PaintHeader
 * finds the Menu inside Component, gives each top-level item the foreground, a transparent
 * background and a style from CreateItemStyle, then walks submenus through ApplyItemStyles, which
 * also sets item backgrounds. Each style's base depends on the selected index of Orientation. When
 * the menu is subscribed, a loaded item's logical unit is subscribed if needed and then executed.
 * Property changes run at once at design time and are queued on the dispatcher at runtime.
 */
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using MenuScripts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Kernel.Logic;
using ConfigSuite;
using ConfigSuite.Internationalization;

namespace Graphics.Objects
{
    /// <summary>
    /// Defines a menu inside ValroVo
    /// </summary>
    public partial class GMenu : AbstractObjectWithItems, ICloneable
    {
        /// <summary>
        /// Index 0 picks the horizontal base style and any other index picks the vertical one. Each
        /// call returns a new Style derived from that base.
        /// </summary>
        Style CreateItemStyle()
        {
            // Builds a menu item style based on the current header orientation

            Style objStyle = GetObjectStyle(Orientation.SelectedIndex == 0 ? "ValroVoMenuItemHorizontal" : "ValroVoMenuItemVertical");

            return new Style(typeof(MenuItem), objStyle);
        }

        public override void GetLogics(IList<ILogicalUnit> units)
        {
            base.GetLogics(units);
        }

        /// <summary>
        /// Does nothing unless the menu itself is subscribed. The item's Tag is cast to GTreeItem,
        /// so an item with any other Tag throws. The unit is subscribed only once, but it is
        /// executed on every load, with itself as the only argument.
        /// </summary>
        private void OnMenuItemLoaded(object sender, RoutedEventArgs e)
        {
            if (IsSubscribed)
            {
                MenuItem item = sender as MenuItem;

                if (((GTreeItem)item.Tag).Logic.LogicalUnit != null)
                {

                    if (!((GTreeItem)item.Tag).Logic.LogicalUnit.IsSubscribed)
                        ((GTreeItem)item.Tag).Logic.LogicalUnit.Subscribe(_engine, this, GetLogicID(((GTreeItem)item.Tag).Logic.LogicalUnit), true);

                    ((GTreeItem)item.Tag).Logic.LogicalUnit.Execute(new object[] { ((GTreeItem)item.Tag).Logic.LogicalUnit });
                }
            }
        }

        public override Size getDefaultSize()
        {
            return new Size(120, 20);
        }

        public override Type getScriptWrapper()
        {
            return typeof(IMenu);
        }

        public override IAbstractGObject getScriptWrapperObject()
        {
            return new MenuFontColorScript(this);
        }

        /// <summary>
        /// The property objects are cloned one by one, so the copy gets its own instances instead
        /// of the ones from base.Clone.
        /// </summary>
        public override object Clone()

        {
            GMenu retVal = (GMenu)base.Clone();

            retVal.MenuConfig = MenuConfig.Clone() as GMenuConfig;
            retVal.Format = Format.Clone() as GFont;
            retVal.Background = Background.Clone() as GPropBrush;
            retVal.Foreground = Foreground.Clone() as GPropBrush;
            retVal.PressedBrush = PressedBrush.Clone() as GPropBrush;
            retVal.Orientation = Orientation.Clone() as GPropCombo;

            return retVal;
        }

        public void PaintHeader()
        {
            Menu menu;

            // Keeps MenuConfig's font color in step with the selected foreground before any item
            // is painted.
            MenuConfig.FontColor = Foreground.SelectedBrush;

            // Component can be the Menu itself or a ContentControl that hosts it.
            if (Component is ContentControl)
                menu = (Component as ContentControl).Content as Menu;
            else
                menu = Component as Menu;

            // Leaves the items alone when the menu is empty, or when its single item is the sample
            // placeholder whose header equals the localized sample title.
            if (menu.Items.Count <= 1)
            {
                if (menu.Items.Count != 1)
                    return;

                if (((MenuItem)menu.Items[0]).Header.ToString() == StringTable.GMenu_SampleMenuItemTile)
                    return;
            }

            foreach (MenuItem menuItem in menu.Items)
            {
                // Outside runtime, top-level items are disabled.
                if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                    menuItem.IsEnabled = false;

                // The dynamic brush is used only while the menu is subscribed. Otherwise the
                // static selected brush applies.
                menuItem.Foreground = IsSubscribed && Foreground.IsDynamic ? Foreground.ConvertToBrush(true) : Foreground.SelectedBrush;

                menuItem.Background = Brushes.Transparent;

                if (menuItem.Items.Count > 0)
                {
                    ApplyItemStyles(menuItem);
                }

                if (IsSubscribed)
                {
                    if (PressedBrush.IsDynamic)
                        menuItem.Style = CreateItemStyle();
                    else
                        menuItem.Style = CreateItemStyle();
                }
                else
                {
                    menuItem.Style = CreateItemStyle();
                }
            }
        }

        /// <summary>
        /// Recurses once per nesting level. Unlike top-level items, submenu items get the
        /// configured background and a GIF background.
        /// </summary>
        private void ApplyItemStyles(MenuItem a_subMenu)
        {
            foreach (MenuItem menuItem in a_subMenu.Items)
            {
                menuItem.Foreground = IsSubscribed && Foreground.IsDynamic ? Foreground.ConvertToBrush(true) : Foreground.SelectedBrush;

                menuItem.Background = IsSubscribed && Background.IsDynamic ? Background.ConvertToBrush(true) : Background.SelectedBrush;

                backgroundBrush.CreateGifBackground(menuItem);

                if (menuItem.Items.Count > 0)
                {
                    ApplyItemStyles(menuItem);
                }

                if (IsSubscribed)
                {
                    if (PressedBrush.IsDynamic)
                        menuItem.Style = CreateItemStyle();
                    else
                        menuItem.Style = CreateItemStyle();
                }
                else
                {
                    menuItem.Style = CreateItemStyle();
                }
            }
        }

        /// <summary>
        /// At runtime the handler is queued asynchronously through BeginInvoke on DispatcherObject.
        /// When that is null, nothing runs.
        /// </summary>
        protected override void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            if (!RuntimeConfiguration.Program.IsRuntime)
            {
                HandleChildPropertyChanged(obj, e);
            }
            else
            {
                ((System.Windows.Threading.Dispatcher)DispatcherObject)?.BeginInvoke(new Action(() => HandleChildPropertyChanged(obj, e)), new object[] { });
            }
        }
    }
}
