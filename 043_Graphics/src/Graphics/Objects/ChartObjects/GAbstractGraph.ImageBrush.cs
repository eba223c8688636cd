/*
 * Animates a gif background on a WPF Panel or Control at runtime. The method looks for an image
 * path in three places, in order: the element's current ImageBrush, then (for dynamic elements) a
 * DynamicColorColumns entry whose Value matches an expression that names no tag, then pathPicture
 * when selectedBrush is an ImageBrush. A gif found this way is loaded into a looping
 * BrushAnimator, whose brush replaces the background. The isGifAnimated field makes calls that
 * arrive while one is still running return at once.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using ConfigSuite.RuntimeConfiguration;
using Graphics.Objects.Properties;
using Kernel.Tag;
using ServiceCommonTypes.Tags;
using WPFHelpers.Collections;
using WPFHelpers.Controls;
using XamlAnimatedGif;

namespace Graphics.Objects.ChartObjects
{
    /// <summary>
    /// A generic IG object with a graph
    /// </summary>
    public partial class GAbstractGraph : AbstractGObjectWithoutAction, IEventHandler, INumberOfDecimals
    {
        #region Methods

        private async void m_imageBrush(FrameworkElement element, bool isDynamic, string expression, PHIObservableCollectionWpf<DynamicColorColumns> dynamicColors, string pathPicture = "", Brush selectedBrush = null)
        {
            if (isGifAnimated)
                return;

            if (!Program.IsRuntime)
                return;

            if (!(element is Control) && !(element is Panel))
                return;

            // Set before the await below, so a second call made while CreateAsync is pending
            // returns at the first check; every later path reaches the reset at the end, because
            // the catch swallows failures.
            isGifAnimated = true;

            string imagePath = "";
            if (element is Panel && (element as Panel).Background is ImageBrush)
            {
                imagePath = ((((element as Panel).Background) as ImageBrush).ImageSource).ToString().Replace("file:///", "");
            }
            if (element is Control && (element as Control).Background is ImageBrush)
            {
                imagePath = ((((element as Control).Background) as ImageBrush).ImageSource).ToString().Replace("file:///", "");
            }
            if (!File.Exists(imagePath))
            {
                if (isDynamic)
                {
                    if (!string.IsNullOrEmpty(expression))
                    {
                        var m = expression.Trim();
                        if (m.StartsWith("@"))
                        {
                            m = m.Substring(1);
                        }
                        m = TagKey.FormatTagName(m);
                        var t = ViewerTagManager.GetTagProperty(m, 0, true);

                        // The expression is used as a literal match only when it resolves to no
                        // tag and starts with neither "@" nor "#"; comparison trims and ignores
                        // case, and the last matching entry wins.
                        if (t == null && !expression.Trim().StartsWith("@") && !expression.Trim().StartsWith("#"))
                        {
                            foreach (DynamicColorColumns dc in dynamicColors)
                            {
                                if (dc.Color is ImageBrush && dc.Value.Trim().ToLower() == expression.Trim().ToLower())
                                {
                                    imagePath = dc.PathPicture;
                                }
                            }
                        }
                    }
                }
            }

            if (!File.Exists(imagePath))
            {
                if (File.Exists(pathPicture) && selectedBrush is ImageBrush)
                {
                    imagePath = pathPicture;
                }
                else
                {
                    // Null marks that no usable image exists, so the gif branch is skipped.
                    imagePath = null;
                }
            }

            try
            {
                // Only .gif paths are animated; any other image leaves the background unchanged.
                if (imagePath != null && imagePath.Trim().ToLower().EndsWith(".gif"))
                {
                    BrushAnimator gifAnimator = await BrushAnimator.CreateAsync(new Uri(imagePath, UriKind.Absolute), RepeatBehavior.Forever);

                    if ((element as Panel) != null)
                        (element as Panel).Background = gifAnimator.Brush;

                    if ((element as Control) != null)
                        (element as Control).Background = gifAnimator.Brush;

                    gifAnimator.Play();
                }
            }
            catch (Exception)
            {
                // A gif that cannot be read is left unanimated.
            }

            isGifAnimated = false;
        }


        #endregion
    }
}
