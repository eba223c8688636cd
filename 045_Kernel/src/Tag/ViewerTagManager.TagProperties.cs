/*
 * Resolves and caches tag property objects for viewers, and forwards other tag queries and edits
 * to the engine client. Properties live in the shared `tagProperties` dictionary, keyed by
 * `TagKey`. A missing key is subscribed through `tagsClient` only while `CanAddSubscriptions`
 * allows it. Dynamic vector size properties are built from the client's subscription result,
 * cached, then registered with `AddPropertyToSubscribe`, all under a `Monitor` lock on that
 * dictionary. Several forwarding methods return an empty or engine-error result when there is no
 * client, while others call it directly. Removing a vector element is serialized by a named mutex
 * built from the vector name and the process GUID.
 */
using Kernel.Clients;
using Kernel.Helpers;
using Kernel.Messages;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using ServiceCommonTypes.Tags;
using System.Text.Json;
using System;
using System.Linq;

namespace Kernel.Tag
{
    public partial class ViewerTagManager
    {
        /// <summary>
        /// Returns the cached property when the key is already present; otherwise subscribes
        /// through `AddTagProperty`. A null key, disallowed subscriptions, a failed add or any
        /// exception all end in null.
        /// </summary>
        public static ITagProperty GetTagProperty(TagKey tagKey, bool syncSubscription = false)
        {
            try
            {
                if (tagKey == null)
                {
                    return null;
                }

                // Verify already subscribed properties
                if (tagProperties.ContainsKey(tagKey))
                {
                    return tagProperties[tagKey];
                }

                if (CanAddSubscriptions)
                {
                    // AddTagProperty is expected to insert the key into the cache when it
                    // returns true; the indexer below throws otherwise, and the catch turns that
                    // into null.
                    if (!AddTagProperty(tagKey, syncSubscription))
                        return null;

                    return tagProperties[tagKey];
                }
            }
            catch (Exception e)
            {
                // Only an inner exception's stack trace is logged; every exception falls through
                // to the shared null return below.
                if (e.InnerException != null)
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Tags, "ViewerTagManager.GetTagProperty: " + e.InnerException.StackTrace);
                }
            }

            return null;
        }

        /// <summary>
        /// Unlike the other overloads, the result is keyed by an int. It is null when subscriptions
        /// are disallowed or the download throws.
        /// </summary>
        public static Dictionary<int, ITagProperty> GetTagProperties(string name, List<byte> propertiesIndexes)
        {
            try
            {
                if (CanAddSubscriptions)
                {
                    return DownloadTags(name, propertiesIndexes);
                }
            }
            catch (Exception e)
            {
                if (e.InnerException != null)
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Tags, "ViewerTagManager.GetTagProperties: " + e.InnerException.StackTrace);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null when subscriptions are disallowed or `DownloadTags` throws, so callers must
        /// handle null rather than an empty dictionary.
        /// </summary>
        public static Dictionary<TagKey, ITagProperty> GetTagsProperties(List<string> names)
        {
            try
            {
                if (CanAddSubscriptions)
                {
                    return DownloadTags(names);
                }
            }
            catch (Exception e)
            {
                if (e.InnerException != null)
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Tags, "ViewerTagManager.GetTagProperties: " + e.InnerException.StackTrace);
                }
            }

            return null;
        }

        /// <summary>
        /// Same null contract as the single-list overload; `properties` limits which property
        /// indexes are downloaded for each name.
        /// </summary>
        public static Dictionary<TagKey, ITagProperty> GetTagsProperties(List<string> names, List<byte> properties)
        {
            try
            {
                if (CanAddSubscriptions)
                {
                    return DownloadTags(names, properties);
                }
            }
            catch (Exception e)
            {
                if (e.InnerException != null)
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Tags, "ViewerTagManager.GetTagProperties: " + e.InnerException.StackTrace);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the property holding the size of dynamic vector `name`, subscribing it on first
        /// use. The key is built from the name the client reports for the size property, not from
        /// `name` itself.
        /// </summary>
        public static ITagProperty GetDynamicVectorSize(string name)
        {
            TagKey tagKey = null;
            ITagProperty res = null;

            // This guard is needed because `Monitor.Enter` on a null object throws before the try
            // body runs.
            if (tagsClient == null || tagProperties == null)
            {
                return null;
            }

            try
            {
                // Lock engine access
                Monitor.Enter(tagProperties);

                tagKey = new TagKey(tagsClient.GetSizePropertyName(name));

                if (!tagProperties.ContainsKey(tagKey))
                {
                    // An empty size property name means there is nothing to subscribe, so `res`
                    // stays null and nothing is cached.
                    if (!string.IsNullOrEmpty(tagKey.Name))
                    {
                        // Subscribe vector size property and return corresponding property object
                        res = CreateTagPropertyFromChangedItemWithType(tagsClient.SubscribeDynamicSize(name), tagKey);
                        // The property is cached and then registered with the client while the
                        // lock is still held, so no other caller can add the same key in between.
                        tagProperties.Add(tagKey, res);
                        tagsClient.AddPropertyToSubscribe(tagKey.Name, tagKey.PropertyIndex);
                    }
                }
                else
                {
                    res = tagProperties[tagKey];
                }

                tagKey = null;
            }
            catch
            {
                // Any client error or a cast failure in `CreateTagPropertyFromChangedItemWithType`
                // yields null. A duplicate-key error cannot arise here because `ContainsKey` was
                // checked under the same lock.
                res = null;
            }
            finally
            {
                if (tagProperties != null)
                {
                    Monitor.Exit(tagProperties);
                }
            }

            return res;
        }

        /// <summary>
        /// Subscribes the size property of every dynamic tag the runtime reports. Newly subscribed
        /// properties are always returned; already-cached ones only when `returnSubscribedProps` is
        /// true. For names A and B where A's size key is cached and the flag is false, the list
        /// holds only B's property. There is no catch, so exceptions reach the caller after the
        /// lock is released.
        /// </summary>
        public static List<ITagProperty> SubscribeDynamicVectorsSizes(bool returnSubscribedProps, bool retrieveDatatype)
        {
            List<ITagProperty> lstToReturn = new List<ITagProperty>();
            TagKey tagKey = null;
            try
            {
                // Lock engine access
                Monitor.Enter(tagProperties);

                // Retrieve runtime dynamic tags names
                string[] names = tagsClient.RetrieveDynamicTagsNames(retrieveDatatype);

                if (names != null)
                {
                    ITagProperty prop = null;

                    foreach (string name in names)
                    {
                        // Subscribe vector size property and return corresponding property object
                        tagKey = new TagKey(tagsClient.GetSizePropertyName(name));
                        // Names whose size property name is empty are skipped without being cached
                        // or returned.
                        if (!string.IsNullOrEmpty(tagKey.Name))
                        {
                            if (!tagProperties.ContainsKey(tagKey))
                            {
                                prop = CreateTagPropertyFromChangedItemWithType(tagsClient.SubscribeDynamicSize(name), tagKey);
                                tagProperties.Add(tagKey, prop);
                                tagsClient.AddPropertyToSubscribe(tagKey.Name, tagKey.PropertyIndex);
                                lstToReturn.Add(prop);
                            }
                            else
                            {
                                if (returnSubscribedProps)
                                {
                                    lstToReturn.Add(tagProperties[tagKey]);
                                }
                            }
                        }
                        tagKey = null;
                    }
                }
            }
            finally
            {
                Monitor.Exit(tagProperties);
            }

            return lstToReturn;
        }

        /// <summary>
        /// Returns the cached properties of a dynamic vector and its elements. `ToList` copies
        /// them, so the caller can iterate the result after the lock is released.
        /// </summary>
        public static List<ITagProperty> GetSubscribedDynamicVectorMembers(string dynamicVectorName)
        {
            List<ITagProperty> lstToRet = new List<ITagProperty>();

            try
            {
                // Lock engine access
                Monitor.Enter(tagProperties);

                // This matches the vector's own entry and any cached key whose name starts with the
                // vector name followed by "[", ignoring case. For "Vec", keys "Vec", "Vec[0]" and
                // "vec[2].Field" all match.
                lstToRet = tagProperties.Where(entry => entry.Key.Name == dynamicVectorName || (entry.Key.Name != null && entry.Key.Name.StartsWith(dynamicVectorName + "[", StringComparison.OrdinalIgnoreCase))).Select(entry => entry.Value).ToList();
            }
            finally
            {
                Monitor.Exit(tagProperties);
            }

            return lstToRet;
        }

        /// <summary>
        /// Casts the client's boxed result; an object of any other type throws
        /// `InvalidCastException`. The key is stored as given.
        /// </summary>
        static ITagProperty CreateTagPropertyFromChangedItemWithType(object item, object key)
        {
            ChangedItemWithTypeServer chTmp = (ChangedItemWithTypeServer)item;
            return new TagProperty(key, (EnumTagType)chTmp.Type, chTmp.PropertyIndex, chTmp.Value);
        }

        /// <summary>
        /// Same as the typed variant, but for download items; key and type are passed straight into
        /// the new `TagProperty`.
        /// </summary>
        static ITagProperty CreateTagPropertyFromChangedItemDownload(object item, object key)
        {
            ChangedItemDownload chTmp = (ChangedItemDownload)item;
            return new TagProperty(key, (EnumTagType)chTmp.Type, chTmp.PropertyIndex, chTmp.Value);
        }

        /// <summary>
        /// Formats the client's answer with `TagKey.FormatTagName`; with no client the result is an
        /// empty string.
        /// </summary>
        public static string GetPropertyFromName(string tagName)
        {
            if (tagsClient != null)
            {
                return TagKey.FormatTagName(tagsClient.GetPropertyFromName(tagName));
            }

            return "";
        }

        public static string[] GetTagValues(string tagName, string members = "")
        {
            if (tagsClient != null)
            {
                return tagsClient.GetTagValues(tagName, members);
            }
            else
            {
                return new string[] { };
            }
        }

        public static string[] GetTagMembers(string tagName)
        {
            if (tagsClient != null)
            {
                return tagsClient.GetTagMembers(tagName);
            }

            return new string[] { };
        }

        /// <summary>
        /// Expands a tag depth-first into its leaf member names. A tag with no members yields
        /// itself. If T has members T.a and T.b, and only T.b has a member T.b.x, the result is
        /// [T.a, T.b.x]. With no client, `GetTagMembers` returns an empty array, so the result is
        /// just [tagName].
        /// </summary>
        static public List<string> GetTagAllMembers(string tagName)
        {
            List<string> lst = new List<string>();
            string[] vals = GetTagMembers(tagName);

            if (vals.Length != 0)
            {
                foreach (string st in vals)
                {
                    lst.AddRange(GetTagAllMembers(st));
                }
            }
            else
            {
                lst.Add(tagName);
            }
            return lst;
        }

        /// <summary>
        /// The tag's values are used as tag names. An empty dictionary is returned when there is no
        /// client; otherwise the result follows `GetTagsProperties` and can be null.
        /// </summary>
        public static Dictionary<TagKey, ITagProperty> GetTagsPropertiesFromTagName(string tagName)
        {
            List<string> names = GetTagValues(tagName, "").ToList<string>();

            if (tagsClient == null)
            {
                return new Dictionary<TagKey, ITagProperty>();
            }

            return GetTagsProperties(names);
        }

        /// <summary>
        /// Returns an empty index array when no client exists.
        /// </summary>
        public static int[] GetAlarmPropsIndex(string tagName, string prop)
        {
            if (tagsClient != null)
            {
                return tagsClient.GetAlarmPropsIndex(tagName, prop);
            }
            return new int[0];
        }

        /// <summary>
        /// Returns an empty string when no client exists.
        /// </summary>
        public static string GetTagType(string tagName)
        {
            if (tagsClient != null)
            {
                return tagsClient.GetTagType(tagName);
            }
            return "";
        }

        /// <summary>
        /// Requires `tagsClient` to be set; there is no null guard, so a missing client throws
        /// `NullReferenceException`.
        /// </summary>
        public static void ChangeTagProperty(string propertyName, object value)
        {
            tagsClient.ChangeTagProperty(propertyName, value);
        }

        public static void ChangeTagProperty(Dictionary<string, object> properties)
        {
            tagsClient.ChangeTagProperty(properties);
        }

        /// <summary>
        /// Requires `tagsClient`; the returned int is whatever the client reports.
        /// </summary>
        public static int AddTagToDynamicVector(string vectorName, Dictionary<string, object> properties, bool canPauseUnpause = true, bool canSaveManager = true)
        {
            return tagsClient.AddTagToDynamicVector(vectorName, properties, canPauseUnpause, canSaveManager);
        }

        /// <summary>
        /// Removes one element of a dynamic vector while holding a named mutex for that vector. The
        /// mutex is requested as initially owned. If it already existed, `WaitOne` acquires it, so
        /// `ReleaseMutex` in the finally block always releases a held mutex.
        /// </summary>
        public static void RemoveTagFromDynamicVector(string vectorName, int index, bool isRemovingTun, bool canPauseUnpause = true)
        {
            Mutex m = null;
            string mutexName = vectorName + RuntimeConfiguration.Program.ProcessGuid;
            bool first;
            try
            {
                m = new Mutex(true, mutexName, out first);
                if (!first)
                {
                    m.WaitOne();
                }

                int originalLength = GetTagSize(vectorName, 0);

                // The index is checked against the size at dimension 0. For a size of 3, indexes 0
                // to 2 are removed, while 3 or -1 only log an error.
                if (index < originalLength && index >= 0)
                {
                    tagsClient.RemoveTagFromDynamicVector(vectorName, index, isRemovingTun, canPauseUnpause);
                }
                else
                {
                    MessageData message = new MessageData(String.Format(StringTable.RemoveDynamicVector_InvalidIndex, vectorName), "");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, message);
                }
            }
            finally
            {
                // If the mutex constructor throws, `m` stays null and no release is attempted.
                if (m != null)
                {
                    m.ReleaseMutex();
                    m = null;
                }
            }
        }

        /// <summary>
        /// Requires `tagsClient`; there is no null guard.
        /// </summary>
        public static int DynamicLength(string tagName)
        {
            return tagsClient.DynamicLength(tagName);
        }

        /// <summary>
        /// Defaults to dimension 1. Removal and clearing pass 0 for their size check.
        /// </summary>
        public static int GetTagSize(string tagName, int dim = 1)
        {
            return tagsClient.GetTagSize(tagName, dim);
        }

        /// <summary>
        /// An empty vector skips the client call entirely.
        /// </summary>
        public static void ClearDynamicVector(string vectorName, bool isRemovingTun, bool canPauseUnpause = true)
        {
            if (GetTagSize(vectorName, 0) > 0)
            {
                tagsClient.ClearDynamicVector(vectorName, isRemovingTun, canPauseUnpause);
            }
        }

        /// <summary>
        /// Requires `tagsClient`; each array is returned exactly as the client produced it.
        /// </summary>
        public static MultiTagViewerRowConfig[] GetMTVRowConfiguration(string dataSource, string[] columnsPaths)
        {
            return tagsClient.GetMTVRowConfiguration(dataSource, columnsPaths);
        }

        public static string[] GetMTVColumnsFields(string dataSource, string[] columnsPaths)
        {
            return tagsClient.GetMTVColumnsFields(dataSource, columnsPaths);
        }

        public static List<TagPickerFeederItem> RetrieveFeederItems()
        {
            return tagsClient.RetrieveFeederItems();
        }

        public static string GetFullTagName(string tagName)
        {
            return tagsClient.GetFullTagName(tagName);
        }

        /// <summary>
        /// Returns the client's validation text; with no client it returns the engine-error text
        /// instead.
        /// </summary>
        public static string IsValidTag(string tagName, string type, bool adressesITag, bool acceptTagIndex, bool acceptsScreenTag, bool acceptsDynamicVector)
        {
            if (tagsClient != null)
            {
                return tagsClient.IsValidTag(tagName, type, adressesITag, acceptTagIndex, acceptsScreenTag, acceptsDynamicVector);
            }

            return StringTable.ViewerTagManager_EngineError;
        }

        /// <summary>
        /// With no client, the array holds the single engine-error string, so callers cannot tell
        /// it from a real name by length alone.
        /// </summary>
        public static string[] GetChartCategoryTagNames(string tagName)
        {
            if (tagsClient != null)
            {
                return tagsClient.GetChartCategoryTagNames(tagName);
            }

            return new string[] { StringTable.ViewerTagManager_EngineError };
        }

        /// <summary>
        /// Same fallback as the category names: a one-element array holding the engine-error text.
        /// </summary>
        public static string[] GetChartValuesName(string tagName, int chartType, string serieName)
        {
            if (tagsClient != null)
            {
                return tagsClient.GetChartValuesName(tagName, chartType, serieName);
            }

            return new string[] { StringTable.ViewerTagManager_EngineError };
        }
    }
}
