using System.Collections.Generic;
using Graphics.Objects;

namespace GraphicsEngine
{
    /// <summary>Queues the opening of a screen with its screen tags.</summary>
    public delegate void OpenGraphicHandler(string screenName, Dictionary<string, string> tags, bool isOpenedSystemTray);

    /// <summary>Queues the closing of a screen.</summary>
    public delegate void CloseGraphicHandler(string screenName);

    /// <summary>Queues the loading of a screen into the cache.</summary>
    public delegate void CacheGraphicHandler(string screenName);

    /// <summary>Whether no cache task of the screen is pending any more.</summary>
    public delegate bool CacheFinishedHandler(string screenName);

    /// <summary>Opens a screen in a group screen, binding one screen tag by name.</summary>
    public delegate void OpenGraphicInScreenTaggedHandler(GGroupScreen screen, string screenName, string screenTag, string tagValue);

    /// <summary>Opens a screen in a group screen with its screen tags.</summary>
    public delegate void OpenGraphicInScreenWithTagsHandler(GGroupScreen screen, string screenName, Dictionary<string, string> tags);

    /// <summary>Refreshes a group screen after the screen it showed was closed.</summary>
    public delegate void CloseGroupScreenHandler(GGroupScreen screen);
}

/// <summary>Opens a screen in a group screen, binding its default screen tag.</summary>
public delegate void DocumentHandler(GGroupScreen screen, string screenName, string tagValue);
