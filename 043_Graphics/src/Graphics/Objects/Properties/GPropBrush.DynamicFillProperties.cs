/*
 * Extends the brush property container with settings for a dynamic fill and a list of dynamic
 * colors, plus helpers that read values from the selected brush. Each setter compares the new
 * value with its stored field and acts only on a difference, wrapping the write between
 * SetChanging, which is skipped during undo/redo, and SetChanged. Switching IsDynamic on or off
 * rewrites both m_Brush and the DynamicColors list, which keeps the current brush in step with the
 * first dynamic color. The read helpers turn SelectedBrush into an opacity string, a solid brush
 * or a hex color string.
 */
using Editors;
using Graphics.Objects.ItemObjects;
using Kernel.Helpers;
using Memento;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WPFHelpers.Collections;
using WPFHelpers.Controls;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;

namespace Graphics.Objects.Properties
{
    [KnownType(typeof(SolidColorBrush))]
    [KnownType(typeof(LinearGradientBrush))]
    [KnownType(typeof(RadialGradientBrush))]
    [KnownType(typeof(ImageBrush))]
    [KnownType(typeof(DrawingBrush))]
    [KnownType(typeof(DrawingGroup))]
    [KnownType(typeof(GeometryDrawing))]
    [KnownType(typeof(RectangleGeometry))]
    [KnownType(typeof(BitmapImage))]
    [KnownType(typeof(PathGeometry))]
    [KnownType(typeof(LineSegment))]
    [KnownType(typeof(ArcSegment))]
    public partial class GPropBrush : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty, ITooltip
    {
        #region properties

        public string DynamicFillMinValue
        {
            get
            {
                return dynamicFillMinValue;
            }
            set
            {
                // Equal values are ignored. SetChanging runs only when InUndoRedo is false, and
                // before the field changes. SetChanged runs after the write in both cases. The
                // other setters in this region follow the same order.
                if (dynamicFillMinValue != value)
                {
                    if (!InUndoRedo)
                    {
                        SetChanging("DynamicFillMinValue");
                    }
                    dynamicFillMinValue = value;
                    SetChanged("DynamicFillMinValue");
                }
            }
        }

        public string DynamicFillMaxValue
        {
            get
            {
                return dynamicFillMaxValue;
            }
            set
            {
                if (dynamicFillMaxValue != value)
                {
                    if (!InUndoRedo)
                    {
                        SetChanging("DynamicFillMaxValue");
                    }
                    dynamicFillMaxValue = value;
                    SetChanged("DynamicFillMaxValue");
                }
            }
        }

        public Brush DynamicFillBackground
        {
            get
            {
                return dynamicFillBackground;
            }
            set
            {
                // Brush defines no equality operator, so this compares references: assigning a new
                // brush of the same color still counts as a change and raises notifications.
                if ((dynamicFillBackground == value) == false)
                {
                    if (!InUndoRedo)
                    {
                        SetChanging("DynamicFillBackground");
                    }
                    dynamicFillBackground = value;
                    SetChanged("DynamicFillBackground");
                }
            }
        }

        public Brush DynamicFill
        {
            get
            {
                return dynamicFillColor;
            }
            set
            {
                if ((dynamicFillColor == value) == false)
                {
                    if (!InUndoRedo)
                    {
                        SetChanging("DynamicFill");
                    }
                    dynamicFillColor = value;
                    SetChanged("DynamicFill");
                }
            }
        }

        public Int32 DynamicFillOrientation
        {
            get
            {
                return dynamicFillOrientation;
            }
            set
            {
                if (dynamicFillOrientation != value)
                {
                    if (!InUndoRedo)
                    {
                        SetChanging("DynamicFillOrientation");
                    }
                    dynamicFillOrientation = value;
                    SetChanged("DynamicFillOrientation");
                }
            }
        }

        public bool DynamicFillFlip
        {
            get
            {
                return dynamicFillFlip;
            }
            set
            {
                if (dynamicFillFlip != value)
                {
                    if (!InUndoRedo)
                    {
                        SetChanging("DynamicFillFlip");
                    }
                    dynamicFillFlip = value;
                    SetChanged("DynamicFillFlip");
                }
            }
        }

        [DataMember(Name = "ExprMTVItem")]
        public virtual GItemExpr ExprMTVItem
        {
            get { return _exprMTVItem; }
            set
            {
                // Unlike the other setters here, no SetChanging call comes before the write; only
                // SetChanged follows it, and the InUndoRedo flag is not consulted.
                if (_exprMTVItem != value)
                {
                    _exprMTVItem = value;
                    SetChanged("ExprMTVItem");
                }
            }
        }

        #region Dynamic

        /// <summary>
        /// Définit si la couleur de fond doit changer et suivre une expression
        /// </summary>
        [DataMember(Name = "IsDynamic")]
        public bool IsDynamic
        {
            get
            {
                return _isDynamic;
            }
            set
            {
                if (_isDynamic != value)
                {
                    if (!InUndoRedo)
                    {
                        SetChanging("IsDynamic");
                    }

                    if (value)
                    {
                        _isDynamic = true;
                        // Ensures the list is never empty when dynamic mode starts: enabling on an
                        // empty list adds a single "_default_" light-gray entry at index 0, which
                        // becomes the current brush just below.
                        if (DynamicColors.Count == 0)
                        {
                            DynamicColors.Add(new DynamicColorColumns()
                            {
                                Value = "_default_",
                                Color = Brushes.LightGray,
                                Index = 0
                            });
                        }

                        if (DynamicColors.Count > 0)
                        {
                            m_Brush = DynamicColors[0].Color;
                        }

                        // Clearing the picture URI leaves the first dynamic color as the only fill
                        // source while dynamic mode is on.
                        m_sUriToPicture = null;
                    }
                    else
                    {
                        _isDynamic = false;
                        // Disabling resets the brush to light gray and drops every dynamic color,
                        // so enabling again later starts from the single default entry.
                        m_Brush = Brushes.LightGray;

                        DynamicColors.Clear();
                    }
                    SetChanged("IsDynamic");
                }
            }
        }

        /// <summary>
        /// Définit si le dégradé doit changer et suivre une expression
        /// </summary>
        public bool IsFillDynamic
        {
            get
            {
                return _isFillDynamic;
            }
            set
            {
                if (_isFillDynamic != value)
                {
                    if (!InUndoRedo)
                    {
                        SetChanging("IsFillDynamic");
                    }
                    _isFillDynamic = value;
                    SetChanged("IsFillDynamic");
                }
            }
        }

        #endregion Dynamic
        #region COLORS
        /// <summary>
        /// The setter only replaces the collection reference and raises no change notification; a
        /// null collection makes IsDynamic and IsDynamicColorsEquals throw.
        /// </summary>
        [DataMember(Name = "DynamicColors")]
        public PHIObservableCollectionWpf<DynamicColorColumns> DynamicColors
        {
            get => dynamicColorColumns;
            set => dynamicColorColumns = value;
        }

        public bool IsDynamicColorsEquals(PHIObservableCollectionWpf<DynamicColorColumns> colors)
        {
            // Equality is order-sensitive: the counts must match, then each pair at the same index
            // must compare as zero through CompareTo. The same entries in a different order are
            // not equal, and a null argument throws.
            if (dynamicColorColumns.Count != colors.Count)
                return false;

            for (int i = 0; i < dynamicColorColumns.Count; i++)
                if (dynamicColorColumns[i].CompareTo(colors[i]) != 0)
                    return false;

            return true;
        }

        #endregion

        #region Get/Set
        public bool HasChanged
        {
            get => changedFlag;
        }

        /// <summary>
        /// Plain flag with no change notification or undo tracking; callers set and clear it
        /// themselves.
        /// </summary>
        public bool DynamicChanged
        {
            get => dynamicChanged;
            set => dynamicChanged = value;
        }

        #endregion


        public string GetSelectedOpacityString()
        {
            double opacity;

            if (SelectedBrush is SolidColorBrush)
            {
                // Scales the alpha byte by 1/255 into the range 0 to 1. For example, A = 128 gives
                // 0.50196..., which is rounded to four places as 0.502. The comma replace keeps a
                // dot as the decimal separator under cultures that format numbers with a comma.
                opacity = 0.00392156862745098 * ((SolidColorBrush)SelectedBrush).Color.A;
                return Math.Round(opacity, 4).ToString().Replace(",", ".");
            }
            else if (SelectedBrush != null)
            {
                // Gradient, image and drawing brushes report full opacity, as does a null brush on
                // the fallback below.
                return "1.0";
            }

            return "1.0";
        }

        public SolidColorBrush GetSolidColorbrush()
        {

            // A gradient is reduced to the color of its first stop, and a gradient with no stops
            // throws. The solid branch returns the selected instance itself, not a new brush.
            if (SelectedBrush is LinearGradientBrush)
                return new SolidColorBrush(((LinearGradientBrush)SelectedBrush).GradientStops[0].Color);
            else if (SelectedBrush is SolidColorBrush)
                return ((SolidColorBrush)SelectedBrush);

            // Any other brush type, or no selection, falls back to black.
            return Brushes.Black;
        }

        public string GetSelectedColorHexaWithoutOpacity()
        {
            // Drops the first three characters of SelectedBrushDesc and prefixes "#". A
            // description shorter than three characters makes Substring throw, and one of exactly
            // three gives just "#".
            return "#" + SelectedBrushDesc.Substring(3);
        }
        #endregion
    }
}
