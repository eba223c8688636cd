// Stand-in for the layout model of Xceed's AvalonDock 2 (Xceed.Wpf.AvalonDock; outside library, not served
// by NuGet here): only the members this product calls.
using System.Collections.Generic;

namespace Xceed.Wpf.AvalonDock.Layout
{
	/// <summary>An element of a dock layout.</summary>
	public interface ILayoutElement
	{
		ILayoutContainer Parent { get; }
	}

	/// <summary>A layout element that holds other elements.</summary>
	public interface ILayoutContainer : ILayoutElement
	{
		IEnumerable<ILayoutElement> Children { get; }
	}

	/// <summary>Base of the layout elements.</summary>
	public abstract class LayoutElement : ILayoutElement
	{
		public ILayoutContainer Parent { get; internal set; }
	}

	/// <summary>The root of a dock layout: holds the top elements.</summary>
	public class LayoutRoot : LayoutElement, ILayoutContainer
	{
		private readonly List<ILayoutElement> children = new List<ILayoutElement>();

		public IEnumerable<ILayoutElement> Children
		{
			get { return children; }
		}

		public void Add(LayoutElement element)
		{
			element.Parent = this;
			children.Add(element);
		}
	}

	/// <summary>A content of the layout (a document or a tool window).</summary>
	public abstract class LayoutContent : LayoutElement
	{
		private bool isSelected;
		private bool isActive;

		public bool IsSelected
		{
			get { return isSelected; }
			set { isSelected = value; }
		}

		/// <summary>An active content is also the selected one.</summary>
		public bool IsActive
		{
			get { return isActive; }
			set
			{
				isActive = value;
				if (value)
					isSelected = true;
			}
		}
	}

	/// <summary>A document of the layout.</summary>
	public class LayoutDocument : LayoutContent
	{
	}

	public static class Extensions
	{
		/// <summary>All elements below the element, depth first.</summary>
		public static IEnumerable<ILayoutElement> Descendents(this ILayoutElement element)
		{
			ILayoutContainer container = element as ILayoutContainer;
			if (container == null)
				yield break;
			foreach (ILayoutElement child in container.Children)
			{
				yield return child;
				foreach (ILayoutElement descendent in child.Descendents())
					yield return descendent;
			}
		}
	}
}

namespace Xceed.Wpf.AvalonDock
{
	/// <summary>The dock host: holds the layout of its documents.</summary>
	public class DockingManager
	{
		public Layout.LayoutRoot LayoutRoot { get; set; }
	}
}
