using Graphics.Objects.Properties;
using Kernel.Tag;
using Kernel.Helpers;

namespace Graphics.Objects
{
    public partial class GButton : AbstractGObjectWithActionRotatable, INumberOfDecimals, IEventHandler, IExpandProperty, IScriptSetText
    {
    }
}
