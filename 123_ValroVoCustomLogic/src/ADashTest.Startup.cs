/*
 * Handles the logical unit's Startup call by passing the name "Startup" to
 * RunServiceClientHelper.RunServiceClient; the sender argument is not used.
 */
namespace ValroVo.CustomLogic
{
    using System.Drawing.Drawing2D;
    using Graphics;
    using Graphics.Objects;
    using Graphics.Objects.ScriptObjects;
    using Kernel.Tag;
    using Kernel.Logic;
    using Kernel.AppClient;

    public partial class ADashTest
    {

        public void Startup(ILogicalUnit sender)
        {
            RunServiceClientHelper.RunServiceClient("Startup");
        }

    }
}
