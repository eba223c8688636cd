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
    /// Size (width, height) of a screen object. Each side is a validated value (Width, Height, which
    /// the object and the thumbs write) and an expression (DisplayWidthTag, DisplayHeightTag: a number
    /// or a tag that sizes the object at run time). A change of a side raises "Width" or "Height".
    /// </summary>
    [DataContract(Name = "GSize", Namespace = "Graphics.Objects.Properties")]
    public class GSize : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty
    {
        public const string STR_WIDTH_NAME = "Width";
        public const string STR_HEIGHT_NAME = "Height";

        [DataMember(Name = "WidthTag")]
        public GExpr _WidthTag;

        [DataMember(Name = "HeightTag")]
        public GExpr _HeightTag;

        [DataMember(Name = "Width")]
        private double width;

        [DataMember(Name = "Height")]
        private double height;

        private GValidatedPropSizeDouble widthValidator;
        private GValidatedPropSizeDouble heightValidator;
        private double oldWidth;
        private double oldHeight;
        private bool preview;
        private bool isCommonPropertyEqual = true;

        public GSize()
        {
            _WidthTag = new GExpr();
            _HeightTag = new GExpr();
            Init();
        }

        [OnDeserialized]
        void OnSizeDeserialized(StreamingContext _)
        {
            if (_WidthTag == null)
                _WidthTag = new GExpr();
            if (_HeightTag == null)
                _HeightTag = new GExpr();
            Init();
        }

        /// <summary>
        /// Builds the validators from the stored sides and gives each expression its number when
        /// it has none.
        /// </summary>
        private void Init()
        {
            widthValidator = new GValidatedPropSizeDouble();
            heightValidator = new GValidatedPropSizeDouble();
            widthValidator.Value = width;
            heightValidator.Value = height;
            SetNotificationChange();

            if (string.IsNullOrEmpty(_WidthTag.Expression) && !LogicalCompiler.ValidatingApplication)
                _WidthTag.Expression = width.ToString("F0");
            _WidthTag.PropertyName = STR_WIDTH_NAME;
            _WidthTag.AcceptNumericConstants = true;
            _WidthTag.AcceptStringConstants = false;

            if (string.IsNullOrEmpty(_HeightTag.Expression) && !LogicalCompiler.ValidatingApplication)
                _HeightTag.Expression = height.ToString("F0");
            _HeightTag.PropertyName = STR_HEIGHT_NAME;
            _HeightTag.AcceptNumericConstants = true;
            _HeightTag.AcceptStringConstants = false;
        }

        /// <summary>
        /// Follows the changes of both sides (again, once only, after the validators were
        /// replaced).
        /// </summary>
        public bool SetNotificationChange()
        {
            widthValidator.UnregisterOnPropertyChanged(OnSideChanged);
            heightValidator.UnregisterOnPropertyChanged(OnSideChanged);
            widthValidator.UnregisterOnPropertyChanging(OnSideChanging);
            heightValidator.UnregisterOnPropertyChanging(OnSideChanging);
            widthValidator.RegisterOnPropertyChanged(OnSideChanged);
            heightValidator.RegisterOnPropertyChanged(OnSideChanged);
            widthValidator.RegisterOnPropertyChanging(OnSideChanging);
            heightValidator.RegisterOnPropertyChanging(OnSideChanging);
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
        public string _lastWidth = string.Empty;

        [Browsable(false)]
        public string _lastHeight = string.Empty;

        private void OnSideChanging(object sender, PropertyChangingEventArgs e)
        {
            if (sender == widthValidator)
                SetChanging("Width");
            else if (sender == heightValidator)
                SetChanging("Height");
        }

        private void OnSideChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Value")
                return;
            if (sender == widthValidator && widthValidator.Value.HasValue)
            {
                oldWidth = width;
                width = widthValidator.Value.Value;
                SetChanged("Width");
            }
            else if (sender == heightValidator && heightValidator.Value.HasValue)
            {
                oldHeight = height;
                height = heightValidator.Value.Value;
                SetChanged("Height");
            }
        }

        [AttributeCategory("Misc")]
        [Order(1)]
        [AttributeDisplayName("DisplayName_Width")]
        [AttributeDescription("Description_Width")]
        [AttributeTooltip("PropertyGrid_Location_Width")]
        public virtual GExpr DisplayWidthTag
        {
            get => _WidthTag;
            set { _WidthTag = value; SetChanged("DisplayWidthTag"); }
        }

        [AttributeCategory("Misc")]
        [Order(2)]
        [AttributeDisplayName("DisplayName_Height")]
        [AttributeDescription("Description_Height")]
        [AttributeTooltip("PropertyGrid_Location_Height")]
        public virtual GExpr DisplayHeightTag
        {
            get => _HeightTag;
            set { _HeightTag = value; SetChanged("DisplayHeightTag"); }
        }

        /// <summary>
        /// Width in pixels; written through the validator, so a rejected value leaves it unchanged.
        /// </summary>
        [Browsable(false)]
        [HideProperty]
        public double _Width
        {
            get => width;
            set => widthValidator.Value = value;
        }

        [Browsable(false)]
        [HideProperty]
        public double _Height
        {
            get => height;
            set => heightValidator.Value = value;
        }

        [Browsable(false)]
        public GValidatedPropSizeDouble Width => widthValidator;

        [Browsable(false)]
        public GValidatedPropSizeDouble Height => heightValidator;

        [Browsable(false)]
        [HideProperty]
        public double OldWidth
        {
            get => oldWidth;
            set => oldWidth = value;
        }

        [Browsable(false)]
        [HideProperty]
        public double OldHeight
        {
            get => oldHeight;
            set => oldHeight = value;
        }

        /// <summary>
        /// Set while a thumb resizes the object, before the move is committed.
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
        public bool HasError => widthValidator.HasError || heightValidator.HasError;

        public virtual void CloneValidationEvents(object oTargetObject)
        {
        }

        public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            return !HasError;
        }

        public virtual void SetValue(object newValue, string propertyName)
        {
            GSize other = newValue as GSize;
            if (other == null)
                return;
            if (propertyName == STR_WIDTH_NAME)
                _Width = other._Width;
            else if (propertyName == STR_HEIGHT_NAME)
                _Height = other._Height;
        }

        public virtual object Clone()
        {
            GSize clone = (GSize)Activator.CreateInstance(GetType());
            clone._Width = width;
            clone._Height = height;
            clone.oldWidth = oldWidth;
            clone.oldHeight = oldHeight;
            clone._WidthTag = _WidthTag.Clone() as GExpr;
            clone._HeightTag = _HeightTag.Clone() as GExpr;
            return clone;
        }

        public virtual int CompareTo(object obj)
        {
            GSize other = obj as GSize;
            if (other == null)
                return 1;
            return width == other.width && height == other.height ? 0 : 1;
        }

        public override string ToString()
        {
            return string.Format("({0:F0}, {1:F0})", width, height);
        }
    }
}
