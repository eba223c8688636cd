/*
 * Assembles this user object's canvas from its child graphic objects. It makes every nested object
 * resolve styles through this object, then shifts each child so the template's items start at the
 * canvas origin. GetSizeLocationOffsets yields the left/top shift and scale ratios that are then
 * passed to CollectUserObject for each object. That call registers style lookups, moves the
 * object, and appends its component to both canvas and childObjects. ReleaseCode walks the same
 * tree as CollectCode to undo the registrations.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Graphics.Objects.Properties;
using Kernel.Tag;

namespace Graphics.Objects
{
	public partial class GUserObject : AbstractGObjectWithActionRotatable, IEventHandler
	{
		/// <summary>
		/// Recurses depth-first through groupings and nested user objects, so leaves register
		/// before their containers and every level routes style requests to this instance.
		/// </summary>
		void CollectCode(IGraphicObject obj)
		{
			if (obj == null)
				return;

			if (obj is GGrouping grouping)
			{
				foreach (var child in grouping.Children) {
					CollectCode(child);
				}
			}
			else if (obj is GUserObject userObject) {
				foreach (IGraphicObject child in userObject.Children) {
					CollectCode(child);
				}
			}

			obj.RegisterGetObjectStyle(Gobj_GetObjectStyleEvent);
		}

		/// <summary>
		/// Mirrors CollectCode's traversal but tolerates null Children collections, which
		/// CollectCode does not check.
		/// </summary>
		void ReleaseCode(IGraphicObject obj)
		{
			if (obj == null)
				return;

			if (obj is GGrouping grouping)
			{
				if (grouping.Children != null) 
					foreach (var child in grouping.Children) 
						ReleaseCode(child);
			}
			else if (obj is GUserObject userObject)
			{
				if (userObject.Children != null) 
					foreach (IGraphicObject child in userObject.Children) 
						ReleaseCode(child);
			}
					
			// The method-group conversion yields a delegate equal to the one registered, so unregistering matches it.
			obj.UnregisterGetObjectStyle(Gobj_GetObjectStyleEvent); 
		}

		/// <summary>
		/// Each registered child forwards style requests here, so nested objects share this
		/// object's style resolution.
		/// </summary>
		public Style Gobj_GetObjectStyleEvent(string styleName)
		{
			return GetObjectStyle(styleName);
		}
		
		/// <summary>
		/// Resizes the canvas to the unscaled size on each call before returning it; returns null
		/// if no canvas exists.
		/// </summary>
		public FrameworkElement GetCanvasObject()
		{
			if (canvas != null)
			{
				var size = GetSize(false);
				canvas.Height = size._Height;
				canvas.Width = size._Width;
				return canvas;
			}

			return null;
		}
		
		/// <summary>
		/// Returns the rounded minimum left and top of the items, or (0, 0) for an empty
		/// collection. A single item yields its own location, e.g. (12.345, 7) gives (12.35, 7).
		/// </summary>
		public static (double, double) GetItemsLocationOffsets(ReadOnlyCollection<IGraphicObject> items)
		{
			if (items.Count == 0)
			{
				return (0, 0);
			}
			
			double leftOffset, topOffset;
			if (items.Count == 1)
			{
				leftOffset = items[0].Location._Left;
				topOffset = items[0].Location._Top;
				return (Math.Round(leftOffset, 2), Math.Round(topOffset, 2));
			}

			leftOffset = items[1].Location._Left;
			topOffset = items[1].Location._Top;
			for (int i = 2; i < items.Count; i++)
			{
				var d = items[i];
				if (!(d is GViewElement))
				{
					leftOffset = Math.Min(leftOffset, d.Location._Left);
					topOffset = Math.Min(topOffset, d.Location._Top);
				}
			}

			return (Math.Round(leftOffset, 2), Math.Round(topOffset, 2));
		}
		
		/// <summary>
		/// Same scan as GetItemsLocationOffsets, but also tracks the largest right edge (left +
		/// width) and bottom edge. These are returned as the third and fourth values.
		/// </summary>
		public static (double, double, double, double) GetItemsSizeLocationsOffsets(ReadOnlyCollection<IGraphicObject> items)
		{
			if (items.Count == 0)
			{
				return (0, 0, 0, 0);
			}
			
			double leftOffset, topOffset, widthOffset, heightOffset;
			if (items.Count == 1)
			{
				leftOffset = items[0].Location._Left;
				topOffset = items[0].Location._Top;
				widthOffset = leftOffset + items[0].Size._Width;
				heightOffset = topOffset + items[0].Size._Height;
				return (Math.Round(leftOffset, 2), Math.Round(topOffset, 2), Math.Round(widthOffset, 2), Math.Round(heightOffset, 2));
			}

			leftOffset = items[1].Location._Left;
			topOffset = items[1].Location._Top;
			widthOffset = leftOffset + items[1].Size._Width;
			heightOffset = topOffset + items[1].Size._Height;
			for (int i = 2; i < items.Count; i++)
			{
				var d = items[i];
				if (!(d is GViewElement))
				{
					leftOffset = Math.Min(leftOffset, d.Location._Left);
					topOffset = Math.Min(topOffset, d.Location._Top);
					widthOffset = Math.Max(widthOffset, d.Location._Left + d.Size._Width);
					heightOffset = Math.Max(heightOffset, d.Location._Top + d.Size._Height);
				}
			}

			return (Math.Round(leftOffset, 2), Math.Round(topOffset, 2), Math.Round(widthOffset, 2), Math.Round(heightOffset, 2));
		}

		/// <summary>
		/// Writes outputs only when a template exists and the background is excluded; otherwise the
		/// caller's values stay untouched. Ratios are set only when this object is smaller than its
		/// content. For example, a width of 100 against a content width of 200 gives 0.5. Stretch
		/// index 2 first matches the sizes, so no ratio is produced.
		/// </summary>
		public void GetSizeLocationOffsets(ref double? leftMod, ref double? topMod, ref double widthDifference, ref double heightDifference)
		{
			if (TemplateDocument != null && !IncludeBackground)
			{
				var locationOffsets = GetItemsLocationOffsets(TemplateDocument.Items);
				leftMod = locationOffsets.Item1;
				topMod = locationOffsets.Item2;
			
				var size = GetSize(false);
				if (stretchCombo.SelectedIndex == 2)
				{
					this.Size._Width = size._Width;
					this.Size._Height = size._Height;
				}

				if (this.Size._Width < size._Width || this.Size._Height < size._Height)
				{
					widthDifference = this.Size._Width / size._Width;
					heightDifference = this.Size._Height / size._Height;
				}
			}
		}
		
		void CollectUserObject(IGraphicObject obj, double? leftMod, double? topMod, double widthDifference, double heightDifference)
		{
			// The rounding changes only the local copies, which then feed UpdateLocation.
			leftMod = Math.Round(leftMod.GetValueOrDefault(), 2);
			topMod = Math.Round(topMod.GetValueOrDefault(), 2);
			
			var abstractGObjectWithAction = obj as AbstractGObjectWithAction;
			if (abstractGObjectWithAction != null)
				abstractGObjectWithAction.HasParentWithLogic = hasCode();

			CollectCode(obj);

			// Objects without a component still get code registration, but are neither moved nor
			// added to the canvas.
			if (obj?.Component != null) {
				GSymbol symbol = obj as GSymbol; 
				if (symbol != null) {
					symbol.Stretch.SelectedIndex = 0;
				}

				UpdateLocation(obj, leftMod, topMod, widthDifference, heightDifference);

				canvas.Children.Add(obj.Component);
				childObjects.Add(obj);
			}
		}

		/// <summary>
		/// Point-based shapes shift every point as well as their location. For example, a left of
		/// 50 with an offset of 10 becomes 40. A zero offset on both axes returns immediately.
		/// </summary>
		public static void UpdateObjectLocation(IGraphicObject obj, double leftOffset, double topOffset)
		{
			if (leftOffset == 0 && topOffset == 0)
			{
				return;
			}
			
			if (obj is AbstractGObjectWithPoints awp)
			{
				if (awp.Points != null)
				{
					foreach (var point in awp.Points)
					{
						point._X = point._X - leftOffset;
						point._Y = point._Y - topOffset;
					}
				}

				// Lines skip point recalculation after their points are shifted.
				if (!(obj is GLine))
				{
					awp.RecalculatePoints();
				}
			}
			
			var newLeft = obj.Location._Left - leftOffset;
			obj.Location._Left = newLeft;
			
			var newTop = obj.Location._Top - topOffset;
			obj.Location._Top = newTop;
		}
		
		/// <summary>
		/// Only the location offsets are applied, and only when the background is excluded; a null
		/// offset counts as 0.
		/// </summary>
		public void UpdateLocation(IGraphicObject obj, double? leftMod, double? topMod, double widthDifference, double heightDifference)
		{
	        if (!IncludeBackground)
	        {
		        UpdateObjectLocation(obj, leftMod.GetValueOrDefault(), topMod.GetValueOrDefault());
	        }
		}
	}
}
