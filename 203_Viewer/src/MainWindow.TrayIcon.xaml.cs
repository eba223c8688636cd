/*
 * Builds the tray icon's context menus from project settings. UpdateTrayIconMenu gathers the .gra
 * files under the graphics folder and passes each one to CreateGraphicsMenu, which nests it by
 * folder. It then hands the result to ApplyTrayIconMenu. CreateResolutionMenu builds the
 * resolution choices. OnResolutionItemClick writes the chosen size into the auxiliary scaling
 * settings. The field selectedResolutionItem, shared by both, records which item is currently
 * checked.
 */
namespace Viewer
{
    using ConfigSuite.Internationalization;
    using ConfigSuite.ProjectSettings;
    using Kernel.Helpers;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Forms;

    public partial class MainWindow : System.Windows.Window, System.ComponentModel.INotifyPropertyChanged
    {
        #region Tray Icon

        private void UpdateTrayIconMenu(bool useInvokeRequired)
        {
            // Stays null unless the condition below holds; in that case ApplyTrayIconMenu receives
            // null instead of a graphics submenu.
            ToolStripMenuItem graphicsMenu = null;
            if (useInvokeRequired && ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting != null)
            {
                graphicsMenu = new(ConfigSuite.Internationalization.StringTable.Main_Graphics_Label);
                var display = ConfigSuite.ProjectSettings.ProjectSettingsHandler.ShowScreensInTrayIcon;

                var entries = new List<string>();
                // Fills entries with every matching file found in the graphics folder and its
                // subfolders.
                Paths.GetDocumentsWithSubFolders(Paths.GraphicsPath, entries, "*.gra", "");

                foreach (var entry in entries) // 相對於Paths.GraphicsPath的entry
                {
                    // When ShowScreensInTrayIcon is off, the submenu is still created but receives
                    // no entries.
                    if (display)
                    {
                        CreateGraphicsMenu(graphicsMenu, entry);
                    }
                }
            }

            ApplyTrayIconMenu(graphicsMenu, useInvokeRequired);
        }

        private ToolStripMenuItem CreateResolutionMenu()
        {
            List<ToolStripItem> items = new();
            ToolStripMenuItem menu;


            var width = ConfigSuite.ProjectSettings.ProjectSettingsHandler.ResolutionWidth;
            var height = ConfigSuite.ProjectSettings.ProjectSettingsHandler.ResolutionHeight;

            // The base resolution and the scaling modifier are checked in opposite ways, so
            // exactly one of the two starts checked, according to UsingScalingModifier.
            ToolStripMenuItem normal = new($"{width} x {height}")
            {
                Checked = !ConfigSuite.ProjectSettings.ProjectSettingsHandler.UsingScalingModifier
            };

            var scalingModifierWidth = ConfigSuite.ProjectSettings.ProjectSettingsHandler.ScalingModifierWidth;
            var scalingModifierHeight = ConfigSuite.ProjectSettings.ProjectSettingsHandler.ScalingModifierHeight;

            ToolStripMenuItem scaling = new($"{scalingModifierWidth} x {scalingModifierHeight}")
            {
                Checked = ConfigSuite.ProjectSettings.ProjectSettingsHandler.UsingScalingModifier
            };

            var resolution = new Size(ConfigSuite.ProjectSettings.ProjectSettingsHandler.ResolutionWidth, ConfigSuite.ProjectSettings.ProjectSettingsHandler.ResolutionHeight);
            var scalingModifier = new Size(ConfigSuite.ProjectSettings.ProjectSettingsHandler.ScalingModifierWidth, ConfigSuite.ProjectSettings.ProjectSettingsHandler.ScalingModifierHeight);

            normal.Click += OnResolutionItemClick;
            scaling.Click += OnResolutionItemClick;

            // Each tag holds the Size that OnResolutionItemClick reads back, so the handler never
            // parses the label text.
            normal.Tag = resolution;
            scaling.Tag = scalingModifier;

            items.Add(normal);
            items.Add(scaling);

            items.Add(new ToolStripSeparator());
            foreach (var ws in WindowSizeEntries)
            {
                // Skips window sizes that equal either top item, so a size is never listed twice.
                // For example, with a 1280 x 720 resolution, a 1280 x 720 window entry is left
                // out.
                if (ws != resolution && ws != scalingModifier)
                {
                    ToolStripMenuItem windowSizeItem = new($"{ws.Width} x {ws.Height}");
                    windowSizeItem.Tag = ws;
                    windowSizeItem.Click += OnResolutionItemClick;
                    items.Add(windowSizeItem);
                }
            }

            if (items.Count > 0)
            {
                menu = new(StringTable.Runtime_ContextMenu_ResolutionModifier);
                menu.Enabled = true;

                foreach (var item in items)
                {
                    // Records the checked top item as the current selection, so the first click on
                    // a different item can uncheck it.
                    if (item is ToolStripMenuItem && ((ToolStripMenuItem)item).Checked)
                    {
                        selectedResolutionItem = item as ToolStripMenuItem;
                    }

                    menu.DropDownItems.Add(item);
                }

                return menu;
            }

            return null;
        }

        private void OnResolutionItemClick(object sender, EventArgs e)
        {
            // 點擊解析度尺寸
            Size ws;
            // Clicks from anything other than a menu item tagged with a Size are ignored.
            if (sender is not ToolStripMenuItem menuItem || menuItem.Tag is not Size) return;

            // Clicking an unchecked item selects it. For example, clicking "1920 x 1080" sets the
            // auxiliary width to 1920 and the height to 1080, then unchecks the previous
            // selection.
            if (!menuItem.Checked)
            {
                ws = (Size)menuItem.Tag;
                ConfigSuite.ProjectSettings.ProjectSettingsHandler.AuxScalingModifierHeight = ws.Height;

                ws = (Size)menuItem.Tag;
                ConfigSuite.ProjectSettings.ProjectSettingsHandler.AuxScalingModifierWidth = ws.Width;

                menuItem.Checked = true;
                if (selectedResolutionItem != null) selectedResolutionItem.Checked = false;

                selectedResolutionItem = menuItem;
            }
            else
            {
                // Clicking the already checked item toggles it off. This resets both auxiliary
                // values to 0 and leaves no item selected.
                ConfigSuite.ProjectSettings.ProjectSettingsHandler.AuxScalingModifierHeight = 0;
                ConfigSuite.ProjectSettings.ProjectSettingsHandler.AuxScalingModifierWidth = 0;

                menuItem.Checked = false;
                selectedResolutionItem = null;
            }
        }

        private void CreateGraphicsMenu(ToolStripMenuItem menu, string path)
        {
            // The handler captures the path of this entry, so clicking it stores that path as the
            // startup screen and then restarts the application.
            void Entry_Click(object sender, EventArgs e)
            {
                ProjectSettingsHandler.StartupScreen = path;

                RestartApplication();
            }

            // A relative path containing folders becomes nested submenus. For example,
            // "Sub\\Main.gra" reuses or creates a "Sub" submenu, then adds a clickable "Main.gra"
            // under it.
            if (path.Contains('\\'))
            {
                string[] s = path.Split('\\');
                for (int i = 0; i < s.Length; i++)
                {
                    if (i == s.Length - 1)
                    {
                        var item = new ToolStripMenuItem(s[i]);
                        item.Click += Entry_Click;
                        menu.DropDownItems.Add(item);
                    }
                    else
                    {
                        ToolStripMenuItem e;

                        // Reusing an existing submenu with the same text keeps files from the same
                        // folder under one submenu.
                        if ((e = FindMenuItemByText(menu, s[i])) == null)
                        {
                            e = new ToolStripMenuItem(s[i]);
                            menu.DropDownItems.Add(e);
                        }

                        menu = e;
                    }
                }

                return;
            }

            var entry = new ToolStripMenuItem(path);
            entry.Click += Entry_Click;

            // The comparison ignores case. A null startup screen is compared as an empty string.
            // Only entries added in this top-level branch can be shown in bold.
            if (path.ToUpper() == (ConfigSuite.ProjectSettings.ProjectSettingsHandler.StartupScreen?.ToUpper() ?? ""))
            {
                entry.Font = new(entry.Font, System.Drawing.FontStyle.Bold);
            }

            menu.DropDownItems.Add(entry);
        }
        #endregion
    }
}
