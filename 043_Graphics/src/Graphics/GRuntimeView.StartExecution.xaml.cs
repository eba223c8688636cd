/*
 * Two async window members: one swaps the panel background for a looping animated brush read from
 * the document's background picture, the other waits half a second, then records the
 * window-to-canvas size differences and the window position once each.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Animation;

using XamlAnimatedGif;

using Kernel;
using Kernel.Helpers;

using Graphics.Objects.ScriptObjects;

namespace Graphics
{
    public partial class GRuntimeView : Window, INotifyPropertyChanged, IRuntimeView, IGWindow, IDisposable
    {
        /// <summary>Stops the running animation, then loads and plays the animated background picture.</summary>
        private async void StartExecution()
        {
            StopAnimation();

            // The stream comes from the path on the document cast to GDocument, and
            // RepeatBehavior.Forever makes the picture loop.
            var btranimator = await BrushAnimator.CreateAsync(Paths.GetStream(((GDocument)Document).PathBackgroundPicture, FileMode.Open, FileAccess.Read, true, false), RepeatBehavior.Forever);
            animator = btranimator;
            this.PanelContainer.Background = animator.Brush;
            animator.Play();
        }

        /// <summary>After a short delay, records the size differences to the canvas and the position of the window.</summary>
        private async Task PollUpdate()
        {
            // Every value below is read after this wait.
            await Task.Delay(500);

            if (!isClosing)
            {
                if (!double.IsNaN(Width) && !double.IsNaN(presentationCanvas.Width))
                {
                    WidthDifference = Width - presentationCanvas.Width;
                }
                // The flag is set even when a size was NaN, so the width difference is tried only
                // once; for example, 800 minus 640 gives 160.
                isClosing = true;
            }

            if (!isWaiting)
            {
                if (!double.IsNaN(Height) && !double.IsNaN(presentationCanvas.Height))
                {
                    HeightDifference = Height - presentationCanvas.Height;
                }
                isWaiting = true;
            }

            // Top and Left are stored only while still NaN, so the first stored value stays.
            if (double.IsNaN(savedLeft2))
            {
                savedLeft2 = Top;
            }

            if (double.IsNaN(savedLeft))
            {
                savedLeft = Left;
            }
        }

    }
}
