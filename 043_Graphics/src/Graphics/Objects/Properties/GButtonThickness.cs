/*
 * Holds the four sides of a button's thickness: each numeric side is guarded by its own
 * GValidatedPropSizeDouble, and each side also has a GExpr tag shown in the property grid. The
 * numeric setters pass the candidate value to that side's validator first, and they store it and
 * call SetChanged only when the validator accepts it. The tag setters store and notify without any
 * check. The sides are combined into a WPF Thickness on each read and printed by ToString. Members
 * marked DataMember are serialized under their contract names, so changing those names affects
 * stored data.
 */
using ConfigSuite.AttributeHelper;
using Editors;
using Kernel.Helpers;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;

namespace Graphics.Objects.Properties
{
	[DataContract(Name = "GButtonThickness", Namespace = "Graphics.Objects.Properties")]
	public partial class GButtonThickness : AbstractPropertyContainer, INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, ICommonProperty
	{
        public const string STR_LEFT_NAME = "Left";
        public const string STR_RIGHT_NAME = "Right";
        public const string STR_TOP_NAME = "Top";
        public const string STR_BOTTOM_NAME = "Bottom";

        /// <summary>
        /// This is a public field, so writing it directly skips the SetChanged call that
        /// DisplayLeftTag makes.
        /// </summary>
        [DataMember(Name = "LeftTag")]
		public GExpr _LeftTag;

        [DataMember(Name = "RightTag")]
		public GExpr _RightTag;

        [DataMember(Name = "TopTag")]
		public GExpr _TopTag;

        [DataMember(Name = "BottomTag")]
		public GExpr _BottomTag;

        [DataMember(Name = "Pressed")]
		private bool pressed;

        /// <summary>
        /// The contract name here is Left, which is separate from the Left property that returns
        /// the validator.
        /// </summary>
        [DataMember(Name = "Left")]
		private double left;

        [DataMember(Name = "Right")]
		private double right;

        [DataMember(Name = "Top")]
		private double top;

        [DataMember(Name = "Bottom")]
		private double bottom;

		private bool preview;

        private GValidatedPropSizeDouble LeftValidator;

        private GValidatedPropSizeDouble RightValidator;

        private GValidatedPropSizeDouble TopValidator;

        private GValidatedPropSizeDouble BottomValidator;

        private bool changedFlag;

        [DataMember(Name = "LastLeft")]
		public string _lastLeft;

        [DataMember(Name = "LastRight")]
		public string _lastRight;

        [DataMember(Name = "LastTop")]
		public string _lastTop;

        [DataMember(Name = "LastBottom")]
		public string _lastBottom;

		private bool isCreated;

		private bool changedByText;

		private double oldLeft;

		private double oldRight;

		private double oldTop;

		private double oldBottom;

		private bool isUpdating;

		private bool isLoading;

		private bool isInitializing;

		private bool isDirty;

		private bool isSuspended;

		private bool disposed;

		internal static GButtonThickness Instance;

        /// <summary>
        /// These attributes place the tag in the Misc category at position 1, and the other three
        /// tags take positions 2 to 4.
        /// </summary>
        [AttributeCategory("Misc")]
		[Order(1)]
		[AttributeDisplayName("DisplayName_Left")]
		[AttributeDescription("Description_LeftThickness")]
		[AttributeTooltip("PropertyGrid_BorderThickness_Left")]
		public virtual GExpr DisplayLeftTag
		{
			get => _LeftTag;
            set
			{
				_LeftTag = value;
				// Listeners receive the name DisplayBTLeftTag, not the name of this property, so
				// any handler must match that string.
				SetChanged("DisplayBTLeftTag");
			}
		}

        [AttributeCategory("Misc")]
		[Order(2)]
		[AttributeDisplayName("DisplayName_Right")]
		[AttributeDescription("Description_RightThickness")]
		[AttributeTooltip("PropertyGrid_BorderThickness_Right")]
		public virtual GExpr DisplayRightTag
        {
			get => _RightTag;
            set
			{
				_RightTag = value;
				SetChanged("DisplayBTRightTag");
			}
		}

		[AttributeCategory("Misc")]
		[Order(3)]
		[AttributeDisplayName("DisplayName_Top")]
		[AttributeDescription("Description_TopThickness")]
		[AttributeTooltip("PropertyGrid_BorderThickness_Top")]
		public virtual GExpr DisplayTopTag
		{
			get => _TopTag;
            set
			{
				_TopTag = value;
				SetChanged("DisplayBTTopTag");
			}
		}

        [AttributeCategory("Misc")]
		[Order(4)]
		[AttributeDisplayName("DisplayName_Bottom")]
		[AttributeDescription("Description_BottomThickness")]
		[AttributeTooltip("PropertyGrid_BorderThickness_Bottom")]
		public virtual GExpr DisplayBottomTag
		{
			get => _BottomTag;
            set
			{
				_BottomTag = value;
				SetChanged("DisplayBTBottomTag");
			}
		}

        [Browsable(false)]
        [HideProperty]
        public Thickness Thickness => new Thickness(left, top, right, bottom);

        [Browsable(false)]
        [HideProperty]
        public double _Left
		{
			get => left;
            set
			{
				// The validator judges the candidate value first. If AcceptValue is false, the
				// setter returns and leaves both left and the changed state untouched.
				LeftValidator.Value = value;
				if (!LeftValidator.AcceptValue)
				{
					return;
				}
				left = value;
				// The notified name is BTLeft, and the other sides follow the same pattern with
				// BTRight, BTTop and BTBottom.
				SetChanged("BTLeft");
			}
		}

        [Browsable(false)]
        [HideProperty]
        public double _Right
		{
			get => right;
            set
			{
				RightValidator.Value = value;
				if (!RightValidator.AcceptValue)
				{
					return;
				}
				right = value;
				SetChanged("BTRight");
			}
		}

        /// <summary>
        /// Top2 follows the same validate-then-store steps as _Left for the top side.
        /// </summary>
        [Browsable(false)]
        [HideProperty]
        public double Top2
		{
			get => top;
            set
			{
				TopValidator.Value = value;
				if (!TopValidator.AcceptValue)
				{
					return;
				}
				top = value;
				SetChanged("BTTop");
			}
		}

		[Browsable(false)]
		[HideProperty]
		public double _Bottom
		{
			get => bottom;
            set
			{
				BottomValidator.Value = value;
				if (!BottomValidator.AcceptValue)
				{
					return;
				}
				bottom = value;
				SetChanged("BTBottom");
			}
		}

        [Browsable(false)]
        [HideProperty]
        public bool Preview
        {
            get => preview;
            set => preview = value;
        }

        /// <summary>
        /// This returns the validator object itself rather than the number, while _Left returns the
        /// stored value.
        /// </summary>
        [Browsable(false)]
        public GValidatedPropSizeDouble Left => LeftValidator;

        [Browsable(false)]
        public GValidatedPropSizeDouble Right => RightValidator;

        [Browsable(false)]
        public GValidatedPropSizeDouble Top => TopValidator;

        [Browsable(false)]
        public GValidatedPropSizeDouble Bottom => BottomValidator;

		/// <summary>
		/// This is a plain flag, so setting it raises no SetChanged notification.
		/// </summary>
		[Browsable(false)]
		[HideProperty]
		public override bool Changed
		{
			get => changedFlag;
            set => changedFlag = value;
        }

		[Browsable(false)]
		[HideProperty]
		public bool ChangedByText
		{
			get => changedByText;
            set => changedByText = value;
        }

        /// <summary>
        /// Setting _Left does not update this value, so callers must store the previous left value
        /// here themselves.
        /// </summary>
        [Browsable(false)]
        [HideProperty]
        public double OldLeft
        {
            get => oldLeft;
            set => oldLeft = value;
        }

        [Browsable(false)]
        [HideProperty]
        public double OldRight
        {
            get => oldRight;
            set => oldRight = value;
        }

        [Browsable(false)]
        [HideProperty]
        public double OldTop
        {
            get => oldTop;
            set => oldTop = value;
        }

        [Browsable(false)]
        [HideProperty]
        public double OldBottom
        {
            get => oldBottom;
            set => oldBottom = value;
        }

        public override string ToString()
        {
            // The printed order is left, right, top, bottom, which differs from the Thickness
            // order. F0 rounds to whole numbers, so 1.6 prints as 2.
            return string.Format("({0:F0}, {1:F0}, {2:F0}, {3:F0})", left, right, top, bottom);
        }
    }
}
