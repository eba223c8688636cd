/*
 * Keeps a per-key first-in-first-out queue of integer values so callers can take turns on a shared
 * key, and tears down engine resources. Each queue helper first finds, or creates and registers,
 * the key's queue under a lock on queuesByOwner. It then works on that queue under the queue's own
 * lock, so the map lock is released before any queue is touched.
 */
using System.Collections;
using System.Collections.Generic;
using Kernel.Engine;

namespace DriverEngine
{
    public partial class DriverEngine : AbstractEngine
    {
        private void EnqueueForKey(int value, object key)
        {
            Queue queue;
            lock (queuesByOwner)
            {
                if (!queuesByOwner.TryGetValue(key, out queue))
                {
                    queue = new Queue();
                    queuesByOwner.Add(key, queue);
                }
            }
            // Duplicates are ignored, so a value holds at most one slot in its key's queue;
            // enqueuing 5 twice leaves a single 5.
            lock (queue)
            {
                if (queue.Contains(value))
                {
                    return;
                }
                queue.Enqueue(value);
            }
        }

        private void DequeueForKey(int value, object key)
        {
            Queue queue;
            lock (queuesByOwner)
            {
                if (!queuesByOwner.TryGetValue(key, out queue))
                {
                    queue = new Queue();
                    queuesByOwner.Add(key, queue);
                }
            }
            lock (queue)
            {
                // Once the value is found anywhere in the queue, the front item is removed,
                // whichever value it holds.
                if (!queue.Contains(value))
                {
                    return;
                }
                queue.Dequeue();
            }
        }

        /// <summary>
        /// Returns false only when the key has no lastWriteTimes entry and the queue's front is
        /// this value; with queue [3, 7], value 3 gives false and value 7 gives true.
        /// </summary>
        private bool IsQueuedAt(int value, object key)
        {
            Queue queue;
            lock (queuesByOwner)
            {
                if (!queuesByOwner.TryGetValue(key, out queue))
                {
                    queue = new Queue();
                    queuesByOwner.Add(key, queue);
                }
            }
            if (lastWriteTimes.ContainsKey(key))
            {
                return true;
            }
            object head;
            lock (queue)
            {
                // An empty queue gives true.
                if (queue.Count <= 0)
                {
                    return true;
                }
                head = queue.Peek();
            }
            if (!(head is int))
            {
                return true;
            }
            if ((int)head != value)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false only when the key has a queue holding at least one item; a missing or
        /// empty queue gives true.
        /// </summary>
        private bool HasQueued(object key)
        {
            bool result = true;
            lock (queuesByOwner)
            {
                if (queuesByOwner != null && queuesByOwner.TryGetValue(key, out Queue value) && value.Count > 0)
                {
                    result = false;
                }
            }
            return result;
        }

        private void ClearAll()
        {
            // Any exception is swallowed, so the steps after a failing one are skipped.
            try
            {
                if (externDlls != null)
                {
                    foreach (var pair in externDlls)
                    {
                        UnloadExternDll(pair.Key, pair.Value);
                    }
                    externDlls?.Clear();
                    externDlls = null;
                }
                if (TagValues != null)
                {
                    TagValues.Clear();
                    TagValues = null;
                }
                if (tagOffsets != null)
                {
                    tagOffsets.Clear();
                    tagOffsets = null;
                }
                if (driverKeys != null)
                {
                    driverKeys.Clear();
                    driverKeys = null;
                }
                if (AutoReadItemsByDocument != null)
                {
                    AutoReadItemsByDocument.Clear();
                    AutoReadItemsByDocument = null;
                }
                // Timers are disposed and emptied, but unlike the other tables the collection
                // itself is kept rather than set to null.
                if (Timers != null)
                {
                    foreach (var pair in Timers)
                    {
                        pair.Value.Dispose();
                    }
                    Timers.Clear();
                }
            }
            catch
            {
            }
        }
    }
}
