using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Graphics.Objects;
using Graphics.Objects.Properties;

namespace Graphics.Controls
{
	public class DynamicCanvas : Canvas
	{
		public static readonly DependencyProperty SizeWidthToContentProperty = 
			DependencyProperty.Register("SizeWidthToContent", 
				typeof(bool), 
				typeof(DynamicCanvas), 
				new PropertyMetadata(false, SizeWidthToContentPropertyChangedCallback));
		
		public bool SizeWidthToContent {
			get { return (bool)GetValue(SizeWidthToContentProperty); }
			set { SetValue(SizeWidthToContentProperty, value); }
		}
		
		private static void SizeWidthToContentPropertyChangedCallback(DependencyObject sender,
		                                                              DependencyPropertyChangedEventArgs args)
		{
			DynamicCanvas canvasSender = sender as DynamicCanvas;
			bool oldValue = (bool)args.OldValue;
			bool newValue = (bool)args.NewValue;
			canvasSender.OnSizeWidthToContentPropertyChanged(oldValue, newValue);
		}
		
		protected virtual void OnSizeWidthToContentPropertyChanged(bool oldValue, bool newValue)
		{
			this.Invalidate();
		}
	
		
		public static readonly DependencyProperty SizeHeightToContentProperty = 
			DependencyProperty.Register("SizeHeightToContent", 
				typeof(bool), 
				typeof(DynamicCanvas), 
				new PropertyMetadata(false, SizeHeightToContentPropertyChangedCallback));
		
		public bool SizeHeightToContent {
			get { return (bool)GetValue(SizeHeightToContentProperty); }
			set { SetValue(SizeHeightToContentProperty, value); }
		}
		
		private static void SizeHeightToContentPropertyChangedCallback(DependencyObject sender,
		                                                              DependencyPropertyChangedEventArgs args)
		{
			DynamicCanvas canvasSender = sender as DynamicCanvas;
			bool oldValue = (bool)args.OldValue;
			bool newValue = (bool)args.NewValue;
			canvasSender.OnSizeHeightToContentPropertyChanged(oldValue, newValue);
		}
		
		protected virtual void OnSizeHeightToContentPropertyChanged(bool oldValue, bool newValue)
		{
			this.Invalidate();
		}
		
		public static bool CanShrink { get; set; } = true;
		public static bool AdjustScroll { get; set; } = false;
		public static bool IsMoving { get; set; } = false;
		public static bool IsScrolling { get; set; } = false;
		
		public double ExpectedScrollVertical 
		{
			get { return expectedScrollVertical; }
			set { expectedScrollVertical = value; }
		}
		
		public double ExpectedScrollHorizontal
		{
			get { return expectedScrollHorizontal; }
			set { expectedScrollHorizontal = value; }
		}
		
		public void Invalidate()
		{
			if (SizeHeightToContent)
				base.InvalidateMeasure();
			else if (SizeWidthToContent)
				base.InvalidateMeasure();
			else
				base.InvalidateArrange();
		}
		
		private Canvas childCanvas;
		
		public Canvas ChildCanvas
		{
			get { return childCanvas ?? this; }
			set { childCanvas = value; }
		}

		//Left Empty areas
		private double left;
		//Top Empty areas
		private double top;
		//Right Empty areas
		private double right;
		//Bottom Empty areas
		private double bottom;

		//Empty areas of the previous measure
		private double previousLeft;
		private double previousRight;
		private double previousTop;
		private double previousBottom;

		//Contenuto Scrolling
		private double expectedScrollVertical;
		private double expectedScrollHorizontal;
		
		/// <summary>
		/// Size is the child canvas plus four empty margins. The margins are reset to zero on every
		/// pass and rebuilt from the children, with the previous pass kept for comparison and
		/// scroll correction.
		/// </summary>
		protected override Size MeasureOverride(Size constraint)
		{
			//Children are measured without limits
			Size scrollViewportSize = new Size(Double.PositiveInfinity, Double.PositiveInfinity);

			//Keeping the areas of the previous measure
			this.previousLeft = this.left;
			this.previousRight = this.right;
			this.previousTop = this.top;
			this.previousBottom = this.bottom;
			this.bottom = this.right = this.top = this.left = 0;

			// With both sizing flags off the margins stay zero and the base Canvas measure is
			// used. The ChildCanvas margin is left as it was.
			if (!SizeHeightToContent && !SizeWidthToContent)
				return base.MeasureOverride(constraint);

			foreach (UIElement element in this.Children)
			{
				element.Measure(scrollViewportSize);
			}

			// The ScrollViewer is read from the logical parent. It is dereferenced below without a
			// null check, so with either sizing flag on, the canvas is expected to sit directly
			// inside a ScrollViewer.
			ScrollViewer scroll = this.Parent as ScrollViewer;
			int counter = 0;
			// Index 0 of ChildCanvas.Children is skipped by the counter check below; only children
			// from index 1 on can widen the margins. Null children are skipped too but still
			// advance the counter.
			foreach (UIElement element in ChildCanvas.Children)
			{
				//The first child is not taken into account
				if (element != null && counter > 0)
				{
					double elementLeft = 0;
					double elementTop = 0;
					Size elementSize = new Size();
					Rect bounds = Rect.Empty;

					ContentControl control = element as ContentControl;
					if (control != null && control.Tag is AbstractGObject)
						bounds = GetElementBoundingBox(control.Tag as AbstractGObject, ChildCanvas);
					else
						bounds = CalculateElementBounds(element, new Point(0, 0), new TranslateTransform(), ChildCanvas);

					// Convert.ToInt32 rounds to the nearest even integer and throws
					// OverflowException for Rect.Empty's infinite or NaN bounds. When that happens
					// the element keeps zero position and size and adds no margin.
					try
					{
						elementTop = Convert.ToInt32(bounds.Top);
						elementLeft = Convert.ToInt32(bounds.Left);
						elementSize = new Size(bounds.Width, bounds.Height);
					}
					catch (Exception)
					{
					}

					if (SizeWidthToContent)
					{
						double width = ChildCanvas.Width;
						// An element wider than the canvas that starts at or left of zero needs
						// both margins. For example, width 500, left -40 and element width 700
						// give a left margin of 40 and a right margin of 700 - 500 - 40 = 160.
						if (elementSize.Width > width && elementLeft <= 0)
						{
							this.LeftArea = elementLeft;
							this.RightArea = elementSize.Width - width + elementLeft;
						}
						else if (elementLeft > this.RightArea && elementLeft > width - elementSize.Width)
						{
							if (elementLeft > width)
							{
								// Past the right edge the right margin is limited to one canvas
								// width. For example, width 500, left 600 and element width 100
								// give 200. Left 600 with element width 500 would reach 1100,
								// which is not below 1000, so the margin becomes 500.
								if (elementLeft + elementSize.Width < width * 2)
									this.RightArea = elementLeft + elementSize.Width - width;
								else
									this.RightArea = width;
							}
							else if (elementLeft + elementSize.Width > width)
								this.RightArea = elementLeft + elementSize.Width - width;
							else
								this.RightArea = elementLeft;
						}
						else if (elementLeft < this.LeftArea && elementLeft < 0)
						{
							// The left margin is limited to one canvas width, matching the -Width
							// limit used by CanMoveInDesiredAreaV2.
							if (elementLeft < -width)
								this.LeftArea = -width;
							else
								this.LeftArea = elementLeft;
						}
					}

					if (SizeHeightToContent)
					{
						double height = ChildCanvas.Height;
						if (elementSize.Height > height && elementTop <= 0)
						{
							this.TopArea = elementTop;
							this.BottomArea = elementSize.Height - height + elementTop;
						}
						else if (elementTop > this.BottomArea && elementTop > height - elementSize.Height)
						{
							if (elementTop > height)
							{
								if (elementTop + elementSize.Height < height * 2)
									this.BottomArea = elementTop + elementSize.Height - height;
								else
									this.BottomArea = height;
							}
							else if (elementTop + elementSize.Height > height)
								this.BottomArea = elementTop + elementSize.Height - height;
							else
								this.BottomArea = elementTop;
						}
						else if (elementTop < this.TopArea && elementTop < 0)
						{
							if (elementTop < -height)
								this.TopArea = -height;
							else
								this.TopArea = elementTop;
						}
					}
				}
				counter++;
			}

			// With CanShrink, margins come only from the current content plus a 20-unit pad.
			// Without it, the previous margins are kept whenever the new layout would be smaller
			// than the current ActualWidth or ActualHeight.
			if (CanShrink)
			{
				//Horizontal padding
				if (scroll.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
				{
					// When the horizontal scroll bar is visible, the 20-unit pad is added as well.
					// ScrollableWidth is never negative, so in practice a zero left margin always
					// receives the pad.
					if (this.LeftArea > 0 || (this.LeftArea == 0 && (this.RightArea > 0 || scroll.ScrollableWidth >= 0)))
						this.LeftArea = this.LeftArea + 20;
					if (this.RightArea > 0 || (this.RightArea == 0 && (this.LeftArea > 0 || scroll.ScrollableWidth >= 0)))
						this.RightArea = this.RightArea + 20;
				}
				else
				{
					// Without a visible scroll bar, only a side that has no content overflow gets
					// the minimum 20-unit margin.
					if (this.LeftArea == 0)
						this.LeftArea = this.LeftArea + 20;
					if (this.RightArea == 0)
						this.RightArea = this.RightArea + 20;
				}

				//Vertical padding
				if (scroll.ComputedVerticalScrollBarVisibility == Visibility.Visible)
				{
					if (this.TopArea > 0 || (this.TopArea == 0 && (this.BottomArea > 0 || scroll.ScrollableHeight >= 0)))
						this.TopArea = this.TopArea + 20;
					if (this.BottomArea > 0 || (this.BottomArea == 0 && (this.TopArea > 0 || scroll.ScrollableHeight >= 0)))
						this.BottomArea = this.BottomArea + 20;
				}
				else
				{
					if (this.TopArea == 0)
						this.TopArea = this.TopArea + 20;
					if (this.BottomArea == 0)
						this.BottomArea = this.BottomArea + 20;
				}
			}
			else
			{
				// Restoring the previous pair stops the canvas from shrinking while it is larger
				// than the new layout. The setters only grow, so restoring cannot reduce any
				// margin below the value just computed.
				if (this.ActualWidth > this.LeftArea + ChildCanvas.Width + this.RightArea)
				{
					this.LeftArea = this.previousLeft;
					this.RightArea = this.previousRight;
				}

				if (this.ActualHeight > this.TopArea + ChildCanvas.Height + this.BottomArea)
				{
					this.TopArea = this.previousTop;
					this.BottomArea = this.previousBottom;
				}

				// When content grows the top or left margin during a drag, everything shifts right
				// or down by the growth. Scrolling by the same amount keeps the dragged figure
				// under the pointer. For example, offset 100, previous top 20 and new top 60 give
				// 140.
				if (IsMoving && !IsScrolling)
				{
					if (this.TopArea > this.previousTop)
					{
						this.ExpectedScrollVertical = scroll.VerticalOffset + this.TopArea - this.previousTop;
						scroll.ScrollToVerticalOffset(this.ExpectedScrollVertical);
					}

					if (this.LeftArea > this.previousLeft)
					{
						this.ExpectedScrollHorizontal = scroll.HorizontalOffset + this.LeftArea - this.previousLeft;
						scroll.ScrollToHorizontalOffset(this.ExpectedScrollHorizontal);
					}

					// Growth at the bottom or right does not shift existing content. Re-issuing
					// the current offset keeps the view where it is.
					if (this.BottomArea > this.previousBottom)
						scroll.ScrollToVerticalOffset(scroll.VerticalOffset);

					if (this.RightArea > this.previousRight)
						scroll.ScrollToHorizontalOffset(scroll.HorizontalOffset);
				}
			}

			// AdjustScroll is a one-shot request: it is cleared here so that only the next measure
			// applies the correction.
			if (AdjustScroll)
			{
				AdjustScroll = false;

				if (this.TopArea < this.previousTop)
				{
					// When the top or left margin shrinks, content moves up or left, so the offset
					// is reduced by the same amount. For example, offset 140, previous top 60 and
					// new top 20 give 100.
					double verticalOffset = scroll.VerticalOffset - this.previousTop + this.TopArea;
					scroll.ScrollToVerticalOffset(verticalOffset);
				}

				if (this.LeftArea < this.previousLeft)
				{
					double horizontalOffset = scroll.HorizontalOffset - this.previousLeft + this.LeftArea;
					scroll.ScrollToHorizontalOffset(horizontalOffset);
				}
			}

			// Each margin is capped at one canvas dimension plus the 20-unit pad. The setters only
			// grow, so this cap is applied by assigning a larger-or-equal value and has no effect
			// when the margin is already above it.
			if (this.LeftArea > ChildCanvas.Width + 20)
				this.LeftArea = ChildCanvas.Width + 20;
			if (this.RightArea > ChildCanvas.Width + 20)
				this.RightArea = ChildCanvas.Width + 20;
			if (this.TopArea > ChildCanvas.Height + 20)
				this.TopArea = ChildCanvas.Height + 20;
			if (this.BottomArea > ChildCanvas.Height + 20)
				this.BottomArea = ChildCanvas.Height + 20;

			// The child canvas is offset by the margins inside this canvas, so child coordinates
			// stay unchanged while the outer size grows or shrinks.
			ChildCanvas.Margin = new Thickness(this.LeftArea, this.TopArea, this.RightArea, this.BottomArea);
			return new Size(this.LeftArea + ChildCanvas.Width + this.RightArea,
			                this.TopArea + ChildCanvas.Height + this.BottomArea);
		}
		
		
		//Getters and setters for the empty areas, they can only grow
		private double LeftArea
		{
			get { return this.left; }
			// Only a larger magnitude is stored, so within one measure pass the left margin never
			// shrinks. A negative element left such as -35 becomes a margin of 35.
			set
			{
				if (Math.Abs(value) > this.left)
				{
					this.left = Math.Abs(value);
				}
			}
		}

		private double RightArea
		{
			get { return this.right; }
			// The comparison uses the raw value but the stored value is its absolute value, so a
			// negative candidate never replaces a positive or zero margin.
			set
			{
				if (value > this.right)
				{
					this.right = Math.Abs(value);
				}
			}
		}

		
		private double TopArea
		{
			get { return this.top; }
			set
			{
				if (Math.Abs(value) > this.top)
				{
					this.top = Math.Abs(value);
				}
			}
		}

		private double BottomArea
		{
			get { return this.bottom; }
			set
			{
				if (value > this.bottom)
				{
					this.bottom = Math.Abs(value);
				}
			}
		}
		
		
		
		/// <summary>
		/// Scrolls so that the given point appears 20 units in from the top-left corner of the
		/// viewport. ScrollViewer clamps negative offsets to zero.
		/// </summary>
		public void ChangeFocus(ScrollViewer scroll, Point zero)
		{
			if (scroll == null)
			{
				return;
			}
			scroll.ScrollToHorizontalOffset(zero.X - 20);
			scroll.ScrollToVerticalOffset(zero.Y - 20);
		}

		/// <summary>
		/// Method to check if at a certain point the area below is empty
		/// and calculate the position and size of area below
		/// </summary>
		/// <param name="graphicObject">
		/// Object we take the points from
		/// </param>
		/// <param name="pointIndex">point to move</param>
		/// <param name="deltaHorizontal">desired distance to move</param>
		/// <param name="deltaVertical">desired distance to move</param>
		/// <returns>
		/// True if can move to the desired distance
		/// </returns>
		public bool ValidatePointPosition(
			AbstractGObjectWithPoints graphicObject,
			int pointIndex,
			ref double deltaHorizontal,
			ref double deltaVertical)
		{
			Shape content = graphicObject.ContentControlComponent as Shape;
			List<Point> pointsBackup = new List<Point>();

			if (content is Line)
			{
				//Adding the points of the line
				pointsBackup.Add(new Point(((Line)content).X1, ((Line)content).Y1));
				pointsBackup.Add(new Point(((Line)content).X2, ((Line)content).Y2));
			}
			else if (content is Polyline)
			{
				//Adding the points of the polyline
				pointsBackup = ((Polyline)content).Points.ToList();
			}
			else if (content is Polygon)
			{
				//Adding the points of the polygons
				pointsBackup = ((Polygon)content).Points.ToList();
			}

			//Set the center marker to set the point correctly
			GCenterMarker cm = graphicObject.CenterMarker;
			//Translation Transform
			TranslateTransform translation = graphicObject.GAngle.AngleTranslateTransform;
			//Calculating the true desired point
			Point desiredP = new Point(cm.GetAbsolutePositionX(graphicObject.Location._Left, graphicObject.Size._Width),
			                           cm.GetAbsolutePositionY(graphicObject.Location._Top, graphicObject.Size._Height));
			//Angle
			double angle = graphicObject.GAngle.DoubleAngle;

			//Move the point in the desired direction
			var p = pointsBackup[pointIndex];
			// Only the selected point is moved. The others stay put, as when a single vertex is
			// reshaped. An out-of-range pointIndex throws.
			p.X += deltaHorizontal;
			p.Y += deltaVertical;
			pointsBackup[pointIndex] = p;

			//create a new rectangle to calculate all the points
			Rect rect = this.CalculateRectFromPoints(angle,
			                                         desiredP,
			                                         translation,
			                                         pointsBackup);

			//Calculating the if the rect is inside the canvas
			bool _isInRange = CanMoveInDesiredAreaV2(rect, out ViewEdge type);

			//Doing the change
			if (!_isInRange)
			{
				// On failure both deltas are zeroed, so a caller that applies them unconditionally
				// leaves the point where it was.
				deltaHorizontal = 0;
				deltaVertical = 0;
			}
			return _isInRange;
		}

		/// <summary>
		/// Method to check if at a certain point the area below is empty
		/// and calculate the position and size of area below
		/// </summary>
		/// <param name="graphicObject">
		/// Object we take the points from
		/// </param>
		/// <param name="deltaHorizontal">desired distance to move</param>
		/// <param name="deltaVertical">desired distance to move</param>
		/// <param name="edges">
		/// The edges of canvas touched by the object
		/// </param>
		/// <returns>
		/// True if can move to the desired distance
		/// </returns>
		public bool ValidateObjectLocation(
			IGraphicObject graphicObject,
			ref double deltaHorizontal,
			ref double deltaVertical,
			/*if the different edges are tocuhed*/
			ref Dictionary<ViewEdge, bool> edges)
		{
			Rect rect;
			double angle;
			ViewEdge edge;
			TranslateTransform translation;
			GCenterMarker cm;

			//Calculating the area of points
			var points = CreatePointsArea(graphicObject, deltaHorizontal, deltaVertical);
			//Calculatign the object bounding box for the border calculation
			var objectBoundingBox = GetElementBoundingBox(graphicObject as AbstractGObject, ChildCanvas);

			//area where the object will be
			rect = Rect.Empty;

			//If it is not a shape made of points
			if (!(graphicObject is AbstractGObjectWithPoints))
			{
				//Calculating the rectangle
				rect = new Rect(graphicObject.Location._Left + deltaHorizontal,
				                graphicObject.Location._Top + deltaVertical,
				                graphicObject.Size._Width,
				                graphicObject.Size._Height);
			}

			//Rotate the points to calculate the right area
			if (graphicObject is AbstractGObjectWithActionRotatable)
			{
				var objectToChange = graphicObject as AbstractGObjectWithActionRotatable;
				cm = objectToChange.CenterMarker;
				translation = objectToChange.GAngle.AngleTranslateTransform;

				//Calculating the true point where it will be
				Point desiredP = new Point(cm.GetAbsolutePositionX(graphicObject.Location._Left + deltaHorizontal,
				                                                   graphicObject.Size._Width),
				                           cm.GetAbsolutePositionY(graphicObject.Location._Top + deltaVertical,
				                                                   graphicObject.Size._Height));

				angle = objectToChange.GAngle.DoubleAngle;

				//Calculting the area from the points of the shape it contains
				//using the center of the shape and the rotation
				rect = CalculateRectFromPoints(angle,
				                               desiredP,
				                               translation,
				                               points);
			}

			//Calculating if it can be moved
			bool _isInRange = CanMoveInDesiredAreaV2(rect, out edge);

			// The touched edges are combined flags, so edges is keyed by the combined value, for
			// example Left|Top, rather than by each single edge. The caller's dictionary is
			// written in place.
			if (!(edges is null) && edge != ViewEdge.None)
			{
				//Set all the edges where it touched
				edges[edge] = true;
			}

			//Doing the change or propose another value
			if (!_isInRange)
			{
				#region Propose another value to move

				//Left
				if ((edge & ViewEdge.Left) != 0)
				{
					// The proposed delta moves the object's current bounding box to just touch the
					// allowed limit. For example, width 500 and box left -300 give -500 - -300 =
					// -200, which brings the left edge to -500.
					deltaHorizontal = -ChildCanvas.ActualWidth - objectBoundingBox.Left;
				} //Right
				else if ((edge & ViewEdge.Right) != 0)
				{
					// The right limit is twice the width. For example, width 500 and box right 900
					// give 1000 - 900 = 100. These proposals use ActualWidth and ActualHeight,
					// while the range check uses Width and Height.
					deltaHorizontal = (ChildCanvas.ActualWidth * 2) - objectBoundingBox.BottomRight.X;
				}
				//Top
				if ((edge & ViewEdge.Top) != 0)
				{
					deltaVertical = -ChildCanvas.ActualHeight - objectBoundingBox.Top;
				} //Bottom
				else if ((edge & ViewEdge.Bottom) != 0)
				{
					deltaVertical = (ChildCanvas.ActualHeight * 2) - objectBoundingBox.BottomRight.Y;
				}

				#endregion
			}

			return _isInRange;
		}

		/// <summary>
		/// Method to check if at a certain point the area below is empty
		/// and calculate the position and size of area below
		/// </summary>
		/// <param name="graphicObject">
		/// Object we take the points from
		/// </param>
		/// <param name="newLeft">desired distance to move</param>
		/// <param name="newTop">desired distance to move</param>
		/// <returns>
		/// True if can move to the desired distance
		/// </returns>
		public bool ValidateObjectSizeLocation(
			IGraphicObject graphicObject,
			double newLeft,
			double newTop,
			double newWidth,
			double newHeight)
		{
			Rect rect;
			double angle;
			ViewEdge edge;
			List<Point> points = new List<Point>();
			TranslateTransform translation;
			GCenterMarker cm;

			//The corners of the new area
			points.Add(new Point() {X = newLeft, Y = newTop});
			points.Add(new Point() {X = newLeft + newWidth, Y = newTop});
			points.Add(new Point() {X = newLeft, Y = newTop + newHeight});
			points.Add(new Point() {X = newLeft + newWidth, Y = newTop + newHeight});

			//create the rectangle with specified height and weight
			rect = new Rect(newLeft, newTop, newWidth, newHeight);

			//If the object can be rotated
			if (graphicObject is AbstractGObjectWithActionRotatable)
			{
				var objectToChange = graphicObject as AbstractGObjectWithActionRotatable;
				cm = objectToChange.CenterMarker;
				translation = objectToChange.GAngle.AngleTranslateTransform;

				//Calculating the true point where it will be
				Point desiredP = new Point(cm.GetAbsolutePositionX(newLeft,
				                                                   newWidth),
				                           cm.GetAbsolutePositionY(newTop,
				                                                   newHeight));

				angle = objectToChange.GAngle.DoubleAngle;

				//Calculating the area from the points of the shape it contains
				//using the center of the shape and the rotation
				rect = CalculateRectFromPoints(angle,
				                               desiredP,
				                               translation,
				                               points);
			}

			return CanMoveInDesiredAreaV2(rect, out edge);
		}

		/// <summary>
		/// Method to check if at a certain point the area below is empty
		/// and calculate the position and size of area below
		/// </summary>
		/// <param name="graphicObject">
		/// Object we take the points from
		/// </param>
		/// <param name="newAngle">desired distance to move</param>
		/// <returns>
		/// True if can move to the desired distance
		/// </returns>
		public bool ValidateObjectAngle(
			AbstractGObjectWithActionRotatable graphicObject,
			ref double newAngle)
		{
			//This values will be optained
			List<Point> points = CreatePointsArea(graphicObject, 0, 0);

			GCenterMarker cm = graphicObject.CenterMarker;

			//Calculating the true point where it will be
			Point desiredP = new Point(cm.GetAbsolutePositionX(graphicObject.Location._Left,
			                                                   graphicObject.Size._Width),
			                           cm.GetAbsolutePositionY(graphicObject.Location._Top,
			                                                   graphicObject.Size._Height));

			//Calculating the the height and width and center from the points of the shape it contains
			//using the center of the shape and the rotation
			Rect rect = CalculateRectFromPoints(newAngle,
			                                    desiredP,
			                                    graphicObject.GAngle.AngleTranslateTransform,
			                                    points);
			return CanMoveInDesiredAreaV2(rect, out ViewEdge type);
		}

		/// <summary>
		/// Check if the selected a rectangle is inside the selected area
		/// Determines if a rectangle can be moved into a desired area
		/// </summary>
		/// <param name="area">Rectangle to create the new rect based on it</param>
		/// <param name="edge">
		/// Returns a viewedge edge of the canvas touched by the object
		/// </param>
		/// <returns>
		/// True if the rectangle can be moved into that place and it will remain in the desired rect
		/// </returns>
		private bool CanMoveInDesiredAreaV2(Rect area, out ViewEdge edge)
		{
			#region Size calc

			// The allowed area spans one canvas size beyond each side: X from -Width to 2×Width
			// and Y from -Height to 2×Height. The edges are inclusive. A Rect.Empty area has
			// infinite bounds and fails.
			edge = ViewEdge.None;
			bool isInsideCanvas = true;

			if (area.Left >= -ChildCanvas.Width
			    && area.BottomRight.X <= ChildCanvas.Width * 2
			    && area.Top >= -ChildCanvas.Height
			    && area.BottomRight.Y <= ChildCanvas.Height * 2)
			{
				isInsideCanvas = true;
			}
			else
			{
				isInsideCanvas = false;
			}

			#endregion

			#region The edges where we touch

			// Several flags can be set at once, for example ViewEdge.Left and ViewEdge.Top for a
			// corner overshoot.
			if (area.Left < -ChildCanvas.Width)
				edge = edge | ViewEdge.Left;
			if (area.BottomRight.X > ChildCanvas.Width * 2)
				edge = edge | ViewEdge.Right;

			if (area.Top < -ChildCanvas.Height)
				edge = edge | ViewEdge.Top;
			if (area.BottomRight.Y > ChildCanvas.Height * 2)
				edge = edge | ViewEdge.Bottom;

			#endregion

			return isInsideCanvas;
		}

		/// <summary>
		/// //Method to calculate the area occupied by a graphic object based on the points and the graphic object
		/// </summary>
		/// <param name="graphicObject">
		/// Graphic element to ge tthe positin from
		/// </param>
		/// <param name="deltaHorizontal">
		/// The desired distance to be moved in horizontal
		/// </param>
		/// <param name="deltaVertical">
		/// The desired distance to be moved in vertical
		/// </param>
		/// <returns>
		/// A set of points that represents the area occupied by the object
		/// </returns>
		private List<Point> CreatePointsArea(IGraphicObject graphicObject, double deltaHorizontal, double deltaVertical)
		{
			List<Point> points = new List<Point>();
			//If it is a diffrent graphic object that belongs to a function graph
			if (!(graphicObject is AbstractGObjectWithPoints))
			{
				// Non-point objects are represented by the four corners of their moved rectangle.
				double x, y, width, height;
				x = graphicObject.Location._Left + deltaHorizontal;
				y = graphicObject.Location._Top + deltaVertical;
				width = graphicObject.Size._Width;
				height = graphicObject.Size._Height;

				//Create points
				points.Add(new Point() {X = x, Y = y});
				points.Add(new Point() {X = x + width, Y = y});
				points.Add(new Point() {X = x, Y = y + height});
				points.Add(new Point() {X = x + width, Y = y + height});
			}
			else
			{
				// For point shapes the points come from the shape's own geometry. Only Line,
				// Polyline and Polygon are read; any other shape yields an empty list, and
				// CalculateRectFromPoints then throws on Min.
				Shape content = graphicObject.ContentControlComponent as Shape;

				if (content is Line)
				{
					//Adding the points of the line
					points.Add(new Point(((Line)content).X1, ((Line)content).Y1));
					points.Add(new Point(((Line)content).X2, ((Line)content).Y2));
				}
				else if (content is Polyline)
				{
					//Adding the points of the polyline
					points = ((Polyline)content).Points.ToList();
				}
				else if (content is Polygon)
				{
					//Adding the points of the polygons
					points = ((Polygon)content).Points.ToList();
				}

				//Move to the desired location to calculate the position
				for (int i = 0; i < points.Count; i++)
				{
					Point p = points[i];
					p.X += deltaHorizontal;
					p.Y += deltaVertical;
					points[i] = p;
				}
			}

			return points;
		}


		/// <summary>
		/// Get the exact size and position of a shape
		/// </summary>
		/// <param name="graphicObject">the object we take teh points from</param>
		/// <param name="ancestor">the canvas where the object belongs to</param>
		/// <returns>ale exact size and position of a shape</returns>
		public Rect GetElementBoundingBox(AbstractGObject graphicObject, Canvas ancestor)
		{
			// For point-based objects the inner Shape is measured rather than the ContentControl.
			// This lets the geometry drive the box instead of the control's layout.
			UIElement element = graphicObject.Component;
			ContentControl parent = null;

			if (element is ContentControl)
			{
				parent = element as ContentControl;
				//The shape inside the content control
				if (graphicObject is AbstractGObjectWithPoints)
				{
					element = graphicObject.ContentControlComponent as Shape;
				}
			}

			Point desiredP = new Point(0, 0);
			TranslateTransform translation = new System.Windows.Media.TranslateTransform();
			double angle = 0;

			// With no ContentControl or CenterMarker, the angle stays 0 and there is no
			// translation, so the points are used unrotated.
			if (parent != null && graphicObject is AbstractGObjectWithActionRotatable)
			{
				var objectToChange = graphicObject as AbstractGObjectWithActionRotatable;

				//Select the rotation center to calculate where it actual is
				GCenterMarker cm = objectToChange.CenterMarker;

				if (cm != null)
				{
					translation = objectToChange.GAngle.AngleTranslateTransform;

					//Calculating the true desired
					//point where the desired point to move will be
					desiredP = new Point(cm.GetAbsolutePositionX(
						objectToChange.Location._Left,
						objectToChange.Size._Width),
					                     cm.GetAbsolutePositionY(
						                     objectToChange.Location._Top,
						                     objectToChange.Size._Height));

					angle = objectToChange.GAngle.DoubleAngle;
				}
			}

			if (graphicObject is AbstractGObjectWithPoints)
			{
				//Calculating the rect
				Rect rectOfShape = CalculateRectForPointsShapes(angle,
				                                                (Shape)element,
				                                                desiredP,
				                                                translation);

				// A Rect.Empty result falls through to the visual-tree measurement instead.
				if (rectOfShape != Rect.Empty)
				{
					return rectOfShape;
				}
			}
			else if (graphicObject is AbstractGObjectWithActionRotatable)
			{
				var rotatable = graphicObject as AbstractGObjectWithActionRotatable;

				//The corners of the object
				List<Point> points = new List<Point>();
				points.Add(new Point() {X = rotatable.Location._Left, Y = rotatable.Location._Top});
				points.Add(new Point() {X = rotatable.Location._Left + rotatable.Size._Width, Y = rotatable.Location._Top});
				points.Add(new Point() {X = rotatable.Location._Left, Y = rotatable.Location._Top + rotatable.Size._Height});
				points.Add(new Point()
				{
					X = rotatable.Location._Left + rotatable.Size._Width,
					Y = rotatable.Location._Top + rotatable.Size._Height
				});

				//the actual values calculated
				Rect rect = CalculateRectFromPoints(angle,
				                                    desiredP,
				                                    translation,
				                                    points);

				if (rect != Rect.Empty)
				{
					return rect;
				}
			}

			return CalculateElementBounds(element, desiredP, translation, ancestor);
		}

		/// <summary>
		/// Calculating the Rect to put on a dependecy property or an area to ensure that
		/// the shape is outside
		/// </summary>
		/// <param name="angle">angle with wich the element shape was drawn</param>
		/// <param name="polygon">the polygon</param>
		/// <param name="desiredP">Original point the shape was drawn</param>
		/// <param name="translation">The translation with which the shape was drawn</param>
		/// <returns>Location and the exact size</returns>
		private Rect CalculateRectForPointsShapes(double angle,
		                                          Shape polygon,
		                                          Point desiredP,
		                                          TranslateTransform translation)
		{
			List<Point> points = new List<Point>();

			if (polygon is Line)
			{
				//Create initial bounds for the rectangle based on the polygon points
				points.Add(new Point(((Line)polygon).X1, ((Line)polygon).Y1));
				points.Add(new Point(((Line)polygon).X2, ((Line)polygon).Y2));

				return CalculateRectFromPoints(angle,
				                               desiredP,
				                               translation,
				                               points);
			}
			else if (polygon is Polyline)
				//Create initial bounds for the rectangle based on the polygon points
				points = ((Polyline)polygon).Points.ToList();
			else if (polygon is Polygon)
				//Create initial bounds for the rectangle based on the polygon points
				points = ((Polygon)polygon).Points.ToList();

			return CalculateRectFromPoints(angle,
			                               desiredP,
			                               translation,
			                               points);
		}

		/// <summary>
		/// Calculates the new location and size based on the angle got on the original position
		/// </summary>
		/// <param name="angle">Rotation angle</param>
		/// <param name="oPoint">Point of where the rotation must be done</param>
		/// <param name="translation">the angle that must be translated</param>
		/// <param name="originPoints">Original point bounding box the shape was created</param>
		/// <returns></returns>
		private Rect CalculateRectFromPoints(double angle,
		                                     Point oPoint,
		                                     TranslateTransform translation,
		                                     List<Point> originPoints)
		{
			// Each point is rotated about oPoint and then shifted by the translation. The box is
			// the min and max of the results, stretched to cover the pivot.
			List<Point> points = new List<Point>();

			//Calculating new angle to rotate the shape
			double radians = angle * Math.PI / 180.0;
			double cos = Math.Cos(radians);
			double sin = Math.Sin(radians);

			//First and last points
			Point topLeft = new Point(originPoints.Min(oPoint => oPoint.X),
			                          originPoints.Min(oPoint => oPoint.Y));
			Size size = new Size(originPoints.Max(oPoint => oPoint.X) - topLeft.X,
			                     originPoints.Max(oPoint => oPoint.Y) - topLeft.Y);

			//Calculate the bounding box (exact geometry ) of the element after rotation
			foreach (Point p in originPoints)
			{
				//Calculating new angles
				double x = p.X - oPoint.X;
				double y = p.Y - oPoint.Y;

				// Standard 2D rotation with Y down, so positive angles turn clockwise on screen.
				// For example, a point (10, 0) from the pivot at 90° lands at (0, 10).
				Point rotatePoint = new Point(cos * x - sin * y, sin * x + cos * y);

				//Translate the rotation based on the center of the graph
				rotatePoint.X += oPoint.X + translation.X;
				rotatePoint.Y += oPoint.Y + translation.Y;

				points.Add(rotatePoint);
			}

			//Calculating the exact size
			topLeft = new Point(points.Min(oPoint => oPoint.X),
			                    points.Min(oPoint => oPoint.Y));

			size = new Size(points.Max(oPoint => oPoint.X) - topLeft.X,
			                points.Max(oPoint => oPoint.Y) - topLeft.Y);

			//Correcting the size and ensure the minimum size
			if (size.Width < 1)
				size.Width = 1;
			if (size.Height < 1)
				size.Height = 1;

			// The rotation pivot plus its translation is always included in the box, even when it
			// lies outside the shape.
			double left = oPoint.X + translation.X;
			double top = oPoint.Y + translation.Y;

			//Extending the size of the defined bounds to include the transformed location
			//Left and top extended, if needed
			if (left < topLeft.X)
			{
				size.Width += topLeft.X - left;
				topLeft.X = left;
			}
			else if (left - topLeft.X > size.Width)
			{
				//Correcting the size if the new point is behind the size
				size.Width = left - topLeft.X;
			}

			if (top < topLeft.Y)
			{
				size.Height += topLeft.Y - top;
				topLeft.Y = top;
			}
			else if (top - topLeft.Y > size.Height)
			{
				//Correcting the size if the new point is behind the size
				size.Height = top - topLeft.Y;
			}

			return new Rect(topLeft, size);
		}

		/// <summary>
		///   Calculates the new location and size based on the angle got on the original position
		/// </summary>
		/// <param name="element">element</param>
		/// <param name="originPoint">Original point</param>
		/// <param name="translation">The angle that must be translated in case that the centre is different</param>
		/// <param name="ancestor">Canvas</param>
		/// <returns></returns>
		private Rect CalculateElementBounds(
			UIElement element,
			Point originPoint,
			TranslateTransform translation,
			Canvas ancestor)
		{
			FrameworkElement fe = element as FrameworkElement;

			//Offset bounding box calculation
			GeneralTransform bTrans = fe.TransformToAncestor(ancestor);
			double w = fe.ActualWidth;
			double h = fe.ActualHeight;

			//Calculate the bounding box (exact geometry ) of the element after rotation
			Point topLeft = bTrans.Transform(new Point(0, 0));
			Point topRight = bTrans.Transform(new Point(w, 0));
			Point bottomLeft = bTrans.Transform(new Point(0, h));
			Point bottomRight = bTrans.Transform(new Point(w, h));

			double minX = Math.Min(Math.Min(topLeft.X, topRight.X), Math.Min(bottomLeft.X, bottomRight.X));
			double minY = Math.Min(Math.Min(topLeft.Y, topRight.Y), Math.Min(bottomLeft.Y, bottomRight.Y));
			double maxX = Math.Max(Math.Max(topLeft.X, topRight.X), Math.Max(bottomLeft.X, bottomRight.X));
			double maxY = Math.Max(Math.Max(topLeft.Y, topRight.Y), Math.Max(bottomLeft.Y, bottomRight.Y));

			//Including the rotation center, if any
			if (originPoint.X != 0 || originPoint.Y != 0)
			{
				if (originPoint.X + translation.X < minX)
				{
					minX = originPoint.X + translation.X;
				}
				else if (originPoint.X + translation.X > maxX)
				{
					maxX = originPoint.X + translation.X;
				}

				if (originPoint.Y + translation.Y < minY)
				{
					minY = originPoint.Y + translation.Y;
				}
				else if (originPoint.Y + translation.Y > maxY)
				{
					maxY = originPoint.Y + translation.Y;
				}
			}

			return new Rect(minX, minY, maxX - minX, maxY - minY);
		}

		/// <summary>
		/// Reader
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="propName"></param>
		/// <returns></returns>
		private static object Reader(object obj, object propName)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			System.Reflection.PropertyInfo p = obj.GetType().GetProperty((string)propName,
			                                                              System.Reflection.BindingFlags.Instance |
			                                                              System.Reflection.BindingFlags.Public |
			                                                              System.Reflection.BindingFlags.NonPublic);
			if (p == null)
			{
				// The exception names propName even when obj has no such property.
				throw new ArgumentOutOfRangeException("propName",
				                                      string.Format("Field {0} was not found in Type {1}", propName,
				                                                    obj.GetType().FullName));
			}

			// get it
			return p.GetValue(obj, null);
		}
	}
}
