using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using ConfigSuite.RuntimeConfiguration;
using Editors;
using WPFHelpers.Controls;
using XamlAnimatedGif;

namespace Graphics.Objects.Properties
{
	/// <summary>
	/// Цвет рисования, как линий, так и цвет заливки, а также эффекты
	/// </summary>
	public partial class GPropBrush : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, Kernel.Helpers.ICommonProperty, Kernel.Helpers.ITooltip
	{
		private enum Orientation2
		{
			Vertical = 0,
			Horizontal = 1
		}

		/// <summary>
		/// Swaps a picture fill on a Control, Panel or Shape for an animated one when the picture
		/// is a GIF. Runs only at runtime and only on those three element kinds.
		/// </summary>
		/// <summary>
		/// Plays the animated GIF of the element's brush in the element (the name the objects
		/// call InitBrush by).
		/// </summary>
		public void CreateGifBackground(FrameworkElement element) => InitBrush(element);

		public async void InitBrush(FrameworkElement element)
		{
			if (isGifAnimated)
				return;
			if (!Program.IsRuntime)
				return;
			if (!(element is Control) && !(element is Panel) && !(element is Shape))
				return;

			// Re-entry guard: a second call made while the await below is pending returns at once.
			isGifAnimated = true;
			string path = "";
			//Control
			if (element is Control && ((Control) element).Background is ImageBrush)
				path = ((ImageBrush) ((Control) element).Background).ImageSource.ToString().Replace("file:///", "");
			//Panel
			else if (element is Panel && ((Panel) element).Background is ImageBrush)
				path = ((ImageBrush) ((Panel) element).Background).ImageSource.ToString().Replace("file:///", "");
			//Rectangle, Ellipse
			else if (element is Shape && ((Shape) element).Fill is ImageBrush)
				path = ((ImageBrush) ((Shape) element).Fill).ImageSource.ToString().Replace("file:///", "");

			if (!string.IsNullOrEmpty(path))
			{
				string expression = _expression.Expression.Trim();
				// Values starting with "@" or "#" skip the colour table lookup, and the current
				// picture path is kept.
				if (!expression.StartsWith("@") && !_expression.Expression.Trim().StartsWith("#"))
				{
					foreach (DynamicColorColumns column in dynamicColorColumns)
					{
						// Case-insensitive match on the trimmed value. If several columns match,
						// the last one wins.
						if (column.Color is ImageBrush && column.Value.Trim().ToLower() == expression.ToLower())
						{
							path = column.PathPicture;
						}
					}
				}
			}

			try
			{
				if (path != null && path.Trim().ToLower().EndsWith(".gif"))
				{
					// The previous animator is disposed before a new one is created.
					if (_brushAnimator != null)
					{
						_brushAnimator.Dispose();
						_brushAnimator = null;
					}
					var anim = await BrushAnimator.CreateAsync(new Uri(path, UriKind.Absolute), RepeatBehavior.Forever);
					_brushAnimator = anim;
					if (element is Control)
						((Control) element).Background = _brushAnimator.Brush;
					else if (element is Panel)
						((Panel) element).Background = _brushAnimator.Brush;
					else if (element is Shape)
						((Shape) element).Fill = _brushAnimator.Brush;
					_brushAnimator.Play();
				}
			}
			catch (Exception)
			{
				// A gif that cannot be read is left unanimated.
			}
			// Also reached after a gif that cannot be read, so the next call is not blocked.
			isGifAnimated = false;
		}
	}
}
