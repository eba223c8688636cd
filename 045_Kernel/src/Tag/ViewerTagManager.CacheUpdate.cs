/*
 * Keeps the shared static tagProperties cache of viewer system tags in step with values pushed
 * into UpdateViewerTag, and passes tag-catalogue and alarm-limit requests on to the shared
 * tagsClient. Each known viewer tag is stored under its upper-cased name. When a key is missing,
 * the property fetched through GetTagProperty is cached and the incoming value is dropped, so only
 * later calls write values. Every tagsClient call is skipped when tagsClient is null: lookups
 * return a placeholder result and commands do nothing.
 */
using Kernel.Clients;
using ServiceCommonTypes;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.Linq;
using ConfigSuite.Internationalization;

namespace Kernel.Tag
{
    public partial class ViewerTagManager
    {
        /// <summary>
        /// Refreshes one cached viewer system tag from a pushed value. Names not in
        /// TagManager.ViewerSystemTags are ignored, as is any call made before tagProperties
        /// exists.
        /// </summary>
        public static void UpdateViewerTag(string viewerTag, object value)
        {
            if (viewerTag == null || !TagManager.ViewerSystemTags.Contains(viewerTag))
                return;

            // The empty catch swallows every failure, so a bad value leaves the cache as far as it
            // got and the caller never sees an error.
            try
            {
                if (tagProperties == null)
                    return;

                #region Aggiornamento Cache
                if ("CurrentUser" == viewerTag)
                {
                    // The cache key is the upper-cased tag name, while viewerTag itself is matched
                    // case-sensitively against the literal names below.
                    TagKey currentUser = new TagKey("CurrentUser".ToUpper());
                    if (!tagProperties.ContainsKey(currentUser))
                    {
                        ITagProperty currentUserProp = GetTagProperty(currentUser, false);
                        // Checked again after GetTagProperty because Add throws on a duplicate key
                        // if the entry has appeared in the meantime.
                        if (!tagProperties.ContainsKey(currentUser))
                            tagProperties.Add(currentUser, currentUserProp);
                    }
                    else
                        tagProperties[currentUser].Value = value == null ? "" : value.ToString();
                }
                else if ("CurrentUserProfile" == viewerTag)
                {
                    TagKey currentUserProfileKey = new TagKey("CurrentUserProfile".ToUpper());
                    if (!tagProperties.ContainsKey(currentUserProfileKey))
                    {
                        ITagProperty currentUserProfileProp = GetTagProperty(currentUserProfileKey, false);
                        if (!tagProperties.ContainsKey(currentUserProfileKey))
                            tagProperties.Add(currentUserProfileKey, currentUserProfileProp);
                    }
                    else
                        tagProperties[currentUserProfileKey].Value = value == null ? "" : value.ToString();
                }
                else if ("UserActiveTime" == viewerTag)
                {
                    TagKey userActiveTimeKey = new TagKey("UserActiveTime".ToUpper());
                    // This branch also rebuilds the entry when the key holds null, which the other
                    // branches do not check.
                    if (!tagProperties.ContainsKey(userActiveTimeKey) || tagProperties[userActiveTimeKey] == null)
                    {
                        if (tagProperties.ContainsKey(userActiveTimeKey))
                            tagProperties.Remove(userActiveTimeKey);

                        ITagProperty userActiveTimeProp = GetTagProperty(userActiveTimeKey, false);
                        if (!tagProperties.ContainsKey(userActiveTimeKey))
                            tagProperties.Add(userActiveTimeKey, userActiveTimeProp);
                    }
                    else if (value is int)
                        tagProperties[userActiveTimeKey].Value = (int)value;
                    else
                        tagProperties[userActiveTimeKey].Value = 0;
                }
                else if ("UserActivatedTime" == viewerTag)
                {
                    TagKey userActivatedTimeKey = new TagKey("UserActivatedTime".ToUpper());
                    if (!tagProperties.ContainsKey(userActivatedTimeKey))
                    {
                        ITagProperty userActivatedTimeProp = GetTagProperty(userActivatedTimeKey, false);
                        if (!tagProperties.ContainsKey(userActivatedTimeKey))
                            tagProperties.Add(userActivatedTimeKey, userActivatedTimeProp);
                    }
                    else
                    {
                        // Writing MinValue first means that if the conversion below throws, for
                        // example on ticks above DateTime.MaxValue.Ticks, the swallowed exception
                        // leaves MinValue in the entry instead of the old value.
                        tagProperties[userActivatedTimeKey].Value = DateTime.MinValue;

                        // The value is read as DateTime ticks. For example, 0 or -5 gives
                        // DateTime.MinValue, while 638000000000000000 gives the DateTime with that
                        // tick count.
                        if (value is long)
                            tagProperties[userActivatedTimeKey].Value = (long)value <= 0 ? DateTime.MinValue : new DateTime(long.Parse(value.ToString()));
                        else
                            tagProperties[userActivatedTimeKey].Value = DateTime.MinValue;
                    }
                }
                else if ("InactiveTime" == viewerTag)
                {
                    TagKey inactiveTimeKey = new TagKey("InactiveTime".ToUpper());
                    if (!tagProperties.ContainsKey(inactiveTimeKey))
                    {
                        ITagProperty inactiveTimeProp = GetTagProperty(inactiveTimeKey, false);
                        if (!tagProperties.ContainsKey(inactiveTimeKey))
                            tagProperties.Add(inactiveTimeKey, inactiveTimeProp);
                    }
                    else if (value is long && !string.IsNullOrEmpty(CurrentUserName))
                    {
                        long tempo = 0;
                        if ((long)value > 0)
                        {
                            // The value is the tick count of the last activity, and tempo is the
                            // whole seconds since then. For example, ticks from 90.7 seconds ago
                            // give tempo 90.
                            TimeSpan durata = DateTime.Now - new DateTime(long.Parse(value.ToString()));
                            tempo = (int)durata.TotalSeconds;
                        }

                        object previous = tagProperties[inactiveTimeKey].Value;
                        // LastUserInteraction is stamped when the entry moves from 0 to more than
                        // one second. The earlier value only matches when it is boxed as an int,
                        // such as the 0 written by the else branch. The long written below does
                        // not match.
                        if (previous is int && (int)previous == 0 && tempo > 1)
                            LastUserInteraction = DateTime.Now;

                        tagProperties[inactiveTimeKey].Value = tempo;
                    }
                    else
                        tagProperties[inactiveTimeKey].Value = 0;
                }
                else if ("ViewerIP" == viewerTag || "ViewerMachineName" == viewerTag)
                {
                    // Both tags share one branch and use their own name as the key, storing the
                    // value as a string, with null stored as "".
                    TagKey viewerTagKey = new TagKey(viewerTag.ToUpper());
                    if (!tagProperties.ContainsKey(viewerTagKey))
                    {
                        ITagProperty viewerTagProp = GetTagProperty(viewerTagKey, false);
                        if (!tagProperties.ContainsKey(viewerTagKey))
                            tagProperties.Add(viewerTagKey, viewerTagProp);
                    }
                    else
                        tagProperties[viewerTagKey].Value = value == null ? "" : value.ToString();
                }
                #endregion
            }
            catch { }
        }


        public static string[] RetrieveAllTagsName(bool includeSystemTags = true)
        {
            // With no tagsClient, the result is a one-element array holding the engine error text,
            // not an empty array, so callers listing names will show that text as an entry.
            if (tagsClient != null)
                return tagsClient.RetrieveAllTagsName(includeSystemTags);
            else
                return new string[] { StringTable.ViewerTagManager_EngineError };
        }

        /// <summary>
        /// As with the other name lookups, a missing tagsClient gives a one-element array holding
        /// the engine error text.
        /// </summary>
        public static string[] RetrieveAllManagersNames()
        {
            if (tagsClient != null)
                return tagsClient.RetrieveAllManagersNames();
            else
                return new string[] { StringTable.ViewerTagManager_EngineError };
        }

        public static string[] RetrieveTagsNameByManager(string managerName, bool flatTags)
        {
            if (tagsClient != null)
                return tagsClient.RetrieveTagsNameByManager(managerName, flatTags);
            else
                return new string[] { StringTable.ViewerTagManager_EngineError };
        }

        /// <summary>
        /// Without tagsClient this returns an empty dictionary rather than an error entry, so
        /// callers just see no tags.
        /// </summary>
        public static Dictionary<string, string> RetrieveTagsNameTypeByManager(string managerName, bool flatTags)
        {
            if (tagsClient != null)
                return tagsClient.RetrieveTagsNameTypeByManager(managerName, flatTags);
            else
                return new Dictionary<string, string>();
        }

        public static string[] GetManagers()
        {
            if (tagsClient != null)
                return tagsClient.GetManagers();
            else
                return new string[] { StringTable.ViewerTagManager_EngineError };
        }

        public static string[] GetUDTs()
        {
            if (tagsClient != null)
                return tagsClient.GetUDTs();

            return new string[] { StringTable.ViewerTagManager_EngineError };
        }

        /// <summary>
        /// A missing tagsClient makes every manager name count as invalid.
        /// </summary>
        public static bool IsManagerValid(string managerName)
        {
            if (tagsClient != null)
                return tagsClient.IsManagerValid(managerName);

            return false;
        }

        /// <summary>
        /// Without tagsClient this returns silently. This overload sets only the limit and leaves
        /// subscriptions alone.
        /// </summary>
        public static void EnableLoLo(string tag, double limit)
        {
            if (tagsClient == null)
                return;

            tagsClient.EnableLoLo(tag, limit);
        }

        /// <summary>
        /// Passes the limit, alarm message and priority to tagsClient, then removes the tag's
        /// "LoLo" subscription.
        /// </summary>
        public static void EnableLoLo(string tag, double limit, string message, int priority)
        {
            if (tagsClient == null)
                return;

            tagsClient.EnableLoLo(tag, limit, message, priority);
            // The subscription is removed only after tagsClient has accepted the new limit. If
            // EnableLoLo throws, the subscription stays.
            RemoveSubscription(tag, "LoLo");
        }

        public static void DisableLoLo(string tag)
        {
            if (tagsClient == null)
                return;

            tagsClient.DisableLoLo(tag);
        }

        public static void EnableLo(string tag, double limit)
        {
            if (tagsClient == null)
                return;

            tagsClient.EnableLo(tag, limit);
        }

        /// <summary>
        /// Works the same way as the four-argument EnableLoLo, but for the "Lo" limit and its
        /// subscription.
        /// </summary>
        public static void EnableLo(string tag, double limit, string message, int priority)
        {
            if (tagsClient == null)
                return;

            tagsClient.EnableLo(tag, limit, message, priority);
            RemoveSubscription(tag, "Lo");
        }

        public static void DisableLo(string tag)
        {
            if (tagsClient == null)
                return;

            tagsClient.DisableLo(tag);
        }

        /// <summary>
        /// Like the limit-only Lo and LoLo overloads, this forwards to tagsClient and leaves
        /// subscriptions unchanged.
        /// </summary>
        public static void EnableHi(string tag, double limit)
        {
            if (tagsClient == null)
                return;

            tagsClient.EnableHi(tag, limit);
        }
    }
}
