// Stand-in for AvalonDock 1.3 (outside library, not served by NuGet here): only the members this product calls.
using System;
using System.Windows;
using System.Windows.Controls;

namespace AvalonDock
{
	/// <summary>
	/// States of a <see cref="DockableContent"/>.
	/// </summary>
	public enum DockableContentState
	{
		None,
		Docked,
		Hidden
	}

	/// <summary>
	/// Base of every content a <see cref="DockingManager"/> hosts (documents and dockable windows).
	/// </summary>
	public abstract class ManagedContent : ContentControl, IDisposable
	{
		/// <summary>Title shown on the tab of the content.</summary>
		public string Title { get; set; }

		/// <summary>The manager whose Documents or DockableContents hold this content, or null.</summary>
		public DockingManager Manager { get; internal set; }

		/// <summary>True while this content is the manager's active content.</summary>
		public bool IsActive { get; internal set; }

		public bool IsActiveContent
		{
			get { return Manager != null && ReferenceEquals(Manager.ActiveContent, this); }
		}

		public bool IsActiveDocument
		{
			get { return Manager != null && ReferenceEquals(Manager.ActiveDocument, this); }
		}

		/// <summary>The pane that holds this content (its nearest <see cref="Pane"/> ancestor), or null.</summary>
		public Pane ContainerPane
		{
			get
			{
				DependencyObject parent = LogicalTreeHelper.GetParent(this);
				while (parent != null && !(parent is Pane))
					parent = LogicalTreeHelper.GetParent(parent);
				return parent as Pane;
			}
		}

		/// <summary>Makes this content the active content of its manager.</summary>
		public void Activate()
		{
			if (Manager != null)
				Manager.ActiveContent = this;
		}

		/// <summary>The element that a pane hosts for this content.</summary>
		internal UIElement GetContainerElement()
		{
			return this;
		}

		public virtual void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}
	}

	/// <summary>
	/// A content that can be docked, floated or hidden (the editors' tool windows).
	/// </summary>
	public class DockableContent : ManagedContent
	{
		public DockableContentState State { get; internal set; }
	}

	/// <summary>
	/// A document content, hosted in a <see cref="DocumentPane"/>.
	/// </summary>
	public class DocumentContent : ManagedContent
	{
	}
}
