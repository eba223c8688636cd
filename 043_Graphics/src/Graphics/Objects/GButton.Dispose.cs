/*
 * Releases a GButton's resources when it is disposed. With disposing true, each property object
 * the button owns is unhooked from the button's ProcessPropertyChanged and ProcessPropertyChanging
 * handlers, then disposed, and its field is set to null. Brushes with an expression get the same
 * treatment for that nested expression before the brush itself is disposed. It also removes
 * screen-tag callbacks, disposes the refresh timer, and detaches WPF layout, mouse, keyboard and
 * check handlers from the grid and button element. It then resets the button content on the
 * element's dispatcher thread. The base class cleanup runs on both paths, and a disposed flag
 * makes any later call return at once.
 */
using ConfigSuite;
using Graphics.Objects.Properties;
using System;
using System.CodeDom;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml.Serialization;
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;
using Microsoft.Win32;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using ScreenTags = Graphics.Objects.Properties.GPropEditTag.ScreenTags;
#pragma warning disable 67
#pragma warning disable 649
#pragma warning disable 168


#pragma warning disable 414

namespace Graphics.Objects
{
	public partial class GButton : AbstractGObjectWithActionRotatable, INumberOfDecimals, IEventHandler, IExpandProperty, IScriptSetText
	{
		#region Implementation

		protected override void Dispose(bool disposing)
		{
			// Once the flag is set, a second Dispose call returns here and does nothing more, so
			// no field is unregistered or disposed twice.
			if (disposed)
				return;

			// When disposing is false, every step in this block is skipped and only the base class
			// cleanup below runs.
			if (disposing)
			{
				// Each handler is removed before Dispose so that change notifications raised while
				// the brush is torn down no longer reach this button. Clearing the field
				// afterwards lets the null check turn a repeated pass into a no-op.
				if (foregroundBrush != null)
				{
					foregroundBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					foregroundBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);

					// The brush's expression is subscribed to the same two handlers. It is
					// unhooked and disposed first, then detached from the brush by setting it to
					// null, and only then is the brush disposed.
					if (foregroundBrush.Expression != null)
					{
						foregroundBrush.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
						foregroundBrush.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
						foregroundBrush.Expression.Dispose();
						foregroundBrush.Expression = null;
					}

					foregroundBrush.Dispose();
					foregroundBrush = null;
				}

				// Background, border, mouse-over and pressed brushes follow the same order as the
				// foreground brush: expression first, then the brush.
				if (background != null)
				{
					background.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					background.UnregisterOnPropertyChanging(ProcessPropertyChanging);

					if (background.Expression != null)
					{
						background.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
						background.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
						background.Expression.Dispose();
						background.Expression = null;
					}

					background.Dispose();
					background = null;
				}

				if (borderBrush != null)
				{
					borderBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					borderBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);

					if (borderBrush.Expression != null)
					{
						borderBrush.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
						borderBrush.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
						borderBrush.Expression.Dispose();
						borderBrush.Expression = null;
					}

					borderBrush.Dispose();
					borderBrush = null;
				}

				if (mouseOverBrush != null)
				{
					mouseOverBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					mouseOverBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);

					if (mouseOverBrush.Expression != null)
					{
						mouseOverBrush.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
						mouseOverBrush.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
						mouseOverBrush.Expression.Dispose();
						mouseOverBrush.Expression = null;
					}

					mouseOverBrush.Dispose();
					mouseOverBrush = null;
				}

				if (pressedBrush != null)
				{
					pressedBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					pressedBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);

					if (pressedBrush.Expression != null)
					{
						pressedBrush.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
						pressedBrush.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
						pressedBrush.Expression.Dispose();
						pressedBrush.Expression = null;
					}

					pressedBrush.Dispose();
					pressedBrush = null;
				}

				// The button's own expression has no nested expression, so it is only unhooked,
				// disposed and cleared.
				if (expression != null)
				{
					expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					expression.Dispose();
					expression = null;
				}

				// The font, corner, thickness, style, toggle, tag, text-wrapping, e-sign,
				// set-tags, action and decimals properties are each unhooked, disposed and nulled
				// in the same way, and none of them has an expression.
				if (fontFormat != null)
				{
					fontFormat.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					fontFormat.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					fontFormat.Dispose();
					fontFormat = null;
				}

				if (cornerRadius != null)
				{
					cornerRadius.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					cornerRadius.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					cornerRadius.Dispose();
					cornerRadius = null;
				}

				if (borderThickness != null)
				{
					borderThickness.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					borderThickness.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					borderThickness.Dispose();
					borderThickness = null;
				}

				if (pressedBorderThickness != null)
				{
					pressedBorderThickness.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					pressedBorderThickness.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					pressedBorderThickness.Dispose();
					pressedBorderThickness = null;
				}

				if (srcFile != null)
				{
					srcFile.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					srcFile.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					srcFile.Dispose();
					srcFile = null;
				}

				if (contentStyle != null)
				{
					contentStyle.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					contentStyle.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					contentStyle.Dispose();
					contentStyle = null;
				}

				if (buttonContentStyle != null)
				{
					buttonContentStyle.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					buttonContentStyle.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					buttonContentStyle.Dispose();
					buttonContentStyle = null;
				}

				if (toggleButton != null)
				{
					toggleButton.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					toggleButton.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					toggleButton.Dispose();
					toggleButton = null;
				}

				if (tag != null)
				{
					tag.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					tag.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					tag.Dispose();
					tag = null;
				}

				// The toggle sub-object's Tag had a screen-tag callback registered. A new
				// ScreenTags delegate over GetScreenTags on this same instance compares equal to
				// an earlier one with the same target and method, so it can be used to remove that
				// registration.
				if (buttonToggleButton != null)
				{
					if (buttonToggleButton.Tag != null)
					{
						buttonToggleButton.Tag.UnregisterScreenTag(new ScreenTags(GetScreenTags));
					}

					buttonToggleButton.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					buttonToggleButton.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					buttonToggleButton.Dispose();
					buttonToggleButton = null;
				}

				// The momentary sub-object is handled the same way as the toggle one, screen-tag
				// callback first and then the property handlers.
				if (buttonMomentaryButton != null)
				{
					if (buttonMomentaryButton.Tag != null)
					{
						buttonMomentaryButton.Tag.UnregisterScreenTag(new ScreenTags(GetScreenTags));
					}

					buttonMomentaryButton.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					buttonMomentaryButton.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					buttonMomentaryButton.Dispose();
					buttonMomentaryButton = null;
				}

				// The timer has no property-change subscription here, so it is only disposed and
				// cleared.
				if (refreshTimer != null)
				{
					refreshTimer.Dispose();
					refreshTimer = null;
				}

				if (textWrapping != null)
				{
					textWrapping.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					textWrapping.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					textWrapping.Dispose();
					textWrapping = null;
				}

				if (esignConfig != null)
				{
					esignConfig.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					esignConfig.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					esignConfig.Dispose();
					esignConfig = null;
				}

				if (setTags != null)
				{
					setTags.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					setTags.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					setTags.Dispose();
					setTags = null;
				}

				if (buttonAction != null)
				{
					buttonAction.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					buttonAction.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					buttonAction.Dispose();
					buttonAction = null;
				}

				if (numberOfDecimals != null)
				{
					numberOfDecimals.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					numberOfDecimals.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					numberOfDecimals.Dispose();
					numberOfDecimals = null;
				}

				// Both layout events are unsubscribed before the children are cleared and the
				// reference dropped. Note that LayoutUpdated is wired to OnLoaded, not to a
				// layout-specific handler.
				if (layoutGrid != null)
				{
					layoutGrid.SizeChanged -= OnSizeChanged;
					layoutGrid.LayoutUpdated -= OnLoaded;
					layoutGrid.Children.Clear();
					layoutGrid = null;
				}

				if (buttonElement != null)
				{
					// Every mouse and preview-key handler attached to the element is removed, so
					// input arriving after disposal does not reach this button.
					buttonElement.MouseEnter -= OnMouseOverChanged;
					buttonElement.MouseLeave -= OnMouseLeave;
					buttonElement.MouseDown -= OnMousePressed;
					buttonElement.MouseUp -= RefreshVisualState;
					buttonElement.PreviewKeyDown -= HandleKeyDown;
					buttonElement.PreviewKeyUp -= HandleKeyUp;

					// Casting through object lets the pattern test for ToggleButton whatever the
					// field's declared type is. Checked and Unchecked share one handler, so both
					// are removed.
					if ((object)buttonElement is ToggleButton toggle)
					{
						toggle.Checked -= OnCheckedChanged;
						toggle.Unchecked -= OnCheckedChanged;
					}

					// Invoke runs ResetButtonContent synchronously on the element's dispatcher
					// thread. It is called only when that thread reports alive and Running;
					// otherwise the content reset is skipped and the reference is simply dropped.
					if (buttonElement.Dispatcher.Thread.IsAlive && buttonElement.Dispatcher.Thread.ThreadState == System.Threading.ThreadState.Running)
					{
						buttonElement.Dispatcher.Invoke(new Action(ResetButtonContent));
					}

					buttonElement = null;
				}

				if (setTags != null)
				{
					foreach (TagToSet tagToSet in setTags.TagsAndValues)
					{
						if (tagToSet.Logic != null)
						{
							tagToSet.Logic.Dispose();
							tagToSet.Logic = null;
						}
					}
				}

				// Vertical text alignment is released after the button element, using the same
				// unhook, dispose and null sequence.
				if (textVerticalAlign != null)
				{
					textVerticalAlign.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					textVerticalAlign.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					textVerticalAlign.Dispose();
					textVerticalAlign = null;
				}
			}

			// The base class cleanup runs whether or not disposing is true.
			base.Dispose(disposing);
			// The flag is set last, after the base class cleanup, so the guard at the top applies
			// only to calls that come after one full pass.
			disposed = true;
		}

        #endregion
    }
}
