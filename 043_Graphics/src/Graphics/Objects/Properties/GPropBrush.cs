/*
 * Wraps a WPF Brush so its properties can be edited at design time and stored through a data
 * contract, keeping dynamic-fill settings (tag, limits, min/max, background and fill brushes,
 * orientation, flip) alongside the brush. The KnownType list names the brush, drawing, geometry,
 * segment and image types the serializer may meet inside the stored brush. SelectedBrush decides
 * which brush callers see: black on a thread named after the validation caption, a brush built
 * from the expression at runtime when dynamic, otherwise the stored m_Brush. Its setter skips
 * equal values and raises change notifications around the store.
 */
using Editors;
using Graphics.Objects.ItemObjects;
using Kernel.Helpers;
using Kernel.Tag;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using XamlAnimatedGif;
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;
using WPFHelpers.Collections;
using WPFHelpers.Controls;
using static System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace Graphics.Objects.Properties
{
    /// <summary>
    ///     Encapsulation of a brush in order to edit brush properties at design time.
    /// </summary>
    [DataContract(Name = "GPropBrush", Namespace = "Graphics.Objects.Properties")]
    [KnownType(typeof(DrawingBrush))]
    [KnownType(typeof(DrawingGroup))]
    [KnownType(typeof(GeometryDrawing))]
    [KnownType(typeof(ImageBrush))]
    [KnownType(typeof(SolidColorBrush))]
    [KnownType(typeof(LinearGradientBrush))]
    [KnownType(typeof(RadialGradientBrush))]
    [KnownType(typeof(RectangleGeometry))]
    [KnownType(typeof(BitmapImage))]
    [KnownType(typeof(PathGeometry))]
    [KnownType(typeof(LineSegment))]
    [KnownType(typeof(ArcSegment))]
    public partial class GPropBrush : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty, ITooltip
    {
        /// <summary>
        /// Backing brush, serialized as "SelectedBrush"; the SelectedBrush getter can return a
        /// different brush, so this holds only the stored value.
        /// </summary>
        [DataMember(Name = "SelectedBrush")]
        protected Brush m_Brush;
        private string tooltipPgText;
        private Brush clonedBrush;
        private bool isGifAnimated;
        private BrushAnimator _brushAnimator;

        /// <summary>
        ///     URI to the current image stored in the brush, if any. Empty otherwise.
        /// </summary>
        protected string m_sUriToPicture;

        /// <summary>
        ///     Expression related to the brush itself.
        /// </summary>
        protected GExpr _expression;

        /// <summary>
        ///     Expression related to the dynamic fill.
        /// </summary>
        [DataMember(Name = "DynamicFillTag")]
        private string dynamicFillTag;

        /// <summary>
        /// Nullable, so a third, unset state is stored besides true and false.
        /// </summary>
        [DataMember(Name = "DynamicFillUseTagLimits")]
        private bool? dynamicFillUseTagLimits;

        [DataMember(Name = "DynamicFillMinValue")]
        private string dynamicFillMinValue;

        [DataMember(Name = "DynamicFillMaxValue")]
        private string dynamicFillMaxValue;

        [DataMember(Name = "DynamicFillBackground")]
        private Brush dynamicFillBackground;

        [DataMember(Name = "DynamicFillColor")]
        private Brush dynamicFillColor;

        [DataMember(Name = "DynamicFillOrientation")]
        private int dynamicFillOrientation;

        [DataMember(Name = "DynamicFillFlip")]
        private bool dynamicFillFlip;

        protected ItemObjects.GItemExpr _exprMTVItem;

        /// <summary>
        ///     Brush property can be dynamic in the case of the use of an expression
        /// </summary>
        protected bool _isDynamic;

        /// <summary>
        ///     Brush property can be dynamic in the case of the use of an expression
        /// </summary>
        [DataMember(Name = "IsFillDynamic")]
        protected bool _isFillDynamic;
        private PHIObservableCollectionWpf<DynamicColorColumns> dynamicColorColumns;
        private bool changedFlag;
        private bool _bGradientActive;
        private Visibility dynamicFillVisibility;
        private Visibility colorPickerVisibility;
        private Visibility imageFillVisibility;
        private bool hasDynamicFillTag;
        private Visibility gradientVisibility;

        [DataMember(Name = "HasDynDlgImage")]
        private bool hasDynDlgImage;

        /// <summary>
        /// The contract name "HasDynDlgGrad" differs from the field name; renaming it would stop
        /// existing serialized data from filling this field.
        /// </summary>
        [DataMember(Name = "HasDynDlgGrad")]
        private bool _bHasDynDlgSolid;

        /// <summary>
        /// Nullable Visibility, so an unset value is kept apart from Visible, Hidden and Collapsed.
        /// </summary>
        [DataMember(Name = "ShowDynamicFill")]
        private Visibility? showDynamicFill;

        private Visibility? dynamicFillPanelVisibility;

        private IEvent changingEvent;
        private IEvent _trackFillExpressionEvent;

        private string dynamicFillTooltip;
        private bool defaultsApplied;
        private bool isBrushInitialized;

        /// <summary>
        /// Static, so one value is shared by every GPropBrush rather than held per instance.
        /// </summary>
        private static GPropBrush sharedInstance;

        [Browsable(false)]
        [HideProperty]
        public string TooltipBrushes => ProjectSettingsHandler.ShowTooltip ? StringTable.PropertyGrid_Brushes : default;

        public virtual Brush SelectedBrush
        {
            get
            {
                // A thread whose name matches the validation caption gets a fixed black brush,
                // whatever is stored or dynamic.
                if (Thread.CurrentThread.Name == StringTable.ValidateApp_Caption)
                    return Brushes.Black;
                if (RuntimeConfiguration.Program.IsRuntime)
                {
                    if (IsDynamic)
                    {
                        // The expression is used only when it exists and its text is non-empty; if
                        // ConvertToBrush returns null, the code falls through to the stored
                        // m_Brush.
                        if (_expression != null && !string.IsNullOrEmpty(_expression.Expression))
                        {
                            Brush ret = ConvertToBrush(false);
                            if (ret != null)
                                return ret;
                        }
                    }
                }

                return m_Brush;
            }
            set
            {
                // With m_Brush null the equality check is skipped, so the first assignment always
                // goes through, even when value is null.
                if (m_Brush != null && BrushesEquals(value))
                    return;

                // The changing notification is suppressed during undo/redo, but the changed
                // notifications below still fire.
                if (!InUndoRedo)
                    SetChanging(nameof(SelectedBrush));

                m_Brush = value;

                SetChanged(nameof(SelectedBrush));
                // SelectedBrushDesc is reported as changed too, so anything observing the
                // description refreshes with the brush.
                SetChanged(nameof(SelectedBrushDesc));
            }
        }

        [Browsable(false)]
        public string TooltipPG
        {
            get => tooltipPgText;
            set => tooltipPgText = value;
        }

        [Browsable(false)]
        public Brush InitialValue => clonedBrush;
    }
}
