/*
 * Keeps one static tag client that links the viewer to a tag service, plus a cache of tag
 * properties keyed by tag name and property index. Init prepares project path, time zone, security
 * and project settings, then creates and runs the client and fills the viewer tags. StopRemote
 * disposes the cached properties, drops local state and stops the client. The query methods pass
 * through to the client and return false, 0 or null when no client exists, so they can be called
 * before Init or after StopRemote.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Kernel.Tag
{
  public partial class ViewerTagManager
  {
    private static Kernel.Clients.TagsClientEngine tagsClient;
    private static Dictionary<ServiceCommonTypes.Tags.TagKey, ITagProperty> tagProperties;
    public static string CLEAR_LOCK_MUTEX_NAME;
    public static Guid Id;
    public const string m_cSystemTagsFolderName = "SystemTags";
    public static bool IsConnected
    {
      get
      {
        // Connection is checked for this process's own guid, not for the viewer Id.
        if (tagsClient != null)
          return tagsClient.IsConnected(ConfigSuite.RuntimeConfiguration.Program.ProcessGuid);
        return false;
      }
    }
    public static int GetRedundantStatus()
    {
      if (tagsClient != null)
        return tagsClient.GetRedundantStatus();
      return 0;
    }
    public static bool CheckNumberOfViewers()
    {
      if (tagsClient != null)
        return tagsClient.CheckNumberOfViewers();
      return false;
    }
    public static bool PingView(string id, string ip)
    {
      if (tagsClient != null)
        return tagsClient.ViewPing(id, ip);
      return false;
    }
    public static bool RemoveViewer(string id)
    {
      if (tagsClient != null)
        return tagsClient.RemoveViewer(id);
      return false;
    }
    private static HashSet<string> viewerTagNames;
    private static Dictionary<string, object> viewerTagValues;
    private static System.Timers.Timer timer;
    private static Retentive.RetentiveValue retentiveValue;
    private static bool isRunning;
    public static bool IsRunning
    {
      get { return isRunning; }
      set { isRunning = value; }
    }
    private static bool canRemoveViewSubscription;
    public static bool CanRemoveViewSubscription
    {
      get { return canRemoveViewSubscription; }
      set { canRemoveViewSubscription = value; }
    }
    private static long changeCounter;
    private static Dictionary<long, List<ServiceCommonTypes.Tags.ChangedItemWithTypeServer>> pendingChanges;
    public static bool CanAddSubscriptions = false;
    /// <summary>
    /// If any setup step throws, the error is logged and false is returned before a client is made.
    /// Otherwise the result is whatever Run returns.
    /// </summary>
    public static bool Init(TagEventType eventType = TagEventType.Asynchronous)
    {
      try
      {
        if (tagProperties == null)
          tagProperties = new Dictionary<ServiceCommonTypes.Tags.TagKey, ITagProperty>();
        Kernel.Helpers.Paths
            .Project = Kernel.Clients.HelpersServiceClients
            .GetProjectPath();
        Kernel.Clients.HelpersServiceClients.GetRTTimeZoneInfo();
        Kernel.Security.SecurityHandler.init();
        ConfigSuite.ProjectSettings.ProjectSettingsHandler
        .initProjectSettings(Kernel.Helpers.Paths.Project,
        new Kernel.AppClient
            .RStream(Kernel.Helpers.Paths.Project,
            null,
            false));
        // A new Id is made on each Init that gets past setup.
        Id = Guid.NewGuid();
      }
      catch (Exception ex)
      {
        Kernel.Helpers.Logger
            .Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity
            .Error, ex);
        return false;
      }
      tagsClient = new Kernel.Clients.TagsClientEngine(eventType);
      IsRunning = true;
      bool started = tagsClient.Run(Kernel.Engine.EngType.Threaded);
      // IsRunning ends up equal to the result of Run. FillViewerTags still runs when Run fails.
      IsRunning = started;
      FillViewerTags();
      return started;
    }
    public static void StopRemote(bool stopServers = true)
    {
      // A fixed one-second pause comes before teardown, so every call blocks the caller at least
      // that long.
      Thread.Sleep(1000);
      IsRunning = false;
      if (tagProperties != null)
      {
        // Each cached property is disposed before the map is set to null, so a later Init builds a
        // fresh map.
        foreach (KeyValuePair<ServiceCommonTypes.Tags.TagKey,
            ITagProperty> keyValuePair in tagProperties)
          keyValuePair.Value.Dispose();
        tagProperties.Clear();
        tagProperties = null;
      }
      if (viewerTagNames != null)
      {
        viewerTagNames.Clear();
        viewerTagNames = null;
      }
      if (viewerTagValues != null)
      {
        viewerTagValues.Clear();
        viewerTagValues = null;
      }
      if (timer != null)
      {
        timer.Dispose();
        timer = null;
      }
      if (retentiveValue != null)
        retentiveValue = null;
      if (tagsClient != null)
      {
        // Stop is called on every teardown; StopServers only when stopServers is true.
        if (stopServers)
        {
          tagsClient.StopServers();
        }
        tagsClient.Stop();
        tagsClient = null;
      }
    }
    public static void Disconnecting()
    {
      if (tagsClient != null)
        tagsClient.StopCheckCommunicationTimer();
    }
    public static string GetTagNameFromScreenTagName(string screenName)
    {
      if (tagsClient != null)
        return tagsClient.GetTagNameFromScreenTagName(screenName);
      return null;
    }
    /// <summary>
    /// c is cast to TagKey throughout, so it must be one. False means the client returned no item
    /// or an empty key; true means the lock was taken, even if the key was already cached. flag
    /// also tells the finally block whether it owns the lock.
    /// </summary>
    private static bool AddTagProperty(object c, bool d = false)
    {
      ITagProperty tagProperty = null;
      bool flag = false;
      try
      {
        ServiceCommonTypes.Tags.ChangedItemWithTypeServer tagFromTag = tagsClient.GetPropertyFromTag(((ServiceCommonTypes.Tags.TagKey)c).Name,
            ((ServiceCommonTypes.Tags.TagKey)c).PropertyIndex);
        if (tagFromTag == null || string.IsNullOrEmpty(tagFromTag.Key))
          return flag;
        tagProperty = CreateTagPropertyFromChangedItemWithType(tagFromTag, c);
        Monitor.Enter(tagProperties);
        flag = true;
        try
        {
          tagProperties.Add((ServiceCommonTypes.Tags.TagKey)c, tagProperty);
          // Property 0 of a viewer tag is not subscribed; its value comes from the restore step in
          // the finally block. Every other key is subscribed.
          if (((ServiceCommonTypes.Tags.TagKey)c).PropertyIndex != 0
              || !IsViewerTag(((ServiceCommonTypes.Tags.TagKey)c).Name))
            tagsClient.AddPropertyToSubscribe(((ServiceCommonTypes.Tags.TagKey)c).Name,
              ((ServiceCommonTypes.Tags.TagKey)c).PropertyIndex, d);
        }
        catch (ArgumentException)
        {
          // Add throws ArgumentException when the key is already cached. In that case a
          // subscription is added only if the client has none, so calling again with the same key
          // restores a lost subscription without adding a second one.
          if (tagProperties.ContainsKey((ServiceCommonTypes.Tags.TagKey)c)
              && !tagsClient.IsPropertySubscribed(((ServiceCommonTypes.Tags.TagKey)c).Name,
                  ((ServiceCommonTypes.Tags.TagKey)c).PropertyIndex))
            tagsClient.AddPropertyToSubscribe(((ServiceCommonTypes.Tags.TagKey)c).Name,
              ((ServiceCommonTypes.Tags.TagKey)c).PropertyIndex, d);
        }
        return flag;
      }
      finally
      {
        if (flag)
          Monitor.Exit(tagProperties);
        // This restore runs after the lock is released. On the early return tagProperty is still
        // null, so it is skipped.
        if (tagProperty != null
            && ((ServiceCommonTypes.Tags.TagKey)c).PropertyIndex == 0
            && IsViewerTag(((ServiceCommonTypes.Tags.TagKey)c).Name))
        {
          // The retentive value comes first. If it is null, the value of property index 7 of the
          // same tag is used. For example, viewer tag "A" with no stored value takes the value of
          // key ("A", 7), if that key exists.
          object value = LoadViewerTagRetentive(((ServiceCommonTypes.Tags.TagKey)c).Name);
          if (value == null)
          {
            ITagProperty savedProperty = GetTagProperty(new ServiceCommonTypes.Tags.TagKey(((ServiceCommonTypes.Tags.TagKey)
                c).Name, 7), false);
            if (savedProperty != null)
              value = savedProperty.Value;
          }
          if (value != null)
            tagProperty.Value = value;
        }
      }
    }
    private static string firstText;
    private static string secondText;
    private static DateTime startTime;
    private static DateTime lastUpdateTime;
    private static TagBool boolTag;
    private static TagDateTime dateTimeTag;
    private static TagFloat floatTag;
    private static TagInteger firstHelper;
    private static TagString secondHelper;
  }
}
