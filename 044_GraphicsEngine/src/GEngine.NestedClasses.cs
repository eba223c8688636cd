using App.Configuration;

using Editors;
using ConfigSuite;
using Graphics;
using Graphics.Objects;

using Kernel;
using Kernel.Utils;
using Kernel.Engine;

using Microsoft.Win32;

namespace GraphicsEngine
{
    public partial class GEngine : AbstractEngine, IGraphicsEngine
    {
        /// <summary>
        /// Matcher that accepts a config entry only when its target kind is Cache and its label
        /// equals ExpectedTag; entries of any other kind are rejected regardless of label.
        /// </summary>
        private sealed class InstanceHolder
        {
            public string ExpectedTag;

            internal bool Matches(ConfigEntry entry)
            {
                // Kind is checked first so a label match on an entry of another kind never counts.
                if (entry.Target() != LoadModes.CacheTaskKind.Cache)
                {
                    return false;
                }

                // Ordinal string equality; a null ExpectedTag matches only a null label.
                return entry.Label() == ExpectedTag;
            }
        }

        /// <summary>The screen opened in a group screen, whose open action runs once it shows.</summary>
        private sealed class ViewOpener
        {
            public GDocument View;

            internal void OpenDocument()
            {
                View.OnOpenGraphic();
            }
        }

        /// <summary>The filters OpenScreen picks a screen's group screens and tabs with.</summary>
        private sealed class FilterCache
        {
            public static readonly FilterCache Instance = new FilterCache();

            internal bool IsGroupScreenNode(IGraphicObject item) => item is GGroupScreen;

            internal bool IsUserObjectNode(IGraphicObject item) => item is GUserObject;

            internal bool IsTabEntry(IGraphicObject item) => item is GTab;
        }
    }
}
