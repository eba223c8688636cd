/*
 * Builds brushes that show where a value sits within a minimum to maximum range: either a linear
 * two-color fill split at the value's fraction, or a pie wedge swept clockwise from the top. Both
 * builders read the fill and background brushes held by the class. At the range ends they fall
 * back to a single-color or stored brush, and on unusable input they return a transparent one. The
 * handlers turn edits of the dynamic color columns into SetChanging and SetChanged calls for
 * "DynamicColors", and hook newly added columns so their own property edits report too.
 */
using ConfigSuite;
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Media;
using WPFHelpers.Controls;

namespace Graphics.Objects.Properties
{
    public partial class GPropBrush
    {
        private Brush BuildGradientBrush(double minimum, double maximum, double value, int orientation, bool inverse)
        {
            // Orientation 0 runs the gradient top to bottom; any other value runs it left to
            // right.
            bool vertical = orientation == 0;

            LinearGradientBrush brush = new LinearGradientBrush();

            brush.StartPoint = new Point(0, 0);

            brush.EndPoint = vertical ? new Point(0, 1) : new Point(1, 0);

            // Only solid brushes supply a single color for the stops, so any other brush type, or
            // a missing one, yields a fully transparent result.
            if (!(dynamicFillColor is SolidColorBrush fill) || !(dynamicFillBackground is SolidColorBrush background))
            {
                brush.GradientStops.Add(new GradientStop(Brushes.Transparent.Color, 0));

                brush.GradientStops.Add(new GradientStop(Brushes.Transparent.Color, 1));

                return brush;
            }

            // The end cases come first so the division below only runs when minimum < value <
            // maximum, which keeps its divisor positive; with minimum equal to maximum every value
            // lands in one of these two branches.
            if (value <= minimum)
            {
                brush.GradientStops.Add(new GradientStop(background.Color, 0));

                brush.GradientStops.Add(new GradientStop(background.Color, 1));

                return brush;
            }

            if (value >= maximum)
            {
                brush.GradientStops.Add(new GradientStop(fill.Color, 0));

                brush.GradientStops.Add(new GradientStop(fill.Color, 1));

                return brush;
            }

            double ratio = (value - minimum) / (maximum - minimum);

            // Fill grows from the far end when exactly one of vertical and inverse holds. Example:
            // range 0 to 100, value 25, vertical and not inverse gives ratio 0.25, background over
            // 0 to 0.75 and fill over 0.75 to 1. The paired stops at one offset make a hard edge
            // rather than a blend.
            if (vertical != inverse)
            {
                brush.GradientStops.Add(new GradientStop(background.Color, 0));

                brush.GradientStops.Add(new GradientStop(background.Color, 1 - ratio));

                brush.GradientStops.Add(new GradientStop(fill.Color, 1 - ratio));

                brush.GradientStops.Add(new GradientStop(fill.Color, 1));
            }
            else
            {
                brush.GradientStops.Add(new GradientStop(fill.Color, 0));

                brush.GradientStops.Add(new GradientStop(fill.Color, ratio));

                brush.GradientStops.Add(new GradientStop(background.Color, ratio));

                brush.GradientStops.Add(new GradientStop(background.Color, 1));
            }

            return brush;
        }

        private Brush CreatePieBrush(double minimum, double maximum, double value, bool inverse)
        {
            double range = maximum - minimum;

            // An empty or reversed range has no fraction to show, so nothing is painted.
            if (range <= 0)
            {
                return Brushes.Transparent;
            }

            double ratio = Math.Clamp((value - minimum) / range, 0, 1);

            Brush? background = DynamicFillBackground;

            Brush? fill = DynamicFill;

            // Empty and full cases return the stored brush itself, since an arc ending where it
            // starts would draw nothing.
            if (ratio == 0)
            {
                return background!;
            }

            if (ratio == 1)
            {
                return fill!;
            }

            double angle = ratio * Math.PI * 2;

            // The angle is measured clockwise from straight up on a circle of radius 0.5 centered
            // at (0.5, 0.5). Example: ratio 0.25 gives angle π/2, direction (1, 0), end point (1,
            // 0.5).
            Vector end = new Vector(Math.Sin(angle), -Math.Cos(angle));

            end *= 0.5;

            end.X += 0.5;

            end.Y += 0.5;

            GeometryDrawing pie = new GeometryDrawing()
            {
                Brush = fill,
                Geometry = new PathGeometry()
                {
                    Figures = new PathFigureCollection()
                    {
                        new PathFigure()
                        {
                            // The wedge runs from the center to the top of the circle, then arcs
                            // clockwise to the end point; the large-arc flag is set past half a
                            // turn, and neither segment is stroked.
                            StartPoint = new Point(0.5, 0.5),
                            Segments = new PathSegmentCollection()
                            {
                                new LineSegment(new Point(0.5, 0), false),
                                new ArcSegment((Point)end, new Size(0.5, 0.5), 0, angle > Math.PI, SweepDirection.Clockwise, false)
                            }
                        }
                    }
                }
            };

            // The background square is added to the group first, so the wedge is drawn over it.
            GeometryDrawing back = new GeometryDrawing() { Brush = background, Geometry = new RectangleGeometry(new Rect(0, 0, 1, 1)) };

            DrawingGroup group = new DrawingGroup();

            group.Children.Add(back);

            group.Children.Add(pie);

            // The viewbox shows only the central half of the unit square, whose points all lie
            // within about 0.354 of the center. The arc of radius 0.5 therefore stays out of view,
            // and the wedge's straight edges reach the borders of the painted area.
            return new DrawingBrush() { Drawing = group, Viewbox = new Rect(0.25, 0.25, 0.5, 0.5) };
        }

        /// <summary>
        /// Доступ к встроенным скриптам
        /// </summary>
        /// <param name="handler"></param>
        public void SetItemsExprNotificationChanges(AcceptExpressionValueHandler handler)
        {
            // Nothing is stored here; the registration lives on _expression.
            _expression.RegisterOnAcceptExpressionValueEvent(handler);
        }

        /// <summary>
        /// Изменения колонок реалтайм исполняемых скриптов
        /// </summary>
        private void OnDynamicColorsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // The change is reported for every collection action, before any filtering.
            SetChanged("DynamicColors");

            if (e.Action != NotifyCollectionChangedAction.Add || !(e.NewItems?.Count > 0))
            {
                return;
            }

            // Only the first added item is hooked, so other columns added in the same batch get no
            // handlers.
            DynamicColorColumns? column = e.NewItems[0] as DynamicColorColumns;

            if (column == null)
            {
                return;
            }

            column.RegisterOnPropertyChanged(OnDynamicColorPropertyChanged);

            // When IsSubscribed is set, or at runtime, the column gets no changing handler, so its
            // edits report only through SetChanged.
            if (IsSubscribed)
            {
                return;
            }

            if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                column.RegisterOnPropertyChanging(OnDynamicColorPropertyChanging);
            }
        }

        /// <summary>
        /// Изменения свойств в реалтайм исполняемых скриптов
        /// </summary>
        private void OnDynamicColorsChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            if (InUndoRedo)
            {
                return;
            }

            SetChanging("DynamicColors");
        }

        /// <summary>
        /// Изменения свойств в реалтайм исполняемых скриптов
        /// </summary>
        private void OnDynamicColorPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            SetChanged("DynamicColors");
        }

        /// <summary>
        /// Изменения состояния модуля при исполнении реалтайм скриптов
        /// </summary>
        private void OnDynamicColorPropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            // During undo or redo no SetChanging is raised, the same guard OnDynamicColorsChanging
            // uses.
            if (InUndoRedo)
            {
                return;
            }

            SetChanging("DynamicColors");
        }

        /// <summary>
        /// Изменения состояния модуля
        /// </summary>
        public void PG_StateChanging()
        {
            // Any module state change is reported as a completed change of "DynamicColors".
            SetChanged("DynamicColors");
        }
    }
}
