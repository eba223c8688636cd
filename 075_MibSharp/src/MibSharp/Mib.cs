using System.Windows.Forms;
using MibSharp.Value;

namespace MibSharp
{
    /// <summary>
    /// Loads a MIB file into a tree view: one <see cref="MibNode"/> per object identifier, from
    /// the top of the tree (iso) down to the objects the file defines.
    /// </summary>
    public class Mib
    {
        private readonly TreeView treeView;
        private readonly MibLoader loader = new MibLoader();

        public Mib(TreeView treeView)
        {
            this.treeView = treeView;
        }

        /// <summary>
        /// Loads the file (and the modules it imports) and adds its tree to the tree view; errors
        /// are kept in the loader's log, and what could be read is shown.
        /// </summary>
        public void LoadFile(string path)
        {
            loader.Load(path);
            foreach (ObjectIdentifierValue root in loader.Roots)
                treeView.Nodes.Add(new MibNode(root));
        }
    }
}
