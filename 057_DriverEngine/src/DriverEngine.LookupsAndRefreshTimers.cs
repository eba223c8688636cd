/*
 * Maintains the engine's per-document lookups, polling timers and caches, and connects or disables
 * a document's driver. Lookup helpers scan the TypeStringsByDocument and tagsByItem maps linearly
 * to find the owner of a type string or tag. pollTimers is keyed by document FullName, and each
 * timer calls OnRefreshTimer, which reads its document once the engine is initialized.
 * InitializeCaches must run before the lookups, because the scans expect tagsByItem to exist.
 * RegisterDocument groups documents by driver key, so a disabled document reports its driver as
 * stopped only when no document sharing that key is enabled.
 */
using ConfigSuite.ProjectSettings;
using DriverEditor;
using Editors;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace DriverEngine
{
  public partial class DriverEngine : AbstractEngine
  {
    /// <summary>
    /// Returns the first document whose type-string list contains d, using List.Contains equality,
    /// or null when the map or d is null or no list matches.
    /// </summary>
    private DriverDocument FindDocumentByTypeString(ITypeString d)
    {
      DriverDocument key = (DriverDocument) null;
      if (this.TypeStringsByDocument != null)
      {
        if (d != null)
        {
          foreach (KeyValuePair<DriverDocument, List<ITypeString>> keyValuePair in this.TypeStringsByDocument)
          {
            if (keyValuePair.Value.Contains(d))
            {
              key = keyValuePair.Key;
              break;
            }
          }
          return key;
        }
      }
      return (DriverDocument) null;
    }

    /// <summary>
    /// The break leaves only the inner loop, so the scan goes on and a later matching entry
    /// overwrites key; the result is null when d is null or no tag matches.
    /// </summary>
    private object FindKeyForTag(ITag d, DriverDocument i)
    {
      object key = (object) null;
      if (d != null)
      {
        foreach (KeyValuePair<object, List<ITag>> keyValuePair in this.tagsByItem)
        {
          foreach (ITag obj in keyValuePair.Value)
          {
            if (d.Equals((object) obj))
            {
              key = keyValuePair.Key;
              break;
            }
          }
        }
      }
      return key;
    }

    /// <summary>
    /// Polling is skipped when the read properties exist with Show false, when auto-read is on,
    /// when IsRefreshTimeRead is false or when RefreshTime is not positive. An existing timer for a
    /// still-enabled document is left alone, even if RefreshTime has changed.
    /// </summary>
    private void UpdateRefreshTimer(DriverDocument d)
    {
      ConfigurationItem readProperties = JsonHelper.GetReadProperties(d.FullName);
      if (readProperties != null && !readProperties.Show)
        return;
      if (this.IsAutoReadEnabled(d))
        return;
      if (!d.IsRefreshTimeRead)
        return;
      if (d.RefreshTime <= 0)
        return;
      // An existing timer is disposed and its entry removed from pollTimers when the document
      // becomes disabled, so a later enable creates a new timer for that name.
      if (this.pollTimers.ContainsKey(d.FullName))
      {
        Timer timer = this.pollTimers[d.FullName];
        if (!d.IsEnable && timer != null)
        {
          timer.Dispose();
          this.pollTimers.Remove(d.FullName);
        }
      }
      else if (d.IsEnable)
      {
        // A due time of 0 fires the first read at once, then every RefreshTime milliseconds, with
        // the document passed as the callback state.
        this.pollTimers.Add(d.FullName, new Timer(new TimerCallback(this.OnRefreshTimer), (object) d, 0, d.RefreshTime));
      }
    }

    private void RemoveRefreshTimer(DriverDocument d)
    {
      if (this.pollTimers.ContainsKey(d.FullName))
      {
        this.pollTimers[d.FullName].Dispose();
        this.pollTimers.Remove(d.FullName);
      }
    }

    /// <summary>
    /// Replaces every cache with a new empty instance and discards any earlier contents; a failure
    /// is logged as a warning rather than thrown.
    /// </summary>
    private void InitializeCaches()
    {
      try
      {
        this.InitializedDriverKeys = new List<string>();
        this.driverKeys = new List<string>();
        this.driverStatuses = new Dictionary<string, DriverStatus>();
        this.TypeStringsByDocument = new Dictionary<DriverDocument, List<ITypeString>>();
        this.externDlls = new Dictionary<string, DriverExternDll>();
        this.tagsByItem = new Dictionary<object, List<ITag>>();
        this.lastWriteTimes = new Dictionary<object, DateTime>();
        this.lastUpdatedByOwner = new Dictionary<object, DateTime>();
        this.TagValues = new Dictionary<ITag, double>();
        this.tagOffsets = new Dictionary<ITag, double>();
      }
      catch (Exception ex)
      {
        RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.Driver, ex.Message, ex);
      }
    }

    /// <summary>
    /// Timer callbacks can arrive before initialization finishes, so they are ignored until
    /// isInitialized is set.
    /// </summary>
    private void OnRefreshTimer(object d)
    {
      if (!this.isInitialized)
        return;
      DriverDocument driverDocument = d as DriverDocument;
      if (driverDocument == null)
        return;
      this.Read(driverDocument, true, false);
    }

    private object ToObjectKey(DriverDocument d) => (object) d;

    /// <summary>
    /// Adds d under key k without duplicates and returns whether any document under k is enabled.
    /// For example, registering a disabled d1 and then an enabled d2 under "A" returns true, and a
    /// later disabled d3 under "A" also returns true.
    /// </summary>
    private bool RegisterDocument(string k, DriverDocument d)
    {
      if (string.IsNullOrEmpty(k) || d == null)
        return false;
      if (this.documentsByKey == null)
        this.documentsByKey = new Dictionary<string, List<DriverDocument>>();
      List<DriverDocument> driverDocumentList;
      if (this.documentsByKey.TryGetValue(k, out driverDocumentList))
      {
        if (!driverDocumentList.Contains(d))
          driverDocumentList.Add(d);
      }
      else
      {
        driverDocumentList = new List<DriverDocument>();
        this.documentsByKey.Add(k, driverDocumentList);
        driverDocumentList.Add(d);
      }
      return driverDocumentList.FirstOrDefault<DriverDocument>((Func<DriverDocument, bool>) (e => e.IsEnable)) != null;
    }

    /// <summary>
    /// Does nothing while filtering is enabled. An enabled document loads its DLLs and then
    /// connects, while a disabled one updates the status tag only if no enabled document shares its
    /// driver key.
    /// </summary>
    private void ConnectDocumentDriver(DriverDocument d, bool resetAllTriggerErrors = false)
    {
      try
      {
        string driverKey;
        if (this.filteringEnabled)
          return;
        if (d.IsEnable)
        {
          this.InitializeDriversDlls(d);
          this.ConnectDriver(d, true, resetAllTriggerErrors);
          return;
        }
        driverKey = d.GetDriverKey();
        if (this.RegisterDocument(driverKey, d))
          return;
        this.UpdateDriverStatusTag(driverKey, -2, 0, null);
      }
      catch (Exception ex)
      {
        // Tabs in the partial path become slashes for the log message, and the document's tags
        // then receive quality 8.
        string str = Paths.GetParcialPath(d.FullName);
        if (!string.IsNullOrEmpty(str))
          str = str.Replace("\t", "/");
        RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.Driver, d.Type.ToString() + " - " + str + " - " + ex.Message, ex);
        this.ApplyQualityToDocumentTags(d, 8);
      }
    }
  }
}
