/*
 * Sizes and places a WPF runtime window around its presentation canvas, using the document it
 * shows when that document is a GDocument. InitializeCacheFunctions first fits the window to the
 * canvas, then positions it by its startup location: on the primary screen, on its owner, or from
 * saved or tag-driven coordinates. SetWidth, SetHeight and FitWindowToCanvas turn canvas sizes
 * into window sizes by adding WidthDifference and HeightDifference. UpdateSize lets the window
 * follow a new canvas size only when the user could otherwise resize it.
 */
namespace Graphics
{
    using System.Windows;
    using System.Windows.Controls;
    using Editors;
    using Graphics.Objects.Properties;
    using Graphics.Objects.ScriptObjects;
    using Kernel.Logic;

    /// <summary>
    /// Implements IGWindow.
    /// </summary>
    public partial class GRuntimeView : Window, IGWindow
    {
        //-----------------------------------------------------------------------------------------
        #region Private Methods
        
        private void CenterOnScreen()
        {
            // Uses the primary screen's size, whatever monitor the window is on. For a 1920x1080
            // screen and an 800x600 window, Left is 560 and Top is 240.
            double availableHeight = SystemParameters.PrimaryScreenHeight;                    
            double availableWidth = SystemParameters.PrimaryScreenWidth;            
            double windowWidth = this.Width;
            double windowHeight = this.Height;
            this.Left = (availableWidth / 2) - (windowWidth / 2);
            this.Top = (availableHeight / 2) - (windowHeight / 2);   
        }

        private void CenterOnOwner()
        {
            // With no owner the position is left unchanged.
            if (this.Owner != null)
            {
                double ownerTop = this.Owner.Top;
                double ownerLeft = this.Owner.Left;
                double ownerWidth = this.Owner.Width;
                double ownerHeight = this.Owner.Height;
                this.CenterWindowOnOwner(ownerTop, ownerLeft, ownerWidth, ownerHeight);
            }
        }

        /// <summary>
        /// Sets the values of top property and left property of the form window
        /// so that it is centered on the given owner bounds.
        /// </summary>
        public void CenterWindowOnOwner(double ownerTop, double ownerLeft, double ownerWidth, double ownerHeight)
        {            
            // For an owner at top 100, left 200, sized 1000x800, and a 400x300 window, Top is
            // 100+400-150=350 and Left is 200+500-200=500.
            double windowHeight = this.Height;
            this.Top = ownerTop + (ownerHeight / 2) - (windowHeight / 2);            
            double windowWidth = this.Width;
            this.Left = ownerLeft + (ownerWidth / 2) - (windowWidth / 2);            
        }

        private void ApplySavedLocation()
        {
            GDocument document = this.Document as GDocument;
            if (document == null)
            {
                return;
            }

            // Top starts from savedLeft2 and is replaced by the top tag's expression text only
            // when a logical expression with a tag expression is attached.
            double topValue = this.savedLeft2;
            if (document.WindowLocation._TopTag.LogicalExpr != null)
            {
                ILogicalUnit logicalExpression = document.WindowLocation._TopTag.LogicalExpr;
                if (logicalExpression.HasTagExpression)
                {
                    // If the text does not parse, TryParse sets topValue to 0, so the window moves
                    // to the top edge.
                    double.TryParse(document.WindowLocation._TopTag.Expression, out topValue);
                }
            }

            // A NaN value leaves the current Top untouched.
            if (!double.IsNaN(topValue))
            {
                this.Top = topValue;
            }

            double leftValue = this.savedLeft;
            if (document.WindowLocation._LeftTag.LogicalExpr != null)
            {
                ILogicalUnit logicalExpression = document.WindowLocation._LeftTag.LogicalExpr;
                if (logicalExpression.HasTagExpression)
                {
                    // As with Top, unparsable text gives 0, and NaN skips the assignment below.
                    double.TryParse(document.WindowLocation._LeftTag.Expression, out leftValue);
                }
            }

            if (!double.IsNaN(leftValue))
            {
                this.Left = leftValue;
            }
        }

        private void FitWindowToCanvas()
        {
            var currentResizeMode = this.ResizeMode;
            // The current resize mode is kept and restored at the end, so the change lasts only
            // while the window is refitted.
            this.ResizeMode = ResizeMode.CanResize;
            this.UpdateWindowLayout();
            // Detached so the size changes below do not reach the SizeChanged handler; it is
            // attached again at the end.
            this.SizeChanged -= GDRuntimeView_SizeChanged;

            // For an 800x600 canvas with differences of 16 and 39, the window becomes 816x639.
            double widthAfterContentSize = this.presentationCanvas.Width + this.WidthDifference;
            double heightAfterContentSize = this.presentationCanvas.Height + this.HeightDifference;

            // Manual is set before the explicit size, and WidthAndHeight afterwards, so the window
            // keeps following its content.
            this.SizeToContent = SizeToContent.Manual;
            this.Width = widthAfterContentSize;
            this.Height = heightAfterContentSize;
            this.SizeToContent = SizeToContent.WidthAndHeight;

            this.ResizeMode = currentResizeMode;
            this.SizeChanged += GDRuntimeView_SizeChanged;
        }

        #endregion


        //-----------------------------------------------------------------------------------------
        #region Public Methods

        /// <summary>
        /// Sizes the window to its content and positions it
        /// according to its startup location.
        /// </summary>
        public void InitializeCacheFunctions()
        {            
            // Without a GDocument nothing is sized, positioned or scrolled.
            if (!(this.Document is GDocument))
            {
                return;
            }

            this.SizeToContent = SizeToContent.WidthAndHeight;
            // Sizing happens before positioning because the centering methods read Width and
            // Height.
            this.FitWindowToCanvas();

            switch (this.WindowStartupLocation)
            {
                case WindowStartupLocation.CenterScreen:
                    {
                        this.CenterOnScreen();
                    }

                    break;
                case WindowStartupLocation.Manual:
                    {
                        this.ApplySavedLocation();
                    }

                    break;
                case WindowStartupLocation.CenterOwner:
                    {
                        this.CenterOnOwner();
                    }

                    break;
            }

            // Returns the scroll viewer, when present, to its top-left corner after the layout
            // changes.
            if (this.oScrollViewer != null)
            {
                this.oScrollViewer.ScrollToHome();
            }
        }

        public void SetWindowInitValues()
        {
            GDocument doc = this.Document as GDocument;
            if (doc == null)
            {
                return;
            }

            // A maximized start skips Restore.
            if (doc.StartMaximized)
            {
                this.Maximize();
                return;
            }

            this.Restore();
        }

        /// <summary>
        /// Sets the dimensions(Height/Width) of graph object.
        /// </summary>
        /// <param name="size">
        /// An instance of GSize object that has the width value and height value
        /// of this graph object.
        /// </param>
        public void UpdateSize(GSize size)
        {
            bool result;
            // result is true when the user cannot resize the window (NoResize or CanMinimize) or
            // it is maximized. Only otherwise does the window size to content and grow or shrink
            // with the canvas.
            if (this.ResizeMode != ResizeMode.NoResize && this.ResizeMode != ResizeMode.CanMinimize)
            {
                result = (this.WindowState == WindowState.Maximized);
            }
            else
            {
                result = true;
            }

            if (!result)
            {
                this.SizeToContent = SizeToContent.WidthAndHeight;
            }

            // The canvas takes the new size in every case, even when the window keeps its own
            // size.
            this.presentationCanvas.Width = size._Width;
            this.presentationCanvas.Height = size._Height;
        }

        /// <summary>
        /// Sets the Width property of this window from the given content width.
        /// </summary>
        /// <param name="value">The Width value.</param>
        public void SetWidth(double value)
        {
            // Infinite or NaN widths are ignored. Negative widths are clamped to 0, so -5 gives a
            // window exactly WidthDifference wide.
            if (double.IsInfinity(value) || double.IsNaN(value))
            {
                return;
            }
            else if (value < 0)
            {
                value = 0;
            }

            this.Width = value + this.WidthDifference;
        }

        /// <summary>
        /// Sets the height property of this window from the given content height.
        /// </summary>
        /// <param name="value">The height value.</param>
        public void SetHeight(double value)
        {
            // Same rules as SetWidth: infinite or NaN is ignored, negative becomes 0, then
            // HeightDifference is added.
            if (double.IsInfinity(value) || double.IsNaN(value))
            {
                return;
            }
            else if (value < 0)
            {
                value = 0;
            }

            this.Height = value + this.HeightDifference;
        }

        /// <summary>
        /// Gets the window style.
        /// </summary>
        /// <param name="styleName">Name of the style.</param>
        /// <returns>A window style.</returns>
        public Style Gobj_GetObjectStyleEvent(string styleName)
        {
            if (string.IsNullOrEmpty(styleName))
            {
                return null;
            }

            // FindResource throws when no resource has this key. A resource that exists but is not
            // a Style gives null.
            Style currStyle = this.FindResource(styleName) as Style;
            if (currStyle != null)
            {
                return currStyle;
            }

            return null;
        }
        #endregion
    }
}
