/*
 * Places one draggable handle and one non-interactive marker rectangle on each vertex of a graphic
 * object that has points, positioned relative to the object's top-left location and counter-scaled
 * for canvas zoom. On load it reads the object from the DataContext's Tag, subscribes to the
 * points collection, location, size and the chrome's marker-style event, then builds the handles
 * once. Handles go into the parent Grid and markers into a panel named "MarkersGrid" found through
 * the grandparent Grid. Any change to the points collection removes both and builds them again.
 */
using Graphics.Objects;
using Graphics.Objects.Adorners;
using Graphics.Objects.Properties;

using App.Designer.Thumbs;

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Linq;

namespace PointAdorners
{
    internal class PointThumb : Thumb
    {
        private AbstractGObjectWithPoints _gObject;

        private List<CanvasThumbPanel> _pointThumbs;
        /// <summary>
        /// Set after the first successful load so that later Loaded events neither subscribe a
        /// second time nor add duplicate handles.
        /// </summary>
        private Boolean _isInitialized;

        /// <summary>
        /// Defaults to 1, meaning no scaling; every change is pushed to existing handles through
        /// OnCanvasZoomLevelChanged.
        /// </summary>
        public static readonly DependencyProperty CanvasZoomLevelProperty =
            DependencyProperty.Register("CanvasZoomLevel", typeof(double), typeof(PointThumb),
                new FrameworkPropertyMetadata(1d, OnCanvasZoomLevelChanged));

        public double CanvasZoomLevel
        {
            get { return (double)GetValue(CanvasZoomLevelProperty); }
            set { SetValue(CanvasZoomLevelProperty, value); }
        }

        public PointThumb()
        {
            _pointThumbs = new List<CanvasThumbPanel>();
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // DataContext must be a ContentControl or the cast throws; a Tag of any other type
            // collapses this thumb and stops here.
            _gObject = ((ContentControl)DataContext).Tag as AbstractGObjectWithPoints;
            if (_gObject == null)
            {
                Visibility = Visibility.Collapsed;
                e.Handled = true;
                return;
            }

            if (!_isInitialized)
            {
                _gObject.Points.CollectionChanged += OnPointsCollectionChanged;
                _gObject.Location.RegisterOnPropertyChanged(OnModelPropertyChanged);
                _gObject.Size.RegisterOnPropertyChanged(OnModelPropertyChanged);

                ((Graphics.Objects.Adorners.ResizeRotateChrome)TemplatedParent).RegisterOnStyleChangeEvent(OnMarkerStyleChanged);
            }

            if (!_isInitialized)
                CreatePointThumbs();
            _isInitialized = true;
        }

        private void OnPointsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RebuildPointThumbs();
        }

        private void RebuildPointThumbs()
        {
            // Removes each handle and its marker from the same two containers CreatePointThumbs
            // added them to, so a rebuild leaves no stale visuals.
            foreach (var i in _pointThumbs)
            {
                ((Grid)VisualParent).Children.Remove(i);
                ((System.Windows.Controls.Panel)((System.Windows.Controls.Grid)((System.Windows.Controls.Grid)this.VisualParent).Parent).FindName("MarkersGrid")).Children.Remove(i.Marker);
            }

            CreatePointThumbs();
        }

        private void CreatePointThumbs()
        {
            int vertexIndex; //vertex counnter            

            CanvasThumbPanel pointThumb;
            
         
            // With no points collection, no handles are built.
            if (_gObject.Points == null) return;

            vertexIndex = 0;
            _pointThumbs.Clear();
            foreach (GPosition position in _gObject.Points)
            {
                Rectangle marker = new Rectangle();

                TransformGroup transformGroupMarker = new TransformGroup();

                // The offset is divided by the zoom and then scaled back by it, so the marker
                // lands at its model distance while its size follows the zoom about its centre.
                // For example, X=150, Left=100 and zoom 2 give a translation of 25, which the
                // scale turns into 50.
                transformGroupMarker.Children.Add(new TranslateTransform((position._X - _gObject.Location._Left) / CanvasZoomLevel, (position._Y - _gObject.Location._Top) / CanvasZoomLevel));
                transformGroupMarker.Children.Add(new ScaleTransform(CanvasZoomLevel, CanvasZoomLevel));

                marker.RenderTransform = transformGroupMarker;
                marker.RenderTransformOrigin = new Point(0.5, 0.5);

                // TryFindResource returns null when the key is absent, which leaves the default
                // style in place.
                marker.Style = System.Windows.Application.Current.TryFindResource("NormalMarker") as System.Windows.Style;
                marker.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                marker.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                // Clicks pass through the marker to the handle above it.
                marker.IsHitTestVisible = false;

                // The index ties this handle to its position in Points; OnModelPropertyChanged
                // uses it to look the vertex up again.
                pointThumb = new CanvasThumbPanel(vertexIndex, marker);

                pointThumb.Height = 8;
                pointThumb.Width = 8;
                pointThumb.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                pointThumb.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                // Holds the vertex's absolute canvas coordinates, not the offset from Location.
                pointThumb.ExtraData = new TranslateTransform(position._X, position._Y);

                pointThumb.Cursor = System.Windows.Input.Cursors.SizeAll;

                pointThumb.Template = System.Windows.Application.Current.TryFindResource("PointThumbTemplate") as System.Windows.Controls.ControlTemplate;
                 ((Grid)VisualParent).Children.Add(pointThumb);

                ((System.Windows.Controls.Panel)((System.Windows.Controls.Grid)((System.Windows.Controls.Grid)this.VisualParent).Parent).FindName("MarkersGrid")).Children.Add(pointThumb.Marker);                   
               
                TransformGroup transformGroup = new TransformGroup();
                // The same counter-scaled offset as the marker, moved 2 units further up and left.
                transformGroup.Children.Add(new TranslateTransform((position._X - _gObject.Location._Left - 2) / CanvasZoomLevel, (position._Y - _gObject.Location._Top - 2) / CanvasZoomLevel));      
                transformGroup.Children.Add(new ScaleTransform(CanvasZoomLevel, CanvasZoomLevel));

                pointThumb.RenderTransform = transformGroup;
                pointThumb.RenderTransformOrigin = new Point(0.5, 0.5);                

                _pointThumbs.Add(pointThumb);

                vertexIndex++;
            }
        }

        /// <summary>
        /// New handles read CanvasZoomLevel when they are created; existing ones get the zoom here,
        /// except a handle being dragged, which keeps its current scale.
        /// </summary>
        private static void OnCanvasZoomLevelChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            var thumb = d as PointThumb;
            if (thumb != null)
            {
                double zoom = (double)e.NewValue;
                
                foreach (var i in thumb._pointThumbs)                 
                    if (!i.IsDragging)
                        i.ApplyScale(zoom); //set zoom if not dragging
            }
        }

        /// <summary>
        /// Only location and size changes reposition handles. The bounds check skips any handle
        /// whose index no longer exists in Points.
        /// </summary>
        protected void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)         {
            foreach (CanvasThumbPanel i in _pointThumbs)
            {
                if (i.IsDragging)
                    continue;

                if (sender is GLocation || sender is GSize)
                {
                    if (i.PointIndex >= 0 && i.PointIndex < _gObject.Points.Count) //defend
                    {
                        i.UpdatePointTransform(_gObject.Points[i.PointIndex]);
                    }
                }
            }
        }

        /// <summary>
        /// The style is passed to every handle, including one being dragged.
        /// </summary>
        private void OnMarkerStyleChanged(int style)
        {
            foreach (CanvasThumbPanel i in _pointThumbs)
            {
                i.MarkerStyle = style;
            }            
        }
    }
}
