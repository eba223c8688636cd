using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.Logic;
using Kernel.Tag;

namespace ValroVo.CustomLogic
{
    /// <summary>
    /// Main class for logic scripting
    /// </summary>
    public partial class ScrGaugesT : IDocumentLogic
    {
    }
}
