using OBJLoader.Loader.Loaders;

using App.Configuration;

using Editors;
using ConfigSuite;
using Editors.Editor;

using FileOperations.FileOperation.Primitives;

using Graphics.Core;
using Graphics.Resource;
using Graphics.Settings;

using GraphicsEngine.Enums;

using Kernel;
using Kernel.Utils;
using Kernel.Engine;
using Kernel.Structs;
using Kernel.Resource;
using Kernel.Serializer;

using Microsoft.Win32;

using OpenTK.Graphics.OpenGL4;
using OpenTK.Mathematics;
using OpenTK.Wpf;

using GraphicsEngine.FrameBuffer;
using GraphicsEngine.Gui;
using GraphicsEngine.Terrains;
using GraphicsEngine.Lights;
using GraphicsEngine.ModelResource;
using GraphicsEngine.FrameBuffer.Buffers;
using GraphicsEngine.Debugging;
using GraphicsEngine.Cameras;
using GraphicsEngine.ModelResource.Bones;
using GraphicsEngine.ModelResource.Meshes;
using GraphicsEngine.GameObjects;
using GraphicsEngine.Basics;
using static OpenTK.Graphics.OpenGL4.GL;
using GraphicsEngine.Octrees;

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
