/*
 * Builds the WPF content shown on a button from the selected content style: plain text, an image
 * alone, or text and image arranged in either order, vertically or horizontally.
 * UpdateButtonContent picks the layout by style index and assigns the result to buttonElement. The
 * text comes from GetExpressionText, which returns either a language-table value or the converted
 * expression, and every text path doubles underscores. Images come from CreateContentImage and are
 * included only when the configured source file exists, or, for the stack panel, when it is the
 * transparent placeholder.
 */
using System;
using System.Windows.Controls;
using Graphics.Objects.Properties;

using Kernel.Tag;
using WPFHelpers;
using ConfigSuite;
using Kernel.Helpers;
using System.Windows;
using ConfigSuite.Internationalization;

namespace Graphics.Objects
{
    public partial class GButton : AbstractGObjectWithActionRotatable, Graphics.Objects.Properties.INumberOfDecimals, Kernel.Tag.IEventHandler, Kernel.Helpers.IExpandProperty, Graphics.Objects.Properties.IScriptSetText
	{
        /// <summary>
        /// Index 0 gives text only and 1 an image only; 2 to 5 build a grid: 2 is vertical with
        /// text above the image, 3 is horizontal with text left of it, and 4 and 5 are the same
        /// layouts with the image first. Any other index leaves the current content untouched.
        /// </summary>
        private void UpdateButtonContent()
        {
            switch (buttonContentStyle.ContentStyle.SelectedIndex)
            {
                // Doubling each underscore stops WPF from reading it as an access-key marker, so
                // "A_B" is shown literally instead of underlining B.
                case 0:
                    ((System.Windows.Controls.Primitives.ButtonBase)buttonElement).Content = GetExpressionText().Replace("_", "__");
                    break;
                case 1:
                    ((System.Windows.Controls.Primitives.ButtonBase)buttonElement).Content = CreateContentImage(true);
                    break;
                case 2:
                    ((System.Windows.Controls.Primitives.ButtonBase)buttonElement).Content = BuildContentGrid(System.Windows.Controls.Orientation.Vertical, false);
                    break;
                case 3:
                    ((System.Windows.Controls.Primitives.ButtonBase)buttonElement).Content = BuildContentGrid(System.Windows.Controls.Orientation.Horizontal, false);
                    break;
                case 4:
                    ((System.Windows.Controls.Primitives.ButtonBase)buttonElement).Content = BuildContentGrid(System.Windows.Controls.Orientation.Vertical, true);
                    break;
                case 5:
                    ((System.Windows.Controls.Primitives.ButtonBase)buttonElement).Content = BuildContentGrid(System.Windows.Controls.Orientation.Horizontal, true);
                    break;
            }
        }

        private string GetExpressionText()
        {
			// The language table is used when languages are enabled and either the button has no
			// subscription or the expression itself is flagged as a language entry; otherwise the
			// expression is converted to display text.
			if (Kernel.Helpers.LanguageHelper.IsLanguageEnabled && (!IsSubscribed || expression.IsLanguage))
				return Kernel.Helpers.LanguageHelper.GetLanguageValue(expression.Expr);

			return ConvertGExprToText(expression);
        }

        public override void CompiledObject_ScreenTagChangedDelegate(string screenTagName)
		{
			// Only a ScriptVar expression whose text contains both '+' and '#' is refreshed; any
			// other expression ignores screen tag changes.
			if (expression.ExpressionGeneric is Kernel.Tag.ScriptVar
                && expression.Expr.Contains("+") && expression.Expr.Contains('#'))
				UpdateText();
		}


		private System.Windows.Controls.StackPanel BuildContentPanel(System.Windows.Controls.Orientation imageAndTextOrientation, bool inverse)
        {
            System.Windows.Controls.StackPanel stackPanel = new System.Windows.Controls.StackPanel();
            stackPanel.Orientation = imageAndTextOrientation;

            System.Windows.Controls.Image image = null;
            // Local path of the packaged transparent image, accepted below as a source even when
            // Paths.Exists rejects it.
            string path = WPFHelpers.Res.GetBmpPackedImageUri("/Icons/TransparentImage.png", "Graphics").LocalPath;

            if (Paths.Exists(buttonContentStyle.SrcFile.Path) || path == buttonContentStyle.SrcFile.Path)
            {
                // The image is created with false when the style's selected value is the only-text
                // entry, otherwise with true.
                if (ButtonContentStyle.ContentStyle.SelectedValue == StringTable.ContentStyleOnlyText)
                    image = CreateContentImage(false);
                else
                    image = CreateContentImage(true);
            }

            System.Windows.Controls.TextBlock textBlock = new System.Windows.Controls.TextBlock();
            textBlock.Text = GetExpressionText().Replace("_", "__");

            // Without an image the panel holds the text alone.
            if (image == null)
            {
                stackPanel.Children.Add(textBlock);
                return stackPanel;
            }

            // In a stack panel the child order alone decides position: by default the text comes
            // first (top or left), and inverse puts the image first.
            if (!inverse)
            {
                stackPanel.Children.Add(textBlock);
                stackPanel.Children.Add(image);
            }
            else
            {
                stackPanel.Children.Add(image);
                stackPanel.Children.Add(textBlock);
            }
            return stackPanel;
        }

        private System.Windows.Controls.Grid BuildContentGrid(System.Windows.Controls.Orientation imageAndTextOrientation, bool inverse) 
        {
            System.Windows.Controls.Image image = null;
            // Unlike the stack panel, only an existing file counts here; the transparent
            // placeholder path alone gives no image.
            if (Paths.Exists(buttonContentStyle.SrcFile.Path))
            {
                if (ButtonContentStyle.ContentStyle.SelectedValue == StringTable.ContentStyleOnlyText)
                    image = CreateContentImage(false);
                else
                    image = CreateContentImage(true);
            }

            var textBlock = new System.Windows.Controls.TextBlock() { Text = GetExpressionText().Replace("_", "__") };

            var grid = new System.Windows.Controls.Grid();

            // A text-only grid gets no row or column definitions and returns before the layout
            // code below, which needs a non-null image.
            if (image == null)
            {
                grid.Children.Add(textBlock);
                return grid;
            }

            if (!inverse)
            {
                grid.Children.Add(textBlock);
                grid.Children.Add(image);
            }
            else
            {
                grid.Children.Add(image);
                grid.Children.Add(textBlock);
            }

            // In the grid, the row and column indices set below place the children, and the image
            // gets a 2-unit margin that keeps it off the text.
            if (imageAndTextOrientation == System.Windows.Controls.Orientation.Horizontal)
            {   //left-to-right				
                grid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition());
                grid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition());

                // Text is centred vertically so it lines up with a taller image beside it.
                textBlock.VerticalAlignment = VerticalAlignment.Center;
                image.Margin = new System.Windows.Thickness(2, 0, 0, 0);

                if (!inverse)
                {
                    Grid.SetColumn(textBlock, 0);
                    Grid.SetColumn(image, 2);
                }
                else
                {
                    Grid.SetColumn(image, 0);
                    Grid.SetColumn(textBlock, 2);
                }
            }
            else
            {   //top-to-bottom
                grid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition());
                grid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition());

                // Text is centred horizontally above or below the image.
                textBlock.HorizontalAlignment = HorizontalAlignment.Center;
                image.Margin = new System.Windows.Thickness(0, 0, 2, 0);

                if (!inverse)
                {
                    Grid.SetRow(textBlock, 0);
                    Grid.SetRow(image, 1);
                }
                else
                {
                    Grid.SetRow(image, 0);
                    Grid.SetRow(textBlock, 1);
                }
            }
            return grid;
        }
    }
}
