/*
 * A tree view item type that adds no behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Automation;

namespace Editors;

public class FolderEditorNode : TreeViewItem
{
    public FolderEditorNode()
    {

    }
}
