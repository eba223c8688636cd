namespace
Graphics.Objects;

using System;
using System.Windows;
using Kernel.Collections;

using System.Windows.Controls;
using Kernel.Tag;
using ConfigSuite.AttributeHelper;
using Collections = WPFHelpers.Collections;


public partial class GUserObject : AbstractGObjectWithActionRotatable, IEventHandler
{
	/// <summary>
	/// Rescales the canvas children horizontally by the ratio of the target width to the current
	/// canvas width; a scaling of 0 means derive that ratio here.
	/// </summary>
	public void UpdateChildrenWidth(double scaling = 0)
	{
		// Keeps the flag raised while children move so other code can tell this resize is in
		// progress; it is cleared at the end.
		canvasSizeUpdating = true;
		if (scaling == 0)
		{
			// Example: Size._Width 200 over a canvas width of 100 gives 2, so a child at left 10
			// and 30 wide moves to left 20 and becomes 60 wide.
			scaling = Size._Width / this.canvas.Width;
		}
		int stretchIndex = stretchCombo.SelectedIndex;
		if (stretchIndex == 0)
		{
			foreach (FrameworkElement child in canvas.Children)
			{
				double positionX = Canvas.GetLeft(child) * scaling;
				double width = Math.Round(child.Width * scaling, 2);
				Canvas.SetLeft(child, positionX);
				child.Width = width;
			}
		}
		else if (stretchIndex == 1)
		{
			// Mode 1 scales both axes by the width ratio, keeping each child's proportions.
			foreach (FrameworkElement child in canvas.Children)
			{
				double positionX = Canvas.GetLeft(child) * scaling;
				double positionY = Canvas.GetTop(child) * scaling;
				double width = Math.Round(child.Width * scaling, 2);
				double height = Math.Round(child.Height * scaling, 2);
				Canvas.SetLeft(child, positionX);
				Canvas.SetTop(child, positionY);
				child.Width = width;
				child.Height = height;
			}
		}
		else
		{
			// In the remaining mode children stay as they are; the cached content size is
			// recomputed when missing or zero, and the target width only grows so it is never
			// narrower than the content.
			if (size == null || size._Width == 0 || size._Height == 0)
			{
				size = GetSize(false);
			}
			if (Size._Width < size._Width)
			{
				Size._Width = size._Width;
			}
		}
		canvasSizeUpdating = false;
	}

	private void ResetChildren()
	{
		canvas.Children.Clear();
		// The child list is cleared with the canvas so that both are rebuilt together.
		childObjects.Clear();
		RebuildFromTemplate();
		UpdateChildrenSize("Width");
	}

	public void UpdateChildrenSize(string property)
	{
		if (!IsGeneratedByDashboard)
		{
			if (stretchCombo.SelectedIndex != 2)
			{
				// Computes both ratios even when only one axis is named, because the recursive
				// scaling below takes both.
				var scaleX = Size._Width / this.canvas.Width;
				var scaleY = Size._Height / this.canvas.Height;
				// Mode 0 rescales width and height independently, whatever property changed.
				if (stretchCombo.SelectedIndex == 0)
				{
					if (Size._Width != this.canvas.Width)
					{
						UpdateChildrenWidth(scaleX);
					}
					if (Size._Height != this.canvas.Height)
					{
						UpdateChildrenHeight(scaleY);
					}
				}
				else if (property == "Width")
				{
					if (Size._Width != this.canvas.Width)
					{
						UpdateChildrenWidth(scaleX);
					}
				}
				else if (property == "Height")
				{
					if (Size._Height != this.canvas.Height)
					{
						UpdateChildrenHeight(scaleY);
					}
				}

				// Pairs each child object with the canvas element at the same index, so both
				// collections must be in the same order.
				if (childObjects != null)
					for (int i = 0; i < childObjects.Count; i++)
					{
						if (stretchCombo.SelectedIndex != 0)
						{
							ApplyScaleRecursive(childObjects[i], canvas.Children[i] as FrameworkElement, property, scaleX, scaleY);
						}
						else
						{
							ApplyScaleRecursive(childObjects[i], canvas.Children[i] as FrameworkElement, "Width", scaleX, scaleY);
							ApplyScaleRecursive(childObjects[i], canvas.Children[i] as FrameworkElement, "Height", scaleX, scaleY);
						}
					}
				UpdateChildrenFontSize();
			}
			UpdateCanvasSize();
		}
	}
}
