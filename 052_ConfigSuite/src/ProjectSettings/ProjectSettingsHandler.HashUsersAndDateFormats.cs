/*
 * Exposes the current project setting through static members and keeps an MD5 check value over its
 * engineering-access fields. RegenerateHashCode builds that value from the in-memory setting, and
 * ValidateHashCode rebuilds it from the raw project file, so both must join the same three fields
 * in the same order. Getters fall back to defaults or null while CurrentProjectSetting is null.
 * Setters for the users domain, local-time display and time zone persist through
 * saveProjectSettings, while the format setters only update memory; the time-format setter also
 * raises an update event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using ConfigSuite.Configuration;
using ConfigSuite.Configuration.Environment;
using ConfigSuite.Security;

namespace ConfigSuite.ProjectSettings;

public abstract partial class ProjectSettingsHandler
{
    /// <summary>
    /// Returns false when there is no project path, no file or no loaded setting. It returns true
    /// when the file has no closing EPHC tag, and otherwise only when the hash rebuilt from the
    /// file text equals the stored HashCode.
    /// </summary>
    public static bool ValidateHashCode()
    {
        var path = sProjectFile;
        if (string.IsNullOrEmpty(path))
            return false;
        if (!File.Exists(path))
            return false;
        if (CurrentProjectSetting == null)
            return false;

        try
        {
            var text = File.ReadAllText(path);
            // The same double-quote to single-quote replacement is applied to the whole text
            // before any offsets are taken.
            text = text.Replace("\"", "'");
            // Each added number is the length of its opening tag (for example,
            // "<HasEngineeringAccess>" is 22 characters), so each index lands on the first
            // character of the tag's content.
            var num1 = text.IndexOf("<HasEngineeringAccess>") + 22;
            var num3 = text.IndexOf("<EngineeringAccessPassword>") + 27;
            var num5 = text.IndexOf("<EPHC>") + 6;
            var num2 = text.IndexOf("</HasEngineeringAccess>");
            var num4 = text.IndexOf("</EngineeringAccessPassword>");
            var num6 = text.IndexOf("</EPHC>");
            if (num6 < 0)
                return true;

            // A missing tag leaves a negative start or length here, and the resulting exception is
            // caught below, so the method returns false.
            var boolString = text.Substring(num1, num2 - num1);
            var strToHash = text.Substring(num3, num4 - num3);
            var str = text.Substring(num5, num6 - num5);
            // The order is the lowercased flag, then the password, then the EPHC value, the same
            // order RegenerateHashCode uses. For example, a flag of "True", password "abc" and
            // EPHC "1" hash "trueabc1".
            var hashCode = GetMD5(MD5.Create(), string.Concat(boolString.ToLower(), strToHash, str));
            if (CurrentProjectSetting.HashCode.Equals(hashCode))
                return true;
        }
        catch
        {
        }

        return false;
    }

    public static void RegenerateHashCode()
    {
        if (CurrentProjectSetting == null)
            return;

        // bool.ToString gives "True" or "False", and lowercasing it matches the lowercased flag
        // text that ValidateHashCode reads from the file.
        var strToHash = CurrentProjectSetting.GetHasEngineeringAccess().ToString().ToLower();
        strToHash += CurrentProjectSetting.GetEngineeringAccessPassword();
        strToHash += CurrentProjectSetting.EPHC;

        CurrentProjectSetting.HashCode = GetMD5(MD5.Create(), strToHash);
    }

    public static string HashCode
    {
        get
        {
            if (CurrentProjectSetting != null)
                return CurrentProjectSetting.HashCode;
            return null;
        }

        set
        {
            if (CurrentProjectSetting == null)
                return;
            CurrentProjectSetting.HashCode = value;
        }
    }

    public static string Guid
    {
        get
        {
            if (CurrentProjectSetting != null)
                return CurrentProjectSetting.Guid;
            return null;
        }

        set
        {
            if (CurrentProjectSetting == null)
                return;
            CurrentProjectSetting.Guid = value;
        }
    }

    public static string UsersDomain
    {
        get
        {
            if (CurrentProjectSetting != null && CurrentProjectSetting.UsersDomain != null)
                return CurrentProjectSetting.UsersDomain;
            return "";
        }

        set
        {
            // Nothing is saved when there is no setting or the value is unchanged, so repeated
            // assignments do not rewrite the project.
            if (CurrentProjectSetting == null || !(CurrentProjectSetting.UsersDomain != value))
                return;
            CurrentProjectSetting.UsersDomain = value;
            saveProjectSettings();
        }
    }

    public static ReadOnlyCollection<User> Users
    {
        get
        {
            if (CurrentProjectSetting != null)
                return CurrentProjectSetting.Users;
            return null;
        }
    }

    public static ReadOnlyCollection<Profile> UserProfiles
    {
        get
        {
            if (CurrentProjectSetting != null)
                return CurrentProjectSetting.UserProfiles;
            return null;
        }
    }

    public static List<Profile> CopyProfiles
    {
        get
        {
            if (CurrentProjectSetting != null)
                return CurrentProjectSetting.CopyProfiles;
            return new List<Profile>();
        }
    }

    public static string DateFormat
    {
        get
        {
            if (CurrentProjectSetting != null)
                return CurrentProjectSetting.DateFormat;

            // With no setting loaded, the culture's short date pattern is used only if
            // DateTimeSetting lists it. Otherwise the fixed US pattern is returned.
            var supportedDateFormatValues = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;
            var supportedDateFormatValues2 = DateTimeSetting.SupportedDateFormatValues;
            if (supportedDateFormatValues2 != null && supportedDateFormatValues2.Contains(supportedDateFormatValues))
                return supportedDateFormatValues;
            return "MM/dd/yyyy";
        }

        set
        {
            if (string.IsNullOrEmpty(value) || !(value != CurrentProjectSetting.DateFormat))
                return;
            CurrentProjectSetting.DateFormat = value;
        }
    }

    public static string DateSeparator
    {
        get
        {
            if (CurrentProjectSetting != null)
                return CurrentProjectSetting.DateSeparator;
            return "/";
        }

        set
        {
            if (string.IsNullOrEmpty(value) || !(value != CurrentProjectSetting.DateSeparator))
                return;
            CurrentProjectSetting.DateSeparator = value;
        }
    }

    public static string HourFormat
    {
        get
        {
            // Any lowercase 'h' selects 12-hour output. For example, "h:mm tt" gives "hh" and
            // "HH:mm:ss" gives "HH".
            if (TimeFormat.Contains('h'))
                return "hh";
            return "HH";
        }
    }

    public static string YearFormat
    {
        get
        {
            // Only exactly two 'y' characters give "yy". For example, "dd/MM/yy" gives "yy", while
            // "dd/MM/yyyy" (four) or three 'y' characters give "yyyy".
            if (DateFormat.Count(c => c == 'y') == 2)
                return "yy";
            return "yyyy";
        }
    }

    public static string DateFormatWithSeparator
    {
        get
        {
            if (CurrentProjectSetting != null)
            {
                // Swaps the previous separator for the current one. For example, "dd/MM/yyyy" with
                // LastDateSeparator "/" and DateSeparator "-" becomes "dd-MM-yyyy".
                if (CurrentProjectSetting.LastDateSeparator != null)
                    return CurrentProjectSetting.DateFormat.Replace(CurrentProjectSetting.LastDateSeparator, CurrentProjectSetting.DateSeparator);
                return CurrentProjectSetting.DateFormat;
            }

            return "dd/mm/yyy";
        }
    }

    public static string TimeFormat
    {
        get
        {
            if (CurrentProjectSetting != null)
                return CurrentProjectSetting.TimeFormat;
            return Thread.CurrentThread.CurrentCulture.DateTimeFormat.LongTimePattern;
        }
        set
        {
            if (string.IsNullOrEmpty(value) || !(value != CurrentProjectSetting.TimeFormat))
                return;

            CurrentProjectSetting.TimeFormat = value;
            // Subscribers are notified only after the new format is stored and only when it
            // actually changed.
            ConfigHelper.RaiseUpdateTimeFormatEvent();
        }
    }

    public static bool ShowLocalTime
    {
        get
        {
            // Local time is shown by default while no project setting is loaded.
            if (CurrentProjectSetting == null)
                return true;
            return CurrentProjectSetting.ShowLocalTime;
        }
        set
        {
            if (CurrentProjectSetting.ShowLocalTime == value)
                return;
            CurrentProjectSetting.ShowLocalTime = value;
            saveProjectSettings();
        }
    }

    public static TimeZoneInfo LocalTimeZone
    {
        get
        {
            if (CurrentProjectSetting != null)
                return CurrentProjectSetting.LocalTimeZone;
            return null;
        }
        set
        {
            if (CurrentProjectSetting.LocalTimeZone == value)
                return;
            CurrentProjectSetting.LocalTimeZone = value;
            saveProjectSettings();
        }
    }

    public static string TimeFormatWithMillisecond
    {
        get
        {
            // ".fff" goes right after the last 's'. "HH:mm:ss" becomes "HH:mm:ss.fff", and a
            // format with no 's' gives index -1 + 1 = 0, so ".fff" is prepended.
            if (CurrentProjectSetting != null)
                return CurrentProjectSetting.TimeFormat.Insert(
                    CurrentProjectSetting.TimeFormat.LastIndexOf('s') + 1, ".fff");
            return TimeFormat.Insert(
                TimeFormat.LastIndexOf('s') + 1, ".fff");
        }
    }

    /// <summary>
    /// Joins the separator-adjusted date format and the time format with one space, falling back to
    /// "hh:mm:ss" for the time part when no setting is loaded.
    /// </summary>
    public static string DateTimeFormatWithSeparator => DateFormatWithSeparator + " " + ((CurrentProjectSetting != null)
        ? CurrentProjectSetting.TimeFormat
        : "hh:mm:ss");
}
