using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Editors;
using Kernel.Helpers;
using Kernel.Messages;

namespace Graphics.Objects.Properties
{
    /// <summary>
    /// One point (x, y) of a line, polyline or polygon, relative to the object's location.
    /// </summary>
    [DataContract(Name = "GPosition", Namespace = "Graphics.Objects.Properties")]
    public class GPosition : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty
    {
        [DataMember(Name = "X")]
        private double x;

        [DataMember(Name = "Y")]
        private double y;

        private bool isCommonPropertyEqual = true;

        public GPosition()
        {
        }

        public GPosition(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        [Browsable(false)]
        [HideProperty]
        public double _X
        {
            get => x;
            set
            {
                if (x == value)
                    return;
                if (!InUndoRedo)
                    SetChanging("X");
                x = value;
                if (xValidator != null && xValidator.Value != value)
                    xValidator.Value = value;
                SetChanged("X");
            }
        }

        [Browsable(false)]
        [HideProperty]
        public double _Y
        {
            get => y;
            set
            {
                if (y == value)
                    return;
                if (!InUndoRedo)
                    SetChanging("Y");
                y = value;
                if (yValidator != null && yValidator.Value != value)
                    yValidator.Value = value;
                SetChanged("Y");
            }
        }

        private GValidatedPropEditDouble xValidator;
        private GValidatedPropEditDouble yValidator;

        /// <summary>X as a validated value (the thumbs read and write it); kept in step with _X.</summary>
        [Browsable(false)]
        public GValidatedPropEditDouble X => xValidator ??= CreateValidator(x, v => _X = v);

        /// <summary>Y as a validated value; kept in step with _Y.</summary>
        [Browsable(false)]
        public GValidatedPropEditDouble Y => yValidator ??= CreateValidator(y, v => _Y = v);

        private static GValidatedPropEditDouble CreateValidator(double value, Action<double> apply)
        {
            GValidatedPropEditDouble validator = new GValidatedPropEditDouble();
            validator.Value = value;
            validator.RegisterOnPropertyChanged((s, e) =>
            {
                if (e.PropertyName == "Value" && validator.Value.HasValue)
                    apply(validator.Value.Value);
            });
            return validator;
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
        public bool HasError => false;

        public virtual void CloneValidationEvents(object oTargetObject)
        {
        }

        public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            return true;
        }

        public virtual void SetValue(object newValue, string propertyName)
        {
            GPosition other = newValue as GPosition;
            if (other == null)
                return;
            _X = other._X;
            _Y = other._Y;
        }

        public virtual object Clone()
        {
            return new GPosition(x, y);
        }

        public virtual int CompareTo(object obj)
        {
            GPosition other = obj as GPosition;
            if (other == null)
                return 1;
            return x == other.x && y == other.y ? 0 : 1;
        }

        public override string ToString()
        {
            return string.Format("({0:F0}, {1:F0})", x, y);
        }
    }
}
