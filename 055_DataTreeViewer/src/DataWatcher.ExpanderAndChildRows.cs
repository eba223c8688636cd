/*
 * Keeps the data watcher's expanded tree rows up to date. A left mouse-down on the expander of a
 * collapsed row registers BackgroundNode_PropertyChanged on that row's node. When that node later
 * changes while expanded, each child row is refreshed. Tag and one-dimension vector rows go
 * through UpdateTag. String rows drop their old tag events and get a fresh asynchronous event
 * subscribed to the matching tag property. RefreshChildRows rebuilds a node's child rows and
 * collapses the node if it ends up with no children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Aga.Controls;
using Aga.Controls.Tree;
using Kernel;
using Kernel.Engine;
using Kernel.Tag;
using WPFHelpers;

namespace DataTreeViewer;

public partial class DataWatcher : UserControl, IEventHandler
{
	private void OnExpanderMouseDown(object sender, MouseButtonEventArgs e)
	{
		// check if left click on node is on expander of a collapsed node
		RowExpander expander = sender as RowExpander;
		if (expander == null)
		{
			return;
		}
		ToggleButton button = WPFHelper.FindVisualChild<ToggleButton>(expander);
		if (button == null )
		{
			return;
		}
		bool? isExpandable = button.IsChecked;
		// IsChecked false means the row is still collapsed, so the handler is only registered when
		// a click is about to expand it.
		if (isExpandable == null || isExpandable == true)
		{
			return;
		}
		TreeListItem row = WPFHelper.GetVisualParent<TreeListItem>(expander);
		if (row == null)
		{
			return;
		}
		row.Node.RegisterOnPropertyChanged(BackgroundNode_PropertyChanged);
	}

	private void BackgroundNode_PropertyChanged(object sender,PropertyChangedEventArgs e)
	{
		// Changes to IsExpandable are ignored; any other property name triggers the refresh.
		if (e.PropertyName == "IsExpandable")
		{
			return;
		}
		//refresh values of node
		TreeNode node = sender as TreeNode;
		ITagEvent tagEvent = null;
		if (node == null)
		{
			return;
		}
		if (!node.IsExpanded)
		{
			return;
		}
		IEnumerator enumerator = node.Children.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				TreeNode Node = (TreeNode)enumerator.Current;
				RowStruct tagDetails = (RowStruct)Node.Tag;
				if (tagDetails.rowType == RowStructType.ITag || tagDetails.rowType == RowStructType.Vector1Dim)
				{
					UpdateTag(tree.Rows.IndexOf(Node));
					continue;
				}
				if (tagDetails.type != typeof(string))
				{
					continue;
				}
				string propertyName = tagDetails.tagName.Replace(".", "");
				tagFullName = "";
				string tagName = BuildTagFullName(Node);
				// Removes the last occurrence of the row's own name and a leading "@" to get the
				// owning tag name, e.g. "@PumpSpeed" with row name "Speed" becomes "Pump".
				int p_qualifierIndex = tagName.LastIndexOf(tagDetails.tagName);
				if (p_qualifierIndex != -1)
				{
					tagName = tagName.Remove(p_qualifierIndex, tagDetails.tagName.Length);
				}
				if (tagName.StartsWith("@"))
				{
					tagName = tagName.Substring(1);
				}
				//search the tag row above this row
				RowStruct parentData = tagDetails.parent;
				// If an ITag row exists further up the parent chain, this row is refreshed through
				// UpdateTag instead of getting its own subscription.
				while (parentData != null && parentData.rowType != RowStructType.ITag)
				{
					parentData = parentData.parent;
				}
				if (parentData != null)
				{
					UpdateTag(tree.Rows.IndexOf(Node));
					continue;
				}
				try
				{
					ITag t = (ITag)ViewerTagManager.GetFakeTag(ViewerTagManager.GetTagType(tagName));
					if (t == null)
					{
						continue;
					}
					int tagProperty = t.GetPropertyIndex(propertyName.ToUpper());
					ITagProperty prop = ViewerTagManager.GetTagProperty($"{tagName};{tagProperty}",false);
					if (prop == null)
					{
						continue;
					}
					// Each old event is unsubscribed from its previous property only while the
					// runtime is running, with errors swallowed. It is disposed either way, then
					// the list is discarded.
					if (tagDetails.tagEvent != null && tagDetails.tagEvent.Count > 0)
					{
						for (int i = 0; i < tagDetails.tagEvent.Count; i++)
						{
							tagEvent = tagDetails.tagEvent[i];
							ITagProperty oldProp = null;
							try
							{
								if (tagDetails.rowType == RowStructType.Vector1Dim)
								{
									oldProp = ViewerTagManager.GetDynamicVectorSize(tagEvent.Tag.ToString());
								}
								else
								{
									oldProp = ViewerTagManager.GetTagProperty(tagEvent.Tag.ToString(), false);
								}
								if (oldProp != null && IsRunTimeRunning())
								{
									oldProp.Subscribe(tagEvent, false, false);
								}
							}
							catch (Exception) { }
							tagEvent.Dispose();
						}
						tagDetails.tagEvent.Clear();
						tagDetails.tagEvent = null;
					}
					// The new event carries this row as Info and this control as its handler, and
					// the row value is seeded from the property's current ValueScript.
					tagDetails.tagEvent = new List<ITagEvent>();
					tagEvent = (ITagEvent)eventFactory.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
					tagEvent.Info = tagDetails;
					tagEvent.Handler = this;
					tagEvent.Tag = prop.Tag;
					prop.Subscribe(tagEvent, true, false);
					tagDetails.tagEvent.Add(tagEvent);
					tagDetails.value = (string)prop.ValueScript;
				}
				catch (Exception) { }
			}
		}
		finally
		{
			// A non-generic IEnumerator need not be IDisposable, so it is disposed only when the
			// concrete enumerator implements it.
			if (enumerator is IDisposable disposable)
			{
				disposable.Dispose();
			}
		}
	}

	private void RefreshChildRows(TreeNode node)
	{
		if (!node.IsExpanded)
		{
			return;
		}
		if (node.Children.Count == 0)
		{
			// Children are created on demand; if none come back, the node is marked not expanded
			// so the expander shows collapsed.
			tree.CreateChildrenNodes(node);
			if (node.Children.Count == 0)
			{
				node.IsExpandedOnce = false;
				tree.SetIsExpanded(node, false);
			}
		}
		if (node.Children.Count > 0)
		{
			int index = tree.Rows.IndexOf(node.Children[0]);
			// An index of -1 means the children have no rows in the list, so nothing is removed or
			// rebuilt.
			if (index >= 0)
			{
				int count = CountVisibleNodes(node);
				node.Children.Clear();
				// Removes the rows counted by CountVisibleNodes starting at the first child's row,
				// then recreates the children; only ITag children are refreshed afterwards.
				tree.Rows.RemoveRange(index, count);
				tree.CreateChildrenNodes(node);
				foreach (TreeNode child in node.Children)
				{
					if (((RowStruct)child.Tag).rowType == RowStructType.ITag)
					{
						UpdateTag(tree.Rows.IndexOf(child));
					}
				}
			}
		}
		if (node.Children.Count == 0)
		{
			node.IsExpandedOnce = false;
			tree.SetIsExpanded(node, false);
		}
	}
}
