using App.Configuration;

using Editors;
using ConfigSuite;

using Kernel;
using Kernel.Utils;
using Kernel.Engine;

using Microsoft.Win32;

namespace GraphicsEngine
{
    public partial class GEngine : AbstractEngine, IGraphicsEngine
    {
        /// <summary>
        /// Matcher that accepts a config entry only when its target kind is ByLabel and its label
        /// equals ExpectedTag; entries of any other kind are rejected regardless of label.
        /// </summary>
        private sealed class InstanceHolder
        {
            public string ExpectedTag;

            internal bool Matches(ConfigEntry entry)
            {
                // Kind is checked first so a label match on a non-ByLabel entry never counts.
                if (entry.Target() != LoadModes.CacheTaskKind.ByLabel)
                {
                    return false;
                }

                // Ordinal string equality; a null ExpectedTag matches only a null label.
                return entry.Label() == ExpectedTag;
            }
        }
    }
}
