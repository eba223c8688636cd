/*
 * PropBrush holds one WPF brush as an editable, DataContract-serialized property, together with an
 * optional expression and a list of value-to-colour rows used when the property is dynamic. Writes
 * go through the SelectedBrush setter, which records an image file path, skips brushes that
 * BrushesEquals finds equal to the stored one, and brackets each real change with SetChanging and
 * SetChanged. After loading, DeserializationFixup keeps a copy of the loaded brush as
 * InitialValue. GetSelectedColorHexaWithOpacity turns the brush into CSS text and copies image
 * files into the web folder. UpdateImageSource rebuilds an image brush's bitmap from PicturePath,
 * and Clone and CompareTo both rely on BrushesEquals.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ConfigSuite.Internationalization;
using Kernel.AppClient;
using WPFHelpers.Collections;
using WPFHelpers.Controls;
using BrushConverter = System.Windows.Media.BrushConverter;
using Color = System.Windows.Media.Color;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;

namespace Editors.PropertyObjects
{
    /// <summary>
    /// The stored field is declared as the abstract Brush, so these KnownType entries let the
    /// DataContractSerializer read and write the concrete brush, drawing and geometry types it may
    /// hold.
    /// </summary>
    [KnownType(typeof (BitmapImage))]
    [KnownType(typeof (RadialGradientBrush))]
    [DataContract(Name = "PropBrush", Namespace = "Editors.PropertyObjects")]
    [KnownType(typeof (LinearGradientBrush))]
    [KnownType(typeof (ImageBrush))]
    [KnownType(typeof (DrawingBrush))]
    [KnownType(typeof (SolidColorBrush))]
    [KnownType(typeof (PathGeometry))]
    [KnownType(typeof (DrawingGroup))]
    [KnownType(typeof (GeometryDrawing))]
    [KnownType(typeof (RectangleGeometry))]
    [KnownType(typeof (LineSegment))]
    [KnownType(typeof (ArcSegment))]
    public class PropBrush : AbstractPropertyContainer, ICloneable, IComparable
    {
        /// <summary>
        /// Serialized under the name "SelectedBrush". BrushesEquals and SelectedBrushDesc read this
        /// field directly and bypass the thread check in the getter.
        /// </summary>
        [DataMember(Name = "SelectedBrush")] protected Brush m_Brush;
        /// <summary>
        /// Assigned only in DeserializationFixup. It stays null for objects that were created
        /// rather than loaded.
        /// </summary>
        private Brush m_InitialBrush;
        [DataMember(Name = "PicturePath")] protected string m_PicturePath;
        private bool modified;
        private bool m_dynamicChanged = false;
        protected string _expression;
        /// <summary>
        /// Rows pairing a value with a colour. GetDefaultColor matches them against Expression.
        /// </summary>
        private PHIObservableCollectionWpf<DynamicColorColumns> m_dynamicColors;
        /// <summary>
        /// Makes a second Dispose call return at once.
        /// </summary>
        private bool disposed;

        [HideProperty]
        public virtual Brush SelectedBrush
        {
            get
            {
                // On a thread whose name equals the validation caption string, every reader that
                // goes through SelectedBrush gets black instead of the stored brush. That includes
                // PGBackground, Clone, IsTransparentBrush and the CSS conversion.
                if (Thread.CurrentThread.Name != StringTable.ValidateApp_Caption)
                    return m_Brush;
                return Brushes.Black;
            }
            set
            {
                if (value is ImageBrush)
                {
                    if (((ImageBrush) value).ImageSource != null)
                    {
                        string path = ((ImageBrush) value).ImageSource.ToString().Replace("file:///", "");
                        if (!string.IsNullOrWhiteSpace(path) && (path.Contains('/') || path.Contains('\\')))
                            PicturePath = path;
                    }
                }

                // PicturePath has already been updated at this point, even when an equal brush
                // makes the setter return here. When the stored brush is null, any value is
                // assigned, null included.
                if (m_Brush != null && BrushesEquals(value))
                    return;

                // During undo or redo only SetChanging is skipped. SetChanged still fires for both
                // names, because the description is derived from the brush.
                if (!InUndoRedo)
                    SetChanging("SelectedBrush");
                m_Brush = value;
                SetChanged("SelectedBrush");
                SetChanged("SelectedBrushDesc");
            }
        }

        #region DynamicBrushes

        [Browsable(false)]
        public Brush InitialValue
        {
            get { return m_InitialBrush; }
        }

        /// <summary>
        /// Compares the stored brush with value. Brushes of different runtime types are never
        /// equal, so the casts of m_Brush below are valid. Two brushes of the same type that none
        /// of the branches handle, such as two DrawingBrush instances, compare as equal.
        /// </summary>
        public bool BrushesEquals(Brush value)
        {
            bool r = true;
            // Two null brushes count as equal. With only one of the two brushes null, the result
            // is false.
            if ((m_Brush == null) != (value == null)) return false;

            if (m_Brush != null && value != null && !m_Brush.GetType().Equals(value.GetType())) return false;


            if (value is SolidColorBrush)
            {
                // Solid brushes are compared by their ToString text, which encodes the colour as
                // ARGB hex, for example "#FFFF0000".
                r &= m_Brush.ToString().Equals((value).ToString());
            }
            else if (value is ImageBrush)
            {
                if (((ImageBrush) m_Brush).ImageSource == null)
                {
                    if (((ImageBrush) value).ImageSource != null)
                        return false;
                }
                else
                {
                    if (((ImageBrush) value).ImageSource == null)
                        return false;

                    // Image sources are compared by URI text, so two bitmaps loaded from the same
                    // file count as equal.
                    r &= ((ImageBrush) m_Brush).ImageSource.ToString().Equals(((ImageBrush) value).ImageSource.ToString());
                }

                if (!r)
                    return false;

                r &= ((ImageBrush) m_Brush).AlignmentX.Equals(((ImageBrush) value).AlignmentX);
                r &= ((ImageBrush) m_Brush).AlignmentY.Equals(((ImageBrush) value).AlignmentY);
                r &= ((ImageBrush) m_Brush).Stretch.Equals(((ImageBrush) value).Stretch);
                r &= ((ImageBrush) m_Brush).TileMode.Equals(((ImageBrush) value).TileMode);
                r &= ((ImageBrush) m_Brush).Viewport.Equals(((ImageBrush) value).Viewport);
                r &= ((ImageBrush) m_Brush).Viewport.Width.Equals(((ImageBrush) value).Viewport.Width);
                r &= ((ImageBrush) m_Brush).Viewport.Height.Equals(((ImageBrush) value).Viewport.Height);
                r &= ((ImageBrush) m_Brush).ViewportUnits.Equals(((ImageBrush) value).ViewportUnits);
            }
            else if (value is GradientBrush)
            {
                // Only colours are compared, not stop offsets. For radial brushes the centre and
                // radius are not compared either.
                Point point;

                if (value is LinearGradientBrush)
                {
                    point = ((LinearGradientBrush) m_Brush).StartPoint;
                    r &= point.Equals(((LinearGradientBrush) value).StartPoint);
                    point = ((LinearGradientBrush) m_Brush).EndPoint;
                    r &= point.Equals(((LinearGradientBrush) value).EndPoint);
                }

                if (!r)
                    return false;

                // Stops 0 and 1 are indexed before the counts are checked, so both brushes are
                // expected to have at least two stops.
                r &= ((GradientBrush) m_Brush).GradientStops[0].Color.Equals(((GradientBrush) value).GradientStops[0].Color);
                r &= ((GradientBrush) m_Brush).GradientStops[1].Color.Equals(((GradientBrush) value).GradientStops[1].Color);

                // The stop counts must match, and the remaining stops are compared by colour.
                if (((GradientBrush) m_Brush).GradientStops.Count != ((GradientBrush) value).GradientStops.Count)
                    return false;
                // The loop starts at 2 because the first two stops were already compared.
                for (int i = 2; i < ((GradientBrush) value).GradientStops.Count; i++)
                {
                    r &= ((GradientBrush) m_Brush).GradientStops[i].Color.Equals(((GradientBrush) value).GradientStops[i].Color);
                }
            }

            return r;
        }


        /// <summary>
        /// Serialized with the object, but the setter discards incoming values, so after loading
        /// the getter always reflects the brush.
        /// </summary>
        [DataMember(Name = "SelectedBrushDesc")]
        [HideProperty]
        public virtual string SelectedBrushDesc
        {
            get
            {
                // A null brush gives an empty string, which GetSelectedColorHexaWithoutOpacity
                // cannot shorten.
                if(m_Brush != null)
                {
                    return m_Brush.ToString();
                }else
                {
                    return "";
                }
            }
            set
            {

            }
        }

        public Brush PGBackground
        {
            get
            {
                // For an image brush, this returns a fresh brush showing a fixed packed icon
                // instead of the user's picture. Any other brush, or null, is returned unchanged.
                if (SelectedBrush is ImageBrush)
                {
                    ImageBrush newBrush = new ImageBrush();
                    BitmapImage img = new BitmapImage();
                    img.BeginInit();
                    img.UriSource = WPFHelpers.Res.GetBmpPackedImageUri("/images/Bitmap.png", "Suite");
                    img.EndInit();
                    newBrush.ImageSource = img;
                    return newBrush;
                }

                return SelectedBrush;
            }
        }


        [HideProperty]
        public string PicturePath
        {
            get { return m_PicturePath; }
            set { m_PicturePath = value; }
        }
        public bool HasChanged
        {
            get { return modified; }
        }

        #endregion

        public bool DynamicChanged
        {
            get { return m_dynamicChanged; }
            set { m_dynamicChanged = value; }
        }

        /// <summary>
        /// Set to true, if the property is dynamic
        /// </summary>
        public bool IsDynamic => !String.IsNullOrEmpty(_expression);

        /// <summary>
        /// Expression for dynamic values
        /// </summary>
        [DataMember(Name = "Expression")]
        public virtual string Expression
        {
            get { return _expression; }
            set { _expression = value; }
        }

        /// <summary>
        /// List of the dynamic values
        /// </summary>
        [DataMember(Name = "DynamicColors")]
        public PHIObservableCollectionWpf<DynamicColorColumns> DynamicColors
        {
            get { return m_dynamicColors; }
            set { m_dynamicColors = value; }
        }

        /// <summary>
        /// Drops the first three characters of the description. For a solid brush, "#FF336699"
        /// becomes "#336699", so the alpha byte is removed.
        /// </summary>
        public string GetSelectedColorHexaWithoutOpacity()
        {
            return "#" + SelectedBrushDesc.Substring(3);
        }

        /// <summary>
        /// Builds CSS text for the brush. Alpha is mapped to 0..1 and rounded to four digits; for
        /// example, A = 128 gives 0.502. The decimal comma some cultures produce is replaced by a
        /// dot.
        /// </summary>
        public string GetSelectedColorHexaWithOpacity(string path = null)
        {
            double opacity, opacity1, opacity2;
            Color col, col1;
            string Direction, hexaCol1, hexaCol2;
            Point x;
            string pathImage;
            ImageBrush img;
            if (SelectedBrush == null)
            {
                return string.Empty;
            }
            // Only the first two gradient stops appear in the CSS. Any further stops are ignored.
            if (SelectedBrush is GradientBrush)
            {
                if (SelectedBrush is LinearGradientBrush)
                {
                    col = ((LinearGradientBrush)SelectedBrush).GradientStops[0].Color;
                }
                else
                {
                    col = ((RadialGradientBrush)SelectedBrush).GradientStops[0].Color;
                }
                opacity1 = (1.0 / 255) * col.A;
                opacity1 = Math.Round(opacity1, 4);
                hexaCol1 = "rgba(" + col.R + ", " + col.G + ", " + col.B + ", " + opacity1.ToString().Replace(",", ".") + ")";
                if (SelectedBrush is LinearGradientBrush)
                {
                    col1 = ((LinearGradientBrush)SelectedBrush).GradientStops[1].Color;
                }
                else
                {
                    col1 = ((RadialGradientBrush)SelectedBrush).GradientStops[1].Color;
                }
                opacity2 = (1.0 / 255) * col1.A;
                opacity2 = Math.Round(opacity2, 4);
                hexaCol2 = "rgba(" + col1.R + ", " + col1.G + ", " + col1.B + ", " + opacity2.ToString().Replace(",", ".") + ")";
                if (!(SelectedBrush is LinearGradientBrush))
                    return string.Format("radial-gradient({0}, {1})", hexaCol1, hexaCol2);
                // The direction is "to bottom" only when EndPoint.X truncates to 0 and EndPoint.Y
                // is exactly 1. Otherwise it is "to right", and StartPoint is not considered. An
                // end point of (0, 1) gives "linear-gradient(to bottom, rgba(…), rgba(…))".
                Direction = "to right";
                x = ((LinearGradientBrush)SelectedBrush).EndPoint;
                if ((int)x.X == 0 && x.Y == 1)
                    Direction = "to bottom";
                return string.Format("linear-gradient({0}, {1}, {2})", Direction, hexaCol1, hexaCol2);
            }
            if (SelectedBrush is SolidColorBrush)
            {
                opacity = (1.0 / 255) * ((SolidColorBrush)SelectedBrush).Color.A;
                opacity = Math.Round(opacity, 4);
                // For example, opaque red gives "rgba(255, 0, 0, 1)".
                return "rgba(" + ((SolidColorBrush)SelectedBrush).Color.R + ", " + ((SolidColorBrush)SelectedBrush).Color.G + ", " + ((SolidColorBrush)SelectedBrush).Color.B + ", " + opacity.ToString().Replace(",", ".") + ")";
            }
            if (SelectedBrush is ImageBrush)
            {
                img = (ImageBrush)SelectedBrush;
                pathImage = img.ImageSource.ToString().Replace("file:///", "");
                // When the current image file is missing and the caller supplies a different path,
                // that path is loaded into the stored brush itself, not into a copy.
                if (path != null && !File.Exists(pathImage) && pathImage != path)
                {
                    img.ImageSource = new BitmapImage(new Uri(path));
                    pathImage = img.ImageSource.ToString().Replace("file:///", "");
                }
                if (File.Exists(pathImage))
                {
                    if (!Directory.Exists(ProjectSettingsHandler.DefaultWebFolder + "\\Images"))
                    {
                        Directory.CreateDirectory(ProjectSettingsHandler.DefaultWebFolder + "\\Images");
                    }
                    // Each file name is copied once into DefaultWebFolder\Images, and an existing
                    // file of the same name is kept. The returned value is relative, for example
                    // "Images/a.png".
                    if (!File.Exists(ProjectSettingsHandler.DefaultWebFolder + "\\Images\\" + Path.GetFileName(pathImage)))
                    {
                        File.Copy(pathImage, ProjectSettingsHandler.DefaultWebFolder + "\\Images\\" + Path.GetFileName(pathImage));
                    }
                    return "Images/" + Path.GetFileName(pathImage);
                }
                // An image that cannot be found, and any brush type not handled above, fall back
                // to the shortened description text.
                return GetSelectedColorHexaWithoutOpacity();
            }
            return GetSelectedColorHexaWithoutOpacity();
        }


        /// <summary>
        /// Walks the rows in order. Comparison rows stop at the first match. An image row only
        /// records a candidate and keeps going, so a later image row or a later match overrides it.
        /// The "_default_" row is used only when nothing was recorded, which means any row with an
        /// image source prevents the fallback.
        /// </summary>
        public Brush GetDefaultColor()
        {
            Brush returned = null;
            foreach (var dyn in DynamicColors)
            {
                if (dyn.Color is ImageBrush && ((ImageBrush)dyn.Color).ImageSource != null)
                {
                    string pathPicture = ((ImageBrush)dyn.Color).ImageSource.ToString().Replace("file:///", "");
                    // The image is taken from the brush's own file if it exists. Otherwise it is
                    // reloaded from the row's PathPicture, and if neither file exists the result
                    // is transparent.
                    if (File.Exists(pathPicture))
                    {
                        returned = dyn.Color;
                    }
                    else if (File.Exists(dyn.PathPicture))
                    {
                        ((ImageBrush)dyn.Color).ImageSource = new BitmapImage(new Uri(dyn.PathPicture));
                        returned = dyn.Color;
                    }
                    else
                    {
                        returned = Brushes.Transparent;
                    }
                }

                // The boolean expressions also accept "TRUE" in any case, padded with spaces, or
                // "1"/"0" as row values.
                if (Expression == "True")
                {
                    if (dyn.Value.Trim().ToUpper() == "TRUE" || dyn.Value == "1")
                    {
                        returned = dyn.Color;
                        break;
                    }
                }
                else if (Expression == "False")
                {
                    if (dyn.Value.Trim().ToUpper() == "FALSE" || dyn.Value == "0")
                    {
                        returned = dyn.Color;
                        break;
                    }
                }

                double expressionValue;
                // A numeric expression compares numerically, so the expression "2" matches the row
                // "2.0". A numeric row that differs skips the string test through continue, while
                // non-numeric rows fall through to the exact string comparison.
                if (double.TryParse(Expression, out expressionValue))
                {
                    double dimension = 0;
                    if (double.TryParse(dyn.Value, out dimension))
                    {
                        if (dimension == Double.Parse(Expression))
                        {
                            returned = dyn.Color;
                            break;
                        }
                        continue;
                    }
                }

                if (dyn.Value == Expression)
                {
                    returned = dyn.Color;
                    break;
                }
            }
            if (returned != null)
                return returned;
            // The search for the default row runs only when no row produced a brush.
            if (DynamicColors.FirstOrDefault(col => col.Value == "_default_") != null)
            {
                return DynamicColors.FirstOrDefault(col => col.Value == "_default_").Color;
            }
            return null;
        }

       

        public override bool InUndoRedo
        {
            get => base.InUndoRedo;
            set
            {
                base.InUndoRedo = value;
            }
        }

        /// <summary>
        /// An empty expression makes IsDynamic false. DataContract deserialization does not run
        /// this constructor, so loaded objects may lack the collection or expression unless they
        /// were serialized.
        /// </summary>
        public PropBrush()
        {
              _expression = "";
              m_dynamicColors = new PHIObservableCollectionWpf<DynamicColorColumns>();
        }

        [OnDeserialized()]
        private void DeserializationFixup(StreamingContext sc)
        {
            // The loaded brush is kept as the initial value. A document without a brush leaves
            // the initial value null.
            m_InitialBrush = m_Brush?.Clone();
        }

        /// <summary>
        /// Resolves PicturePath in order: null becomes the placeholder. The placeholder or the
        /// localized default image is loaded as a packed "Graphics" resource. After that come an
        /// existing absolute file, the same file name under Paths.ImagesPath, and a stream from
        /// RStream when the name has a dot. Anything else shows the placeholder and logs an error,
        /// unless the path names a default image.
        /// </summary>
        public void UpdateImageSource()
        {
            try
            {
                ImageBrush brush = SelectedBrush as ImageBrush;

                if (brush != null)
                {
                    BitmapImage bmp = new BitmapImage();

                    bmp.BeginInit();
                    if (PicturePath==null)
                    {
                        PicturePath = "/Objects/Properties/BrushControl/DefaultImages/NoImageSelected-en_US.png";
                    }

                    if (PicturePath=="/Objects/Properties/BrushControl/DefaultImages/NoImageSelected-en_US.png" || PicturePath== StringTable.ImagePicker_DefaultImage)
                    {
                        bmp.UriSource = WPFHelpers.Res.GetBmpPackedImageUri(PicturePath, "Graphics");
                    }
                    else if (File.Exists(PicturePath))
                    {
                        bmp.UriSource = new Uri(PicturePath);
                    }
                    else if (File.Exists(Paths.ImagesPath + Path.GetFileName(PicturePath)))
                    {
                        bmp.UriSource = new Uri(Paths.ImagesPath + Path.GetFileName(PicturePath));
                    }
                    else if (PicturePath.Contains(".") && RStream.FileExists(Paths.ImagesPath + Path.GetFileName(PicturePath), null))
                    {
                        bmp.StreamSource = new RStream(Paths.ImagesPath + Path.GetFileName(PicturePath), null, false);
                    }
                    else
                    {
                        bmp.UriSource = WPFHelpers.Res.GetBmpPackedImageUri("/Objects/Properties/BrushControl/DefaultImages/NoImageSelected-en_US.png", "Graphics");
                        if (!PicturePath.Contains(StringTable.ImagePicker_DefaultImage) && !PicturePath.Contains("/Objects/Properties/BrushControl/DefaultImages/NoImageSelected-en_US.png"))
                        {
                            Logger.Log(LogLevel.MessageSeverity.Error, string.Format(StringTable.ImageError, Path.GetFileName(PicturePath)));
                        }
                    }
                    bmp.EndInit();
                    // A frozen brush cannot be modified, so the image is set on a clone instead.
                    if (brush.IsFrozen)
                    {
                        brush = brush.Clone();
                    }
                    brush.ImageSource = bmp;
                }
            }
            catch (Exception e)
            {
                // Any failure is logged and not rethrown, so the brush keeps its previous image
                // source.
                Logger.Log(LogLevel.MessageSeverity.Error, e);
            }
        }

        #region ICloning Members

        [Browsable(false)]
        public bool IsTransparentBrush
        {
            get
            {
                // Only a solid brush with alpha 0 counts as transparent. Gradients and images
                // always give false, even when fully transparent.
                if(SelectedBrush is SolidColorBrush)
                {
                    var color = ((SolidColorBrush)SelectedBrush).Color;
                    return color.A == 0;
                }

                return false;
            }
        }

        /// <summary>
        /// Brushes are copied through the setter of the new object, so the path recording and
        /// change notifications run there too.
        /// </summary>
        public object Clone()
        {
            object newGeneral = new PropBrush();

            if (SelectedBrush is ImageBrush)
            {
                var imageBrush = (ImageBrush) SelectedBrush;
                var bi3 = imageBrush.ImageSource as BitmapImage;
                // A bitmap without a UriSource, such as one read from a stream, is not copied; the
                // copy shows the placeholder image instead. The placeholder is attached after
                // assignment, and this works because the setter stores the brush reference.
                if (bi3 != null && bi3.UriSource == null)
                {
                    ((PropBrush) newGeneral).SelectedBrush = new ImageBrush();
                    var bi2 = new BitmapImage();
                    bi2.BeginInit();
                    bi2.UriSource = WPFHelpers.Res.GetBmpPackedImageUri("/Objects/Properties/BrushControl/DefaultImages/NoImageSelected-en_US.png", "Graphics");
                    bi2.EndInit();

                    ((ImageBrush) ((PropBrush) newGeneral).SelectedBrush).ImageSource = bi2;
                }
                else
                {
                    ((PropBrush) newGeneral).SelectedBrush = SelectedBrush.Clone();
                }

            }
            else
            {
                ((PropBrush) newGeneral).SelectedBrush = SelectedBrush?.Clone();
            }

            ((PropBrush) newGeneral).PicturePath = PicturePath;
            ((PropBrush) newGeneral).Expression = Expression;

            // Covers loaded objects whose collection was never created. The new object's own
            // collection comes from its constructor and receives the rows through SetCollection.
            if(DynamicColors == null)
            {
                DynamicColors = new PHIObservableCollectionWpf<DynamicColorColumns>();
            }
            ((PropBrush) newGeneral).DynamicColors.SetCollection(DynamicColors);

            return newGeneral;
        }

        #endregion

        /// <summary>
        /// Returns 0 when BrushesEquals holds and 1 otherwise, and never a negative value. A null
        /// or non-PropBrush argument also gives 1, so only the zero result carries meaning.
        /// </summary>
        public int CompareTo(object obj)
        {
            PropBrush general = obj as PropBrush;
            if (general != null)
                if (BrushesEquals(general.SelectedBrush) == false)
                    return 1;
                else
                    return 0;

            return 1;
        }
        #region IDisposable Members

        /// <summary>
        /// The disposed flag makes this run once. Disposing only drops the brush reference before
        /// the base class releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                m_Brush = null;
            }

            base.Dispose(disposing);
            disposed = true;
        }

        #endregion

        
    }
}
