/*
 * Part of GPropBrush that compares the held brush with another brush, resolves the picture file
 * path with fallbacks to a packed default image, supplies a preview brush for the property grid,
 * and holds the dynamic-fill expression, tag and limit settings. Property setters return early
 * when the value is unchanged and otherwise raise SetChanged. The dynamic-fill setters also raise
 * SetChanging first, except while InUndoRedo is set. BrushesEquals works by brush type: solid
 * colours by their text, image brushes by source text and tiling settings, and gradients by type,
 * linear endpoints and a few stop colours.
 */
using Kernel.Helpers;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using Editors;
using System.Windows.Media.Imaging;
using Kernel;
using WPFHelpers;
using System.Runtime.CompilerServices;
using System.Windows.Media.Animation;

namespace Graphics.Objects.Properties
{
    public partial class GPropBrush : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty, ITooltip
    {
        /// <summary>
        /// Two null brushes pass every check and return true. A null and a non-null brush return
        /// false, as do brushes of different runtime types. Brushes of the same type that are not
        /// solid, image or gradient brushes return true without any property being compared.
        /// </summary>
        public bool BrushesEquals(Brush value)
        {
            bool res = true;

            if ((m_Brush == null) != (value == null))
                return false;
            if (m_Brush != null && value != null && !m_Brush.GetType().Equals(value.GetType()))
                return false;

            // The type check above has already matched, so only the string forms are compared
            // here; for solid brushes that is the colour text.
            if (value is SolidColorBrush)
                return m_Brush.ToString().Equals(value.ToString());

            if (value is ImageBrush)
            {
                res = m_Brush.GetType().Equals(value.GetType());
                if (res)
                {
                    // Both sources null counts as equal, exactly one null as unequal, and two
                    // sources are otherwise matched by their string forms.
                    if (((ImageBrush)m_Brush).ImageSource == null)
                        res = ((ImageBrush)value).ImageSource == null;
                    else if (((ImageBrush)value).ImageSource == null)
                        res = false;
                    else
                        res = ((ImageBrush)m_Brush).ImageSource.ToString().Equals(((ImageBrush)value).ImageSource.ToString());
                }
                if (!res)
                    return res;

                // Once the sources match, alignment, stretch, tile mode, viewport and viewport
                // units must all be equal; Viewbox, Opacity and Transform are not looked at.
                AlignmentX ax;
                AlignmentY ay;

                ax = ((ImageBrush)m_Brush).AlignmentX;

                res = ax.Equals(((ImageBrush)value).AlignmentX);

                ay = ((ImageBrush)m_Brush).AlignmentY;

                res = res && ay.Equals(((ImageBrush)value).AlignmentY);

                res = res && ((ImageBrush)m_Brush).Stretch.Equals(((ImageBrush)value).Stretch);

                TileMode tm;

                tm = ((ImageBrush)m_Brush).TileMode;
                res = res && tm.Equals(((ImageBrush)value).TileMode);

                Rect r;
                r = ((ImageBrush)m_Brush).Viewport;

                res = res && r.Equals(((ImageBrush)value).Viewport);
                res = res && r.Width.Equals(((ImageBrush)value).Viewport.Width);
                res = res && r.Height.Equals(((ImageBrush)value).Viewport.Height);

                BrushMappingMode bmm;
                bmm = ((ImageBrush)m_Brush).ViewportUnits;

                res = res && bmm.Equals(((ImageBrush)value).ViewportUnits);
                return res;
            }

            if (value is GradientBrush)
            {
                res = m_Brush.GetType().Equals(value.GetType());
                // Only linear gradients have their start and end points compared; radial gradients
                // of matching type go straight to the stop colours.
                if (res && value is LinearGradientBrush)
                {
                    Point pt;
                    pt = ((LinearGradientBrush)m_Brush).StartPoint;
                    res = pt.Equals(((LinearGradientBrush)value).StartPoint);
                    pt = ((LinearGradientBrush)m_Brush).EndPoint;
                    res = res && pt.Equals(((LinearGradientBrush)value).EndPoint);
                }
                if (!res)
                    return res;

                Color cl;
                // Only the first two stop colours are compared, plus the third and fourth when
                // both brushes have more than three stops. When either brush has fewer than two
                // stops, the counts and any single stop colour are compared. Stop offsets are not compared.
                if (((GradientBrush)m_Brush).GradientStops.Count < 2 || ((GradientBrush)value).GradientStops.Count < 2)
                {
                    if (((GradientBrush)m_Brush).GradientStops.Count != ((GradientBrush)value).GradientStops.Count)
                        return false;
                    return ((GradientBrush)m_Brush).GradientStops.Count == 0 || ((GradientBrush)m_Brush).GradientStops[0].Color.Equals(((GradientBrush)value).GradientStops[0].Color);
                }
                cl = ((GradientBrush)m_Brush).GradientStops[0].Color;
                res = cl.Equals(((GradientBrush)value).GradientStops[0].Color);
                cl = ((GradientBrush)m_Brush).GradientStops[1].Color;
                res = res && cl.Equals(((GradientBrush)value).GradientStops[1].Color);
                // For example, with 3 and 5 stops only stops 0 and 1 are compared, while with 4
                // and 4 stops all four colours are compared.
                if (((GradientBrush)m_Brush).GradientStops.Count > 3 && ((GradientBrush)value).GradientStops.Count > 3)
                {
                    cl = ((GradientBrush)m_Brush).GradientStops[2].Color;
                    res = res && cl.Equals(((GradientBrush)value).GradientStops[2].Color);
                    cl = ((GradientBrush)m_Brush).GradientStops[3].Color;
                    res = res && cl.Equals(((GradientBrush)value).GradientStops[3].Color);
                }
            }

            return res;
        }

        [HideProperty]
        [DataMember(Name = "UriToPicture")]
        public virtual string UriToPicture
        {
            get { return m_sUriToPicture; }
            set
            {
                // Null or empty input is ignored, so once a picture is set this setter cannot
                // clear it.
                if (String.IsNullOrEmpty(value))
                    return;
                if (value.Equals(m_sUriToPicture))
                    return;

                m_sUriToPicture = value;

                // PathPicture and SelectedBrushDesc are derived from this value, so their
                // notifications are raised as well.
                SetChanged("UriToPicture");
                SetChanged("PathPicture");
                SetChanged("SelectedBrushDesc");
            }
        }

        public string PathPicture
        {
            get
            {
                // Lookup order: an empty value gives the default image as a local path; next, a
                // file of the same name under Paths.ImagesPath; then the value as a literal path;
                // otherwise the default image as an absolute URI. For example, "C:\x\a.png" first
                // checks Paths.ImagesPath + "a.png".
                if (String.IsNullOrEmpty(UriToPicture))
                    return Res.GetBmpPackedImageUri(@"/Objects/Properties/BrushControl/DefaultImages/NoImageSelected-en_US.png", "Graphics").LocalPath;
                if (File.Exists(Paths.ImagesPath + Path.GetFileName(UriToPicture)))
                    return Paths.ImagesPath + Path.GetFileName(UriToPicture);
                if (File.Exists(UriToPicture))
                    return UriToPicture;
                return Res.GetBmpPackedImageUri(@"/Objects/Properties/BrushControl/DefaultImages/NoImageSelected-en_US.png", "Graphics").AbsoluteUri;
            }
        }

        [HideProperty]
        [DataMember(Name = "SelectedBrushDesc")]
        public virtual string SelectedBrushDesc
        {
            get
            {
                // The test is on SelectedBrush, but the text for non-image brushes comes from
                // m_Brush, and a null m_Brush gives an empty string.
                if (!(SelectedBrush is ImageBrush))
                    return m_Brush != null ? m_Brush.ToString() : "";
                return UriToPicture;
            }
            // The setter discards incoming values, so a deserialized description has no effect and
            // the getter always recomputes it.
            set { }
        }

        public Brush PGBackground
        {
            // Image brushes and dynamic fills are shown as fixed icons rather than their real
            // fill. Each get builds a new BitmapImage and ImageBrush.
            get
            {
                if (SelectedBrush is ImageBrush)
                {
                    ImageBrush ibrush = new ImageBrush();
                    BitmapImage bimage = new BitmapImage();
                    bimage.BeginInit();
                    bimage.UriSource = Res.GetBmpPackedImageUri(@"/images/Bitmap.png", "Graphics");
                    bimage.EndInit();
                    ibrush.ImageSource = bimage;
                    return ibrush;
                }
                if (IsDynamic)
                {
                    BitmapImage dimage = new BitmapImage();
                    ImageBrush abrush = new ImageBrush();
                    dimage.BeginInit();
                    dimage.UriSource = Res.GetBmpPackedImageUri(@"/images/DynamicColor.png", "Graphics");
                    dimage.EndInit();
                    abrush.ImageSource = dimage;
                    return abrush;
                }
                return SelectedBrush;
            }
        }

        [DataMember(Name = "Expression")]
        public virtual GExpr Expression
        {
            get
            {
                return _expression;
            }
            set
            {
                // Assigning the current expression again raises no notification.
                if (_expression == value)
                    return;

                _expression = value;
                SetChanged("Expression");
            }
        }

        public string DynamicFillTag
        {
            get
            {
                return dynamicFillTag;
            }
            set
            {
                if (dynamicFillTag == value)
                    return;

                // SetChanging is skipped during undo/redo, but SetChanged is still raised.
                if (!InUndoRedo)
                    SetChanging("DynamicFillTag");
                dynamicFillTag = value;
                SetChanged("DynamicFillTag");
            }
        }
        public bool DynamicFillUseTagLimits
        {
            get
            {
                // An unset value reads as true.
                if (dynamicFillUseTagLimits == null)
                    return true;
                return dynamicFillUseTagLimits.Value;
            }
            set
            {
                // With the backing value unset and true assigned, the nullable comparison is
                // unequal, so true is stored explicitly and notifications are raised even though
                // the getter already returned true.
                if (dynamicFillUseTagLimits == value)
                    return;
                if (!InUndoRedo)
                    SetChanging("DynamicFillUseTagLimits");
                dynamicFillUseTagLimits = value;
                SetChanged("DynamicFillUseTagLimits");
            }

        }
    }
}
