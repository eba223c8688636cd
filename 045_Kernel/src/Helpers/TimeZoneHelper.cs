using ConfigSuite.ProjectSettings;
using Kernel.Clients;
using System;
using ConfigSuite.RuntimeConfiguration;

namespace Kernel.Helpers
{
    public abstract class TimeZoneHelper
    {
        /// <summary>
        /// The local zone is captured once at type load; later changes to the machine zone are not
        /// picked up.
        /// </summary>
        static TimeZoneHelper()
        {
            CurrentTimeZone = TimeZoneInfo.Local;

        }

        public static DateTime GetDateFromTimeZone(DateTime date)
        {
            if (!Program.IsRuntime)
                return date;

            // The remote zone is fetched once and cached, so only the first call pays for the
            // service call when remote.
            if (CurrentRemoteTimeZone == null)
            {
                if (Program.IsRemote)
                    CurrentRemoteTimeZone = HelpersServiceClients.GetRTTimeZoneInfo();
                else
                    CurrentRemoteTimeZone = TimeZoneInfo.Local;
            }

            // With ShowLocalTime on, unspecified dates are taken as runtime time and UTC dates as
            // UTC, and both are shifted to this machine's zone; otherwise local dates are shifted to the runtime zone. Dates already
            // in the target sense pass through.
            if (ProjectSettingsHandler.CurrentProjectSetting.ShowLocalTime)
            {
                if (date.Kind == DateTimeKind.Local)
                    return date;
                else
                {
                    // MinValue marks an unset date and is kept as is, since shifting it could fall
                    // below the representable range.
                    if (date == DateTime.MinValue)
                        return date;
                    else
                        return TimeZoneInfo.ConvertTime(date, date.Kind == DateTimeKind.Utc ? TimeZoneInfo.Utc : CurrentRemoteTimeZone, CurrentTimeZone);
                }
            }
            else
            {
                if (date.Kind != DateTimeKind.Local)
                    return date;
                else
                {
                    if (CurrentRemoteTimeZone != null)
                        return TimeZoneInfo.ConvertTime(date, CurrentTimeZone, CurrentRemoteTimeZone);
                    else
                        return date;
                }
            }
        }

        static TimeZoneInfo CurrentRemoteTimeZone;
        static TimeZoneInfo CurrentTimeZone;
    }
}
