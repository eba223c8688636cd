using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using ConfigSuite.AttributeHelper;
using Editors;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;

namespace Graphics.Objects.Properties
{
    /// <summary>
    /// Location (left, top) of a screen object. Each side is a validated value (Left, Top, which
    /// the object and the thumbs write) and an expression (DisplayLeftTag, DisplayTopTag: a number
    /// or a tag that moves the object at run time). A change of a side raises "Left" or "Top".
    /// </summary>
    [DataContract(Name = "GLocation", Namespace = "Graphics.Objects.Properties")]
    public class GLocation : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty
    {
        public const string STR_LEFT_NAME = "Left";
        public const string STR_TOP_NAME = "Top";

        [DataMember(Name = "LeftTag")]
        public GExpr _LeftTag;

        [DataMember(Name = "TopTag")]
        public GExpr _TopTag;

        [DataMember(Name = "Left")]
        private double left;

        [DataMember(Name = "Top")]
        private double top;

        private GValidatedPropEditLocationDouble leftValidator;
        private GValidatedPropEditLocationDouble topValidator;
        private double oldLeft;
        private double oldTop;
        private bool preview;
        private bool isCommonPropertyEqual = true;

        public GLocation()
        {
            _LeftTag = new GExpr();
            _TopTag = new GExpr();
            Init();
        }

        [OnDeserialized]
        void OnLocationDeserialized(StreamingContext _)
        {
            if (_LeftTag == null)
                _LeftTag = new GExpr();
            if (_TopTag == null)
                _TopTag = new GExpr();
            Init();
        }

        /// <summary>
        /// Builds the validators from the stored sides and gives each expression its number when
        /// it has none.
        /// </summary>
        private void Init()
        {
            leftValidator = new GValidatedPropEditLocationDouble();
            topValidator = new GValidatedPropEditLocationDouble();
            leftValidator.Value = left;
            topValidator.Value = top;
            SetNotificationChange();

            if (string.IsNullOrEmpty(_LeftTag.Expression) && !LogicalCompiler.ValidatingApplication)
                _LeftTag.Expression = left.ToString("F0");
            _LeftTag.PropertyName = STR_LEFT_NAME;
            _LeftTag.AcceptNumericConstants = true;
            _LeftTag.AcceptStringConstants = false;

            if (string.IsNullOrEmpty(_TopTag.Expression) && !LogicalCompiler.ValidatingApplication)
                _TopTag.Expression = top.ToString("F0");
            _TopTag.PropertyName = STR_TOP_NAME;
            _TopTag.AcceptNumericConstants = true;
            _TopTag.AcceptStringConstants = false;
        }

        /// <summary>
        /// Follows the changes of both sides (again, once only, after the validators were
        /// replaced).
        /// </summary>
        public bool SetNotificationChange()
        {
            leftValidator.UnregisterOnPropertyChanged(OnSideChanged);
            topValidator.UnregisterOnPropertyChanged(OnSideChanged);
            leftValidator.UnregisterOnPropertyChanging(OnSideChanging);
            topValidator.UnregisterOnPropertyChanging(OnSideChanging);
            leftValidator.RegisterOnPropertyChanged(OnSideChanged);
            topValidator.RegisterOnPropertyChanged(OnSideChanged);
            leftValidator.RegisterOnPropertyChanging(OnSideChanging);
            topValidator.RegisterOnPropertyChanging(OnSideChanging);
            return true;
        }

        /// <summary>
        /// Set while the value comes from a tag at run time (the tag, not the user, moves the
        /// object).
        /// </summary>
        [Browsable(false)]
        [HideProperty]
        public bool IsLoading { get; set; }

        /// <summary>The last text typed for each side that was accepted.</summary>
        [Browsable(false)]
        public string _lastLeft = string.Empty;

        [Browsable(false)]
        public string _lastTop = string.Empty;

        private void OnSideChanging(object sender, PropertyChangingEventArgs e)
        {
            if (sender == leftValidator)
                SetChanging("Left");
            else if (sender == topValidator)
                SetChanging("Top");
        }

        private void OnSideChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Value")
                return;
            if (sender == leftValidator && leftValidator.Value.HasValue)
            {
                oldLeft = left;
                left = leftValidator.Value.Value;
                SetChanged("Left");
            }
            else if (sender == topValidator && topValidator.Value.HasValue)
            {
                oldTop = top;
                top = topValidator.Value.Value;
                SetChanged("Top");
            }
        }

        [AttributeCategory("Misc")]
        [Order(1)]
        [AttributeDisplayName("DisplayName_Left")]
        [AttributeDescription("Description_Left")]
        [AttributeTooltip("PropertyGrid_Location_Left")]
        public virtual GExpr DisplayLeftTag
        {
            get => _LeftTag;
            set { _LeftTag = value; SetChanged("DisplayLeftTag"); }
        }

        [AttributeCategory("Misc")]
        [Order(2)]
        [AttributeDisplayName("DisplayName_Top")]
        [AttributeDescription("Description_Top")]
        [AttributeTooltip("PropertyGrid_Location_Top")]
        public virtual GExpr DisplayTopTag
        {
            get => _TopTag;
            set { _TopTag = value; SetChanged("DisplayTopTag"); }
        }

        /// <summary>
        /// Left in pixels; written through the validator, so a rejected value leaves it unchanged.
        /// </summary>
        [Browsable(false)]
        [HideProperty]
        public double _Left
        {
            get => left;
            set => leftValidator.Value = value;
        }

        [Browsable(false)]
        [HideProperty]
        public double _Top
        {
            get => top;
            set => topValidator.Value = value;
        }

        [Browsable(false)]
        public GValidatedPropEditLocationDouble Left => leftValidator;

        [Browsable(false)]
        public GValidatedPropEditLocationDouble Top => topValidator;

        [Browsable(false)]
        [HideProperty]
        public double OldLeft
        {
            get => oldLeft;
            set => oldLeft = value;
        }

        [Browsable(false)]
        [HideProperty]
        public double OldTop
        {
            get => oldTop;
            set => oldTop = value;
        }

        /// <summary>
        /// Set while a thumb drags the object, before the move is committed.
        /// </summary>
        [Browsable(false)]
        [HideProperty]
        public bool Preview
        {
            get => preview;
            set => preview = value;
        }

        [Browsable(false)]
        public virtual bool IsCommonPropertyEqual
        {
            get => isCommonPropertyEqual;
            set
            {
                if (isCommonPropertyEqual == value)
                    return;
                isCommonPropertyEqual = value;
                SetChanged(nameof(IsCommonPropertyEqual));
            }
        }

        [Browsable(false)]
        public bool HasError => leftValidator.HasError || topValidator.HasError;

        public virtual void CloneValidationEvents(object oTargetObject)
        {
        }

        public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            return !HasError;
        }

        public virtual void SetValue(object newValue, string propertyName)
        {
            GLocation other = newValue as GLocation;
            if (other == null)
                return;
            if (propertyName == STR_LEFT_NAME)
                _Left = other._Left;
            else if (propertyName == STR_TOP_NAME)
                _Top = other._Top;
        }

        public virtual object Clone()
        {
            GLocation clone = (GLocation)Activator.CreateInstance(GetType());
            clone._Left = left;
            clone._Top = top;
            clone.oldLeft = oldLeft;
            clone.oldTop = oldTop;
            clone._LeftTag = _LeftTag.Clone() as GExpr;
            clone._TopTag = _TopTag.Clone() as GExpr;
            return clone;
        }

        public virtual int CompareTo(object obj)
        {
            GLocation other = obj as GLocation;
            if (other == null)
                return 1;
            return left == other.left && top == other.top ? 0 : 1;
        }

        public override string ToString()
        {
            return string.Format("({0:F0}, {1:F0})", left, top);
        }
    }
}
