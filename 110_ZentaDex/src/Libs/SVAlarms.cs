/*
 * Exposes tag alarm and alarm-history operations as static functions that pick a backend on every
 * call from ViewerTagManager.IsRunning. When that flag is set, tag alarm calls go to
 * ViewerTagManager and alarm-history calls go through a new AlarmServiceClients that is closed
 * before returning. When it is clear, tag alarm calls go to TagManager, alarm-history calls to
 * AlarmsUtil, and group lookups to TagsGroupUtil. The flag is the only shared state and is read
 * fresh each time, so consecutive calls can reach different backends if it changes between them.
 * The CSV export validates its arguments, expands groups into tags, pairs each tag with alarm
 * fields, queries the alarm service for history, and writes one line per history item under a
 * header row.
 */
using AlarmsEditor.Util;
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel;
using Kernel.Alarm;
using Kernel.Clients;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.IO;
using TagsGroupEditor.Util;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace ZentaDex.Libs
{
    /// <summary>
    /// Abstract and made only of static members, so it is never instantiated; callers use the
    /// functions directly. Each exposed function carries a PhiFunctionComments attribute holding a
    /// signature string and a second identifier string.
    /// </summary>
    [PhiSystemLibrary]
    public abstract class SVAlarms
    {

        #region EnableLoLo Functions

        /// <summary>
        /// The full overload forwards limit, message and priority unchanged to whichever manager is
        /// chosen; no range or null check happens here, so any rejection or default handling
        /// belongs to the callee.
        /// </summary>
        [PhiFunctionComments("void EnableLoLo(string tag, double limit, string message, int priority)", "PHIFunctionLibrary_PHITag_EnableLoLo2")]
        public static void EnableLoLo(string tag, double limit, string message, int priority)
        {
            // The test is negated: TagManager receives the call unless the viewer-side manager
            // reports running. The query functions further down test the same flag without
            // negation but send each state to the same backend.
            if (!ViewerTagManager.IsRunning)
            {
                TagManager.EnableLoLo(tag, limit, message, priority);
            }
            else
            {
                ViewerTagManager.EnableLoLo(tag, limit, message, priority);
            }
        }

        /// <summary>
        /// The short overload does not supply a message or priority itself; it calls the matching
        /// two-argument overload of the chosen manager, which decides what those values become.
        /// </summary>
        [PhiFunctionComments("void EnableLoLo(string tag, double limit)", "PHIFunctionLibrary_PHITag_EnableLoLo1")]
        public static void EnableLoLo(string tag, double limit)
        {
            if (!ViewerTagManager.IsRunning)
            {
                TagManager.EnableLoLo(tag, limit);
            }
            else
            {
                ViewerTagManager.EnableLoLo(tag, limit);
            }
        }

        /// <summary>
        /// Disabling needs only the tag name; the limit, message and priority set by an earlier
        /// enable call are not passed back in.
        /// </summary>
        [PhiFunctionComments("void DisableLoLo(string tag)", "PHIFunctionLibrary_PHITag_DisableLoLo")]
        public static void DisableLoLo(string tag)
        {
            if (!ViewerTagManager.IsRunning)
            {
                TagManager.DisableLoLo(tag);
            }
            else
            {
                ViewerTagManager.DisableLoLo(tag);
            }
        }

        #endregion

        #region EnableLo Functions

        /// <summary>
        /// Same routing as the LoLo functions, for the Lo limit; the overloads differ only in
        /// whether message and priority are forwarded.
        /// </summary>
        [PhiFunctionComments("void EnableLo(string tag, double limit, string message, int priority)", "PHIFunctionLibrary_PHITag_EnableLo2")]
        public static void EnableLo(string tag, double limit, string message, int priority)
        {
            if (!ViewerTagManager.IsRunning)
            {
                TagManager.EnableLo(tag, limit, message, priority);
            }
            else
            {
                ViewerTagManager.EnableLo(tag, limit, message, priority);
            }
        }

        [PhiFunctionComments("void EnableLo(string tag, double limit)", "PHIFunctionLibrary_PHITag_EnableLo1")]
        public static void EnableLo(string tag, double limit)
        {
            if (!ViewerTagManager.IsRunning)
            {
                TagManager.EnableLo(tag, limit);
            }
            else
            {
                ViewerTagManager.EnableLo(tag, limit);
            }
        }

        /// <summary>
        /// Disables the Lo alarm only; any LoLo alarm on the same tag is left to its own disable
        /// function.
        /// </summary>
        [PhiFunctionComments("void DisableLo(string tag)", "PHIFunctionLibrary_PHITag_DisableLo")]
        public static void DisableLo(string tag)
        {
            if (!ViewerTagManager.IsRunning)
            {
                TagManager.DisableLo(tag);
            }
            else
            {
                ViewerTagManager.DisableLo(tag);
            }
        }

        #endregion

        #region EnableHiHi Functions

        /// <summary>
        /// Same routing pattern for the HiHi limit; limit is forwarded as a double with no
        /// comparison against other limits on the tag.
        /// </summary>
        [PhiFunctionComments("void EnableHiHi(string tag, double limit, string message, int priority)", "PHIFunctionLibrary_PHITag_EnableHiHi2")]
        public static void EnableHiHi(string tag, double limit, string message, int priority)
        {
            if (!ViewerTagManager.IsRunning)
            {
                TagManager.EnableHiHi(tag, limit, message, priority);
            }
            else
            {
                ViewerTagManager.EnableHiHi(tag, limit, message, priority);
            }
        }

        [PhiFunctionComments("void EnableHiHi(string tag, double limit)", "PHIFunctionLibrary_PHITag_EnableHiHi1")]
        public static void EnableHiHi(string tag, double limit)
        {
            if (!ViewerTagManager.IsRunning)
            {
                TagManager.EnableHiHi(tag, limit);
            }
            else
            {
                ViewerTagManager.EnableHiHi(tag, limit);
            }
        }

        /// <summary>
        /// Disables the HiHi alarm on the named tag through whichever manager is selected.
        /// </summary>
        [PhiFunctionComments("void DisableHiHi(string tag)", "PHIFunctionLibrary_PHITag_DisableHiHi")]
        public static void DisableHiHi(string tag)
        {
            if (!ViewerTagManager.IsRunning)
            {
                TagManager.DisableHiHi(tag);
            }
            else
            {
                ViewerTagManager.DisableHiHi(tag);
            }
        }

        #endregion

        #region EnableHi Functions

        /// <summary>
        /// Same routing pattern for the Hi limit; enabling Hi here does not touch HiHi, Lo or LoLo
        /// settings.
        /// </summary>
        [PhiFunctionComments("void EnableHi(string tag, double limit, string message, int priority)", "PHIFunctionLibrary_PHITag_EnableHi2")]
        public static void EnableHi(string tag, double limit, string message, int priority)
        {
            if (!ViewerTagManager.IsRunning)
            {
                TagManager.EnableHi(tag, limit, message, priority);
            }
            else
            {
                ViewerTagManager.EnableHi(tag, limit, message, priority);
            }
        }

        [PhiFunctionComments("void EnableHi(string tag, double limit)", "PHIFunctionLibrary_PHITag_EnableHi1")]
        public static void EnableHi(string tag, double limit)
        {
            if (!ViewerTagManager.IsRunning)
            {
                TagManager.EnableHi(tag, limit);
            }
            else
            {
                ViewerTagManager.EnableHi(tag, limit);
            }
        }

        /// <summary>
        /// Disables the Hi alarm on the named tag through whichever manager is selected.
        /// </summary>
        [PhiFunctionComments("void DisableHi(string tag)", "PHIFunctionLibrary_PHITag_DisableHi")]
        public static void DisableHi(string tag)
        {
            if (!ViewerTagManager.IsRunning)
            {
                TagManager.DisableHi(tag);
            }
            else
            {
                ViewerTagManager.DisableHi(tag);
            }
        }

        #endregion

        #region Enable/DisableDeviation Functions

        /// <summary>
        /// Variance and timeToLevelUp are forwarded as given, so zero or negative values reach the
        /// manager unchanged; their units and meaning are decided there.
        /// </summary>
        [PhiFunctionComments("void EnableDeviation(string tag, double variance, int timeToLevelUp, string message, int priority)", "PHIFunctionLibrary_PHITag_EnableDeviation1")]
        public static void EnableDeviation(string tag, double variance, int timeToLevelUp, string message, int priority)
        {
            if (!ViewerTagManager.IsRunning)
            {
                TagManager.EnableDeviation(tag, variance, timeToLevelUp, message, priority);
            }
            else
            {
                ViewerTagManager.EnableDeviation(tag, variance, timeToLevelUp, message, priority);
            }
        }

        /// <summary>
        /// Deviation without message or priority; the chosen manager's three-argument overload
        /// supplies whatever it uses for the omitted values.
        /// </summary>
        [PhiFunctionComments("void EnableDeviation(string tag, double variance, int timeToLevelUp)", "PHIFunctionLibrary_PHITag_EnableDeviation2")]
        public static void EnableDeviation(string tag, double variance, int timeToLevelUp)
        {
            if (!ViewerTagManager.IsRunning)
            {
                TagManager.EnableDeviation(tag, variance, timeToLevelUp);
            }
            else
            {
                ViewerTagManager.EnableDeviation(tag, variance, timeToLevelUp);
            }
        }

        /// <summary>
        /// Removes the deviation alarm from the tag via the selected manager.
        /// </summary>
        [PhiFunctionComments("void DisableDeviation(string tag)", "PHIFunctionLibrary_PHITag_DisableDeviation")]
        public static void DisableDeviation(string tag)
        {
            if (!ViewerTagManager.IsRunning)
            {
                TagManager.DisableDeviation(tag);
            }
            else
            {
                ViewerTagManager.DisableDeviation(tag);
            }
        }

        #endregion

        #region Enable/DisableFreeze Functions

        /// <summary>
        /// Deadband and time are passed straight through; this wrapper does no validation, so a
        /// zero time or negative deadband is handled, or rejected, by the manager.
        /// </summary>
        [PhiFunctionComments("void EnableFreeze(string tag, double deadband, int time, string message, int priority)", "PHIFunctionLibrary_PHITag_EnableFreeze2")]
        public static void EnableFreeze(string tag, double deadband, int time, string message, int priority)
        {
            if (!ViewerTagManager.IsRunning)
            {
                TagManager.EnableFreeze(tag, deadband, time, message, priority);
            }
            else
            {
                ViewerTagManager.EnableFreeze(tag, deadband, time, message, priority);
            }
        }

        /// <summary>
        /// Freeze without message or priority; the omitted values are left to the manager's
        /// overload.
        /// </summary>
        [PhiFunctionComments("void EnableFreeze(string tag, double deadband, int time)", "PHIFunctionLibrary_PHITag_EnableFreeze1")]
        public static void EnableFreeze(string tag, double deadband, int time)
        {
            if (!ViewerTagManager.IsRunning)
            {
                TagManager.EnableFreeze(tag, deadband, time);
            }
            else
            {
                ViewerTagManager.EnableFreeze(tag, deadband, time);
            }
        }

        /// <summary>
        /// Removes the freeze alarm from the tag via the selected manager.
        /// </summary>
        [PhiFunctionComments("void DisableFreeze(string tag)", "PHIFunctionLibrary_PHITag_DisableFreeze")]
        public static void DisableFreeze(string tag)
        {
            if (!ViewerTagManager.IsRunning)
            {
                TagManager.DisableFreeze(tag);
            }
            else
            {
                ViewerTagManager.DisableFreeze(tag);
            }
        }

        #endregion

        #region Enable/DisableWatchDog Functions

        /// <summary>
        /// The watchdog takes only a time and no limit or deadband; time is an int forwarded
        /// without checks.
        /// </summary>
        [PhiFunctionComments("void EnableWatchDog(string tag, int time, string message, int priority)", "PHIFunctionLibrary_PHITag_EnableWatchDog2")]
        public static void EnableWatchDog(string tag, int time, string message, int priority)
        {
            if (!ViewerTagManager.IsRunning)
            {
                TagManager.EnableWatchDog(tag, time, message, priority);
            }
            else
            {
                ViewerTagManager.EnableWatchDog(tag, time, message, priority);
            }
        }

        /// <summary>
        /// Watchdog without message or priority, forwarded to the manager's two-argument overload.
        /// </summary>
        [PhiFunctionComments("void EnableWatchDog(string tag, int time)", "PHIFunctionLibrary_PHITag_EnableWatchDog1")]
        public static void EnableWatchDog(string tag, int time)
        {
            if (!ViewerTagManager.IsRunning)
            {
                TagManager.EnableWatchDog(tag, time);
            }
            else
            {
                ViewerTagManager.EnableWatchDog(tag, time);
            }
        }

        /// <summary>
        /// Removes the watchdog alarm from the tag via the selected manager.
        /// </summary>
        [PhiFunctionComments("void DisableWatchDog(string tag)", "PHIFunctionLibrary_PHITag_DisableWatchDog")]
        public static void DisableWatchDog(string tag)
        {
            if (!ViewerTagManager.IsRunning)
            {
                TagManager.DisableWatchDog(tag);
            }
            else
            {
                ViewerTagManager.DisableWatchDog(tag);
            }
        }

        #endregion

        #region Enable/DisableBoolean Functions

        /// <summary>
        /// True and False are separate alarms with separate enable and disable functions; enabling
        /// one here does not disable or change the other.
        /// </summary>
        [PhiFunctionComments("void EnableBooleanTrue(string tag, string message, int priority)", "PHIFunctionLibrary_PHITag_EnableBooleanTrue2")]
        public static void EnableBooleanTrue(string tag, string message, int priority)
        {
            if (!ViewerTagManager.IsRunning)
            {
                TagManager.EnableBooleanTrue(tag, message, priority);
            }
            else
            {
                ViewerTagManager.EnableBooleanTrue(tag, message, priority);
            }
        }

        /// <summary>
        /// Enables the alarm for the False state with its own message and priority, independent of
        /// any True alarm on the same tag.
        /// </summary>
        [PhiFunctionComments("void EnableBooleanFalse(string tag, string message, int priority)", "PHIFunctionLibrary_PHITag_EnableBooleanFalse2")]
        public static void EnableBooleanFalse(string tag, string message, int priority)
        {
            if (!ViewerTagManager.IsRunning)
            {
                TagManager.EnableBooleanFalse(tag, message, priority);
            }
            else
            {
                ViewerTagManager.EnableBooleanFalse(tag, message, priority);
            }
        }

        /// <summary>
        /// Tag-only overloads leave message and priority to the manager's single-argument
        /// overloads.
        /// </summary>
        [PhiFunctionComments("void EnableBooleanTrue(string tag)", "PHIFunctionLibrary_PHITag_EnableBooleanTrue1")]
        public static void EnableBooleanTrue(string tag)
        {
            if (!ViewerTagManager.IsRunning)
            {
                TagManager.EnableBooleanTrue(tag);
            }
            else
            {
                ViewerTagManager.EnableBooleanTrue(tag);
            }
        }

        [PhiFunctionComments("void EnableBooleanFalse(string tag)", "PHIFunctionLibrary_PHITag_EnableBooleanFalse1")]
        public static void EnableBooleanFalse(string tag)
        {
            if (!ViewerTagManager.IsRunning)
            {
                TagManager.EnableBooleanFalse(tag);
            }
            else
            {
                ViewerTagManager.EnableBooleanFalse(tag);
            }
        }

        /// <summary>
        /// Each disable function removes only its own state's alarm, so both must be called to
        /// clear True and False alarms from a tag.
        /// </summary>
        [PhiFunctionComments("void DisableBooleanTrue(string tag)", "PHIFunctionLibrary_PHITag_DisableBooleanTrue")]
        public static void DisableBooleanTrue(string tag)
        {
            if (!ViewerTagManager.IsRunning)
            {
                TagManager.DisableBooleanTrue(tag);
            }
            else
            {
                ViewerTagManager.DisableBooleanTrue(tag);
            }
        }

        [PhiFunctionComments("void DisableBooleanFalse(string tag)", "PHIFunctionLibrary_PHITag_DisableBooleanFalse")]
        public static void DisableBooleanFalse(string tag)
        {
            if (!ViewerTagManager.IsRunning)
            {
                TagManager.DisableBooleanFalse(tag);
            }
            else
            {
                ViewerTagManager.DisableBooleanFalse(tag);
            }
        }

        #endregion

        #region Get Functions

        /// <summary>
        /// The no-argument form is the filtered overload with startDate null, types null and state
        /// 0, so a call here gives the same result as GetAllAlarmedTags(null, null, 0).
        /// </summary>
        [PhiFunctionComments("List<string> GetAllAlarmedTags()", "PHIFunctionLibrary_PHIAlarm_GetAllAlarmedTags")]
        public static List<string> GetAllAlarmedTags()
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.GetAllAlarmedTags(null, null, 0);
            }
            return TagManager.GetAllAlarmedTags(null, null, 0);
        }

        /// <summary>
        /// The attribute text shows a plain DateTime, but the parameter is nullable so callers can
        /// pass null for no start date; all three filters go to the manager unchanged.
        /// </summary>
        [PhiFunctionComments("List<string> GetAllAlarmedTags(DateTime startDate, List<string> types, int state)", "PHIFunctionLibrary_PHIAlarm_GetAllAlarmedTags1")]
        public static List<string> GetAllAlarmedTags(DateTime? startDate, List<string> types, int state)
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.GetAllAlarmedTags(startDate, types, state);
            }
            return TagManager.GetAllAlarmedTags(startDate, types, state);
        }

        /// <summary>
        /// Unfiltered form of the acknowledged-tag query, using the same null, null, 0 arguments as
        /// the alarmed-tag query.
        /// </summary>
        [PhiFunctionComments("List<string> GetAllAcknowledgedTags()", "PHIFunctionLibrary_PHIAlarm_GetAllAcknowledgedTags")]
        public static List<string> GetAllAcknowledgedTags()
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.GetAllAcknowledgedTags(null, null, 0);
            }
            return TagManager.GetAllAcknowledgedTags(null, null, 0);
        }

        /// <summary>
        /// Filtered acknowledged-tag query; how types and state narrow the list is decided by the
        /// chosen manager.
        /// </summary>
        [PhiFunctionComments("List<string> GetAllAcknowledgedTags(DateTime startDate, List<string> types, int state)", "PHIFunctionLibrary_PHIAlarm_GetAllAcknowledgedTags1")]
        public static List<string> GetAllAcknowledgedTags(DateTime? startDate, List<string> types, int state)
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.GetAllAcknowledgedTags(startDate, types, state);
            }
            return TagManager.GetAllAcknowledgedTags(startDate, types, state);
        }

        /// <summary>
        /// Unfiltered form of the normalized-tag query with null, null, 0 arguments.
        /// </summary>
        [PhiFunctionComments("List<string> GetAllNormalizedTags()", "PHIFunctionLibrary_PHIAlarm_GetAllNormalizedTags")]
        public static List<string> GetAllNormalizedTags()
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.GetAllNormalizedTags(null, null, 0);
            }
            return TagManager.GetAllNormalizedTags(null, null, 0);
        }

        /// <summary>
        /// Filtered normalized-tag query passed straight to the chosen manager.
        /// </summary>
        [PhiFunctionComments("List<string> GetAllNormalizedTags(DateTime startDate, List<string> types, int state)", "PHIFunctionLibrary_PHIAlarm_GetAllNormalizedTags1")]
        public static List<string> GetAllNormalizedTags(DateTime? startDate, List<string> types, int state)
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.GetAllNormalizedTags(startDate, types, state);
            }
            return TagManager.GetAllNormalizedTags(startDate, types, state);
        }

        /// <summary>
        /// Returns the count from the manager directly rather than counting the list from
        /// GetAllAlarmedTags, so no list is built here.
        /// </summary>
        [PhiFunctionComments("int GetAlarmedTagsNumber()", "PHIFunctionLibrary_PHIAlarm_GetAlarmedTagsNumber")]
        public static int GetAlarmedTagsNumber()
        {
            // A typed nullable local carries the null start date, giving the same arguments as the
            // list queries.
            DateTime? startDate = null;
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.GetAlarmedTagsNumber(startDate, null, 0);
            }
            return TagManager.GetAlarmedTagsNumber(startDate, null, 0);
        }

        /// <summary>
        /// Filtered count; the three filters are forwarded unchanged, as in the matching list
        /// query.
        /// </summary>
        [PhiFunctionComments("int GetAlarmedTagsNumber(DateTime startDate, List<string> types, int state)", "PHIFunctionLibrary_PHIAlarm_GetAlarmedTagsNumber1")]
        public static int GetAlarmedTagsNumber(DateTime? startDate, List<string> types, int state)
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.GetAlarmedTagsNumber(startDate, types, state);
            }
            return TagManager.GetAlarmedTagsNumber(startDate, types, state);
        }

        /// <summary>
        /// Unfiltered acknowledged count built the same way as the alarmed count.
        /// </summary>
        [PhiFunctionComments("int GetAcknowledgedTagsNumber()", "PHIFunctionLibrary_PHIAlarm_GetAcknowledgedTagsNumber")]
        public static int GetAcknowledgedTagsNumber()
        {
            DateTime? startDate = null;
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.GetAcknowledgedTagsNumber(startDate, null, 0);
            }
            return TagManager.GetAcknowledgedTagsNumber(startDate, null, 0);
        }

        /// <summary>
        /// Filtered acknowledged count forwarded unchanged.
        /// </summary>
        [PhiFunctionComments("int GetAcknowledgedTagsNumber(DateTime startDate, List<string> types, int state)", "PHIFunctionLibrary_PHIAlarm_GetAcknowledgedTagsNumber1")]
        public static int GetAcknowledgedTagsNumber(DateTime? startDate, List<string> types, int state)
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.GetAcknowledgedTagsNumber(startDate, types, state);
            }
            return TagManager.GetAcknowledgedTagsNumber(startDate, types, state);
        }

        /// <summary>
        /// Unfiltered normalized count with null start date, null types and state 0.
        /// </summary>
        [PhiFunctionComments("int GetNormalizedTagsNumber()", "PHIFunctionLibrary_PHIAlarm_GetNormalizedTagsNumber")]
        public static int GetNormalizedTagsNumber()
        {
            DateTime? startDate = null;
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.GetNormalizedTagsNumber(startDate, null, 0);
            }
            return TagManager.GetNormalizedTagsNumber(startDate, null, 0);
        }

        /// <summary>
        /// Filtered normalized count forwarded unchanged.
        /// </summary>
        [PhiFunctionComments("int GetNormalizedTagsNumber(DateTime startDate, List<string> types, int state)", "PHIFunctionLibrary_PHIAlarm_GetNormalizedTagsNumber1")]
        public static int GetNormalizedTagsNumber(DateTime? startDate, List<string> types, int state)
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.GetNormalizedTagsNumber(startDate, types, state);
            }
            return TagManager.GetNormalizedTagsNumber(startDate, types, state);
        }

        /// <summary>
        /// Returns whatever status string the manager produces for the tag and alarm type; no
        /// parsing or mapping happens here.
        /// </summary>
        [PhiFunctionComments("string GetTagAlarmStatus(string tagName, string type)", "PHIFunctionLibrary_PHIAlarm_GetTagAlarmStatus")]
        public static string GetTagAlarmStatus(string tagName, string type)
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.GetTagAlarmStatus(tagName, type);
            }
            return TagManager.GetTagAlarmStatus(tagName, type);
        }

        /// <summary>
        /// State is an int passed through; the manager decides which state values are valid and
        /// what list they produce.
        /// </summary>
        [PhiFunctionComments("List<string> GetTagAlarmsByState(string tagName, int state)", "PHIFunctionLibrary_PHIAlarm_GetTagAlarmsByState")]
        public static List<string> GetTagAlarmsByState(string tagName, int state)
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.GetTagAlarmsByState(tagName, state);
            }
            return TagManager.GetTagAlarmsByState(tagName, state);
        }

        /// <summary>
        /// The attribute text names the parameter type while the code names it types; the whole
        /// list is forwarded, so the manager decides what an empty or null list acknowledges.
        /// </summary>
        [PhiFunctionComments("void Ack(string tagName, List<string> type)", "PHIFunctionLibrary_PHIAlarm_Ack")]
        public static void Ack(string tagName, List<string> types)
        {
            // The branches are written in the opposite order from the enable functions, but the
            // flag still selects ViewerTagManager when set and TagManager otherwise.
            if (ViewerTagManager.IsRunning)
            {
                ViewerTagManager.Ack(tagName, types);
            }
            else
            {
                TagManager.Ack(tagName, types);
            }
        }

        #endregion

        #region SVAlarm Functions

        /// <summary>
        /// The alarm-history functions have no PhiFunctionComments attribute. When the flag is set,
        /// each call creates its own service client, uses it for one request and closes it, so no
        /// connection is cached between calls.
        /// </summary>
        public static List<string> GetAlarmHistoryTagsList(string alarmName)
        {
            if (ViewerTagManager.IsRunning)
            {
                AlarmServiceClients alarmServiceClient =
                    new AlarmServiceClients();

                List<string> tagList = alarmServiceClient.GetAlarmHistoryTagsList(alarmName);

                alarmServiceClient.Close();

                return tagList;
            }

            // Without the viewer-side manager running, AlarmsUtil reads the history tag list
            // directly.
            return AlarmsUtil.GetAlarmHistoryTagsList(alarmName);
        }

        /// <summary>
        /// Same client-per-call pattern, returning the header list for the named alarm history.
        /// </summary>
        public static List<string> GetAlarmHistoryHeader(string alarmName)
        {
            if (ViewerTagManager.IsRunning)
            {
                AlarmServiceClients alarmServiceClient =
                    new AlarmServiceClients();

                List<string> headerList = alarmServiceClient.GetAlarmHistoryHeader(alarmName);

                alarmServiceClient.Close();

                return headerList;
            }

            return AlarmsUtil.GetAlarmHistoryHeader(alarmName);
        }

        /// <summary>
        /// Returns the property list for one tag inside one alarm history, from the service when
        /// running or from AlarmsUtil otherwise.
        /// </summary>
        public static List<string> GetAlarmHistoryTagProperties(string alarmName, string tagName)
        {
            if (ViewerTagManager.IsRunning)
            {
                AlarmServiceClients alarmServiceClient =
                    new AlarmServiceClients();

                List<string> tagPropertiesList = alarmServiceClient.GetAlarmHistoryTagProperties(alarmName, tagName);

                alarmServiceClient.Close();

                return tagPropertiesList;
            }

            return AlarmsUtil.GetAlarmHistoryTagProperties(alarmName, tagName);
        }

        /// <summary>
        /// Void counterpart to GetAlarmHistoryHeader; the connection item string is passed
        /// unchanged to the service or to AlarmsUtil, and no success flag comes back.
        /// </summary>
        public static void SetAlarmHistoryHeader(string alarmName, string connectionItem)
        {
            if (ViewerTagManager.IsRunning)
            {
                AlarmServiceClients alarmServiceClient = new AlarmServiceClients();
                alarmServiceClient.SetAlarmHistoryHeader(alarmName, connectionItem);
                alarmServiceClient.Close();
            }
            else
            {
                AlarmsUtil.SetAlarmHistoryHeader(alarmName, connectionItem);
            }
        }

        /// <summary>
        /// Delegates with an empty connection item, so both Create overloads reach the same backend
        /// call.
        /// </summary>
        public static bool Create(string alarmName)
        {
            return Create(alarmName, "");
        }

        public static bool Create(string alarmName, string connectionItem)
        {
            // The false default is replaced in either branch; it only documents the result type
            // before the backend answers.
            bool saved = false;

            if (ViewerTagManager.IsRunning)
            {
                AlarmServiceClients alarmServiceClient = new AlarmServiceClients();
                saved = alarmServiceClient.Create(alarmName, connectionItem);
                alarmServiceClient.Close();
            }
            else
            {
                saved = AlarmsUtil.Create(alarmName, connectionItem);
            }

            return saved;
        }

        /// <summary>
        /// Returns the backend's success flag for removing the named alarm history.
        /// </summary>
        public static bool Delete(string alarmName)
        {
            bool saved = false;

            if (ViewerTagManager.IsRunning)
            {
                AlarmServiceClients alarmServiceClient = new AlarmServiceClients();
                saved = alarmServiceClient.Delete(alarmName);
                alarmServiceClient.Close();
            }
            else
            {
                saved = AlarmsUtil.Delete(alarmName);
            }

            return saved;
        }

        /// <summary>
        /// Entry point of a chain: this overload adds neverDelete false and daysToKeep 1, the next
        /// wraps the tag into a dictionary, and the last one picks the backend.
        /// </summary>
        public static bool UpdateTags(string alarmName, string tagName, List<int> types)
        {
            return UpdateTags(alarmName, tagName, types, false, 1);
        }

        public static bool UpdateTags(string alarmName, string tagName, List<int> types, bool neverDelete, int daysToKeep)
        {
            // A one-entry dictionary lets single-tag updates share the multi-tag path;
            // Dictionary.Add throws ArgumentNullException if tagName is null.
            var tags = new Dictionary<string, List<int>>();
            tags.Add(tagName, types);
            return UpdateTags(alarmName, tags, neverDelete, daysToKeep);
        }

        /// <summary>
        /// Dictionary form with the same defaults as the single-tag form, neverDelete false and
        /// daysToKeep 1.
        /// </summary>
        public static bool UpdateTags(string alarmName, Dictionary<string, List<int>> tags)
        {
            return UpdateTags(alarmName, tags, false, 1);
        }

        /// <summary>
        /// All UpdateTags overloads end here. The dictionary maps each tag name to its list of int
        /// types and is forwarded whole, so the backend decides how existing entries and empty type
        /// lists are handled.
        /// </summary>
        public static bool UpdateTags(string alarmName, Dictionary<string, List<int>> tags, bool neverDelete, int daysToKeep)
        {
            if (ViewerTagManager.IsRunning)
            {
                AlarmServiceClients alarmServiceClient = new AlarmServiceClients();
                bool saved = alarmServiceClient.UpdateTags(alarmName, tags, neverDelete, daysToKeep);
                alarmServiceClient.Close();

                return saved;
            }
            return AlarmsUtil.UpdateTags(alarmName, tags, neverDelete, daysToKeep);
        }

        /// <summary>
        /// Wraps the single name in a one-element list so both RemoveTags forms share the backend
        /// call below.
        /// </summary>
        public static bool RemoveTags(string alarmName, string tagName)
        {
            return RemoveTags(alarmName, new List<string>() { tagName });
        }

        /// <summary>
        /// Returns the backend's success flag; the list is passed whole, so duplicates or unknown
        /// names are handled by the service or AlarmsUtil.
        /// </summary>
        public static bool RemoveTags(string alarmName, List<string> tagNames)
        {
            if (ViewerTagManager.IsRunning)
            {
                AlarmServiceClients alarmServiceClient = new AlarmServiceClients();
                bool saved = alarmServiceClient.RemoveTags(alarmName, tagNames);
                alarmServiceClient.Close();

                return saved;
            }
            return AlarmsUtil.RemoveTags(alarmName, tagNames);
        }
        #endregion

        #region Export to CSV
        /// <summary>
        /// Builds the alarm-history query and returns the raw items, or null on any exception
        /// because the catch swallows everything. The tags list passed in is extended in place with
        /// tags from the groups, so the caller sees those additions afterwards.
        /// </summary>
        public static AlarmHistItem[] GetAlarmsToCsv(string filePath, List<string> tags, List<string> groups, List<string> alarmTypes, List<int> priorities, DateTime start, DateTime end)
        {
            // Null stays the failure signal; a successful query can still return an empty array,
            // which ExportAlarmsToCsv treats as success.
            AlarmHistItem[] alarms = null;
            try
            {
                // Type names are matched case-insensitively against the mapping keys. A null
                // alarmTypes makes this constructor throw, which the catch turns into a null
                // result; ExportAlarmsToCsv replaces nulls with empty lists before calling.
                HashSet<string> alarmTypesNames = new HashSet<string>(alarmTypes, StringComparer.OrdinalIgnoreCase);

                if (groups.Count > 0)
                {
                    foreach (string groupName in groups)
                    {
                        // Group members come from the viewer-side manager when it is running and
                        // from TagsGroupUtil otherwise; the false argument is forwarded unchanged
                        // to both.
                        var tagsFromGroup = ViewerTagManager.IsRunning ? ViewerTagManager.GetTagsFromGroup(groupName, false) :
                                                                           TagsGroupUtil.GetTagsFromGroup(groupName, false);

                        foreach (string tagName in tagsFromGroup)
                        {
                            // Contains uses the default case-sensitive string comparison, so "T1"
                            // from a group is skipped if "T1" is already listed, but "t1" is added
                            // as a separate tag.
                            if (!tags.Contains(tagName))
                            {
                                tags.Add(tagName);
                            }
                        }
                    }
                }

                // Builds every tag and alarm-field pair. For example, with tags T1 and T2 and no
                // alarm types given, each entry of Constants.AlarmFieldsMappings is paired with T1
                // and then with T2.
                var tagsAndFields = new List<Tuple<string, AlarmFields>>();
                foreach (string tag in tags)
                {
                    foreach (KeyValuePair<string, AlarmFields> pair in Constants.AlarmFieldsMappings)
                    {
                        // An empty alarmTypes list means no type filter, so every mapping is
                        // included; otherwise only mappings whose key is in the set are kept.
                        if (alarmTypes.Count == 0 || alarmTypesNames.Contains(pair.Key))
                        {
                            tagsAndFields.Add(new Tuple<string, AlarmFields>(tag, pair.Value));
                        }
                    }
                }

                // The filter gains a Priority entry only when priorities were given; with an empty
                // list the history is not filtered by priority.
                AlarmHistFilter filter = new AlarmHistFilter();

                if (priorities.Count > 0)
                {
                    // Priorities are boxed into a List<object> because the filter dictionary
                    // stores object lists.
                    var filterPriorities = new List<object>();
                    foreach (int p in priorities)
                        filterPriorities.Add(p);
                    filter.Filters.Add("Priority", filterPriorities);
                }

                // This query always goes through the service client, whatever the IsRunning flag
                // says, unlike the other history functions that fall back to AlarmsUtil.
                AlarmServiceClients alarmServiceClient = new AlarmServiceClients();
                alarms = alarmServiceClient.getAlarmHistory(tagsAndFields, start, end, 97847, filter);
                alarmServiceClient.Close();
            }
            catch
            {
                //ignored
            }

            // Callers must check for null before iterating; the export does so and returns false.
            return alarms;
        }

        /// <summary>
        /// Returns false on an empty path, a non-.csv path, a failed history query, or any
        /// exception while writing; each failure except the failed query is logged. Null list
        /// arguments become empty lists before the query.
        /// </summary>
        [PhiFunctionComments("bool ExportAlarmsToCsv(string filePath, List<string> tags, List<string> groups, List<string> alarmTypes, List<int> priorities, DateTime start, DateTime end, bool downloadWeb = false)", "SVFunctionLibrary_SVAlarms_ExportAlarmsToCsv")]
        public static bool ExportAlarmsToCsv(string filePath, List<string> tags, List<string> groups, List<string> alarmTypes, List<int> priorities, DateTime start, DateTime end, bool downloadWeb = false)
        {
            // Checked first so the ToUpper call below never runs on a null path.
            if (string.IsNullOrEmpty(filePath))
            {
                // Logged under the FunctionLibrary source, while the wrong-extension case below is
                // logged under System.
                string msg = String.Format(StringTable.SVAlarm_ExportAlarmsToCsv_InvalidParam_Empty, "filePath", "SVAlarms.ExportAlarmsToCsv");
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.FunctionLibrary, msg);
                return false;
            }
            // ToUpper makes the check case-insensitive: "out.csv" and "OUT.Csv" pass, while
            // "out.csv.bak" or "out" fail.
            if (!filePath.ToUpper().EndsWith(".CSV"))
            {
                string msg = String.Format(StringTable.SVAlarm_ExportAlarmsToCsv_InvalidParam_WrongExtension, "filePath", "SVAlarms.ExportAlarmsToCsv");
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, msg);
                return false;
            }

            // Replacing nulls gives the no-filter meaning downstream: empty groups adds no tags,
            // empty alarmTypes keeps every type, and empty priorities adds no priority filter.
            // With both tags and groups empty there are no tag and field pairs to query.
            if (tags == null)
            {
                tags = new List<string>();
            }
            if (groups == null)
            {
                groups = new List<string>();
            }
            if (alarmTypes == null)
            {
                alarmTypes = new List<string>();
            }
            if (priorities == null)
            {
                priorities = new List<int>();
            }

            // History is fetched before the existing file is touched, so a failed query returns
            // false and leaves any earlier export at filePath as it was.
            AlarmHistItem[] alarmsHist = GetAlarmsToCsv(filePath, tags, groups, alarmTypes, priorities, start, end);

            // Null covers every failure inside GetAlarmsToCsv, since that method swallows its
            // exceptions; nothing is logged for it here.
            if (alarmsHist == null)
            {
                return false;
            }

            try
            {
                // An existing file is removed so the new export fully replaces it.
                if (File.Exists(filePath))
                    File.Delete(filePath);

                using (var writer = File.CreateText(filePath))
                {
                    // Header and data lines share the project's export separator.
                    // Constants.CsvAlarmsHeaders must stay in the same order and count as the
                    // fields produced by ConvertToCsvLineFields, or columns will not line up.
                    string separator = ProjectSettingsHandler.ExportSeparator;
                    string alarmHeader = string.Join(separator, Constants.CsvAlarmsHeaders);
                    writer.WriteLine(alarmHeader);

                    foreach (AlarmHistItem item in alarmsHist)
                    {
                        // Each history item supplies its own field array, joined with the
                        // separator; values are written as their string forms with no quoting
                        // added here.
                        object[] fields = item.ConvertToCsvLineFields(null);
                        writer.WriteLine(string.Join(separator, fields));
                    }
                }
                // Returned only after the using block has disposed the writer, so the file is
                // flushed and closed on success.
                return true;
            }
            catch (Exception e)
            {
                // Any write or delete exception is logged with its message only and reported to
                // the caller as false.
                string msg = String.Format(StringTable.SVAlarm_ExportAlarmsToCsv_Exception, e.Message);
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.FunctionLibrary, msg);
                return false;
            }
        }

        /// <summary>
        /// Passes null alarm types and priorities, which become empty lists, so every alarm type
        /// and every priority is exported for the given time range.
        /// </summary>
        [PhiFunctionComments("bool ExportAlarmsToCsv(string filePath, List<string> tags, List<string> groups, DateTime start, DateTime end)", "SVFunctionLibrary_SVAlarms_ExportAlarmsToCsv1")]
        public static bool ExportAlarmsToCsv(string filePath, List<string> tags, List<string> groups, DateTime start, DateTime end)
        {
            return ExportAlarmsToCsv(filePath, tags, groups, null, null, start, end);
        }

        [PhiFunctionComments("bool ExportAlarmsToCsv(string filePath, List<string> tags, List<string> groups)", "SVFunctionLibrary_SVAlarms_ExportAlarmsToCsv2")]
        public static bool ExportAlarmsToCsv(string filePath, List<string> tags, List<string> groups)
        {
            // Uses a window from 100 years before now to 100 years after now, so in practice every
            // stored history item for the tags and groups is exported; DateTime.Now is read
            // separately for each bound.
            return ExportAlarmsToCsv(filePath, tags, groups, null, null, DateTime.Now.AddYears(-100), DateTime.Now.AddYears(100));
        }

        #endregion

    }
}
