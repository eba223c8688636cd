/*
 * Forwards alarm setup and queries for tags to the shared tagsClient, as static members of
 * ViewerTagManager. Each alarm kind has enable and disable methods, and some of them first drop
 * this manager's subscriptions for that alarm on the tag. Those drops go through the private
 * RemoveSubscription, which maps an alarm name such as "HiHi" to a pair of TagKey removals: the
 * alarm event and its clear event. The two query methods at the end return tagsClient's lists
 * unchanged.
 */
using Kernel.Clients;
using ServiceCommonTypes;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;

namespace Kernel.Tag
{
    public partial class ViewerTagManager
    {
        #region HandleAlarm Subscriptions

        /// <summary>
        /// The local Hi and HICLEAR subscriptions for the tag are removed before the client is
        /// asked to enable the alarm. If tagsClient.EnableHi throws, those subscriptions stay
        /// removed.
        /// </summary>
        public static void EnableHi(string tag, double limit, string message, int priority)
        {
            RemoveSubscription(tag, "Hi");
            tagsClient.EnableHi(tag, limit, message, priority);
        }

        /// <summary>
        /// Disabling also drops the tag's HI and HICLEAR subscriptions, so nothing stays subscribed
        /// to events of an alarm that is now off.
        /// </summary>
        public static void DisableHi(string tag)
        {
            RemoveSubscription(tag, "Hi");
            tagsClient.DisableHi(tag);
        }

        /// <summary>
        /// This overload forwards the limit only and leaves local HiHi subscriptions in place. The
        /// overload below, which takes message and priority, clears them first.
        /// </summary>
        public static void EnableHiHi(string tag, double limit)
        {
            tagsClient.EnableHiHi(tag, limit);
        }

        public static void EnableHiHi(string tag, double limit, string message, int priority)
        {
            RemoveSubscription(tag, "HiHi");
            tagsClient.EnableHiHi(tag, limit, message, priority);
        }

        public static void DisableHiHi(string tag)
        {
            RemoveSubscription(tag, "HiHi");
            tagsClient.DisableHiHi(tag);
        }

        /// <summary>
        /// Like the short HiHi overload, this forwards directly without touching local Deviation
        /// subscriptions.
        /// </summary>
        public static void EnableDeviation(string tag, double variance, int timeToLevelUp)
        {
            tagsClient.EnableDeviation(tag, variance, timeToLevelUp);
        }

        public static void EnableDeviation(string tag, double variance, int timeToLevelUp, string message, int priority)
        {
            RemoveSubscription(tag, "Deviation");
            tagsClient.EnableDeviation(tag, variance, timeToLevelUp, message, priority);
        }

        /// <summary>
        /// This forwards only and leaves the DEVIATION and DEVIATIONCLEAR subscriptions in place.
        /// DisableWatchDog, DisableFreeze and both Boolean disables below do the same.
        /// </summary>
        public static void DisableDeviation(string tag)
        {
            tagsClient.DisableDeviation(tag);
        }

        public static void EnableWatchDog(string tag, int time)
        {
            tagsClient.EnableWatchDog(tag, time);
        }

        public static void EnableWatchDog(string tag, int time, string message, int priority)
        {
            RemoveSubscription(tag, "WatchDog");
            tagsClient.EnableWatchDog(tag, time, message, priority);
        }

        public static void DisableWatchDog(string tag)
        {
            tagsClient.DisableWatchDog(tag);
        }

        public static void EnableFreeze(string tag, double deadband, int time)
        {
            tagsClient.EnableFreeze(tag, deadband, time);
        }

        public static void EnableFreeze(string tag, double deadband, int time, string message, int priority)
        {
            RemoveSubscription(tag, "Freeze");
            tagsClient.EnableFreeze(tag, deadband, time, message, priority);
        }

        public static void DisableFreeze(string tag)
        {
            tagsClient.DisableFreeze(tag);
        }

        /// <summary>
        /// This forwards only. The True subscriptions are cleared by the message and priority
        /// overload alone.
        /// </summary>
        public static void EnableBooleanTrue(string tag)
        {
            tagsClient.EnableBooleanTrue(tag);
        }

        public static void EnableBooleanTrue(string tag, string message, int priority)
        {
            RemoveSubscription(tag, "True");
            tagsClient.EnableBooleanTrue(tag, message, priority);
        }

        public static void DisableBooleanTrue(string tag)
        {
            tagsClient.DisableBooleanTrue(tag);
        }

        /// <summary>
        /// Here both overloads clear the False subscriptions, whereas for the other alarm types
        /// only the overload taking message and priority does.
        /// </summary>
        public static void EnableBooleanFalse(string tag)
        {
            RemoveSubscription(tag, "False");
            tagsClient.EnableBooleanFalse(tag);
        }

        public static void EnableBooleanFalse(string tag, string message, int priority)
        {
            RemoveSubscription(tag, "False");
            tagsClient.EnableBooleanFalse(tag, message, priority);
        }

        public static void DisableBooleanFalse(string tag)
        {
            tagsClient.DisableBooleanFalse(tag);
        }

        #endregion HandleAlarm Subscriptions

        /// <summary>
        /// Both parameters are typed object, so an alarmType that is null or not a string gives a
        /// null length, matches no case, and the call does nothing. tag is cast to string only once
        /// a name matches, so a non-string tag throws InvalidCastException only for a recognised
        /// alarm name.
        /// </summary>
        private static void RemoveSubscription(object tag, object alarmType)
        {
            // The switch branches on name length first, then on the first character where several
            // names share a length, and ends with an exact string comparison. Example: "HiHi" has
            // length 4 and starts with 'H', so it passes the check against "HiHi" and removes HIHI
            // and HIHICLEAR.
            switch ((alarmType as string)?.Length)
            {
                // Length 2 covers "Hi" and "Lo". A two-letter string with the right first letter
                // but a different second letter, such as "Ho", fails the exact comparison and
                // removes nothing.
                case 2:
                    switch (((string)alarmType)[0])
                    {
                        case 'H':
                            if ((string)alarmType == "Hi")
                            {
                                RemoveSubscription(new TagKey((string)tag, TagEvent.HI));
                                RemoveSubscription(new TagKey((string)tag, TagEvent.HICLEAR));
                            }
                            break;

                        case 'L':
                            if ((string)alarmType == "Lo")
                            {
                                RemoveSubscription(new TagKey((string)tag, TagEvent.LO));
                                RemoveSubscription(new TagKey((string)tag, TagEvent.LOCLEAR));
                            }
                            break;
                    }
                    break;

                // Length 4 holds "HiHi", "LoLo" and "True", which the switch tells apart by their
                // first letters 'H', 'L' and 'T'.
                case 4:
                    switch (((string)alarmType)[0])
                    {
                        case 'H':
                            if ((string)alarmType == "HiHi")
                            {
                                RemoveSubscription(new TagKey((string)tag, TagEvent.HIHI));
                                RemoveSubscription(new TagKey((string)tag, TagEvent.HIHICLEAR));
                            }
                            break;

                        case 'L':
                            if ((string)alarmType == "LoLo")
                            {
                                RemoveSubscription(new TagKey((string)tag, TagEvent.LOLO));
                                RemoveSubscription(new TagKey((string)tag, TagEvent.LOLOCLEAR));
                            }
                            break;

                        case 'T':
                            if ((string)alarmType == "True")
                            {
                                RemoveSubscription(new TagKey((string)tag, TagEvent.TRUE));
                                RemoveSubscription(new TagKey((string)tag, TagEvent.TRUECLEAR));
                            }
                            break;
                    }
                    break;

                // The names of length 5 and above are each the only one of their length, so an
                // exact comparison alone picks the case.
                case 5:
                    if ((string)alarmType == "False")
                    {
                        RemoveSubscription(new TagKey((string)tag, TagEvent.FALSE));
                        RemoveSubscription(new TagKey((string)tag, TagEvent.FALSECLEAR));
                    }
                    break;

                case 6:
                    if ((string)alarmType == "Freeze")
                    {
                        RemoveSubscription(new TagKey((string)tag, TagEvent.FREEZE));
                        RemoveSubscription(new TagKey((string)tag, TagEvent.FREEZECLEAR));
                    }
                    break;

                case 8:
                    if ((string)alarmType == "WatchDog")
                    {
                        RemoveSubscription(new TagKey((string)tag, TagEvent.WATCHDOG));
                        RemoveSubscription(new TagKey((string)tag, TagEvent.WATCHDOGCLEAR));
                    }
                    break;

                case 9:
                    if ((string)alarmType == "Deviation")
                    {
                        RemoveSubscription(new TagKey((string)tag, TagEvent.DEVIATION));
                        RemoveSubscription(new TagKey((string)tag, TagEvent.DEVIATIONCLEAR));
                    }
                    break;
            }
        }

        /// <summary>
        /// The call is passed through unchanged. startDate may be null, and how types and state are
        /// read is left to tagsClient.
        /// </summary>
        public static List<string> GetAllAlarmedTags(DateTime? startDate, List<string> types, int state)
        {
            return tagsClient.GetAllAlarmedTags(startDate, types, state);
        }

        /// <summary>
        /// This mirrors GetAllAlarmedTags for acknowledged tags and passes startDate, types and
        /// state through as they are.
        /// </summary>
        public static List<string> GetAllAcknowledgedTags(DateTime? startDate, List<string> types, int state)
        {
            return tagsClient.GetAllAcknowledgedTags(startDate, types, state);
        }
    }
}
