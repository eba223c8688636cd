/*
 * Rotates a designer item when the user drags this WPF thumb, and in its rotate-point form also
 * tracks the item's center marker. On load the thumb checks the item's object: a thumb named
 * "rotatePointObject" stays only on objects with points, and any other rotate thumb stays only on
 * objects without them. A mismatched thumb removes itself. DragStarted captures the rotation
 * center, start vector and starting angle. Each DragDelta writes the new angle to the object and
 * to the item's first RotateTransform. DragCompleted records an undo entry and restores the canvas
 * flags. The rotate-point thumb's position and visibility follow change notifications from the
 * center marker, the object's size and the chrome's zoom.
 */
using Graphics.Controls;
using Graphics.Objects.Adorners;
using Graphics.Objects.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using WPFHelpers;

namespace Graphics.Objects.Thumbs {
    public class RotateThumb : ControlThumb {
        public delegate void AdjustPanelHandler();
        /// <summary>
        /// Static, so every subscriber hears every thumb; it is raised with no arguments after each
        /// drag delta and at drag end.
        /// </summary>
        public static event AdjustPanelHandler AdjustPanelEvent;

        /// <summary>
        /// Set in DragStarted, in the parent canvas's coordinates.
        /// </summary>
        private Point rotationCenter;
        /// <summary>
        /// Runs from the rotation center to the mouse at drag start; every delta angle is measured
        /// against it, so drags never accumulate rounding.
        /// </summary>
        private Vector startVector;

        /// <summary>
        /// Angle of the RotateTransform when the drag began; it is the base for each delta and the
        /// value handed to undo.
        /// </summary>
        private double initialAngle;

        private Canvas parentCanvas;
        private ContentControl designerItem;

        private RotateTransform rotateTransform;

        private AbstractGObjectWithActionRotatable rotatableObject;
        private GCenterMarker centerMarker;

        /// <summary>
        /// Created once and reused by every UpdatePosition call.
        /// </summary>
        private TranslateTransform translateTransform;
        private Canvas rotatePointMarker;

        /// <summary>
        /// Thumb offset inside the item, in zoomed units before dividing by zoom.
        /// </summary>
        private double X;
        private double Y;

        public RotateThumb() {
            this.translateTransform = new TranslateTransform();

            this.Loaded += new RoutedEventHandler(this.RotateThumb_Loaded);
            this.DragStarted += new DragStartedEventHandler(this.RotateThumb_DragStarted);
            this.DragDelta += new DragDeltaEventHandler(this.RotateThumb_DragDelta);
            this.DragCompleted += new DragCompletedEventHandler(this.RotateThumb_DragCompleted);
            this.Cursor = rotationCursorIcon;
        }

        private void RotateThumb_Loaded(object sender, RoutedEventArgs e) {
            if (this.DataContext is ContentControl) {
                if (((FrameworkElement)this.DataContext).Tag is AbstractGObjectWithActionRotatable) {
                    // For example, a rotate-point thumb on a rotatable object without points gives
                    // true != false, so it detaches, hides and stops the load.
                    bool isRotatePointThumb = this.Name == "rotatePointObject";
                    bool hasPoints = ((FrameworkElement)this.DataContext).Tag is AbstractGObjectWithPoints;

                    if (isRotatePointThumb != hasPoints) {
                        ((Panel)this.VisualParent).Children.Remove(this);
                        this.Visibility = Visibility.Hidden;

                        e.Handled = true;
                        return;
                    }

                    this.rotatableObject = ((FrameworkElement)this.DataContext).Tag as AbstractGObjectWithActionRotatable;

                    if (isRotatePointThumb) {
                        this.centerMarker = this.rotatableObject.CenterMarker;

                        // All three sources funnel into ProcessPropertyChanged, which decides
                        // whether position or visibility needs refreshing.
                        this.centerMarker.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                        this.rotatableObject.Size.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                        ((ResizeRotateChrome)this.TemplatedParent).RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));

                        // The marker canvas is looked up by name in the visual parent's namescope.
                        if (((FrameworkElement)this.VisualParent).FindName("RotatePointMarker") != null) {
                            this.rotatePointMarker = (Canvas)((FrameworkElement)this.VisualParent).FindName("RotatePointMarker");
                        }

                        // Places the thumb once before any change notification arrives.
                        this.UpdatePosition();
                        this.UpdateVisibility();
                    }
                }
            }
        }

        private void RotateThumb_DragStarted(object sender, DragStartedEventArgs e) {
            this.designerItem = this.DataContext as ContentControl;
            if (this.designerItem == null) {
                return;
            }

            this.rotatableObject = this.designerItem.Tag as AbstractGObjectWithActionRotatable;
            
            // Stays set for the whole drag and is cleared in DragCompleted.
            this.rotatableObject.GAngle.Angle.InUndoRedo = true;
            // Stays false during the drag and is set back to true in DragCompleted.
            DynamicCanvas.CanShrink = false;

            this.parentCanvas = VisualTreeHelper.GetParent(this.designerItem) as Canvas;
            if (this.parentCanvas == null) {
                return;
            }

            // A size below 1 is treated as 1, so a zero-width item still yields a usable center.
            double width = (((FrameworkElement)this.designerItem).Width < 1d) ? 1d : ((FrameworkElement)this.designerItem).Width;
            double height = (((FrameworkElement)this.designerItem).Height < 1d) ? 1d : ((FrameworkElement)this.designerItem).Height;

            // The center is the item size scaled by RenderTransformOrigin. For example, a 100x40
            // item with origin (0.5,0.5) gives item point (50,20), which is then mapped into
            // canvas coordinates.
            this.rotationCenter = this.designerItem.TranslatePoint(
                new Point(width * this.designerItem.RenderTransformOrigin.X, height * this.designerItem.RenderTransformOrigin.Y),
                this.parentCanvas
                );

            this.startVector = Point.Subtract(Mouse.GetPosition(this.parentCanvas), this.rotationCenter);

            TransformGroup transformGroup = this.designerItem.RenderTransform as TransformGroup;
            // Only the first child of a TransformGroup counts as the rotation; anything else gets
            // a fresh rotation.
            this.rotateTransform = (transformGroup != null && transformGroup.Children.Count > 0) ? (transformGroup.Children[0] as RotateTransform) : null;
            if (this.rotateTransform == null) {
                this.rotateTransform = new RotateTransform(0d);
                // The new rotation goes first so later drags find it at index 0, and the previous
                // transform, or identity, is kept after it.
                this.designerItem.RenderTransform = new TransformGroup() { Children = { this.rotateTransform, this.designerItem.RenderTransform ?? Transform.Identity } };
                this.initialAngle = 0d;
            }
            else {
                this.initialAngle = this.rotateTransform.Angle;
            }
        }

        private void RotateThumb_DragDelta(object sender, DragDeltaEventArgs e) {
            if (this.parentCanvas != null && this.designerItem != null) {
                Vector vector = Point.Subtract(Mouse.GetPosition(this.parentCanvas), this.rotationCenter);
                // Signed angle in degrees from the start vector. For example, start (10,0) and
                // current (0,10) give 90, which is rounded and added to initialAngle: 30 becomes
                // 120.
                double angle = Vector.AngleBetween(startVector, vector);

                // This flag is set only around the DoubleAngle write and cleared once the
                // transform is updated.
                this.rotatableObject.GAngle.DisplayAngle.InUndoRedo = true;
                this.rotatableObject.GAngle.DoubleAngle = initialAngle + Math.Round(angle, 0);

                // The angle is read back from the object rather than reusing the computed sum.
                this.rotateTransform.Angle = ((AbstractGObjectWithActionRotatable)this.designerItem.Tag).GAngle.DoubleAngle;
                ((AbstractGObjectWithActionRotatable)this.designerItem.Tag).GAngle.DisplayAngle.InUndoRedo = false;
                ((AbstractGObjectWithActionRotatable)(this.designerItem).Tag).SetChanged("DoubleAngle");
                // Forces layout to re-measure the item at its new rotation.
                this.designerItem.InvalidateMeasure();

                if (AdjustPanelEvent != null) {
                    AdjustPanelEvent();
                }
            }
        }

        private void RotateThumb_DragCompleted(object sender, DragCompletedEventArgs e) {
            // An undo entry exists only when the item's DataContext is a GView; the list carries
            // the starting angle so it can be restored.
            if (this.designerItem.DataContext is GView) {
                ((GView)this.designerItem.DataContext).CreateThumbUndoRedo(
                    this.rotatableObject, new List<object>() { this.initialAngle }, this);
            }

            Graphics.Controls.DynamicCanvas.CanShrink = true;
            this.rotatableObject.GAngle.Angle.InUndoRedo = false;

            if (AdjustPanelEvent != null) {
                AdjustPanelEvent();
            }
        }
        
        public void UpdatePosition() {
            if (this.rotatableObject != null) {
                // Zoom comes from the templated ResizeRotateChrome.
                double zoom = ((ResizeRotateChrome)this.TemplatedParent).ZoomLevel;
                double width = (this.rotatableObject.Size._Width < 1.0) ? 1.0 : this.rotatableObject.Size._Width;
                double height = (this.rotatableObject.Size._Height < 1.0) ? 1.0 : this.rotatableObject.Size._Height;
                // Ratios times size. For example, CenterX 0.5 and width 200 give X 100; CenterY
                // 0.5, height 80 and zoom 2 give Y 40 - 40 = 0, which places the thumb 20 zoomed
                // units above the marker.
                this.X = this.rotatableObject.CenterMarker.CenterX * width;
                this.Y = this.rotatableObject.CenterMarker.CenterY * height - 20 * zoom;
                // Nonzero only when zoomed out. At zoom 0.5 it is 0.5, which moves the marker
                // canvas 2.5/0.5 = 5 units below the thumb.
                double offset = (zoom < 1.0) ? 1.0 - zoom : 0.0;
                // Dividing by zoom converts to the thumb's unscaled coordinates; with the numbers
                // above the result is (49.5, -0.5).
                this.translateTransform.X = (this.X - 1.0) / zoom;
                this.translateTransform.Y = (this.Y - 1.0) / zoom;
                ((TransformGroup)this.RenderTransform).Children[0] = this.translateTransform;

                ((TransformGroup)this.rotatePointMarker.RenderTransform).Children[0] = new TranslateTransform(this.translateTransform.X, (this.Y + 5d * offset - 1.0) / zoom);
            }
        }

        private void UpdateVisibility() {
            if (this.rotatableObject != null)
            {
                // The marker canvas and the thumb both follow the center marker's Visible flag.
                this.rotatePointMarker.Opacity = (!this.centerMarker.Visible) ? 0.0 : 1.0;
                this.rotatePointMarker.Background = Brushes.Azure;

                Visibility visibility = (!this.centerMarker.Visible) ? Visibility.Hidden : Visibility.Visible;
                this.Visibility = visibility;
            }
        }

        protected void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e) {
            // Marker position changes and any size change reposition the thumb; ZoomLevel from any
            // other sender, such as the chrome, does too.
            if (obj == this.centerMarker) {
                if (e.PropertyName == "CenterX" || e.PropertyName == "CenterY" || e.PropertyName == "LocationValue") {
                    this.UpdatePosition();
                }
                else if (e.PropertyName == "Visible") {
                    this.UpdateVisibility();
                }
            }
            else if (obj == this.rotatableObject.Size) {
                this.UpdatePosition();
            }
            else if (e.PropertyName == "ZoomLevel") {
                this.UpdatePosition();
            }
        }

        /// <summary>
        /// Loaded once by the static constructor and shared by every instance.
        /// </summary>
        public static Cursor rotationCursorIcon;

        static RotateThumb() 
        {
            // An animated cursor read from a packed resource in the "Graphics" assembly.
            rotationCursorIcon = new Cursor(System.Windows.Application.GetResourceStream(Res.GetBmpPackedImageUri("/Cursors/RotationCursor.ani", "Graphics")).Stream);
        }
    }
}
