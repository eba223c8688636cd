/*
 * Rebuilds the WPF Menu in m_oMenu from a TreeView, passing each top-level node's children to
 * BuildMenuEntries with one flag per top-level node.
 */
using System;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using ConfigSuite.AttributeHelper;
using System.ComponentModel.Design;
using ICSharpCode.AvalonEdit;
namespace Graphics.Objects
{
    public partial class GMenu : AbstractObjectWithItems, ICloneable
    {
        public void SyncMenu(System.Windows.Controls.TreeView treeView1)
        {
            if (m_oMenu == null)
                m_oMenu = new System.Windows.Controls.Menu();
            // Clearing first means repeated calls replace the entries rather than adding
            // duplicates.
            m_oMenu.Items.Clear();
            foreach (TreeViewItem treeViewItem in treeView1.Items)
            {
                // True if any child's GTreeItem tag has a non-empty SourceFile; one such child
                // sets it for all its siblings.
                bool bIsRoot = false;
                foreach (TreeViewItem treeViewItemMenu in treeViewItem.Items)
                {
                    if (treeViewItemMenu.Tag is GTreeItem && treeViewItemMenu.Tag != null)
                    {
                        if (!string.IsNullOrEmpty(((GTreeItem)treeViewItemMenu.Tag).SrcFile.SourceFile))
                        {
                            bIsRoot = true;
                        }
                    }
                }
                foreach (TreeViewItem treeViewItem1 in treeViewItem.Items)
                {
                    // A null first argument is passed for every child.
                    BuildMenuEntries(null, treeViewItem1, bIsRoot);
                }
            }
        }
    }
}
