/*
 * Builds the image used as the button's content from the style's source file, and keeps the
 * button's text expression in step with the language setting. CreateContentImage gives an animated
 * image for .gif files, a frozen bitmap for other existing files, and a placeholder otherwise.
 * Both language overrides adjust the expression or content before calling the base class.
 */
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using ConfigSuite;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Tag;
using XamlAnimatedGif;

namespace Graphics.Objects
{
    public partial class GButton : AbstractGObjectWithActionRotatable, INumberOfDecimals, IEventHandler, IExpandProperty, IScriptSetText
    {
        /// <summary>
        /// Any exception yields null, so callers must allow for no image. isSub is not read here.
        /// </summary>
        Image CreateContentImage(bool isSub)
        {
            try
            {
                var image = new BitmapImage();
                image.BeginInit();
                var result = new Image();
                var transparentUri = WPFHelpers.Res.GetBmpPackedImageUri("/Icons/TransparentImage.png", "Graphics");

                // A path containing the transparent resource's local path, or a file that does not
                // exist, falls through to the placeholder branch below.
                if (!buttonContentStyle.SrcFile.Path.Contains(transparentUri.LocalPath) && Paths.Exists(buttonContentStyle.SrcFile.Path))
                {
                    var stream = Paths.GetStream(buttonContentStyle.SrcFile.Path, FileMode.Open, FileAccess.Read, true, true);

                    // The extension check ignores case. GIFs are read from the stream and loop
                    // forever, and the BitmapImage begun above is left unused.
                    if (buttonContentStyle.SrcFile.Path.ToLower().EndsWith(".gif"))
                    {
                        AnimationBehavior.SetSourceStream(result, stream);
                        AnimationBehavior.SetAutoStart(result, true);
                        AnimationBehavior.SetRepeatBehavior(result, RepeatBehavior.Forever);
                        return result;
                    }

                    if (!RuntimeConfiguration.Program.IsRemoteViewer)
                    {
                        // OnLoad reads every pixel during EndInit, which lets the stream be
                        // disposed right after. IgnoreImageCache reloads a changed file at the
                        // same path.
                        image.CacheOption = BitmapCacheOption.OnLoad;
                        image.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                        image.UriSource = new Uri(buttonContentStyle.SrcFile.Path);
                    }

                    image.StreamSource = stream;
                    image.EndInit();

                    if (!RuntimeConfiguration.Program.IsRemote)
                        image.StreamSource.Dispose();

                    // Freezing makes the bitmap immutable, so it can be shared across threads.
                    image.Freeze();
                    result.Source = image;
                    return result;
                }

                // Remote mode shows the transparent image with default caching. Otherwise a blank
                // picture is loaded eagerly.
                if (RuntimeConfiguration.Program.IsRemote)
                {
                    image.UriSource = transparentUri;
                }
                else
                {
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                    image.UriSource = WPFHelpers.Res.GetBmpPackedImageUri("/Icons/blankPicture.png", "Graphics");
                }

                image.EndInit();
                result.Source = image;
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override void UpdateLanguageExpression()
        {
            if (LanguageHelper.IsLanguageEnabled)
            {
                // The logical expression is built only when none exists and the text is not empty.
                if (expression.LogicalExpr == null && !string.IsNullOrEmpty(expression.Expression))
                    expression.UpdateLanguageExpression(expression.Expression);

                expression.UpdateLanguageDictionary();
            }
            else if (expression.LogicalExpr != null && !expression.Expr.Contains("@") && !expression.Expr.Contains("#"))
            {
                RemoveExpr(expression.LogicalExpr);
                expression.UpdateLanguageExpression(null);
            }

            base.UpdateLanguageExpression();
        }

        public override void UpdateLanguageChanged()
        {
            // While language support is off, the change is ignored and the base handler is
            // skipped.
            if (LanguageHelper.IsLanguageEnabled)
            {
                UpdateButtonContent();
                base.UpdateLanguageChanged();
            }
        }
    }
}
