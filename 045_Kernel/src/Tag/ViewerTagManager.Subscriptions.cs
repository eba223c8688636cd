/*
 * Keeps the viewer's tag subscriptions in step with the shared tagsClient and the static
 * tagProperties map of subscribed keys. A callback passes changed items to the client and then
 * disposes them. Removal works key by key or by name prefix, always under the monitor on
 * tagProperties. Both prefix-clearing methods also first take a named mutex, so only one clear
 * runs at a time. All exceptions are swallowed.
 */
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using Kernel.Clients;
using System.Linq;
using System.Threading;

namespace Kernel.Tag
{
    /// <summary>
    /// ViewerTagManager manage tag list for a viewer.
    /// </summary>
    public partial class ViewerTagManager
    {
        #region Methods

        /// <summary>
        /// Subscribes the changed tag items and releases them afterwards.
        /// </summary>
        /// <param name="c">Object array whose first element is a list of ChangedItemWithTypeServer.</param>
        private static void TagsChanged_CallBack(object c)
        {
            // The state must be an object array holding the list at index 0; any other element
            // type gives a null list and the early return.
            List<ChangedItemWithTypeServer> l = (c as object[])[0] as List<ChangedItemWithTypeServer>;

            if (l == null || l.Count <= 0) return;
            // Items are disposed only after this call returns, and the list is cleared so the
            // caller's reference ends up empty.
            tagsClient.AddPropertyToSubscribe(l.ToArray(), false);

            for (int i = 0; i < l.Count; i++)
                if (l[i] != null)
                {
                    l[i].Dispose();
                    l[i] = null;
                }

            l.Clear();
        }

        /// <summary>
        /// Removes tag subscription.
        /// </summary>
        /// <param name="viewerTag">Key of the subscribed tag.</param>
        public static void RemoveSubscription(TagKey viewerTag)
        {
            bool entered = false;
            try
            {
                // A null key returns before locking, so entered stays false and finally skips
                // Exit.
                if (viewerTag == null) return;

                // Passing entered by ref lets finally release the monitor only when it was really
                // acquired.
                Monitor.Enter(tagProperties, ref entered);
                if (tagProperties.ContainsKey(viewerTag))
                {
                    // If Unsubscribe throws, the catch skips Remove and the key stays in
                    // tagProperties.
                    tagsClient.Unsubscribe(viewerTag.ToString());
                    tagProperties.Remove(viewerTag);
                }
            }
            catch { }//* ignore exceptions
            finally { if (entered) Monitor.Exit(tagProperties); }
        }

        /// <summary>
        /// Clear subscription.
        /// </summary>
        public static void ClearTagSubscription(string name)
        {
            Mutex m = null;
            var locked = true;
            try
            {
                // With initial ownership requested, locked is true only when this call created the
                // mutex; an existing one must be waited for.
                m = new Mutex(true, CLEAR_LOCK_MUTEX_NAME, out locked);

                if (!locked)
                {
                    // Waits at most one second; on timeout nothing is cleared and finally does not
                    // release.
                    locked = m.WaitOne(1000);
                    if (!locked) return;
                }
                // Matching is by prefix, so with s "PUMP" the keys "PUMP", "PUMP[2]" and also
                // "PUMP2" are removed.
                var s = ServiceCommonTypes.Tags.TagKey.FormatTagName(GetFullTagName(name));

                lock (tagProperties)
                {
                    // Matches are collected first because removing from tagProperties while
                    // enumerating its Keys would throw.
                    var temp = new List<TagKey>();
                    foreach (TagKey t in tagProperties.Keys)
                        //* starts with the tag name
                        if (t.Name.StartsWith(s.ToUpper()))
                            temp.Add(t);

                    foreach (TagKey t in temp)
                    {
                        tagsClient.Unsubscribe(t.ToString());
                        tagProperties.Remove(t);
                    }
                }
            }
            catch { }//* ignore exceptions
            finally
            {
                // Releases only an owned mutex; if the constructor threw, m is null and nothing is
                // released.
                if (m != null && locked)
                    m.ReleaseMutex();
            }
        }

        /// <summary>
        /// Clear tags members subscription
        /// </summary>
        public static void ClearTagMembersSubscription(string name)
        {
            Mutex m = null;
            var locked = true;
            try
            {
                m = new Mutex(true, CLEAR_LOCK_MUTEX_NAME, out locked);

                if (!locked)
                {
                    locked = m.WaitOne(1000);
                    if (!locked) return;
                }

                var s = ServiceCommonTypes.Tags.TagKey.FormatTagName(GetFullTagName(name));

                lock (tagProperties)
                {
                    var temp = new List<TagKey>();
                    foreach (TagKey t in tagProperties.Keys)
                        //* indexed member of the tag, except the tag itself and its 0 index
                        if (!t.Name.Equals(s) && t.Name.StartsWith(s.ToUpper()) && t.Name.Contains("[") &&
                            !(t.Name.Contains(";") &&
                            t.Name.Split(new char[] { ';' })[0].Equals(name) && t.Name.Split(new char[] { ';' })[1].Equals("0")))
                            temp.Add(t);

                    foreach (TagKey t in temp)
                    {
                        tagsClient.Unsubscribe(t.ToString());
                        tagProperties.Remove(t);
                    }
                }
            }
            catch { }//* ignore exceptions
            finally
            {
                if (m != null && locked)
                    m.ReleaseMutex();
            }
        }

        #endregion Methods
    }
}
