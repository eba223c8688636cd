/*
 * Static members of ViewerTagManager that drop tag subscriptions and look up tag properties in the
 * shared tagProperties collection. Both clear methods first take the named mutex
 * CLEAR_LOCK_MUTEX_NAME and give up silently if it is not free within one second. They then lock
 * tagProperties, gather the matching keys, and only afterwards unsubscribe each one through
 * tagsClient and remove it from tagProperties. ClearTagSubscription takes every key whose name
 * begins with a given name, while ClearTagMembersSubscription takes only bracketed member keys.
 * Every GetTagProperty overload ends in the lookup by TagKey; the string form retries without the
 * bracketed index and turns a complete miss into TagPropertyNotFoundException.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Clients;
using Kernel.Exceptions;
using Kernel.Helpers;
using Kernel.Messages;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Kernel.Tag
{
    public partial class ViewerTagManager
    {
        public static void ClearTagSubscription(string[] names)
        {
            bool mutexWasCreated = true;
            List<TagKey> listTags = new List<TagKey>();
            Mutex mutex = null;
            try
            {
                // initiallyOwned is true, so a call that creates the mutex owns it at once. When
                // the mutex already exists, ownership is not granted and the wait below must
                // acquire it. From here on mutexWasCreated means "this call holds the mutex", and
                // the finally block relies on that.
                mutex = new Mutex(true, CLEAR_LOCK_MUTEX_NAME, out mutexWasCreated);
                if (!mutexWasCreated)
                {
                    mutexWasCreated = mutex.WaitOne(1000);
                    if (!mutexWasCreated)
                    {
                        // Returning here leaves mutexWasCreated false, so the finally block
                        // neither releases the mutex nor exits a monitor that was never entered.
                        return;
                    }
                }

                System.Threading.Monitor.Enter(tagProperties);

                System.Console.WriteLine(">> Clearing Tag Subscription " + String.Concat(names));

                foreach (string name in names)
                {
                    // The match below is a plain prefix test against the upper-cased formatted
                    // name, so "TANK1" also catches "TANK1[0]" and "TANK10".
                    string name2 = TagKey.FormatTagName(GetFullTagName(name));
                    var c = tagProperties.Keys.GetEnumerator();
                    try
                    {
                        while (c.MoveNext())
                        {
                            var item = c.Current;

                            if (item.Name.StartsWith(name2.ToUpper()))
                            {
                                listTags.Add(item);
                            }
                        }
                    }
                    finally
                    {
                        c.Dispose();
                    }
                }

                // Keys are collected first and removed only here, so tagProperties is not changed
                // while its keys are being walked.
                var enumerator = listTags.GetEnumerator();

                try
                {
                    while (enumerator.MoveNext())
                    {
                        TagKey tagKey = enumerator.Current;
                        if (tagKey != null)
                        {
                            tagsClient.Unsubscribe(tagKey.ToString());
                        }
                        else
                        {
                            tagsClient.Unsubscribe(tagKey.Name);
                        }
                        tagProperties.Remove(tagKey);
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }

                System.Console.WriteLine(">> Cleared {0} Tags Subscription ", listTags.Count);
            }
            finally
            {
                // The mutex and the monitor are released together and only when this call acquired
                // the mutex. Exiting the monitor without the mutex would release a lock that was
                // never taken.
                if (mutex != null && mutexWasCreated)
                {
                    mutex.ReleaseMutex();
                    System.Threading.Monitor.Exit(tagProperties);
                }
            }
        }

        /// <summary>
        /// This function allow clear the current tag members events subscriptions
        /// </summary>
        public static void ClearTagMembersSubscription(string[] names)
        {
            bool mutexWasCreated = true;
            List<TagKey> listTags = new List<TagKey>();
            Mutex mutex = null;
            try
            {
                mutex = new Mutex(true, CLEAR_LOCK_MUTEX_NAME, out mutexWasCreated);
                if (!mutexWasCreated)
                {
                    mutexWasCreated = mutex.WaitOne(1000);
                    if (!mutexWasCreated)
                    {
                        return;
                    }
                }

                System.Threading.Monitor.Enter(tagProperties);

                System.Console.WriteLine(">> Clearing Tag Subscription " + String.Concat(names));

                foreach (string name in names)
                {
                    string name2 = TagKey.FormatTagName(GetFullTagName(name));
                    var c = tagProperties.Keys.GetEnumerator();
                    try
                    {
                        while (c.MoveNext())
                        {
                            var item = c.Current;

                            // Keeps keys that extend the formatted name and contain a bracket. The
                            // exact tag itself is never cleared by this method.
                            if (!item.Name.Equals(name2) && item.Name.StartsWith(name2.ToUpper()) && item.Name.Contains("["))
                            {
                                // The Contains(";") test short-circuits before Split(';')[1] is
                                // reached. A key such as "M[3];0" is spared only when the raw
                                // argument was exactly "M[3]"; "M[3];1", or a key without ';', is
                                // cleared.
                                if (!item.Name.Contains(";") || !item.Name.Split(';')[0].Equals(name) || !item.Name.Split(';')[1].Equals("0"))
                                {
                                    listTags.Add(item);
                                }
                            }
                        }
                    }
                    finally
                    {
                        c.Dispose();
                    }
                }

                var enumerator = listTags.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        TagKey tagKey = enumerator.Current;
                        if (tagKey != null)
                        {
                            tagsClient.Unsubscribe(tagKey.ToString());
                        }
                        else
                        {
                            tagsClient.Unsubscribe(tagKey.Name);
                        }
                        tagProperties.Remove(tagKey);
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }

                System.Console.WriteLine(">> Cleared {0} Tags Subscription ", listTags.Count);
            }
            finally
            {
                if (mutex != null && mutexWasCreated)
                {
                    mutex.ReleaseMutex();
                    System.Threading.Monitor.Exit(tagProperties);
                }
            }
        }

        /// <summary>
        /// This function gets the tag property [overload with tag index]
        /// </summary>
        public static ITagProperty GetTagProperty(string name, int index, bool syncSubscription = false)
            => GetTagProperty(new TagKey(name, (byte)index), syncSubscription);

        /// <summary>
        /// The form the screens' logic of another version calls: the three further flags change
        /// nothing in this version's lookup.
        /// </summary>
        public static ITagProperty GetTagProperty(string name, bool syncSubscription, bool flag1, bool flag2, bool flag3)
            => GetTagProperty(name, syncSubscription);

        /// <summary>
        /// This function gets the tag property [overload without tag index]
        /// </summary>
        public static ITagProperty GetTagProperty(string name, bool syncSubscription = false)
        {
            bool searchWithoutIndex = false;
            ITagProperty tag = null;
            string tempName = name;

            try
            {
                // tempName takes the TagKey's name so that the exception reports that form. If the
                // TagKey constructor throws, tempName keeps the raw name.
                TagKey tagKey = new TagKey(name);
                tempName = tagKey.Name;
                tag = GetTagProperty(tagKey, syncSubscription);
                if (string.IsNullOrEmpty(name) == false && tag is null && name.Contains("["))
                {
                    // Strips the bracketed index from the part before ';' and keeps the part after
                    // it, so "Motor[2];1" becomes "Motor;1". A name with '[' but no ';' makes
                    // Split(';')[1] throw, and that ends in the catch below.
                    name = name.Split(';')[0].Remove(name.Split(';')[0].IndexOf("[")) + ";" + name.Split(';')[1];
                    tag = GetTagProperty(new TagKey(name), syncSubscription);
                    if (tag != null)
                    {
                        // The base tag exists but the indexed member does not. The result stays
                        // null, and this flag stops the finally block from throwing.
                        searchWithoutIndex = true;
                        tag = null;
                    }
                }

                return tag;
            }
            catch (Exception ex)
            {
                // Only exceptions with an inner exception are logged, and only the inner stack
                // trace is written.
                if (ex.InnerException != null)
                {
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.Tags, "ViewerTagManager.GetTagProperty: " + ex.InnerException.StackTrace);
                }
                return null;
            }
            finally
            {
                // A throw here replaces both the return in the try and the return null in the
                // catch. Callers get null only for a null or empty name, or when the base tag
                // exists without the requested index; any other miss raises
                // TagPropertyNotFoundException.
                if (!string.IsNullOrEmpty(name) && tag == null && !searchWithoutIndex)
                    throw new TagPropertyNotFoundException(tempName, string.Format(StringTable.GetTagProperty_InvalidTag, tempName));
            }
        }
    }
}
