using Kernel.Tag;
using System;
using System.Windows;
using System.Windows.Controls;
using Editors;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    public partial class GRadioButton : AbstractGObjectWithActionRotatable, ICloneable, INumberOfDecimals, IEventHandler, IScriptSetText
    {
    }
}
