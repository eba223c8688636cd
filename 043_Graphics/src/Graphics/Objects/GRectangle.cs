using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows.Shapes;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    /// <summary>
    /// A rectangle on a screen, with rounded corners when CornerRadius is above 0.
    /// </summary>
    [DataContract(Name = "GRectangle", Namespace = "Graphics.Objects")]
    [AttributeDisplayName("DisplayName_GRectangle")]
    public class GRectangle : AbstractGFilledShape
    {
        [DataMember(Name = "CornerRadius")]
        private GCornerRadius cornerRadius = new GCornerRadius();

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_CornerRadius")]
        [OrderCategory(6)]
        public GCornerRadius CornerRadius
        {
            get => cornerRadius ??= new GCornerRadius();
            set => cornerRadius = value;
        }

        [Browsable(false)]
        public override string NamePrefix => StringTable.GRectangle_NamePrefix;

        protected override Shape CreateShape() => new Rectangle();

        protected override void LoadComponentData()
        {
            base.LoadComponentData();
            ApplyCornerRadius();
        }

        private void ApplyCornerRadius()
        {
            if (ShapeElement is Rectangle rectangle)
            {
                rectangle.RadiusX = CornerRadius.CornerRadius;
                rectangle.RadiusY = CornerRadius.CornerRadius;
            }
        }

        protected override bool ApplyShapePropertyChange(object sender, PropertyChangedEventArgs e)
        {
            if (sender != cornerRadius)
                return false;
            ApplyCornerRadius();
            SetChanged("CornerRadius");
            return true;
        }

        public override bool SetNotificationChange()
        {
            base.SetNotificationChange();
            CornerRadius.RegisterOnPropertyChanged(ProcessPropertyChanged);
            return true;
        }

        public override object Clone()
        {
            GRectangle clone = (GRectangle)base.Clone();
            clone.CornerRadius = CornerRadius.Clone() as GCornerRadius;
            return clone;
        }

        public override Type getScriptWrapper() => typeof(ScriptObjects.IRectangle);

        public override ScriptObjects.IAbstractGObject getScriptWrapperObject() => new RectangleScripts.RectangleScript(this);
    }
}
