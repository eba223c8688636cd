using GraphicsInterface;
using Kernel.Tag;
using System;
using System.Windows;
using System.Windows.Controls;
using Graphics.Objects.Definitions;
using Editors;
using YExpressionLanguage;
using Graphics.Objects.Properties;
using BaseObject = Memento.BaseObject;

namespace Graphics.Objects
{
    public partial class GRadioButton : AbstractGObjectWithActionRotatable, ICloneable, INumberOfDecimals, IEventHandler, IScriptSetText
    {
    }
}
