/*
 * Lazy extension methods walk a TreeNode tree: a depth-first pre-order walk that drops nodes
 * holding a DockingManager along with their subtrees, a chain walk, and a re-yield of a node's
 * gB6aXFXfhQY sequence.
 */
using System.Collections.Generic;
using AvalonDock;
using SiLUbHa5DlBDClt3Ze4N;

namespace DockingTreeExtensions
{
	internal static class TreeExtensions
	{
		public static IEnumerable<TreeNode<T>> Descendants<T>(this TreeNode<T> a)
		{
			foreach (TreeNode<T> child in a.gB6aXFXfhQY())
			{
				// The subtree under a dropped node is skipped too, because recursion happens only
				// after the yield.
				if (child.EbPaX4vguJL() is DockingManager)
				{
					continue;
				}
				yield return child;
				foreach (TreeNode<T> descendant in child.Descendants<T>())
				{
					yield return descendant;
				}
			}
		}

		public static IEnumerable<TreeNode<T>> Following<T>(this TreeNode<T> a)
		{
			// Follows K9VaXcQavMy repeatedly until it returns null, so a itself is never yielded.
			for (TreeNode<T> sibling = a.K9VaXcQavMy(); sibling != null; sibling = sibling.K9VaXcQavMy())
			{
				yield return sibling;
			}
		}

		public static IEnumerable<TreeNode<T>> Children<T>(this TreeNode<T> a)
		{
			foreach (TreeNode<T> child in a.gB6aXFXfhQY())
			{
				yield return child;
			}
		}
	}
}
