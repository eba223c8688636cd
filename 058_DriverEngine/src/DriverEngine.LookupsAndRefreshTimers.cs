/*
 * Keeps lookup tables and periodic read timers for the driver engine. The lookup methods scan the
 * dictionaries that InitializeCaches creates. They find the document that holds a type string, or
 * the item that owns a tag, either directly or through that item's tag managers. ScheduleRefresh
 * keeps one System.Threading.Timer per document full name in DriverTimers, and StopRefresh
 * disposes and removes it. Each timer calls OnRefreshTimer with the document as its state, and
 * that callback calls Read while the engine is running. AddDocumentToPath groups documents under a
 * string key in DocumentsByChannel and reports whether any document in the group is enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Kernel;
using Kernel.Tag;
using Kernel.Helpers.Drivers;
using Kernel.Helpers;

using RuntimeLogger = Kernel.Helpers.RuntimeLogger;

using DriverEditor;

using ConfigSuite;
using ConfigSuite.ProjectSettings;

namespace DriverEngine
{
    public partial class DriverEngine : Kernel.Engine.AbstractEngine
    {
        /// <summary>
        /// Returns the first document, in dictionary enumeration order, whose type-string list
        /// contains d. Returns null when d is null, when no list contains it, or when the cache has
        /// not been created.
        /// </summary>
        private DriverDocument FindDocumentByTypeString(ITypeString d)
        {
            var o = default(DriverDocument);
            if (typeStringsByDocument != null)
            {
                if (d != null)
                {
                    foreach (var i in typeStringsByDocument)
                    {
                        if (i.Value.Contains(d))
                        {
                            o = i.Key;
                            break;
                        }
                    }
                }
            }
            return o;
        }

        /// <summary>
        /// Checks tagsByItem before tagManagersByItem, so an item that lists the tag directly wins
        /// over one that reaches it through a manager. Neither dictionary is null-checked, so
        /// InitializeCaches must have run first. Returns null when d is null or when nothing
        /// matches.
        /// </summary>
        private object FindTagOwner(ITagComm d, DriverDocument i)
        {
            var o = default(object);
            if (d != null)
            {
                foreach (var p in tagsByItem)
                {
                    o = p.Key;
                    if (p.Value.Contains<ITagComm>(d))
                    {
                        return o;
                    }
                }
                o = null;
                foreach (var p in tagManagersByItem)
                {
                    o = p.Key;
                    // A match here means d is one of the item's TagManager entries, compared with
                    // d.Equals rather than by list containment.
                    foreach (var am in p.Value)
                    {
                        if (d.Equals(am))
                        {
                            return o;
                        }
                    }
                }
                return null;
            }
            return o;
        }

        /// <summary>
        /// Timer due time and period are in milliseconds. For example, RefreshTime 1000 and
        /// FirstReadDelay 5000 with both delay flags set give a first read after 5 s, then one
        /// every second. Without both flags the first read fires at once.
        /// </summary>
        private void ScheduleRefresh(DriverDocument d)
        {
            var o = Kernel.Helpers.Drivers.JsonHelper.GetReadProperties(d.FullName);
            if (o != null && !o.Show)
            {
                return;
            }
            // Auto-read documents get no timer, and any timer they already have is left untouched.
            if (IsAutoReadEnabled(d))
            {
                return;
            }
            var delay = 0;
            if (d.IsRefreshTimeRead)
            {
                if (d.RefreshTime <= 0)
                {
                    return;
                }
                delay = d.IsFirstReadDelayEnabled && d.IsFirstReadDelayed ? d.FirstReadDelay : 0;
            }
            System.Threading.Timer timer;
            // An enabled document's old timer is disposed before being replaced, so only one timer
            // fires per document. A disabled one is disposed, but its entry stays in DriverTimers.
            if (DriverTimers.ContainsKey(d.FullName))
            {
                timer = DriverTimers[d.FullName];
                if (d.IsEnable)
                {
                    if (timer != null)
                    {
                        timer.Dispose();
                    }
                    timer = new System.Threading.Timer(new System.Threading.TimerCallback(OnRefreshTimer), d, delay, d.RefreshTime);
                    DriverTimers[d.FullName] = timer;
                }
                else if (timer != null)
                {
                    timer.Dispose();
                }
                return;
            }
            if (!d.IsEnable)
            {
                return;
            }
            // Add throws on a duplicate key, which cannot happen here because the existing-key
            // case returned above.
            timer = new System.Threading.Timer(new System.Threading.TimerCallback(OnRefreshTimer), d, delay, d.RefreshTime);
            DriverTimers.Add(d.FullName, timer);
        }

        /// <summary>
        /// Removing the entry lets a later ScheduleRefresh take the Add path again.
        /// </summary>
        private void StopRefresh(DriverDocument d)
        {
            if (DriverTimers.ContainsKey(d.FullName))
            {
                DriverTimers[d.FullName].Dispose();
                DriverTimers.Remove(d.FullName);
            }
        }

        /// <summary>
        /// Replaces every cache with a new empty collection, dropping earlier contents.
        /// DriverTimers and DocumentsByChannel are not reset here. A failure is logged instead of
        /// thrown.
        /// </summary>
        private void InitializeCaches()
        {
            try
            {
                typeStringsByDocument = new Dictionary<DriverDocument, List<ITypeString>>();
                tagManagersByDocument = new Dictionary<DriverDocument, List<TagManager>>();
                externDlls = new Dictionary<string, DriverExternDll>();
                QueuedDriverKeys = new List<string>();
                driverStatuses = new Dictionary<string, DriverStatus>();
                driverStructures = new Dictionary<string, DriverStructure>();
                configTextByType = new Dictionary<string, string>();
                tagsByItem = new Dictionary<object, List<ITag>>();
                tagManagersByItem = new Dictionary<object, List<TagManager>>();
                keyNames = new Dictionary<object, string>();
                lastTimestamps = new Dictionary<object, DateTime>();
                StagedTimestamps = new Dictionary<object, DateTime>();
                TagDivisors = new Dictionary<ITag, double>();
                tagOffsets = new Dictionary<ITag, double>();
                ConnectedDriverKeys = new List<string>();
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.Driver, ex.Message, ex);
            }
        }

        /// <summary>
        /// Timer callbacks run on thread-pool threads. The isRunning check stops reads from a timer
        /// that is still alive after the engine stops.
        /// </summary>
        private void OnRefreshTimer(object d)
        {
            var o = default(DriverDocument);
            if (isRunning)
            {
                o = d as DriverDocument;
                if (o != null)
                {
                    Read(o, true, false);
                }
            }
        }

        private object AsObject(DriverDocument d)
        {
            return d;
        }

        /// <summary>
        /// Adds i under key d once, skipping duplicates, and creates the dictionary and list on
        /// first use. Returns true if any document under that key is enabled, so a disabled
        /// newcomer still gets true when an enabled one shares the key. An empty key or a null
        /// document changes nothing and returns false.
        /// </summary>
        private bool AddDocumentToPath(string d, DriverDocument i)
        {
            var o = default(List<DriverDocument>);
            if (!string.IsNullOrEmpty(d))
            {
                if (i != null)
                {
                    if (DocumentsByChannel == null)
                    {
                        DocumentsByChannel = new Dictionary<string, List<DriverDocument>>();
                    }
                    if (!DocumentsByChannel.TryGetValue(d, out o))
                    {
                        o = new List<DriverDocument>();
                        DocumentsByChannel.Add(d, o);
                    }
                    if (!o.Contains(i))
                    {
                        o.Add(i);
                    }
                    return o.FirstOrDefault(e => e.IsEnabled) != null;
                }
            }
            return false;
        }
    }
}
