/*
 * Resets a button's visual content and supports its event wiring. The reset unwraps the button's
 * content, which may be an image, a string, or a Grid or StackPanel holding a TextBlock and an
 * Image. It blanks the text, releases image sources and drops the style. A small context object
 * holds a sender and its event arguments so a property change can later be forwarded to the owning
 * button. The file also includes a guard that subscribes and runs the MouseWhile logical unit.
 */
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Tag;
using System.ComponentModel;
using System.IO;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;
using XamlAnimatedGif;

namespace Graphics.Objects
{
    public partial class GButton : AbstractGObjectWithActionRotatable, INumberOfDecimals, IEventHandler, IExpandProperty, IScriptSetText
    {
        /// <summary>
        /// A BitmapImage source gets its backing stream closed and disposed. Any other source is
        /// treated as driven by XamlAnimatedGif's AnimationBehavior, so that animation source is
        /// reset instead.
        /// </summary>
        private void ClearGifSource(Image imgControl)
        {
            BitmapImage bitmapImage = imgControl.Source as BitmapImage;
            if (bitmapImage != null)
            {
                if (bitmapImage.StreamSource != null)
                {
                    bitmapImage.StreamSource.Close();
                    bitmapImage.StreamSource.Dispose();
                }
            }
            else
            {
                // Both the stream and the URI attached properties are cleared, so no earlier GIF
                // source stays set on the control.
                AnimationBehavior.SetSourceStream(imgControl, Stream.Null);
                AnimationBehavior.SetSourceUri(imgControl, null);
            }
            // Clearing Source last runs on both branches, so the control shows nothing whichever
            // way the image was loaded.
            imgControl.Source = null;
        }

        /// <summary>
        /// Returns without action when MouseWhile or its logical unit is missing. The IsSubscribed
        /// check makes subscription happen only once, but Execute runs on every call, with the unit
        /// itself as its only argument.
        /// </summary>
        private void EnsureMouseWhileSubscribed()
        {
            if (MouseWhile == null || MouseWhile.LogicalUnit == null)
            {
                return;
            }
            if (!MouseWhile.LogicalUnit.IsSubscribed)
            {
                MouseWhile.LogicalUnit.Subscribe(_engine, this, GetLogicID(MouseWhile.LogicalUnit), true);
            }
            MouseWhile.LogicalUnit.Execute(new object[] { MouseWhile.LogicalUnit });
        }

        private void ResetButtonContent()
        {
            ButtonBase button = buttonElement as ButtonBase;
            if (button != null && button.Content != null)
            {
                Image image = button.Content as Image;
                if (image != null)
                {
                    ClearGifSource(image);
                }
                else if (button.Content is string)
                {
                    // String content is removed entirely rather than emptied, because a string has
                    // no text property to blank.
                    button.Content = null;
                }
                else
                {
                    Grid grid = button.Content as Grid;
                    if (grid != null)
                    {
                        // Child order decides the layout. If the first child is a TextBlock, any
                        // image is expected at index 1. Otherwise the image is at index 0 and the
                        // second child is cast directly to TextBlock.
                        if (grid.Children[0] is TextBlock)
                        {
                            ((TextBlock)grid.Children[0]).Text = null;
                            if (grid.Children.Count > 1)
                            {
                                Image image2 = grid.Children[1] as Image;
                                if (image2 != null)
                                {
                                    ClearGifSource(image2);
                                }
                            }
                        }
                        else
                        {
                            Image image2 = grid.Children[0] as Image;
                            if (image2 != null)
                            {
                                ClearGifSource(image2);
                            }
                            if (grid.Children.Count > 1)
                            {
                                ((TextBlock)grid.Children[1]).Text = null;
                            }
                        }
                    }
                    else
                    {
                        // The StackPanel branch follows the same text-first or image-first rules
                        // as the Grid branch above.
                        StackPanel stackPanel = button.Content as StackPanel;
                        if (stackPanel != null)
                        {
                            if (stackPanel.Children[0] is TextBlock)
                            {
                                ((TextBlock)stackPanel.Children[0]).Text = null;
                                if (stackPanel.Children.Count > 1)
                                {
                                    Image image3 = stackPanel.Children[1] as Image;
                                    if (image3 != null)
                                    {
                                        ClearGifSource(image3);
                                    }
                                }
                            }
                            else
                            {
                                Image image3 = stackPanel.Children[0] as Image;
                                if (image3 != null)
                                {
                                    ClearGifSource(image3);
                                }
                                if (stackPanel.Children.Count > 1)
                                {
                                    ((TextBlock)stackPanel.Children[1]).Text = null;
                                }
                            }
                        }
                    }
                }
            }
            // The style is cleared whatever the content turned out to be, including when the
            // content was null or the element is not a ButtonBase.
            buttonElement.Style = null;
        }

        /// <summary>
        /// Keeps the owner, sender and arguments together, so RaisePropertyChanged can later pass
        /// them to HandleSourcePropertyChanged with no arguments of its own.
        /// </summary>
        private sealed class ChangeContext
        {
            public GButton owner;
            public object sender;
            public PropertyChangedEventArgs eventArgs;

            internal void RaisePropertyChanged()
            {
                owner.HandleSourcePropertyChanged(sender, eventArgs);
            }
        }

        /// <summary>
        /// Vertical placement for button text, with explicit values 0 to 2 for Top, Center and
        /// Bottom.
        /// </summary>
        public enum ButtonTextVerticalAlignment
        {
            Top = 0,
            Center = 1,
            Bottom = 2,
        }
    }
}
