// Stand-in for AvalonDock 1.3 (outside library, not served by NuGet here): only the members this product calls.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace AvalonDock
{
	/// <summary>
	/// Something that hosts docked contents.
	/// </summary>
	public interface IDockHost
	{
	}

	/// <summary>
	/// A pane: a list of contents shown as tabs.
	/// </summary>
	public class Pane : ItemsControl
	{
		/// <summary>The <see cref="DockingManager"/> this pane lies in (its nearest ancestor), or null.</summary>
		public DockingManager GetManager()
		{
			DependencyObject parent = LogicalTreeHelper.GetParent(this);
			while (parent != null && !(parent is DockingManager))
				parent = LogicalTreeHelper.GetParent(parent);
			return parent as DockingManager;
		}
	}

	/// <summary>
	/// The pane that holds documents.
	/// </summary>
	public class DocumentPane : Pane
	{
	}

	/// <summary>
	/// A window that holds floating contents.
	/// </summary>
	public class FloatingWindow : Window
	{
	}

	/// <summary>
	/// The contents of one kind that a <see cref="DockingManager"/> manages; adding a content gives it the manager.
	/// </summary>
	public class ManagedContentCollection<T> : ObservableCollection<T> where T : ManagedContent
	{
		private readonly DockingManager manager;

		internal ManagedContentCollection(DockingManager manager)
		{
			this.manager = manager;
		}

		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);
			if (item != null)
				item.Manager = manager;
		}

		protected override void RemoveItem(int index)
		{
			T item = this[index];
			base.RemoveItem(index);
			if (item != null && item.Manager == manager)
				item.Manager = null;
		}
	}
}
