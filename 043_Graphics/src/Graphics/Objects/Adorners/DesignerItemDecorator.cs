using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using WPFHelpers;
using Graphics.Objects.Thumbs;

namespace Graphics.Objects.Adorners
{
    public class DesignerItemDecorator : Control
    {
        #region Fields

        private Adorner adorner;

        private SelectedObjectState _State;
        private Boolean IsAdornerWaitingForLoaded = false;
        private Boolean disposed;
        #endregion

        #region Dependency Property Definitions

        /// <summary>
        /// Determines if decorator should be visible or not
        /// </summary>
        public static readonly DependencyProperty ShowDecoratorProperty = DependencyProperty.Register("ShowDecorator", typeof(Boolean), typeof(DesignerItemDecorator), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnShowDecoratorChanged)));
        public Boolean ShowDecorator
        {
            get { return (Boolean)this.GetValue(ShowDecoratorProperty); }
            set { this.SetValue(ShowDecoratorProperty, value); }
        }

        /// <summary>
        /// Determines the color of the decorator
        /// </summary>
        public SelectedObjectState State

        {
            // Read-only here. ChangeState is the way to change it.
            get { return _State; }
        }

        /// <summary>
        /// Zoom level of the objects
        /// </summary>
        public static readonly DependencyProperty ZoomLevelProperty = DependencyProperty.Register("ZoomLevel", typeof(Double), typeof(DesignerItemDecorator), new FrameworkPropertyMetadata(1.0, new PropertyChangedCallback(OnZoomChanged)));
        public Double ZoomLevel
        {
            get { return (Double)this.GetValue(ZoomLevelProperty); }
            set { this.SetValue(ZoomLevelProperty, value); }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Class constructor
        /// </summary>
        public DesignerItemDecorator()
        {
            // wait for the decorator to be loaded
            this.Loaded += new RoutedEventHandler(OnDecoratorAdorned);
        }

        /// <summary>
        /// Eventhandler fired when the decorator gets the adorner
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        void OnDecoratorAdorned(object sender, RoutedEventArgs e)
        {
            // Detaches itself so only the first Loaded event is handled. The flag it checks is set
            // only by ShowAdorner when no adorner layer is found.
            this.Loaded -= new RoutedEventHandler(OnDecoratorAdorned);

            // if the adorner is waiting for loaded event -> proceed
            if (!this.IsAdornerWaitingForLoaded)
                return;

            this.ShowAdorner();
            this.IsAdornerWaitingForLoaded = false;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Hides the adorners
        /// </summary>
        private void HideAdorner()
        {
            if (this.adorner is null)
                return;

            this.adorner.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Is given object displayed on screen or not
        /// </summary>
        private Boolean IsDataContextOfObjectVisible
        {
            get
            {
                ContentControl cc = this.DataContext as ContentControl;

                if (cc is null)
                    return false;

                // Hidden and Collapsed both count as not visible.
                return (cc.Visibility == Visibility.Visible);
            }
        }

        /// <summary>
        /// Gets the center marker of given decorator
        /// </summary>
        /// <returns></returns>
        public CenterThumb GetCenterMarker()
        {
            // Assumes the adorner exists and holds at least one CenterThumb. The first one found
            // is returned.
            return WPFHelper.FindAllVisualChild<CenterThumb>(this.adorner)[0];
        }

        /// <summary>
        /// Redraws the adorners
        /// </summary>
        public void ShowAdorner()
        {
            // the adorner is already shown
            if (this.adorner is not null && this.ShowDecorator && this.adorner.Visibility == Visibility.Visible)
                return;

            ContentControl cc = this.DataContext as ContentControl;

            // For a content control that is not Visible, no adorner is created or shown. The
            // graphic object is only asked to define its decorator.
            if (!this.IsDataContextOfObjectVisible)
            {
                if (cc is null)
                    return;

                // get the objects decorator
                IGraphicObject gro = cc.Tag as IGraphicObject;
                if (gro is null)
                    return;

                // detect which adorners to show
                gro.DefineDecorator(this);
                return;
            }

            // get the adorner layer of this object
            var layer = AdornerLayer.GetAdornerLayer(this);

            // An existing adorner is reused. It is recoloured and made visible instead of being
            // created again, so the layer does not get a second one.
            if (this.adorner is not null && layer is not null && layer.GetAdorners(((IGraphicObject)cc.Tag).Component) is not null)
            {
                (this.adorner as ResizeRotateAdorner).changeChromeColor((Int32)this.State);
                this.adorner.Visibility = Visibility.Visible;
            }
            else if (layer is null)
            {
                // No adorner layer exists yet, typically before the element is in a visual tree.
                // Showing is deferred to the Loaded handler and the adorner stays null.
                IsAdornerWaitingForLoaded = true;
            }
            else
            {
                // The adorner wraps the content control and is added to the layer before
                // DefineDecorator is called with this decorator.
                this.adorner = new ResizeRotateAdorner(cc);

                // add adorner to adorners layer
                layer.Add(adorner);

                // detect which adorners to show and show them
                ((IGraphicObject)cc.Tag).DefineDecorator(this);

                // ShowAdorner can run while ShowDecorator is false, for example from the Loaded
                // handler, so the new adorner takes its visibility from the property.
                if (this.ShowDecorator)
                    this.adorner.Visibility = Visibility.Visible;
                else
                    this.adorner.Visibility = Visibility.Hidden;
            }

            // Zoom is applied on every path that has an adorner, so it catches up with changes
            // made while hidden.
            if (this.adorner is null)
                return;

            (this.adorner as ResizeRotateAdorner).changeZoom(this.ZoomLevel);
        }

        /// <summary>
        /// Changes the decorator state
        /// </summary>
        /// <param name="state">New state</param>
        public void ChangeState(SelectedObjectState state)
        {
            // if the new state is different than current state, update it
            if (_State != state)
            {
                // The state is kept even without an adorner. The reuse path in ShowAdorner applies
                // it as a colour.
                _State = state;

                // update the color if the adorner already exists
                if (this.adorner is not null)
                {
                    (this.adorner as ResizeRotateAdorner).changeChromeColor((Int32)state);
                }
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Handles the decorator unloaded event
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        void DesignerItemDecorator_Unloaded(object sender, RoutedEventArgs e)
        {
            if (this.adorner is null)
                return;

            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
            if (layer is not null)
            {
                // remove the decorator from the layer
                layer.Remove(this.adorner);
            }

            // Dropping the reference makes the next ShowAdorner build a new adorner.
            this.adorner = null;
        }

        /// <summary>
        /// Handles the ShowDecorator property changed eventhandler
        /// </summary>
        /// <param name="sender">Dependency object</param>
        /// <param name="e">Event arguments</param>
        private static void OnShowDecoratorChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            // get the decorator instance
            DesignerItemDecorator target = sender as DesignerItemDecorator;

            // if should be shown, caLL show method, else call hide method
            if (e.NewValue is not null && (Boolean)e.NewValue == true)
            {
                target.ShowAdorner();
            }
            else
            {
                target.HideAdorner();
            }
        }

        private static void OnZoomChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            // get the decorator instance
            DesignerItemDecorator target = sender as DesignerItemDecorator;

            // Zoom changes are not passed on while hidden or before the adorner exists.
            // ShowAdorner applies the current ZoomLevel later.
            if (target.ShowDecorator && target.adorner is not null)
            {
                Double zoomLevel = (Double)e.NewValue;

                (target.adorner as ResizeRotateAdorner).changeZoom(zoomLevel);
            }
        }

        #endregion

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(Boolean disposing)
        {
            // Repeated calls do nothing after the first.
            if (this.disposed)
                return;

            if (disposing)
            {
                this.adorner = null;
            }

            this.disposed = true;
        }

    }
}
