/*
 * Tracks per-owner item queues and tears down driver resources. HasQueuedItem and IsQueueEmpty
 * read QueuesByOwner under a lock on that dictionary, and HasQueuedItem also creates an empty
 * queue for an unseen owner, so later lookups find an entry. ClearCaches passes each loaded extern
 * DLL to DisconnectDll before it empties and releases the cached dictionaries and disposes the
 * document timers. DisconnectDll finds the DLL's Disconnect method by reflection, caches it, and
 * reports the outcome through UpdateDriverStatus and RuntimeLogger.
 */
using ConfigSuite.Internationalization;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace DriverEngine
{
    public partial class DriverEngine : AbstractEngine
    {
        /// <summary>
        /// Returns false only when the owner has no entry in lastTimestamps and the head of its queue
        /// is this itemId; an empty queue or a different head returns true.
        /// </summary>
        private bool HasQueuedItem(int itemId, object owner)
        {
            bool hasQueuedItem;
            // The first lock only makes sure an entry exists for the owner; it is released before
            // lastTimestamps is read, so lastTimestamps is not read under this lock.
            lock (this.QueuesByOwner)
            {
                Queue queue = null;
                if (!this.QueuesByOwner.TryGetValue(owner, out queue))
                {
                    queue = new Queue();
                    this.QueuesByOwner.Add(owner, queue);
                }
            }
            // Any entry for the owner in lastTimestamps yields true without the queue being examined.
            hasQueuedItem = this.lastTimestamps.ContainsKey(owner);
            if (!hasQueuedItem)
            {
                lock (this.QueuesByOwner)
                {
                    Queue queue = null;
                    if (this.QueuesByOwner.TryGetValue(owner, out queue))
                    {
                        if (queue.Count > 0)
                        {
                            object head = queue.Peek();
                            // The type test keeps a non-int head from failing to unbox: a head of
                            // 5 with itemId 5 returns false, while a head of 7 or a string returns
                            // true.
                            if (head is int && (int)head == itemId)
                            {
                                hasQueuedItem = false;
                            }
                            else
                            {
                                hasQueuedItem = true;
                            }
                        }
                        else
                        {
                            hasQueuedItem = true;
                        }
                    }
                }

            }
            return hasQueuedItem;
        }

        /// <summary>
        /// Returns true both when the owner has no queue and when its queue is empty; unlike
        /// HasQueuedItem it never adds an entry.
        /// </summary>
        private bool IsQueueEmpty(object owner)
        {
            bool isEmpty = true;
            lock (this.QueuesByOwner)
            {
                Queue queue = null;
                if (this.QueuesByOwner != null && this.QueuesByOwner.TryGetValue(owner, out queue))
                {
                    if (queue.Count > 0)
                    {
                        isEmpty = false;
                    }
                }

            }
            return isEmpty;
        }

        private void ClearCaches()
        {
            // Any exception is swallowed, so a failure in one step silently skips every later
            // step.
            try
            {
                if (this.externDlls != null)
                {
                    foreach (KeyValuePair<string, DriverExternDll> dll in this.externDlls)
                    {
                        // Each DLL is disconnected before the dictionary is cleared, because
                        // DisconnectDll needs both the key and the DLL object.
                        this.DisconnectDll(dll.Key, dll.Value);
                    }

                    this.externDlls.Clear();
                    this.externDlls = null;
                }

                if (this.TagDivisors != null)
                {
                    this.TagDivisors.Clear();
                    this.TagDivisors = null;
                }

                if (this.tagOffsets != null)
                {
                    this.tagOffsets.Clear();
                    this.tagOffsets = null;
                }

                if (this.ConnectedDriverKeys != null)
                {
                    this.ConnectedDriverKeys.Clear();
                    this.ConnectedDriverKeys = null;
                }

                if (this.readOnlyItemsByDocument != null)
                {
                    this.readOnlyItemsByDocument.Clear();
                    this.readOnlyItemsByDocument = null;
                }

                // Timers are disposed so their callbacks stop. The dictionary is only cleared, not
                // set to null like the caches above.
                if (this.documentTimers != null)
                {
                    foreach (KeyValuePair<string, Timer> timer in this.documentTimers)
                    {
                        timer.Value.Dispose();
                    }

                    this.documentTimers.Clear();
                }
            }
            catch
            {

            }
        }

        private void DisconnectDll(string driverKey, DriverExternDll dll)
        {
            MethodInfo disconnectMethod = null;
            object result = null;
            try
            {
                // Status 2 is set before any disconnect attempt. It stays in place if the lookup
                // or the call throws, because the catch below does nothing.
                this.UpdateDriverStatus(driverKey, 2, 0, null);
                disconnectMethod = dll.DisconnectMethod;
                if (disconnectMethod == null)
                {
                    // The reflected public Disconnect method is stored on the DLL object so later
                    // calls skip the lookup. If the method is missing it stays null and nothing is
                    // invoked.
                    disconnectMethod = dll.RuntimeInstance.GetType().GetMethod("Disconnect");
                    dll.DisconnectMethod = disconnectMethod;
                }

                if (disconnectMethod != null)
                {
                    result = disconnectMethod.Invoke(dll.RuntimeInstance, null);
                    // Success is judged by the string form of the return value, so an int 0 or the
                    // string "0" both count. A null result goes to the error branch.
                    if (result != null && result.ToString() == "0")
                    {
                        this.UpdateDriverStatus(driverKey, -1, 0, null);
                        RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, RuntimeSource.Driver, string.Format(StringTable.DriverExternDll_Disconnected, driverKey));
                    }
                    else
                    {
                        RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.Driver, string.Format(StringTable.DriverExternDll_Disconnect_Error, driverKey, this.GetDriverErrorInfo(dll, result)));
                    }
                }
            }
            catch
            {

            }
        }

    }
}
