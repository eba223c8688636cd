/*
 * Holds a four-sided border thickness in which every side is kept twice: once as a number checked
 * by a GValidatedPropSizeDouble validator, and once as a GExpr expression that may be a numeric
 * constant or a tag reference. SetNotificationChange attaches Update and PropertyChanging to the
 * validators and expressions. These two handlers keep each side's number and text in step and
 * record the previous value before an edit. When an expression's container is subscribed, Update
 * also writes a parsed number into a ButtonBase's BorderThickness. Restore rebuilds the
 * unserialized validators after loading, and Dispose detaches the handlers again.
 */
namespace Graphics.Objects.Properties
{
	using System;
	using System.Linq;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Media.Animation;
	using Editors;
	using System.ComponentModel;
	using Kernel.Tag;
	using ConfigSuite;
	using ConfigSuite.AttributeHelper;
	using Kernel.Messages;
	using Kernel.Logic;
	using System.Runtime.Serialization;
	using System.Diagnostics.CodeAnalysis;
	using System.Xml.Serialization;
	using Graphics.Objects;
	using Kernel.Helpers;
	using System.ComponentModel.Design;
	using System.Printing;
	using System.Windows.Threading;

    //-------------------------------------------------------------------
	/// <summary>
    /// Clase GSliderThickness
	/// </summary>
	[DataContract(Name="GSliderThickness", Namespace="Graphics.Objects.Properties")]
	public class GSliderThickness:AbstractPropertyContainer, INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, ICommonProperty
	{ 
		/// <summary>
		/// Builds the four expressions and validators. The validators are seeded from the side
		/// values, which are still 0 here, so every side starts at 0. pressed is only stored,
		/// serialized as Pressed, and passed on by Clone. No event handlers are attached here, so
		/// edits are not synchronised until SetNotificationChange has been called.
		/// </summary>
		public GSliderThickness(bool pressed)
		{
			_LeftTag = new GExpr();
			_RightTag = new GExpr();
			_TopTag = new GExpr();
			_BottomTag = new GExpr();
			// The last-expression texts start empty rather than null, because Update's restore
			// check calls Contains on them.
			_lastLeft = "";
			_lastRight = "";
			_lastTop = "";
			_lastBottom = "";
			_IsCommonPropertyEqual = true;
			_pressed = pressed;
			_leftSize = new GValidatedPropSizeDouble();
			_rightSize = new GValidatedPropSizeDouble();
			_topSize = new GValidatedPropSizeDouble();
			_bottomSize = new GValidatedPropSizeDouble();
			// The validators are seeded before the expressions are filled in below, because the
			// expression text is read back from each validator's Value and not from the field.
			_leftSize.Value = _Left;
			_rightSize.Value = _Right;
			_topSize.Value = _Top;
			_bottomSize.Value = _Bottom;

			// An empty expression gets the side's number as F0 text, so 0 becomes "0". This is
			// skipped while LogicalCompiler.ValidatingApplication is set, which leaves the
			// expression as it was created.
			if( string.IsNullOrEmpty( _LeftTag.Expression ) && !LogicalCompiler.ValidatingApplication )
				_LeftTag.Expression = Left.Value.Value.ToString( "F0" );
			// PropertyChanging tells the sides apart by PropertyName, so each expression must
			// carry its own side name. The two flags let the expression hold a number but not a
			// string constant.
			_LeftTag.PropertyName = STR_LEFT_NAME;
			_LeftTag.AcceptNumericConstants = true;
			_LeftTag.AcceptStringConstants = false;
		
			// The right side gets the same seeding and configuration as the left side, under
			// STR_RIGHT_NAME.
			if( string.IsNullOrEmpty( _RightTag.Expression ) && !LogicalCompiler.ValidatingApplication )
				_RightTag.Expression = Right.Value.Value.ToString( "F0" );
			_RightTag.PropertyName = STR_RIGHT_NAME;
			_RightTag.AcceptNumericConstants = true;
			_RightTag.AcceptStringConstants = false;
		
			// The top side gets the same seeding and configuration, under STR_TOP_NAME.
			if( string.IsNullOrEmpty( _TopTag.Expression ) && !LogicalCompiler.ValidatingApplication )
				_TopTag.Expression = Top.Value.Value.ToString( "F0" );
			_TopTag.PropertyName = STR_TOP_NAME;
			_TopTag.AcceptNumericConstants = true;
			_TopTag.AcceptStringConstants = false;
		
			// The bottom side gets the same seeding and configuration, under STR_BOTTOM_NAME.
			if( string.IsNullOrEmpty( _BottomTag.Expression ) && !LogicalCompiler.ValidatingApplication )
				_BottomTag.Expression = Bottom.Value.Value.ToString( "F0" );
			_BottomTag.PropertyName = STR_BOTTOM_NAME;
			_BottomTag.AcceptNumericConstants = true;
			_BottomTag.AcceptStringConstants = false;
		}
		//-------------------------------------------------------------------
	
		public const string STR_LEFT_NAME = "Left";
		//-------------------------------------------------------------------
		public const string STR_RIGHT_NAME = "Right";
		//-------------------------------------------------------------------
		public const string STR_TOP_NAME = "Top";
		//-------------------------------------------------------------------
		public const string STR_BOTTOM_NAME = "Bottom";
		//-------------------------------------------------------------------
		[OrderAttribute(1)]
        [AttributeCategory("Misc")]
        [AttributeDisplayName("DisplayName_Left")]
        [AttributeDescription("Description_LeftThickness")]
		public virtual GExpr DisplayLeftTag
		{
			get
			{
				return _LeftTag;
			}
			// This swaps in another expression object without moving event handlers. Whatever
			// SetNotificationChange attached stays on the previous object until
			// SetNotificationChange runs again.
			set
			{
				_LeftTag = value;
				SetChanged( "DisplayBTLeftTag" );
			}
		}
        //-------------------------------------------------------------------
        [OrderAttribute(2)]
        [AttributeCategory("Misc")]
        [AttributeDisplayName("DisplayName_Right")]
        [AttributeDescription("Description_RightThickness")]
        public virtual GExpr DisplayRightTag
        {
            get
            {
                return _RightTag;
            }
            // Replacing the right expression follows the same rule: handlers are not carried over
            // to the new object.
            set
            {
                _RightTag = value;
                SetChanged( "DisplayBTRightTag" );
            }
        }
        //-------------------------------------------------------------------
        [OrderAttribute(3)]
        [AttributeCategory("Misc")]
        [AttributeDisplayName("DisplayName_Top")]
        [AttributeDescription("Description_TopThickness")]
        public virtual GExpr DisplayTopTag
        {
            get
            {
                return _TopTag;
            }
            set
            {
                _TopTag = value;
                SetChanged( "DisplayBTTopTag" );
            }
        }
        //-------------------------------------------------------------------
        [OrderAttribute(4)]
        [AttributeCategory("Misc")]
        [AttributeDisplayName("DisplayName_Bottom")]
        [AttributeDescription("Description_BottomThickness")]
		public virtual GExpr DisplayBottomTag
		{
			get
			{
				return _BottomTag;
			}
			set
			{
				_BottomTag = value;
				SetChanged( "DisplayBTBottomTag" );
			}
		}
        //-------------------------------------------------------------------
        [Browsable(false)]
        [Editors.HideProperty]
        public Thickness Thickness
        {
            get
            {
                // WPF's Thickness constructor takes left, top, right, bottom, which differs from
                // ToString's left, right, top, bottom order. A fresh struct is built from the
                // stored numbers on every read.
                return new Thickness( _Left, _Top, _Right, _Bottom );
            }
        }
        //-------------------------------------------------------------------
        [DataMember( Name = "LeftTag" )]
        public GExpr _LeftTag;
        //-------------------------------------------------------------------
        [DataMember( Name = "Left" )]
        private double _leftValue;
        //-------------------------------------------------------------------
        [Browsable(false)]
        [Editors.HideProperty]
        public double _Left
        {
            get
            {
                return _leftValue;
            }
            set
            {
                // The candidate is written to the validator first. Only if the validator then
                // reports AcceptValue is the number stored and BTLeft raised; otherwise _leftValue
                // keeps its previous number.
                _leftSize.Value = value;
                if ( _leftSize.AcceptValue )
                {
                    _leftValue = value;
                    SetChanged( "BTLeft" );
                }
            }
        }

        //-------------------------------------------------------------------
        [DataMember( Name = "RightTag" )]
        public GExpr _RightTag;
        //-------------------------------------------------------------------
        [DataMember( Name = "Right" )]
        private double _rightValue;
        //-------------------------------------------------------------------
        [Browsable(false)]
        [Editors.HideProperty]
        public double _Right
        {
            get
            {
                return _rightValue;
            }
            set
            {
                // The right side follows the same validate-then-store rule as _Left and raises
                // BTRight only when the value is accepted.
                _rightSize.Value = value;
                if ( _rightSize.AcceptValue )
                {
                    _rightValue = value;
                    SetChanged( "BTRight" );
                }
            }
        }
		//-------------------------------------------------------------------
        [DataMember( Name = "TopTag" )]
        public GExpr _TopTag;
        //-------------------------------------------------------------------
        [DataMember( Name = "Top" )]
        private double _topValue;
        //-------------------------------------------------------------------
        [Browsable(false)]
        [Editors.HideProperty]
        public double _Top
        {
            get
            {
                return _topValue;
            }
            set
            {
                // The top side follows the same validate-then-store rule and raises BTTop only on
                // acceptance.
                _topSize.Value = value;
                if ( _topSize.AcceptValue )
                {
                    _topValue = value;
                    SetChanged( "BTTop" );
                }
            }
        }

        //-------------------------------------------------------------------
        [DataMember( Name = "BottomTag" )]
        public GExpr _BottomTag;
        //-------------------------------------------------------------------
        [DataMember( Name = "Bottom" )]
        private double _bottomValue;
        //-------------------------------------------------------------------
        [Browsable(false)]
        [Editors.HideProperty]
        public double _Bottom
        {
            get
            {
                return _bottomValue;
            }
            set
            {
                // The bottom side follows the same validate-then-store rule and raises BTBottom
                // only on acceptance.
                _bottomSize.Value = value;
                if ( _bottomSize.AcceptValue )
                {
                    _bottomValue = value;
                    SetChanged( "BTBottom" );
                }
            }
        }
		//-------------------------------------------------------------------
		[DataMember( Name="Pressed" )]
		private bool _pressed;
		//-------------------------------------------------------------------
		[Browsable(false)]
		[Editors.HideProperty]
		public bool Preview
		{
			get
			{
				return _Preview;
			}
			// While Preview is true, Update ignores every event raised by an expression except
			// Error changes. Typed text then reaches neither the stored numbers nor the button
			// border.
			set
			{
				_Preview = value;
			}
		}
		//-------------------------------------------------------------------
		private bool _Preview;
        //-------------------------------------------------------------------
        [Browsable(false)]
        public GValidatedPropSizeDouble Left
        {
            // This returns the validator itself, not the number. Its Value is nullable, which is
            // why the code reads Left.Value.Value or checks HasValue first.
            get
            {
                return _leftSize;
            }
        }
        //-------------------------------------------------------------------
        [Browsable(false)]
        public GValidatedPropSizeDouble Right
        {
            get
            {
                return _rightSize;
            }
        }
        //-------------------------------------------------------------------
        [Browsable(false)]
        public GValidatedPropSizeDouble Top
        {
            get
            {
                return _topSize;
            }
        }
        //-------------------------------------------------------------------
        [Browsable(false)]
        public GValidatedPropSizeDouble Bottom
        {
            get
            {
                return _bottomSize;
            }
        }
		//-------------------------------------------------------------------
		[DataMember( Name="LastLeft" )]
		public string _lastLeft;
		//-------------------------------------------------------------------
		[DataMember( Name="LastRight" )]
		public string _lastRight;
		//-------------------------------------------------------------------
		[DataMember( Name="LastTop" )]
		public string _lastTop;
		//-------------------------------------------------------------------
		[DataMember( Name="LastBottom" )]
		public string _lastBottom;
		//-------------------------------------------------------------------
        [Browsable(false)]
        [Editors.HideProperty]
        public override bool Changed
        {
            get
            {
                return _changed;
            }
            set
            {
                _changed = value;
            }
        }
		//-------------------------------------------------------------------
        [Browsable(false)]
        [Editors.HideProperty]
        public bool ChangedByText
        {
            get
            {
                return _changedByText;
            }
            // PropertyChanging sets this to true whenever an expression edit passes its checks.
            set
            {
                _changedByText = value;
            }
        }
		//-------------------------------------------------------------------
		/// <summary>
		/// Gets or sets the value of the property "OldLeft".
		/// </summary>
        [Browsable(false)]
        [Editors.HideProperty]
        public double OldLeft
        {
            get
            {
                return _oldLeft;
            }
            set
            {
                // This holds the left number from before the latest edit. Both PropertyChanging
                // and Update write it just before _Left changes.
                _oldLeft = value;
            }
        }
		//-------------------------------------------------------------------
		/// <summary>
		/// Gets or sets the value of the property "OldRight".
		/// </summary>
        [Browsable(false)]
        [Editors.HideProperty]
        public double OldRight
        {
            get
            {
                return _oldRight;
            }
            set
            {
                // This holds the right number before the latest edit and is written in the same
                // two places as OldLeft.
                _oldRight = value;
            }
        }
		//-------------------------------------------------------------------
		/// <summary>
		/// Gets or sets the value of the property "OldTop".
		/// </summary>
        [Browsable(false)]
        [Editors.HideProperty]
        public double OldTop
        {
            get
            {
                return _oldTop;
            }
            set
            {
                // This holds the top number before the latest edit and is written in the same two
                // places as OldLeft.
                _oldTop = value;
            }
        }
		//-------------------------------------------------------------------
		/// <summary>
		/// Gets or sets the value of the property "OldBottom".
		/// </summary>
        [Browsable(false)]
        [Editors.HideProperty]
        public double OldBottom
        {
            get
            {
                return _oldBottom;
            }
            set
            {
                // This holds the bottom number before the latest edit and is written in the same
                // two places as OldLeft.
                _oldBottom = value;
            }
        }
		//-------------------------------------------------------------------
		public override string ToString()
        {
            // For example, left 2.4, right 3, top 0 and bottom 10.6 give "(2, 3, 0, 11)". The
            // order is left, right, top, bottom, and F0 rounds each side to a whole number.
            return String.Format( "({0:F0}, {1:F0}, {2:F0}, {3:F0})", _Left, _Right, _Top, _Bottom );
        }
		//-------------------------------------------------------------------
		private void Update( object sender, PropertyChangedEventArgs e )
		{
			// Changes to IsCommonPropertyEqual are dropped before any routing, so raising that
			// name never alters a side.
			if( e.PropertyName == "IsCommonPropertyEqual" )
				return;

			// Events are routed by sender, so a side's validator and its expression land in the
			// same branch. The right, top and bottom branches below repeat this structure.
			if( sender == _leftSize || sender == _LeftTag )
			{
				// While this side is loading, an event whose expression equals
				// ScriptTagWrapper.Default's text is swallowed and the flag stays set. The first
				// other event calls GetFakeTag for the expression's tag type, clears the flag and
				// is also swallowed.
				if( _loadingLeft )
				{
					if( ScriptTagWrapper.Default.Value.ToString().Equals( _LeftTag.Expression ) )
						return;
					ViewerTagManager.GetFakeTag( ViewerTagManager.GetTagType( _LeftTag.Expr ) );
					_loadingLeft = false;
					return;
				}

				// Events from the expression other than Error changes are treated as text edits,
				// and Preview suppresses them completely.
				if( sender is GExpr && e.PropertyName != "Error" )
				{
					if( Preview )
						return;

					double left;
					// A plain number is applied directly. For example, expression "5" with _Left
					// at 3 stores 3 in OldLeft and 5 in _Left. A number equal to the current one
					// changes nothing.
					if( double.TryParse( _LeftTag.Expression, out left ) )
					{
						// With a subscribed container, the new width is also written to the
						// ButtonBase border. Because Thickness is a struct, it is read, changed on
						// one side and assigned back. This path returns without raising
						// ThicknessTag.
						if( _LeftTag.Container != null && _LeftTag.Container.IsSubscribed )
						{
							GViewElement element = _LeftTag.Container as GViewElement;
							if( element != null && element.Component is ButtonBase )
							{
								ButtonBase button = (object)element.Component as ButtonBase;
								Thickness border = button.BorderThickness;
								border.Left = left;
								button.BorderThickness = border;
							}
							if( _Left != left )
							{
								OldLeft = _Left;
								_Left = left;
							}
							return;
						}
						if( _Left != left )
						{
							OldLeft = _Left;
							_Left = left;
						}
					}
					else if( _LeftTag.Expression == "" && _lastLeft.Contains( '@' ) && TagManager.IsValidTagName( _lastLeft, true ) )
					{
						// This handles text that was cleared after holding a valid tag name
						// containing '@', which PropertyChanging recorded in _lastLeft. The stored
						// number is written back as text. _updatingExpression makes
						// PropertyChanging skip this rewrite, so OldLeft and _lastLeft keep their
						// values.
						_updatingExpression = true;
						_LeftTag.Expression = _leftValue.ToString();
						_updatingExpression = false;
					}
					// ThicknessTag is raised here for text that does not parse, such as a tag
					// reference, and for an unsubscribed numeric edit.
					SetChanged( "ThicknessTag" );
					return;
				}

				// This handles a change from the validator. Nothing happens when the stored number
				// already matches it, and a null validator value is stored as 0.
				if( _leftValue == Left.Value )
					return;
				_leftValue = Left.Value ?? 0d;
				// The text follows the number only when the expression holds no tag expression, so
				// a typed tag reference survives. For example, a validator value of 7.6 turns a
				// constant expression into "8".
				if( (object)_LeftTag.LogicalExpr == null || !( (ILogicalUnit)_LeftTag.LogicalExpr ).HasTagExpression )
					_LeftTag.Expression = _leftValue.ToString( "F0" );
				SetChanged( "BTLeft" );
			}
			else if( sender == _rightSize || sender == _RightTag )
			{
				// This follows the same flow as the left branch. When GetFakeTag returns an ITag,
				// its INITIALVALUE property is also read through GetTagProperty before the loading
				// flag is cleared.
				if( _loadingRight )
				{
					if( ScriptTagWrapper.Default.Value.ToString().Equals( _RightTag.Expression ) )
						return;
					ITag tag = ViewerTagManager.GetFakeTag( ViewerTagManager.GetTagType( _RightTag.Expr ) ) as ITag;
					if( tag != null )
						_ = ViewerTagManager.GetTagProperty( _RightTag.Expr, tag.GetPropertyIndex( "INITIALVALUE" ), false ).ValueReal;
					_loadingRight = false;
					return;
				}

				if( sender is GExpr && e.PropertyName != "Error" )
				{
					if( Preview )
						return;

					double right;
					// The right side parses, updates the button border, stores OldRight and
					// restores cleared tag text in the same way as the left side.
					if( double.TryParse( _RightTag.Expression, out right ) )
					{
						if( _RightTag.Container != null && _RightTag.Container.IsSubscribed )
						{
							GViewElement element = _RightTag.Container as GViewElement;
							if( element != null && element.Component is ButtonBase )
							{
								ButtonBase button = (object)element.Component as ButtonBase;
								Thickness border = button.BorderThickness;
								border.Right = right;
								button.BorderThickness = border;
							}
							if( _Right != right )
							{
								OldRight = _Right;
								_Right = right;
							}
							return;
						}
						if( _Right != right )
						{
							OldRight = _Right;
							_Right = right;
						}
					}
					else if( _RightTag.Expression == "" && _lastRight.Contains( '@' ) && TagManager.IsValidTagName( _lastRight, true ) )
					{
						_updatingExpression = true;
						_RightTag.Expression = _rightValue.ToString();
						_updatingExpression = false;
					}
					SetChanged( "ThicknessTag" );
					return;
				}

				// A validator change on the right side is stored, and its text rewritten, by the
				// same rules as on the left.
				if( _rightValue == Right.Value )
					return;
				_rightValue = Right.Value ?? 0d;
				if( (object)_RightTag.LogicalExpr == null || !( (ILogicalUnit)_RightTag.LogicalExpr ).HasTagExpression )
					_RightTag.Expression = _rightValue.ToString( "F0" );
				SetChanged( "BTRight" );
			}
			else if( sender == _topSize || sender == _TopTag )
			{
				// The top side repeats the left branch's loading handling without the INITIALVALUE
				// read.
				if( _loadingTop )
				{
					if( ScriptTagWrapper.Default.Value.ToString().Equals( _TopTag.Expression ) )
						return;
					ViewerTagManager.GetFakeTag( ViewerTagManager.GetTagType( _TopTag.Expr ) );
					_loadingTop = false;
					return;
				}

				if( sender is GExpr && e.PropertyName != "Error" )
				{
					if( Preview )
						return;

					double top;
					// The top side parses and applies its text exactly as the left side does,
					// writing border.Top when a ButtonBase is subscribed.
					if( double.TryParse( _TopTag.Expression, out top ) )
					{
						if( _TopTag.Container != null && _TopTag.Container.IsSubscribed )
						{
							GViewElement element = _TopTag.Container as GViewElement;
							if( element != null && element.Component is ButtonBase )
							{
								ButtonBase button = (object)element.Component as ButtonBase;
								Thickness border = button.BorderThickness;
								border.Top = top;
								button.BorderThickness = border;
							}
							if( _Top != top )
							{
								OldTop = _Top;
								_Top = top;
							}
							return;
						}
						if( _Top != top )
						{
							OldTop = _Top;
							_Top = top;
						}
					}
					else if( _TopTag.Expression == "" && _lastTop.Contains( '@' ) && TagManager.IsValidTagName( _lastTop, true ) )
					{
						_updatingExpression = true;
						_TopTag.Expression = _topValue.ToString();
						_updatingExpression = false;
					}
					SetChanged( "ThicknessTag" );
					return;
				}

				// A validator change on the top side is copied into _topValue, with null becoming
				// 0.
				if( _topValue == Top.Value )
					return;
				_topValue = Top.Value ?? 0d;
				if( (object)_TopTag.LogicalExpr == null || !( (ILogicalUnit)_TopTag.LogicalExpr ).HasTagExpression )
					_TopTag.Expression = _topValue.ToString( "F0" );
				SetChanged( "BTTop" );
			}
			else if( sender == _bottomSize || sender == _BottomTag )
			{
				// The bottom side repeats the right branch's loading handling, including the
				// INITIALVALUE read when GetFakeTag yields an ITag.
				if( _loadingBottom )
				{
					if( ScriptTagWrapper.Default.Value.ToString().Equals( _BottomTag.Expression ) )
						return;
					ITag tag = ViewerTagManager.GetFakeTag( ViewerTagManager.GetTagType( _BottomTag.Expr ) ) as ITag;
					if( tag != null )
						_ = ViewerTagManager.GetTagProperty( _BottomTag.Expr, tag.GetPropertyIndex( "INITIALVALUE" ), false ).ValueReal;
					_loadingBottom = false;
					return;
				}

				if( sender is GExpr && e.PropertyName != "Error" )
				{
					if( Preview )
						return;

					double bottom;
					// The bottom side parses and applies its text exactly as the left side does,
					// writing border.Bottom when a ButtonBase is subscribed.
					if( double.TryParse( _BottomTag.Expression, out bottom ) )
					{
						if( _BottomTag.Container != null && _BottomTag.Container.IsSubscribed )
						{
							GViewElement element = _BottomTag.Container as GViewElement;
							if( element != null && element.Component is ButtonBase )
							{
								ButtonBase button = (object)element.Component as ButtonBase;
								Thickness border = button.BorderThickness;
								border.Bottom = bottom;
								button.BorderThickness = border;
							}
							if( _Bottom != bottom )
							{
								OldBottom = _Bottom;
								_Bottom = bottom;
							}
							return;
						}
						if( _Bottom != bottom )
						{
							OldBottom = _Bottom;
							_Bottom = bottom;
						}
					}
					else if( _BottomTag.Expression == "" && _lastBottom.Contains( '@' ) && TagManager.IsValidTagName( _lastBottom, true ) )
					{
						_updatingExpression = true;
						_BottomTag.Expression = _bottomValue.ToString();
						_updatingExpression = false;
					}
					SetChanged( "ThicknessTag" );
					return;
				}

				// A validator change on the bottom side is copied into _bottomValue, and the text
				// is rewritten unless it holds a tag expression.
				if( _bottomValue == Bottom.Value )
					return;
				_bottomValue = Bottom.Value ?? 0d;
				if( (object)_BottomTag.LogicalExpr == null || !( (ILogicalUnit)_BottomTag.LogicalExpr ).HasTagExpression )
					_BottomTag.Expression = _bottomValue.ToString( "F0" );
				SetChanged( "BTBottom" );
			}
		}
		//-------------------------------------------------------------------
		private void PropertyChanging( object sender, PropertyChangingEventArgs e )
		{
			// Events from any sender that is not a GExpr return at once, even though
			// SetNotificationChange registers this handler on the validators too.
			if ( !( sender is GExpr ) )
				return;

			GExpr expression = (GExpr)sender;
			// Routing uses the expression's PropertyName, which the constructor and Restore set to
			// the side constants.
			if ( expression.PropertyName == STR_LEFT_NAME )
			{
				// An edit is recorded only when the validator allows a change and the event is not
				// Update's own rewrite. The current number goes to OldLeft and the current text to
				// _lastLeft before the new text arrives, which Update's empty-text restore depends
				// on.
				if ( !Left.OnCanChanging() || _updatingExpression )
					return;
				ChangedByText = true;
				OldLeft = _Left;
				_lastLeft = _LeftTag.Expression;
				SetChanging( "BTLeft" );
			}
			else if ( expression.PropertyName == STR_RIGHT_NAME )
			{
				// The right side records its number, text and ChangedByText under the same two
				// conditions.
				if ( !Right.OnCanChanging() || _updatingExpression )
					return;
				ChangedByText = true;
				OldRight = _Right;
				_lastRight = _RightTag.Expression;
				SetChanging( "BTRight" );
			}
			else if ( expression.PropertyName == STR_TOP_NAME )
			{
				// The top side records its number, text and ChangedByText under the same two
				// conditions.
				if ( !Top.OnCanChanging() || _updatingExpression )
					return;
				ChangedByText = true;
				OldTop = _Top;
				_lastTop = _TopTag.Expression;
				SetChanging( "BTTop" );
			}
			else if ( expression.PropertyName == STR_BOTTOM_NAME )
			{
				// The bottom side records its number, text and ChangedByText under the same two
				// conditions.
				if ( !Bottom.OnCanChanging() || _updatingExpression )
					return;
				ChangedByText = true;
				OldBottom = _Bottom;
				_lastBottom = _BottomTag.Expression;
				SetChanging( "BTBottom" );
			}
		}
		//-------------------------------------------------------------------
		/// <summary>
        /// Clona el elemento actual
		/// </summary>
        /// <returns>Clon</returns>
		public object Clone()
        {
			// The validators are copied with their own Clone, then the values are replayed through
			// the setters, so each value is checked again by the copied validator. Expressions are
			// cloned but keep the original Container reference. Last texts, Old values, Preview
			// and loading flags keep their constructor values, and no handlers are attached.
			GSliderThickness newThickness;

			newThickness = new GSliderThickness( _pressed );
	
			newThickness._leftSize = Left.Clone() as GValidatedPropSizeDouble;
			newThickness._rightSize = Right.Clone() as GValidatedPropSizeDouble;
			newThickness._topSize = Top.Clone() as GValidatedPropSizeDouble;
			newThickness._bottomSize = Bottom.Clone() as GValidatedPropSizeDouble;

			// A validator with no value leaves the copy's side at the constructor's 0.
			if ( Left.Value.HasValue )
				newThickness._Left = Left.Value.Value;
			if ( Right.Value.HasValue )
				newThickness._Right = Right.Value.Value;
			if ( Top.Value.HasValue )
				newThickness._Top = Top.Value.Value;
			if ( Bottom.Value.HasValue )
				newThickness._Bottom = Bottom.Value.Value;
				
			// The container is assigned after Clone, so the copy reports to the same view object
			// as the source.
			newThickness._LeftTag = _LeftTag.Clone() as GExpr;
			newThickness._LeftTag.Container = _LeftTag.Container;
			newThickness._RightTag = _RightTag.Clone() as GExpr;
			newThickness._RightTag.Container = _RightTag.Container;
			newThickness._TopTag = _TopTag.Clone() as GExpr;
			newThickness._TopTag.Container = _TopTag.Container;
			newThickness._BottomTag = _BottomTag.Clone() as GExpr;
			newThickness._BottomTag.Container = _BottomTag.Container;

			return newThickness;
		}
		//-------------------------------------------------------------------
		/// <summary>
        /// Clona el elemento actual
		/// </summary>
        /// <returns>Clon</returns>
		public object Clone( object obj )
        {
			// This builds an instance holding only what this and obj share. A side is copied when
			// both numbers are equal, and an expression when CompareTo gives 0; anything that
			// differs keeps the constructor default of 0. For example, lefts 2 and 2 give 2, while
			// rights 1 and 3 give 0. Containers are not copied, and a non-GSliderThickness
			// argument returns null.
			GSliderThickness newThickness;
			GSliderThickness other;

			if( !(obj is GSliderThickness) )
				return null;

			other = (GSliderThickness)obj;
			newThickness = new GSliderThickness( _pressed );
	
			if( _Left.Equals( other._Left ) && Left.Value.HasValue )
				newThickness._Left = Left.Value.Value;
			if( _Right.Equals( other._Right ) && Right.Value.HasValue )
				newThickness._Right = Right.Value.Value;
			if( _Top.Equals( other._Top ) && Top.Value.HasValue )
				newThickness._Top = Top.Value.Value;
			if( _Bottom.Equals( other._Bottom ) && Bottom.Value.HasValue )
				newThickness._Bottom = Bottom.Value.Value;

			// Expressions are compared separately from numbers, so a side can take its number from
			// this instance while its text keeps the constructor's "0".
			if( _LeftTag.CompareTo( other._LeftTag ) == 0 )
				newThickness._LeftTag = _LeftTag.Clone() as GExpr;
			if( _RightTag.CompareTo( other._RightTag ) == 0 )
				newThickness._RightTag = _RightTag.Clone() as GExpr;
			if( _TopTag.CompareTo( other._TopTag ) == 0 )
				newThickness._TopTag = _TopTag.Clone() as GExpr;
			if( _BottomTag.CompareTo( other._BottomTag ) == 0 )
				newThickness._BottomTag = _BottomTag.Clone() as GExpr;
				
			return newThickness;
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// Compara la instancia actual con otra del mismo tipo.
		/// </summary>
		/// <param name="obj">Un objeto para comparar con esta instancia.</param>
		/// <returns>0 si ambas instancias son iguales; 1 en caso contrario.</returns>
		public int CompareTo( object obj )
		{
			// This is an equality test only. It returns 0 when all four numbers match exactly
			// under double == and all four expressions compare as 0. Otherwise it returns 1,
			// including for null or another type; it never returns a negative value, so it cannot
			// order instances.
			GSliderThickness thickness;

			thickness = obj as GSliderThickness;
			if( thickness == null )
				return 1;
			
			if( thickness._Left == _Left )
				if( thickness._Right == _Right )
					if( thickness._Top == _Top )
						if( thickness._Bottom == _Bottom )
							if( thickness._LeftTag.CompareTo( _LeftTag ) == 0 )
								if( thickness._RightTag.CompareTo( _RightTag ) == 0 )
									if( thickness._TopTag.CompareTo( _TopTag ) == 0 )
										if( thickness._BottomTag.CompareTo( _BottomTag ) == 0 )
											return 0;
			return 1;
		}
		//-------------------------------------------------------------------
		public void SetValue( object newValue, string propertyName )
		{
			// This copies one side from another GSliderThickness, picked by a side constant, or
			// all four sides when propertyName is null or empty. Any other name, or a value of
			// another type, leaves everything unchanged.
			GSliderThickness thickness;

			thickness = newValue as GSliderThickness;
			if( thickness == null )
				return;

			if( propertyName == STR_LEFT_NAME )
			{
				// The number goes through the validating setter and may be refused, while the
				// expression below is taken over regardless. The expression object is shared, not
				// cloned, so rewriting its Expression to F0 text also shows through newValue.
				_Left = thickness._Left;
				_LeftTag = thickness._LeftTag;
				_LeftTag.Expression = thickness._Left.ToString( "F0" );
				SetChanged( "BTLeft" );
				// Handlers are wired again only when the newly taken expression has a container.
				if( _LeftTag.Container != null )
					SetNotificationChange();
				SetChanged( "DisplayBTLeftTag" );
			}
			else if( propertyName == STR_RIGHT_NAME )
			{
				// The right side is copied with the same shared-expression and F0 rewrite rules.
				_Right = thickness._Right;
				_RightTag = thickness._RightTag;
				_RightTag.Expression = thickness._Right.ToString( "F0" );
				SetChanged( "BTRight" );
				if( _RightTag.Container != null )
					SetNotificationChange();
				SetChanged( "DisplayBTRightTag" );
			}
			else if( propertyName == STR_TOP_NAME )
			{
				// The top side is copied with the same shared-expression and F0 rewrite rules.
				_Top = thickness._Top;
				_TopTag = thickness._TopTag;
				_TopTag.Expression = thickness._Top.ToString( "F0" );
				SetChanged( "BTTop" );
				if( _TopTag.Container != null )
					SetNotificationChange();
				SetChanged( "DisplayBTTopTag" );
			}
			else if( propertyName == STR_BOTTOM_NAME )
			{
				// The bottom side is copied with the same shared-expression and F0 rewrite rules.
				_Bottom = thickness._Bottom;
				_BottomTag = thickness._BottomTag;
				_BottomTag.Expression = thickness._Bottom.ToString( "F0" );
				SetChanged( "BTBottom" );
				if( _BottomTag.Container != null )
					SetNotificationChange();
				SetChanged( "DisplayBTBottomTag" );
			}
			else if( string.IsNullOrEmpty( propertyName ) )
			{
				// A whole-value copy takes the expressions as they are, without the F0 rewrite
				// used for a single side.
				_Left = thickness._Left;
				_LeftTag = thickness._LeftTag;
				SetChanged( "BTLeft" );
				_Right = thickness._Right;
				_RightTag = thickness._RightTag;
				SetChanged( "BTRight" );
				_Top = thickness._Top;
				_TopTag = thickness._TopTag;
				SetChanged( "BTTop" );
				_Bottom = thickness._Bottom;
				_BottomTag = thickness._BottomTag;
				SetChanged( "BTBottom" );
				// Here all four containers must be set before SetNotificationChange runs; if any
				// one is null, no handlers are wired.
				if( _LeftTag.Container != null && _RightTag.Container != null && _TopTag.Container != null && _BottomTag.Container != null )
					SetNotificationChange();
				SetChanged( "DisplayBTLeftTag" );
				SetChanged( "DisplayBTRightTag" );
				SetChanged( "DisplayBTTopTag" );
				SetChanged( "DisplayBTBottomTag" );
			}
		}
		//-------------------------------------------------------------------
        public virtual void CloneValidationEvents( object oTargetObject )
        {
            // No está programada la clonación de eventos de propiedades anidadas
        }
		//-------------------------------------------------------------------
		[OnDeserialized]
		private void Restore( StreamingContext context )
		{
			// This runs after DataContract deserialization, which does not call the constructor.
			// The validators are not data members, so they arrive null and are rebuilt; missing
			// expressions and last texts are replaced in the same way.
			if( _leftSize == null )
				_leftSize = new GValidatedPropSizeDouble();
			if( _rightSize == null )
				_rightSize = new GValidatedPropSizeDouble();
			if( _topSize == null )
				_topSize = new GValidatedPropSizeDouble();
			if( _bottomSize == null )
				_bottomSize = new GValidatedPropSizeDouble();

			if( _LeftTag == null )
				_LeftTag = new GExpr();
			if( _RightTag == null )
				_RightTag = new GExpr();
			if( _TopTag == null )
				_TopTag = new GExpr();
			if( _BottomTag == null )
				_BottomTag = new GExpr();

			if( _lastLeft == null )
				_lastLeft = "";
			if( _lastRight == null )
				_lastRight = "";
			if( _lastTop == null )
				_lastTop = "";
			if( _lastBottom == null )
				_lastBottom = "";

			// The validators are seeded from the deserialized numbers before the checks below,
			// because the replacement text is read from them.
			_leftSize.Value = _Left;
			_rightSize.Value = _Right;
			_topSize.Value = _Top;
			_bottomSize.Value = _Bottom;

			// An empty expression, or one containing a decimal point that does not start with '@'
			// or '#', is replaced by the side's number in F0 form. For example, number 3.7 with
			// text "3.7" becomes "4", while "@x.y" is kept.
			if( string.IsNullOrEmpty( _LeftTag.Expression ) || _LeftTag.Expression.Contains( "." ) )
			{
				if( !_LeftTag.Expression.StartsWith( "@" ) && !_LeftTag.Expression.StartsWith( "#" ) )
					_LeftTag.Expression = Left.Value.Value.ToString( "F0" );
			}

			if( string.IsNullOrEmpty( _RightTag.Expression ) || _RightTag.Expression.Contains( "." ) )
			{
				if( !_RightTag.Expression.StartsWith( "@" ) && !_RightTag.Expression.StartsWith( "#" ) )
					_RightTag.Expression = Right.Value.Value.ToString( "F0" );
			}

			if( string.IsNullOrEmpty( _TopTag.Expression ) || _TopTag.Expression.Contains( "." ) )
			{
				if( !_TopTag.Expression.StartsWith( "@" ) && !_TopTag.Expression.StartsWith( "#" ) )
					_TopTag.Expression = Top.Value.Value.ToString( "F0" );
			}

			if( string.IsNullOrEmpty( _BottomTag.Expression ) || _BottomTag.Expression.Contains( "." ) )
			{
				if( !_BottomTag.Expression.StartsWith( "@" ) && !_BottomTag.Expression.StartsWith( "#" ) )
					_BottomTag.Expression = Bottom.Value.Value.ToString( "F0" );
			}

			// Side names and constant rules are applied again after every load, as in the
			// constructor, so PropertyChanging can route events from deserialized expressions.
			_LeftTag.PropertyName = STR_LEFT_NAME;
			_LeftTag.AcceptNumericConstants = true;
			_LeftTag.AcceptStringConstants = false;

			_RightTag.PropertyName = STR_RIGHT_NAME;
			_RightTag.AcceptNumericConstants = true;
			_RightTag.AcceptStringConstants = false;

			_TopTag.PropertyName = STR_TOP_NAME;
			_TopTag.AcceptNumericConstants = true;
			_TopTag.AcceptStringConstants = false;

			_BottomTag.PropertyName = STR_BOTTOM_NAME;
			_BottomTag.AcceptNumericConstants = true;
			_BottomTag.AcceptStringConstants = false;
		}
		//-------------------------------------------------------------------
		bool _IsCommonPropertyEqual;
		//-------------------------------------------------------------------
		[Browsable(false)]
		public bool IsCommonPropertyEqual
		{
			get
			{
				return _IsCommonPropertyEqual;
			}
			set
			{
				// IsCommonPropertyEqual is raised only on an actual change, and Update returns at
				// once for that name.
				if( _IsCommonPropertyEqual != value )
				{
					_IsCommonPropertyEqual = value;
					SetChanged( "IsCommonPropertyEqual" );
				}
			}
		}
		//-------------------------------------------------------------------
		[Browsable(false)]
		public bool HasError
		{
			get
			{
				// This is true if any of the eight parts reports an error: the four expressions or
				// the four validators.
				return _LeftTag.HasError
					|| _RightTag.HasError
					|| _TopTag.HasError
					|| _BottomTag.HasError
					|| Left.HasError
					|| Right.HasError
					|| Top.HasError
					|| Bottom.HasError;
			}
		}
		//-------------------------------------------------------------------
		private bool _loadingLeft;
		//-------------------------------------------------------------------
		private bool _loadingRight;
		//-------------------------------------------------------------------
		private bool _loadingTop;
		//-------------------------------------------------------------------
		private bool _loadingBottom;
		//-------------------------------------------------------------------
		[Browsable(false)]
		public bool IsLoading
		{
			get
			{
				// This is true while any side still waits for its first non-default event in
				// Update. Setting it arms or clears all four sides together, after which Update
				// clears each side on its own.
				return _loadingLeft || _loadingRight || _loadingTop || _loadingBottom;
			}
			set
			{
				_loadingLeft = value;
				_loadingRight = value;
				_loadingTop = value;
				_loadingBottom = value;
			}
		}
		//-------------------------------------------------------------------
		private GValidatedPropSizeDouble _leftSize;
		//-------------------------------------------------------------------
		private GValidatedPropSizeDouble _rightSize;
		//-------------------------------------------------------------------
		private GValidatedPropSizeDouble _topSize;
		//-------------------------------------------------------------------
		private GValidatedPropSizeDouble _bottomSize;
		//-------------------------------------------------------------------
		private bool _changed;
		//-------------------------------------------------------------------
		private bool _changedByText;
		//-------------------------------------------------------------------
		private bool _updatingExpression;
		//-------------------------------------------------------------------
		private double _oldLeft;
		//-------------------------------------------------------------------
		private double _oldRight;
		//-------------------------------------------------------------------
		private double _oldTop;
		//-------------------------------------------------------------------
		private double _oldBottom;
		//-------------------------------------------------------------------
		private bool _disposed;
		//-------------------------------------------------------------------
		protected override void Dispose( bool disposing )
		{
            // This runs once, because _disposed is set after base.Dispose. With disposing true,
            // each validator and expression is detached from Update and PropertyChanging, and each
            // expression also from its container's accept-value handler. Each part is then
            // disposed and set to null; the null checks let this run even when a part was never
            // created.
            if ( !_disposed )
            {
                if ( disposing )
                {
                    if ( _leftSize != null )
                    {
                        _leftSize.UnregisterOnPropertyChanged( new PropertyChangedEventHandler( Update ) );
                        _leftSize.UnregisterOnPropertyChanging( new PropertyChangingEventHandler( PropertyChanging ) );
                        _leftSize.Dispose();
                        _leftSize = null;
                    }
                    if ( _LeftTag != null )
                    {
                        if ( _LeftTag.Container != null )
                        {
                            // A container that is not an AbstractGObject is treated as a
                            // GViewElement. Both types supply the
                            // DisplayTags_AcceptExpressionValueEvent handler that
                            // SetNotificationChange attached.
                            if ( _LeftTag.Container is AbstractGObject )
                                _LeftTag.UnregisterOnAcceptExpressionValueEvent( new AcceptExpressionValueHandler( ( _LeftTag.Container as AbstractGObject ).DisplayTags_AcceptExpressionValueEvent ) );
                            else
                                _LeftTag.UnregisterOnAcceptExpressionValueEvent( new AcceptExpressionValueHandler( ( _LeftTag.Container as GViewElement ).DisplayTags_AcceptExpressionValueEvent ) );
                        }
                        _LeftTag.UnregisterOnPropertyChanged( new PropertyChangedEventHandler( Update ) );
                        _LeftTag.UnregisterOnPropertyChanging( new PropertyChangingEventHandler( PropertyChanging ) );
                        _LeftTag.Dispose();
                        _LeftTag = null;
                    }

                    // The right validator and expression are detached and released in the same
                    // order as the left ones.
                    if ( _rightSize != null )
                    {
                        _rightSize.UnregisterOnPropertyChanged( new PropertyChangedEventHandler( Update ) );
                        _rightSize.UnregisterOnPropertyChanging( new PropertyChangingEventHandler( PropertyChanging ) );
                        _rightSize.Dispose();
                        _rightSize = null;
                    }
                    if ( _RightTag != null )
                    {
                        if ( _RightTag.Container != null )
                        {
                            if ( _RightTag.Container is AbstractGObject )
                                _RightTag.UnregisterOnAcceptExpressionValueEvent( new AcceptExpressionValueHandler( ( _RightTag.Container as AbstractGObject ).DisplayTags_AcceptExpressionValueEvent ) );
                            else
                                _RightTag.UnregisterOnAcceptExpressionValueEvent( new AcceptExpressionValueHandler( ( _RightTag.Container as GViewElement ).DisplayTags_AcceptExpressionValueEvent ) );
                        }
                        _RightTag.UnregisterOnPropertyChanged( new PropertyChangedEventHandler( Update ) );
                        _RightTag.UnregisterOnPropertyChanging( new PropertyChangingEventHandler( PropertyChanging ) );
                        _RightTag.Dispose();
                        _RightTag = null;
                    }

                    // The top validator and expression are detached and released in the same order
                    // as the left ones.
                    if ( _topSize != null )
                    {
                        _topSize.UnregisterOnPropertyChanged( new PropertyChangedEventHandler( Update ) );
                        _topSize.UnregisterOnPropertyChanging( new PropertyChangingEventHandler( PropertyChanging ) );
                        _topSize.Dispose();
                        _topSize = null;
                    }
                    if ( _TopTag != null )
                    {
                        if ( _TopTag.Container != null )
                        {
                            if ( _TopTag.Container is AbstractGObject )
                                _TopTag.UnregisterOnAcceptExpressionValueEvent( new AcceptExpressionValueHandler( ( _TopTag.Container as AbstractGObject ).DisplayTags_AcceptExpressionValueEvent ) );
                            else
                                _TopTag.UnregisterOnAcceptExpressionValueEvent( new AcceptExpressionValueHandler( ( _TopTag.Container as GViewElement ).DisplayTags_AcceptExpressionValueEvent ) );
                        }
                        _TopTag.UnregisterOnPropertyChanged( new PropertyChangedEventHandler( Update ) );
                        _TopTag.UnregisterOnPropertyChanging( new PropertyChangingEventHandler( PropertyChanging ) );
                        _TopTag.Dispose();
                        _TopTag = null;
                    }

                    // The bottom validator and expression are detached and released in the same
                    // order as the left ones.
                    if ( _bottomSize != null )
                    {
                        _bottomSize.UnregisterOnPropertyChanged( new PropertyChangedEventHandler( Update ) );
                        _bottomSize.UnregisterOnPropertyChanging( new PropertyChangingEventHandler( PropertyChanging ) );
                        _bottomSize.Dispose();
                        _bottomSize = null;
                    }
                    if ( _BottomTag != null )
                    {
                        if ( _BottomTag.Container != null )
                        {
                            if ( _BottomTag.Container is AbstractGObject )
                                _BottomTag.UnregisterOnAcceptExpressionValueEvent( new AcceptExpressionValueHandler( ( _BottomTag.Container as AbstractGObject ).DisplayTags_AcceptExpressionValueEvent ) );
                            else
                                _BottomTag.UnregisterOnAcceptExpressionValueEvent( new AcceptExpressionValueHandler( ( _BottomTag.Container as GViewElement ).DisplayTags_AcceptExpressionValueEvent ) );
                        }
                        _BottomTag.UnregisterOnPropertyChanged( new PropertyChangedEventHandler( Update ) );
                        _BottomTag.UnregisterOnPropertyChanging( new PropertyChangingEventHandler( PropertyChanging ) );
                        _BottomTag.Dispose();
                        _BottomTag = null;
                    }
                }
                // The base class is disposed even when disposing is false, and only then is the
                // instance marked as disposed.
                base.Dispose( disposing );
                _disposed = true;
            }
        }
		//-------------------------------------------------------------------
		public bool SetNotificationChange()
		{
			// Unless the whole application is being validated, Update is attached to the
			// expressions everywhere. It is attached to the validators only outside runtime.
			if ( !LogicalCompiler.ValidatingApplication )
			{
				if ( !ConfigSuite.RuntimeConfiguration.Program.IsRuntime )
				{
					Left.RegisterOnPropertyChanged( new PropertyChangedEventHandler( Update ) );
					Right.RegisterOnPropertyChanged( new PropertyChangedEventHandler( Update ) );
					Top.RegisterOnPropertyChanged( new PropertyChangedEventHandler( Update ) );
					Bottom.RegisterOnPropertyChanged( new PropertyChangedEventHandler( Update ) );
				}

				_LeftTag.RegisterOnPropertyChanged( new PropertyChangedEventHandler( Update ) );
				_RightTag.RegisterOnPropertyChanged( new PropertyChangedEventHandler( Update ) );
				_TopTag.RegisterOnPropertyChanged( new PropertyChangedEventHandler( Update ) );
				_BottomTag.RegisterOnPropertyChanged( new PropertyChangedEventHandler( Update ) );
			}

			// Subscribed or runtime instances have their containers' accept-value handlers
			// detached, get no PropertyChanging handlers, and return early. Both this path and the
			// one below return true.
			if ( this.IsSubscribed || ConfigSuite.RuntimeConfiguration.Program.IsRuntime )
			{
				if ( _LeftTag.Container != null )
				{
					if ( _LeftTag.Container is AbstractGObject )
						_LeftTag.UnregisterOnAcceptExpressionValueEvent( new AcceptExpressionValueHandler( ( _LeftTag.Container as AbstractGObject ).DisplayTags_AcceptExpressionValueEvent ) );
					else
						_LeftTag.UnregisterOnAcceptExpressionValueEvent( new AcceptExpressionValueHandler( ( _LeftTag.Container as GViewElement ).DisplayTags_AcceptExpressionValueEvent ) );
				}
				if ( _RightTag.Container != null )
				{
					if ( _RightTag.Container is AbstractGObject )
						_RightTag.UnregisterOnAcceptExpressionValueEvent( new AcceptExpressionValueHandler( ( _RightTag.Container as AbstractGObject ).DisplayTags_AcceptExpressionValueEvent ) );
					else
						_RightTag.UnregisterOnAcceptExpressionValueEvent( new AcceptExpressionValueHandler( ( _RightTag.Container as GViewElement ).DisplayTags_AcceptExpressionValueEvent ) );
				}
				if ( _TopTag.Container != null )
				{
					if ( _TopTag.Container is AbstractGObject )
						_TopTag.UnregisterOnAcceptExpressionValueEvent( new AcceptExpressionValueHandler( ( _TopTag.Container as AbstractGObject ).DisplayTags_AcceptExpressionValueEvent ) );
					else
						_TopTag.UnregisterOnAcceptExpressionValueEvent( new AcceptExpressionValueHandler( ( _TopTag.Container as GViewElement ).DisplayTags_AcceptExpressionValueEvent ) );
				}
				if ( _BottomTag.Container != null )
				{
					if ( _BottomTag.Container is AbstractGObject )
						_BottomTag.UnregisterOnAcceptExpressionValueEvent( new AcceptExpressionValueHandler( ( _BottomTag.Container as AbstractGObject ).DisplayTags_AcceptExpressionValueEvent ) );
					else
						_BottomTag.UnregisterOnAcceptExpressionValueEvent( new AcceptExpressionValueHandler( ( _BottomTag.Container as GViewElement ).DisplayTags_AcceptExpressionValueEvent ) );
				}
				return true;
			}

			// In the designer path, PropertyChanging is attached to validators and expressions so
			// edits record Old values and last texts before they land.
			if ( !LogicalCompiler.ValidatingApplication )
			{
				Left.RegisterOnPropertyChanging( new PropertyChangingEventHandler( PropertyChanging ) );
				Right.RegisterOnPropertyChanging( new PropertyChangingEventHandler( PropertyChanging ) );
				Top.RegisterOnPropertyChanging( new PropertyChangingEventHandler( PropertyChanging ) );
				Bottom.RegisterOnPropertyChanging( new PropertyChangingEventHandler( PropertyChanging ) );

				_LeftTag.RegisterOnPropertyChanging( new PropertyChangingEventHandler( PropertyChanging ) );
				_RightTag.RegisterOnPropertyChanging( new PropertyChangingEventHandler( PropertyChanging ) );
				_TopTag.RegisterOnPropertyChanging( new PropertyChangingEventHandler( PropertyChanging ) );
				_BottomTag.RegisterOnPropertyChanging( new PropertyChangingEventHandler( PropertyChanging ) );
			}

			// Each container's accept-value handler is attached according to its type, matching
			// the way Dispose and the runtime path detach it.
			if ( _LeftTag.Container != null )
			{
				if ( _LeftTag.Container is AbstractGObject )
					_LeftTag.RegisterOnAcceptExpressionValueEvent( new AcceptExpressionValueHandler( ( _LeftTag.Container as AbstractGObject ).DisplayTags_AcceptExpressionValueEvent ) );
				else
					_LeftTag.RegisterOnAcceptExpressionValueEvent( new AcceptExpressionValueHandler( ( _LeftTag.Container as GViewElement ).DisplayTags_AcceptExpressionValueEvent ) );
			}
			if ( _RightTag.Container != null )
			{
				if ( _RightTag.Container is AbstractGObject )
					_RightTag.RegisterOnAcceptExpressionValueEvent( new AcceptExpressionValueHandler( ( _RightTag.Container as AbstractGObject ).DisplayTags_AcceptExpressionValueEvent ) );
				else
					_RightTag.RegisterOnAcceptExpressionValueEvent( new AcceptExpressionValueHandler( ( _RightTag.Container as GViewElement ).DisplayTags_AcceptExpressionValueEvent ) );
			}
			if ( _TopTag.Container != null )
			{
				if ( _TopTag.Container is AbstractGObject )
					_TopTag.RegisterOnAcceptExpressionValueEvent( new AcceptExpressionValueHandler( ( _TopTag.Container as AbstractGObject ).DisplayTags_AcceptExpressionValueEvent ) );
				else
					_TopTag.RegisterOnAcceptExpressionValueEvent( new AcceptExpressionValueHandler( ( _TopTag.Container as GViewElement ).DisplayTags_AcceptExpressionValueEvent ) );
			}
			if ( _BottomTag.Container != null )
			{
				if ( _BottomTag.Container is AbstractGObject )
					_BottomTag.RegisterOnAcceptExpressionValueEvent( new AcceptExpressionValueHandler( ( _BottomTag.Container as AbstractGObject ).DisplayTags_AcceptExpressionValueEvent ) );
				else
					_BottomTag.RegisterOnAcceptExpressionValueEvent( new AcceptExpressionValueHandler( ( _BottomTag.Container as GViewElement ).DisplayTags_AcceptExpressionValueEvent ) );
			}

            return true;
		}
        //-------------------------------------------------------------------
        public virtual bool Validate( string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "" )
        {
            bool Success;
			
			// All four expressions are validated with their own text and side name. Because &=
			// evaluates every call, errors from every side are collected in errors even after the
			// first failure.
			Success = _LeftTag.Validate( _LeftTag.Expression, ref errors, STR_LEFT_NAME, objectName, fileName, "" );
			Success &= _RightTag.Validate( _RightTag.Expression, ref errors, STR_RIGHT_NAME, objectName, fileName, "" );
			Success &= _TopTag.Validate( _TopTag.Expression, ref errors, STR_TOP_NAME, objectName, fileName, "" );
			Success &= _BottomTag.Validate( _BottomTag.Expression, ref errors, STR_BOTTOM_NAME, objectName, fileName, "" );
			// During application validation only the expressions count, and the validators are not
			// checked.
			if ( LogicalCompiler.ValidatingApplication )
				return Success;

			// Each validator is checked against the text of its current number. Value.Value is
			// read directly, since the constructor and Restore always seed it with a number.
			Success &= Left.Validate( Left.Value.Value.ToString(), ref errors, STR_LEFT_NAME, objectName, fileName, "" );
			Success &= Right.Validate( Right.Value.Value.ToString(), ref errors, STR_RIGHT_NAME, objectName, fileName, "" );
			Success &= Top.Validate( Top.Value.Value.ToString(), ref errors, STR_TOP_NAME, objectName, fileName, "" );
			Success &= Bottom.Validate( Bottom.Value.Value.ToString(), ref errors, STR_BOTTOM_NAME, objectName, fileName, "" );
			return Success;
        }
		//-------------------------------------------------------------------
	}
	//-------------------------------------------------------------------
}
