using System;

namespace Graphics
{
    /// <summary>
    /// The open-screen command of an action button: the screen engine (GraphicsEngine), which
    /// Graphics does not reference, sets OpenGraphic when it starts.
    /// </summary>
    public static class SaveCommandGraphic
    {
        public static Action<string, bool> OpenGraphic;

        /// <summary>Opens the screen graphic; selfClose is not used by this version's screens.</summary>
        public static void ExecuteScript(string graphic, bool isOpenedSystemTray, bool selfClose)
        {
            if (OpenGraphic != null)
                OpenGraphic(graphic, isOpenedSystemTray);
        }
    }
}
