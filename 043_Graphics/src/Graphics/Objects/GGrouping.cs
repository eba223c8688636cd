/*
 * Computes the bounding box of a group's child objects and moves and sizes the group to match it.
 * CalculateChildBounds records the children reaching furthest up, left, down and right in
 * PrimaryObject, SecondaryObject, TertiaryObject and QuaternaryObject. UpdateLocationAndHelpers
 * applies the resulting bounds to the group's Location, Size and host canvas, then hooks
 * OnChildBoundsChanged to those four children.
 */
using ConfigSuite.Security;
using Editors;
using Kernel.Helpers;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Graphics.Objects
{
	public partial class GGrouping : AbstractGObjectWithActionRotatable, ICloneable, IGraphicObject, ISelectable, IPropertyContainer, INotifyPropertyChanged, INotifyPropertyChanging, IHelpIndex, IDisposable, IReferencedObject, IObjectSecurity, IPropertyGridHelper, IRuntimeLoggerHelp
	{
		/// <summary>
		/// Needs at least one child, because the fallbacks call childItems.First(). The caller
		/// checks this. On return, top and left are coordinates, while bottom and right may be
		/// coordinates or spans.
		/// </summary>
		private void CalculateChildBounds(ref double top, ref double left, ref double bottom, ref double right)
		{
			// Each edge starts from the child recorded earlier, or from the first child. Any edge
			// whose recorded child is null is taken from the first child examined.
			top = (PrimaryObject != null) ? PrimaryObject.Location._Top : childItems.First().Location._Top;
			left = (SecondaryObject != null) ? SecondaryObject.Location._Left : childItems.First().Location._Left;
			bottom = (TertiaryObject != null) ? (TertiaryObject.Location._Top + TertiaryObject.Size._Height) : (childItems.First().Size._Width + childItems.First().Size._Height);
			right = (QuaternaryObject != null) ? (QuaternaryObject.Location._Left + QuaternaryObject.Size._Width) : (childItems.First().Location._Left + childItems.First().Size._Width);
			foreach (IGraphicObject child in childItems)
			{
				if (child is AbstractGObjectWithActionRotatable rotatable && rotatable.GAngle.DoubleAngle != 0d)
				{
					// The first half of the list feeds left and right; the second half feeds top
					// and bottom. With an odd count, the extra value goes to top and bottom.
					List<double> list = CalculateVisualValue(child, rotatable.GAngle.DoubleAngle);
					int num;
					for (num = 0; num < list.Count / 2; num++)
					{
						if (list[num] < left || SecondaryObject == null)
						{
							SecondaryObject = child;
							left = list[num];
						}
						if (list[num] > right || QuaternaryObject == null)
						{
							QuaternaryObject = child;
							right = list[num];
						}
					}
					while (num < list.Count)
					{
						if (list[num] < top || PrimaryObject == null)
						{
							PrimaryObject = child;
							top = list[num];
						}
						if (list[num] > bottom || TertiaryObject == null)
						{
							TertiaryObject = child;
							bottom = list[num];
						}
						num++;
					}
				}
				else
				{
					if (child.Location._Top < top || PrimaryObject == null)
					{
						PrimaryObject = child;
						top = PrimaryObject.Location._Top;
					}
					if (child.Location._Left < left || SecondaryObject == null)
					{
						SecondaryObject = child;
						left = SecondaryObject.Location._Left;
					}
					if (child.Location._Top + child.Size._Height > bottom || TertiaryObject == null)
					{
						TertiaryObject = child;
						bottom = TertiaryObject.Location._Top + TertiaryObject.Size._Height;
					}
					if (child.Location._Left + child.Size._Width > right || QuaternaryObject == null)
					{
						QuaternaryObject = child;
						right = QuaternaryObject.Location._Left + QuaternaryObject.Size._Width;
					}
				}
			}
			// When the recorded child's extent from top differs from the group's current height,
			// bottom becomes a span by subtracting top. Otherwise it stays a coordinate. Right is
			// handled the same way against width.
			if (TertiaryObject.Location._Top + TertiaryObject.Size._Height - top != Size._Height)
			{
				bottom -= top;
			}
			if (QuaternaryObject.Location._Left + QuaternaryObject.Size._Width - left != Size._Width)
			{
				right -= left;
			}
		}

		public void UpdateLocationAndHelpers()
		{
			double top = 0d;
			double left = 0d;
			double height = 0d;
			double width = 0d;
			// With no children, all four values stay zero, so the group moves to 0,0.
			if (childItems.Count > 0)
			{
				CalculateChildBounds(ref top, ref left, ref height, ref width);
			}
			// Edges are rounded up, so a top of 12.3 becomes 13.
			Location._Top = Math.Ceiling(top);
			Location._Left = Math.Ceiling(left);
			Location._TopTag.Expression = Math.Ceiling(top).ToString();
			Location._LeftTag.Expression = Math.Ceiling(left).ToString();
			System.Windows.Controls.Canvas.SetLeft(HostCanvas, Location._Left);
			System.Windows.Controls.Canvas.SetTop(HostCanvas, Location._Top);
			Properties.GSize gSize = GetSize();
			// The larger of GetSize and the rounded-up span wins. With a GetSize height of 40, a
			// span of 35.2 gives 40 and a span of 47.1 gives 48.
			Size._Height = ((gSize._Height > height) ? gSize._Height : Math.Ceiling(height));
			Size._Width = ((gSize._Width > width) ? gSize._Width : Math.Ceiling(width));
			// The tag expressions use GetSize's values, not the size chosen above.
			Size._HeightTag.Expression = gSize.Height.Value.ToString();
			Size._WidthTag.Expression = gSize.Width.Value.ToString();
			FitCanvasToSize();
			// The handler registrations that follow skip any extreme child that is null.
			PlaceChildrenOnCanvas();
			((AbstractGObject)SecondaryObject)?.Location.RegisterOnPropertyChanged(OnChildBoundsChanged);
			((AbstractGObject)SecondaryObject)?.Size.RegisterOnPropertyChanged(OnChildBoundsChanged);
			((AbstractGObject)PrimaryObject)?.Location.RegisterOnPropertyChanged(OnChildBoundsChanged);
			((AbstractGObject)PrimaryObject)?.Size.RegisterOnPropertyChanged(OnChildBoundsChanged);
			((AbstractGObject)QuaternaryObject)?.Location.RegisterOnPropertyChanged(OnChildBoundsChanged);
			((AbstractGObject)QuaternaryObject)?.Size.RegisterOnPropertyChanged(OnChildBoundsChanged);
			((AbstractGObject)TertiaryObject)?.Location.RegisterOnPropertyChanged(OnChildBoundsChanged);
			((AbstractGObject)TertiaryObject)?.Size.RegisterOnPropertyChanged(OnChildBoundsChanged);
		}
	}
}
