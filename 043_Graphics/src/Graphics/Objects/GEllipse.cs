using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows.Shapes;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;

namespace Graphics.Objects
{
    /// <summary>
    /// An ellipse on a screen (circle when width and height are equal).
    /// </summary>
    [DataContract(Name = "GEllipse", Namespace = "Graphics.Objects")]
    [AttributeDisplayName("DisplayName_GEllipse")]
    public class GEllipse : AbstractGFilledShape
    {
        [Browsable(false)]
        public override string NamePrefix => StringTable.GEllipse_NamePrefix;

        protected override Shape CreateShape() => new Ellipse();

        public override Type getScriptWrapper() => typeof(ScriptObjects.IEllipse);

        public override ScriptObjects.IAbstractGObject getScriptWrapperObject() => new ScriptShapes.ScriptEllipse(this);
    }
}
