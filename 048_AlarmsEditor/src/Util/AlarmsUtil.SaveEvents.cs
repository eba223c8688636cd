/*
 * Reads and writes the project-wide event saving settings held in ProjectSettingsHandler.
 * GetEventProperties returns them as strings in a fixed order: save to disk, never delete, days to
 * keep, then the storage kind. SetEventProperties writes the same settings back and chooses file
 * or database storage from whether a connection string is given.
 */
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;
using Kernel.Alarm;
using Kernel.Helpers;
using Kernel.Messages;
using System.Collections.Generic;

namespace AlarmsEditor.Util
{
    public partial class AlarmsUtil
    {
        /// <summary>
        /// Method to get the alarm tag record iformation.
        /// </summary>
        /// <returns></returns>
        public static List<string> GetEventProperties()
        {
            var eventProperties = new List<string>();
            eventProperties.Add(ProjectSettingsHandler.SaveEventsToDisk.ToString());
            eventProperties.Add(ProjectSettingsHandler.NeverDeleteEventsHistory.ToString());
            eventProperties.Add(ProjectSettingsHandler.DaysToKeepEvents.ToString());

            // A file save type gives four entries ending in "Proprietary"; any other gives five,
            // "Database" then the connection string, or "" when none is set.
            if (ProjectSettingsHandler.SaveType == (int)AlarmTypes.File)
            {
                eventProperties.Add("Proprietary");
            }
            else
            {
                eventProperties.Add("Database");

                if (!string.IsNullOrEmpty(ProjectSettingsHandler.DatabaseConnection))
                    eventProperties.Add(ProjectSettingsHandler.DatabaseConnection);
                else
                    eventProperties.Add("");
            }

            return eventProperties;
        }

        public static bool SetEventProperties(bool saveEventsToDisk, bool neverDeleteEventsHistory, int daysToKeepEvents, string databaseConnection)
        {
            bool result;
            string eventMessage;

            try
            {
                // A negative day count is rejected before any setting is written, so nothing
                // changes.
                if (daysToKeepEvents < 0)
                {
                    eventMessage = string.Format(StringTable.SVEvent_SaveEvent_InvalidParameter);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Alarm, eventMessage);

                    return false;
                }

                ProjectSettingsHandler.SaveEventsToDisk = saveEventsToDisk;
                ProjectSettingsHandler.NeverDeleteEventsHistory = neverDeleteEventsHistory;
                ProjectSettingsHandler.DaysToKeepEvents = daysToKeepEvents;

                // Reset to file first so an empty connection switches storage back to file; the
                // stored DatabaseConnection is left as it was.
                ProjectSettingsHandler.SaveType = (int)AlarmTypes.File;

                if (!string.IsNullOrEmpty(databaseConnection))
                {
                    ProjectSettingsHandler.SaveType = (int)AlarmTypes.Database;
                    ProjectSettingsHandler.DatabaseConnection = databaseConnection;
                }

                result = true;
            }
            catch
            {
                // Any exception from the setters gives false, but settings written before it stay
                // changed.
                result = false;
            }

            return result;
        }
    }
}
