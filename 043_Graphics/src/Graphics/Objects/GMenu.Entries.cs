using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Kernel.Helpers;

namespace Graphics.Objects
{
    public partial class GMenu
    {
        /// <summary>
        /// Adds the menu entry of a staging tree item (SyncMenu) under parentItem, or on the menu
        /// bar when parentItem is null, then its children. withIcons: some entry of its group has
        /// an icon, so every entry of the group gets an icon place. An entry without children runs
        /// its item's logic when clicked. The widest and tallest entry set the page's item size.
        /// </summary>
        private void BuildMenuEntries(MenuItem parentItem, TreeViewItem treeViewItem, bool withIcons)
        {
            if (m_oMenu == null)
                return;
            MenuItemSV item = new MenuItemSV { Header = treeViewItem.Header, Tag = treeViewItem.Tag };
            GTreeItem treeItem = treeViewItem.Tag as GTreeItem;
            if (withIcons)
            {
                Image icon = new Image { Width = 16, Height = 16 };
                string file = treeItem?.SrcFile?.SourceFile;
                if (!string.IsNullOrEmpty(file))
                {
                    file = Path.IsPathRooted(file) ? file : Paths.ImagesPath + file;
                    if (File.Exists(file))
                        icon.Source = new BitmapImage(new Uri(file));
                }
                item.Icon = icon;
            }

            if (Format.Size > 0 && item.Header != null)
            {
                using (System.Drawing.Font font = new System.Drawing.Font(Format.Family, (float)Format.Size, System.Drawing.GraphicsUnit.Point))
                using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(1, 1))
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    maxItemWidth = Math.Max(maxItemWidth, Convert.ToInt32(graphics.MeasureString(item.Header.ToString(), font).Width));
                    maxItemHeight = Math.Max(maxItemHeight, font.Height);
                }
            }

            if (parentItem == null)
                m_oMenu.Items.Add(item);
            else
                parentItem.Items.Add(item);

            if (treeViewItem.Items.Count == 0)
            {
                if (treeItem != null)
                    item.Click += OnMenuItemLoaded;
                return;
            }

            bool childrenWithIcons = false;
            foreach (TreeViewItem child in treeViewItem.Items)
                if (child.Tag is GTreeItem childTreeItem && !string.IsNullOrEmpty(childTreeItem.SrcFile?.SourceFile))
                    childrenWithIcons = true;
            foreach (TreeViewItem child in treeViewItem.Items)
                BuildMenuEntries(item, child, childrenWithIcons);
        }
    }
}
