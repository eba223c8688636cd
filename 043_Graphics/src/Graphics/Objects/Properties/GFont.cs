/*
 * Holds the font settings of a graphic object and shares them with editors, WPF controls and HTML
 * output. The settings are family, size, italic style, weight, underline decoration, brush color
 * and a system style name, kept as serializable fields. Property setters and the Config handler
 * for toolbar controls send each change through SetChanging and SetChanged from the base
 * container, and they skip the changing notice while InUndoRedo is set. The Load overloads push
 * set values onto a control, read unset ones back from it, and remember that control. A snapshot
 * taken after deserialization lets UpdateInitialValues restore the font later, and the remaining
 * members copy it, compare it or render it as CSS text.
 */
using ConfigSuite.Configuration;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using Editors;
using Kernel.Helpers;
using Kernel.Messages;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using TextBlock = System.Windows.Controls.TextBlock;

namespace Graphics.Objects.Properties
{
    /// <summary>
    /// This class is used to set font properties.
    /// </summary>
    [DataContract(Name = "GFont", Namespace = "Graphics.Objects.Properties")]
    public class GFont : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty
    {
        #region ------------------------- Private Variables ------------------------

        /// <summary>
        /// Only fields marked DataMember are persisted; the layout flags, the loaded control, the
        /// cached family index and the initial-value snapshot are not.
        /// </summary>
        [DataMember(Name = "SystemStyle")]
        private string systemStyle;

        [DataMember(Name = "Family")]
        private string family;

        [DataMember(Name = "Size")]
        private double size;

        [DataMember(Name = "Style")]
        private string style;

        [DataMember(Name = "Weight")]
        private int weight;

        [DataMember(Name = "TextDecorations")]
        private string textDecorations;

        /// <summary>
        /// String form of the brush in color, refreshed by the FontColor setter whenever the brush
        /// changes.
        /// </summary>
        [DataMember(Name = "TextColorDesc")]
        private string colorDesc;

        [DataMember(Name = "TextColor")]
        private System.Windows.Media.Brush color;

        private bool horizontalLayout;
        private bool isTextBlock;

        /// <summary>
        /// The control passed to the most recent Load call, exposed through Control; Dispose sets
        /// it to null.
        /// </summary>
        private object control;
        /// <summary>
        /// Cached result of the last FamilyIndex read, used by the FamilyIndex setter when it is
        /// given a negative index.
        /// </summary>
        private int fontFamilyIndex;

        /// <summary>
        /// Snapshot of family, size, weight, bold and italic taken in OnDeserialized;
        /// UpdateInitialValues restores these values.
        /// </summary>
        private string InitFamil;
        private double InitSiz;
        private int InitWeigh;
        private bool InitBol;
        private bool InitItali;

        /// <summary>
        /// Backing field for IsCommonPropertyEqual; both constructors start it as true.
        /// </summary>
        private bool isCommonPropertyEqual;
        private bool disposed;

        #endregion ---------------------- Private Variables ------------------------

        /// <summary>
        /// This get property returns the control this font was last loaded into.
        /// </summary>
        public object Control
        {
            get { return control; }
        }

        #region ------------------------ Constructors ----------------------------

        /// <summary>
        /// This Constructor initializes a default GFont with specific values contained in it.
        /// </summary>
        public GFont()
        {

            // Size starts at 12 and weight at 0. The Weight getter reports 0 as 400, and Load
            // treats a weight of 0 or less as unset and reads it from the control.
            systemStyle = "Default";
            size = 12;
            isCommonPropertyEqual = true;

        }

        /// <summary>
        /// This Constructor takes in a boolean if this a textblock and initializes a Gfont with specific values contained in it.
        /// </summary>
        /// <param name="textBlock">If this is a textblock</param>
        public GFont(bool textBlock)
        {

            systemStyle = "Default";
            size = 12;
            isCommonPropertyEqual = true;

            // Only this flag differs from the parameterless constructor; it drives
            // UnderlineVisibility.
            isTextBlock = textBlock;
        }

        #endregion ------------------------- Constructors -----------------------------



        #region ------------------- Font Size Properties ---------------------------

        [HideProperty]
        public List<double> CommonlyUsedFontSizes
        {
            get
            {
                // A new list is built on every read, so a caller may change the list it gets
                // without affecting later reads.
                return new double[] { 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 }.ToList();
            }
        }

        /// <summary>
        /// This is the get method that gets systems font fammily's collection 
        /// </summary>
        public System.Collections.Generic.ICollection<System.Windows.Media.FontFamily> FontFamilyCollection
        {
            // The fonts installed on the machine; FamilyIndex and GetFontFamily look families up
            // in this collection.
            get { return Fonts.SystemFontFamilies; }
        }

        #endregion ------------------ End Font Size Properties ------------------ 



        #region ------------------- General Text Properties -------------------------

        /// <summary>
        /// This get/set property indicates if this text is layed out horizontally.
        /// </summary>
        [HideProperty]
        public bool HorizontalLayout
        {
            get
            {
                return horizontalLayout;
            }
            set
            {
                horizontalLayout = value;
            }
        }

        /// <summary>
        /// This get/set property indicates if this is a textblock.
        /// </summary>
        [HideProperty]
        public bool IsTextBlock
        {
            get
            {
                return isTextBlock;
            }
            set
            {
                isTextBlock = value;
            }
        }

        /// <summary>
        /// This get property indicates the visibility of the underline if this is a textblock.
        /// </summary>
        [HideProperty]
        public Visibility UnderlineVisibility
        {
            get
            {
                // The underline option is shown only for text blocks; every other control gets
                // Collapsed.
                if (IsTextBlock)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }
        #endregion ---------------- End General Text Properties -------------------

        [HideProperty]
        public string Family
        {
            get
            {
                // A null field reads as "Segoe UI", which matches the fallback used by
                // GetFontFamily. The field itself stays null, so Load still treats the family as
                // unset.
                if (family == null) return "Segoe UI";
                return family.ToString();
            }

            set
            {
                // Writes are ignored while ConfigHelper.ChangingPropertyItemEditor is true, so a
                // property editor that is being switched cannot overwrite the family.
                if (ConfigHelper.ChangingPropertyItemEditor)
                {
                    return;
                }

                if (family != value)
                {
                    // Like every setter below, this one sends the shared "Font" changing notice
                    // unless an undo or redo is running, then a change notice for the specific
                    // property.
                    if (!InUndoRedo)
                    {
                        SetChanging("Font");
                    }

                    family = value;

                    SetChanged("Family");
                }
            }
        }


        [HideProperty]
        public int FamilyIndex
        {
            get
            {
                // Looks up the position of the current family name among the installed fonts. The
                // result is -1 when the family is not installed, and it is cached in
                // fontFamilyIndex.
                List<FontFamily> families = FontFamilyCollection.ToList();
                fontFamilyIndex = families.FindIndex(a => a.ToString() == this.Family);
                return fontFamilyIndex;
            }
            set
            {
                // A negative index, such as the -1 a combo box reports when it has no selection,
                // reapplies the cached index instead. If that cached index is also negative,
                // nothing changes.
                if (value >= 0)
                {
                    this.Family = FontFamilyCollection.ElementAt(value).ToString();
                }
                else if (fontFamilyIndex >= 0)
                {
                    this.Family = FontFamilyCollection.ElementAt(fontFamilyIndex).ToString();
                }
            }
        }

        [HideProperty]
        public double Size
        {
            get
            {
                // A negative stored size reads as 12. Zero is returned unchanged.
                if (size < 0)
                    return 12;

                return size;
            }

            set
            {
                // The comparison uses the getter, so setting 12 while the field holds -1 counts as
                // no change.
                if (Size == value)
                    return;

                if (!InUndoRedo)
                {
                    SetChanging("Font");
                }

                size = value;

                SetChanged("Size");
            }
        }

        #region ------------------- Font Underline Properties ---------------------------

        [HideProperty]
        public string TextDecorations
        {
            get { return textDecorations; }
            set
            {
                if (TextDecorations == value)
                    return;

                if (!InUndoRedo)
                {
                    SetChanging("Font");
                }

                textDecorations = value;

                // The change notice is named "Underline" rather than "TextDecorations", so
                // anything bound to the Underline toggle refreshes.
                SetChanged("Underline");
            }
        }

        public bool? Underline
        {
            get
            {
                // Exact string match: a decoration string such as "Underline, Strikethrough" reads
                // as false.
                return this.TextDecorations == "Underline";
            }

            set
            {
                // True stores "Underline" and false stores an empty string. Null, which is the
                // indeterminate toggle state, leaves the decorations unchanged.
                if (value == true)
                {
                    this.TextDecorations = "Underline";
                    return;
                }

                if (value == false)
                {
                    this.TextDecorations = "";
                }
            }
        }

        #endregion ------------------------- End Font Underline Properties -------------------------

        #region ------------------ Font Italic Properties ------------------------------

        [HideProperty]
        public string Style
        {
            get { return style; }
            set
            {
                if (Style == value)
                    return;

                if (!InUndoRedo)
                {
                    SetChanging("Font");
                }

                style = value;

                // Reported as "Italic" so that the Italic toggle refreshes.
                SetChanged("Italic");
            }
        }

        [HideProperty]
        public bool? Italic
        {
            get
            {
                return style == "Italic";
            }

            set
            {
                // Any value other than true, including null, sets the style to "Normal".
                if (value == true)
                {
                    this.Style = "Italic";
                    return;
                }

                this.Style = "Normal";
            }
        }

        #endregion -------------------------- End Font Italic Properties ------------------------

        #region -----------------  Font Bold Properties --------------------------------

        [HideProperty]
        public int Weight
        {
            get
            {
                // An unset weight of 0 or less reads as 400, the OpenType value of Normal.
                if (weight <= 0)
                    return 400;

                return weight;
            }

            set
            {
                if (Weight == value)
                    return;

                if (!InUndoRedo)
                {
                    SetChanging("Font");
                }

                weight = value;

                // Reported as "Bold" because Bold is derived from Weight.
                SetChanged("Bold");
            }
        }

        [HideProperty]
        public bool? Bold
        {
            get
            {
                // Bold means exactly 700. A semi-bold weight of 600 reads as false, and then
                // setting Bold to false rewrites it as 400.
                return this.Weight == FontWeights.Bold.ToOpenTypeWeight();
            }

            set
            {

                if (value == true)
                {
                    this.Weight = FontWeights.Bold.ToOpenTypeWeight();
                    return;
                }

                // Null leaves the weight unchanged.
                if (value == false)
                {
                    this.Weight = FontWeights.Normal.ToOpenTypeWeight();
                }
            }
        }

        #endregion ------------------------- End Font Bold Properties ------------------

        #region ------------------------- System Style Properties ------------------------

        [HideProperty]
        public string SystemStyle
        {
            get
            {
                return this.systemStyle;
            }
            set
            {
                if (SystemStyle == value)
                    return;

                if (!InUndoRedo)
                {
                    SetChanging("Font");
                }

                systemStyle = value;

                SetChanged("SystemStyle");
            }
        }

        #endregion -------------------------- End Font System Style Properties ---------------------

        #region ---------------------- Font Color Properties --------------------------

        /// <summary>
        /// This get/set method sets the ColorDescription for this Font.
        /// </summary>
        [HideProperty]
        public string ColorDesc
        {
            get
            {
                return colorDesc;
            }
            set
            {
                // No change notice is raised here. The FontColor setter and the clone methods are
                // the only writers shown.
                colorDesc = value;
            }
        }

        /// <summary>
        /// This get/set method sets the Brush color for this Font.
        /// </summary>
        [HideProperty]
        public Brush FontColor
        {
            get
            {
                return color;
            }

            set
            {
                // Compares references, so assigning another brush instance with the same color
                // still counts as a change.
                if (color == value)
                    return;

                if (!InUndoRedo)
                {
                    SetChanging("Font");
                }

                color = value;
                // Keeps the description in step with the brush; for example, an opaque red
                // SolidColorBrush gives "#FFFF0000".
                ColorDesc = color.ToString();

                SetChanged("FontColor");
            }
        }

        #endregion ---------------------- End Font Color Properties --------------------------

        #region ------------------------ Class Methods -------------------------------------



        /// <summary>
        /// Loads a given control with this font.
        /// </summary>
        public void Load(System.Windows.Controls.Control ctr)
        {
            // A null family is taken from the control. A stored family is applied only at runtime,
            // and only when no scaling modifier is in use and both auxiliary scaling sizes are 0.
            if (family == null)
            {
                family = ctr.FontFamily.ToString();
            }
            else if (Program.IsRuntime && !ProjectSettingsHandler.UsingScalingModifier && ProjectSettingsHandler.AuxScalingModifierWidth == 0 && ProjectSettingsHandler.AuxScalingModifierHeight == 0)
            {
                ctr.FontFamily = new FontFamily(family);
            }

            // Each remaining setting follows the same rule: a set value is pushed onto the
            // control, and an unset one is read back from the control into this font.
            if (size <= 0)
            {
                size = ctr.FontSize;
            }
            else
            {
                ctr.FontSize = size;
            }
            if (style != null)
            {
                // FontStyleConverter turns the stored name, such as "Italic", into a FontStyle
                // value; a name it does not recognise makes the conversion fail.
                ctr.FontStyle = (FontStyle)new FontStyleConverter().ConvertFrom(style);
            }
            else
            {
                style = new FontStyleConverter().ConvertToString(ctr.FontStyle);
            }
            if (weight > 0)
            {
                ctr.FontWeight = FontWeight.FromOpenTypeWeight(weight);
            }
            else
            {
                weight = ctr.FontWeight.ToOpenTypeWeight();
            }
            // Recorded last, after the control has been brought into line with this font.
            this.control = ctr;
        }


        /// <summary>
        /// Retrieves the font family based on the current Family string.
        /// </summary>
        public System.Windows.Media.FontFamily GetFontFamily()
        {
            System.Windows.Media.FontFamily fontfamily;

            fontfamily = null;

            if (FontFamilyCollection != null)
            {
                if (!string.IsNullOrEmpty(this.Family))
                {
                    // Matches the family's Source name case-insensitively, so "arial" finds Arial.
                    fontfamily = FontFamilyCollection.FirstOrDefault(a => (a.Source.ToUpper() == Family.ToUpper()));
                }
            }

            if (fontfamily == null)
            {
                // Falls back to Segoe UI when the family is empty or not installed, the same
                // default the Family getter reports.
                fontfamily = new FontFamily("Segoe UI");
            }

            return fontfamily;
        }



        /// <summary>
        /// Loads a given textblock with this font.
        /// </summary>
        public void Load(TextBlock ctr)
        {
            ///set decorations
            if (textDecorations != null)
            {
                // A null decoration string is treated as an empty one, so the text block's
                // decorations are always replaced.
                ctr.TextDecorations =
                    System.Windows.TextDecorationCollectionConverter.ConvertFromString(textDecorations);
            }
            else
            {
                ctr.TextDecorations =
                    System.Windows.TextDecorationCollectionConverter.ConvertFromString("");
            }

            //freeze signifies that we cannot modify the TextDecorations so this TextDecorations is more efficient
            ctr.TextDecorations.Freeze();
            ///end set decorations

            if (family != null)
            {
                // Unlike the Control overload, a stored family is always applied to a text block,
                // regardless of runtime or scaling settings.
                ctr.FontFamily = new FontFamily(family);
            }
            else
            {
                family = ctr.FontFamily.ToString();
            }

            if (size <= 0)
            {
                size = ctr.FontSize;
            }
            else
            {
                ctr.FontSize = size;
            }

            //set font style and weight

            if (style != null)
            {
                ctr.FontStyle = (FontStyle)new FontStyleConverter().ConvertFrom(style);
            }
            else
            {
                style = new FontStyleConverter().ConvertToString(ctr.FontStyle);
            }

            if (weight > 0)
            {
                ctr.FontWeight = FontWeight.FromOpenTypeWeight(weight);
            }
            else
            {
                weight = ctr.FontWeight.ToOpenTypeWeight();
            }

            control = ctr;
        }
        #endregion --------------------------- End Class Methods -----------------------------

        /// <summary>
        /// Handles events from toolbar controls, choosing the action by the sender's Name. That
        /// name decides whether the sender is cast to a ComboBox or a ToggleButton, and senders
        /// with other names are ignored.
        /// </summary>
        public override void Config(object sender, EventArgs e)
        {
            bool? isChecked;
            double fSize;

            string name = ((FrameworkElement)sender).Name;

            switch (name)
            {
                case "FontFamily": //font family

                    if (((ComboBox)sender).SelectedItem == null)
                    {
                        return;
                    }

                    // Writes the field directly, so the ChangingPropertyItemEditor guard in the
                    // Family setter does not apply to this path.
                    if (family != ((ComboBox)sender).SelectedItem.ToString())
                    {
                        if (!InUndoRedo)
                        {
                            this.SetChanging("Font");
                        }
                        family = ((ComboBox)sender).SelectedItem.ToString();

                        this.SetChanged("Family");

                    }
                    break;
                case "Bold":
                    if (!InUndoRedo)
                    {
                        this.SetChanging("Font");
                    }

                    // A null IsChecked, the indeterminate state, leaves the weight as it is, but
                    // the changing and changed notices are still raised.
                    isChecked = ((ToggleButton)sender).IsChecked;

                    if (isChecked == true)
                    {
                        Weight = FontWeights.Bold.ToOpenTypeWeight();
                    }
                    else if (isChecked == false)
                    {
                        Weight = FontWeights.Normal.ToOpenTypeWeight();
                    }

                    this.SetChanged("Bold");
                    break;
                case "Italic":
                    if (!InUndoRedo)
                    {
                        this.SetChanging("Font");
                    }

                    isChecked = ((ToggleButton)sender).IsChecked;
                    if (isChecked == true)
                    {
                        this.Style = FontStyles.Italic.ToString();
                    }
                    else if (isChecked == false)
                    {
                        this.Style = FontStyles.Normal.ToString();
                    }

                    this.SetChanged("Italic");
                    break;
                case "FontSize":

                    // Uses the typed combo box text, so a size not in the list, such as "13.5", is
                    // accepted. Text that does not parse is ignored with no notices raised.
                    bool succeeded = double.TryParse(((ComboBox)sender).Text, out fSize);
                    if (!succeeded)
                    {
                        return;
                    }
                    if (Size != fSize)
                    {
                        if (!InUndoRedo)
                        {
                            this.SetChanging("Font");
                        }
                        // Written to the field directly. A negative size is stored here, and the
                        // Size getter then reports it as 12.
                        size = fSize;
                        this.SetChanged("Size");
                    }
                    break;
                case "Underline":

                    if (!InUndoRedo)
                    {
                        this.SetChanging("Font");
                    }

                    isChecked = ((ToggleButton)sender).IsChecked;

                    if (isChecked == true)
                    {
                        this.TextDecorations = "Underline";
                    }
                    else if (isChecked == false)
                    {
                        this.TextDecorations = "";
                    }

                    this.SetChanged("Underline");
                    break;

            }
        }

        /// <summary>
        /// This is the get method that gets intial of familt.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        public string InitialFamily
        {
            get { return InitFamil; }
        }
        /// <summary>
        /// This is the get method that gets initial size.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        public double InitialSize
        {
            get { return InitSiz; }
        }
        /// <summary>
        ///   This is the get method that gets initial Weight.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        public int InitialWeight
        {
            get { return InitWeigh; }
        }
        /// <summary>
        ///   This is the get method that gets initial Bold.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        public bool InitialBold
        {
            get { return InitBol; }
        }
        /// <summary>
        /// This is the get method that gets initial Italic.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        public bool InitialItalic
        {
            get { return InitItali; }
        }

        /// <summary>
        /// Restores the snapshot taken in OnDeserialized and returns true if any value differed.
        /// For example, a font loaded at size 14 and later set to 20 goes back to 14 and returns
        /// true. Bold is checked after Weight because it is derived from it, so restoring the
        /// weight usually makes Bold match already.
        /// </summary>
        public bool UpdateInitialValues()
        {
            bool changed = false;
            if (this.Family != this.InitFamil)
            {
                this.Family = this.InitFamil;
                changed = true;
            }
            if (this.Size != this.InitSiz)
            {
                this.Size = this.InitSiz;
                changed = true;
            }
            if (this.Weight != this.InitWeigh)
            {
                this.Weight = this.InitWeigh;
                changed = true;
            }
            if (this.Bold != this.InitBol)
            {
                this.Bold = this.InitBol;
                changed = true;
            }
            if (this.Italic != this.InitItali)
            {
                this.Italic = this.InitItali;
                changed = true;
            }
            return changed;
        }

        [System.Runtime.Serialization.OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // The values are read through the getters, so their defaults are what get stored: a
            // null family becomes "Segoe UI", a weight of 0 becomes 400, and a negative size
            // becomes 12.
            this.InitFamil = this.Family;
            this.InitSiz = this.Size;
            this.InitWeigh = this.Weight;
            this.InitBol = this.Bold ?? false;
            this.InitItali = this.Italic ?? false;
        }

        /// <summary>
        /// The copy is made from a fresh default instance by assigning each property through its
        /// setter. Setters whose value already matches the default return early without raising
        /// notices.
        /// </summary>
        public object Clone()
        {
            var newFont = new GFont();
            newFont.SystemStyle = SystemStyle;
            newFont.Family = Family;
            newFont.Size = Size;
            newFont.Style = Style;
            newFont.Weight = Weight;
            newFont.TextDecorations = TextDecorations;
            newFont.ColorDesc = ColorDesc;
            return newFont;
        }

        /// <summary>
        /// Builds a font that keeps only the settings this font and obj share, leaving every other
        /// setting at its default. For example, if both sizes are 14 but the families differ, the
        /// result has size 14 and the default family. Returns null when obj is not a GFont.
        /// </summary>
        public object Clone(object obj)
        {

            object newobject;

            if (!(obj is GFont))
            {
                return null;
            }

            newobject = new GFont();

            if (SystemStyle == ((GFont)obj).SystemStyle)
            {
                ((GFont)newobject).SystemStyle = SystemStyle;
            }

            if (Family == ((GFont)obj).Family)
            {
                ((GFont)newobject).Family = Family;
            }

            if (Size == ((GFont)obj).Size)
            {
                ((GFont)newobject).Size = Size;
            }

            if (Style == ((GFont)obj).Style)
            {
                ((GFont)newobject).Style = Style;
            }

            if (ColorDesc == ((GFont)obj).ColorDesc)
            {
                ((GFont)newobject).ColorDesc = ColorDesc;
            }

            if (Weight == ((GFont)obj).Weight)
            {
                ((GFont)newobject).Weight = Weight;
            }

            if (TextDecorations == ((GFont)obj).TextDecorations)
            {
                ((GFont)newobject).TextDecorations = TextDecorations;
            }

            return newobject;
        }

        /// <summary>
        /// Works as an equality test on family, underline, italic, size and bold. It returns 0 when
        /// all of them match and 1 otherwise, including for null or for a value that is not a
        /// GFont, and it never returns a negative number.
        /// </summary>
        public int CompareTo(object obj)
        {
            System.Nullable<bool> NewBool;
            double NewSize;
            GFont newFont;

            newFont = obj as GFont;

            if (newFont == null)
            {
                return 1;
            }
            ///if family is not the same then return 1
            if (!(newFont.Family.Equals(Family)))
            {
                return 1;
            }
            ///if underline is not the same then return 1
            NewBool = newFont.Underline;

            if (!NewBool.Equals(Underline))
            {
                return 1;
            }
            ///if italic is not the same then return 1
            NewBool = newFont.Italic;

            if (!NewBool.Equals(Italic))
            {
                return 1;
            }
            ///if size is not the same then return 1
            NewSize = newFont.Size;

            if (!NewSize.Equals(Size))
            {
                return 1;
            }
            ///if bold is not the same then return 1
            NewBool = newFont.Bold;

            if (!NewBool.Equals(Bold))
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Copies one setting from newValue, or every text setting when propertyName is empty.
        /// Accepted names include aliases such as "Bold" or "Weight", and names that are not listed
        /// are ignored. Color and system style are never copied by this method.
        /// </summary>
        public void SetValue(object newValue, string propertyName)
        {
            GFont newFont;
            ///basically set new font to newValue
            newFont = newValue as GFont;

            if (newFont == null)
                return;
            ///if property name is null or empty then set all properties equal
            if (string.IsNullOrEmpty(propertyName))
            {
                // After the copy, notices are raised for the derived and bound properties,
                // including FamilyIndex and ForegroundColor. This refreshes views that listen to
                // those names even when a setter found no change.
                Weight = newFont.Weight;
                TextDecorations = newFont.TextDecorations;
                Style = newFont.Style;
                Family = newFont.Family;
                Size = newFont.Size;
                SetChanged("Bold");
                SetChanged("Underline");
                SetChanged("Italic");
                SetChanged("ForegroundColor");
                SetChanged("FamilyIndex");
                SetChanged("Size");
                return;
            }

            switch (propertyName)
            {
                case "Bold":
                case "Weight":
                    Weight = newFont.Weight;
                    SetChanged("Bold");
                    break;
                case "Size":
                    Size = newFont.Size;
                    SetChanged("Size");
                    break;
                case "Style":
                case "Italic":
                    Style = newFont.Style;
                    SetChanged("Italic");
                    break;
                case "Family":
                    Family = newFont.Family;
                    // The family combo box binds to FamilyIndex, so the index notice is raised as
                    // well as the setter's own "Family" notice.
                    SetChanged("FamilyIndex");
                    break;
                case "Underline":
                case "TextDecorations":
                    TextDecorations = newFont.TextDecorations;
                    SetChanged("Underline");
                    break;
            }
        }
        [System.ComponentModel.BrowsableAttribute(false)]
        public bool IsCommonPropertyEqual
        {
            get { return isCommonPropertyEqual; }
            set
            {
                // A change notice is raised only when the value really changes.
                if (isCommonPropertyEqual == value)
                    return;

                isCommonPropertyEqual = value;
                SetChanged("IsCommonPropertyEqual");
            }
        }


        public virtual void CloneValidationEvents(object oTargetObject)
        {
        }
        [System.ComponentModel.BrowsableAttribute(false)]
        public bool HasError
        {
            get { return false; }
        }
        public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            return true;
        }

        public string CSSFontCode
        {
            get
            {
                var OutputString = new StringBuilder();

                // Reads the raw fields rather than the getters, so no defaults apply here. For
                // example, family "Arial", size 12 and bold give "font-family: Arial, sans;
                // font-size: 12px; font-weight: bold;".
                OutputString.AppendFormat("font-family: {0}, sans; font-size: {1}px;", this.family, this.size.ToString());

                if (this.Bold == true)
                {
                    OutputString.Append(" font-weight: bold;");
                }

                if (this.Italic == true)
                {
                    OutputString.Append(" font-style:italic;");
                }

                return OutputString.ToString();
            }
        }


        /// <summary>
        /// Builds inline CSS through the getters, so defaults apply. For example, a checkbox with a
        /// regular Segoe UI font of size 12 gives "text-transform:capitalize; font-style:normal;
        /// font-family:Segoe UI, sans;  font-size:12px; ".
        /// </summary>
        public string GetHTMLFontStyle(bool isCheckbox)
        {
            var italic = false;
            // Bold and Italic are always built from a comparison and are never null, so .Value is
            // read directly.
            var b = this.Bold.Value;
            italic = this.Italic.Value;

            var fontFamily = this.Family;
            var fontSize = this.Size;

            var fontStyle = "";

            if (isCheckbox)
            {
                fontStyle += "text-transform:capitalize; ";
            }

            if (b == true)
            {
                fontStyle += "font-weight:bold; ";
            }

            if (italic == true)
            {
                fontStyle += "font-style:italic; ";
            }

            // "font-style:normal" is written only when the font is neither bold nor italic.
            if (b == false && italic == false)
            {
                fontStyle += "font-style:normal; ";
            }

            fontStyle += " font-family:" + fontFamily + ", sans; ";
            fontStyle += " font-size:" + fontSize + "px; ";

            return fontStyle;
        }


        protected override void Dispose(bool disposing)
        {
            // Repeated calls do nothing once the first call has finished.
            if (this.disposed)
                return;
            if (disposing)
            {
                // Releases references, including the remembered control, so that a disposed font
                // no longer keeps them reachable.
                this.systemStyle = null;
                this.family = null;
                this.style = null;
                this.textDecorations = null;
                this.colorDesc = null;
                this.color = null;
                this.control = null;
            }
            base.Dispose(disposing);
            // Marked as disposed only after the base class has run its own cleanup.
            this.disposed = true;
        }
    }//end class
}//end namespace
