// Stand-in for AvalonDock 1.3 (outside library, not served by NuGet here): the tree node type that
// 051_AvalonDock/src/DockingTreeExtensions calls, under the names it calls.
using System.Collections.Generic;

namespace SiLUbHa5DlBDClt3Ze4N
{
	/// <summary>
	/// A node of a tree of items: its item, its children and its next sibling.
	/// </summary>
	internal class TreeNode<T>
	{
		private readonly T item;
		private readonly List<TreeNode<T>> children = new List<TreeNode<T>>();
		private TreeNode<T> parent;

		public TreeNode(T item)
		{
			this.item = item;
		}

		/// <summary>Adds a child node for the item and returns it.</summary>
		public TreeNode<T> Add(T child)
		{
			TreeNode<T> node = new TreeNode<T>(child);
			node.parent = this;
			children.Add(node);
			return node;
		}

		/// <summary>The children of this node.</summary>
		public IEnumerable<TreeNode<T>> gB6aXFXfhQY()
		{
			return children;
		}

		/// <summary>The item of this node.</summary>
		public T EbPaX4vguJL()
		{
			return item;
		}

		/// <summary>The next sibling of this node, or null.</summary>
		public TreeNode<T> K9VaXcQavMy()
		{
			if (parent == null)
				return null;
			int index = parent.children.IndexOf(this);
			return index + 1 < parent.children.Count ? parent.children[index + 1] : null;
		}
	}
}
