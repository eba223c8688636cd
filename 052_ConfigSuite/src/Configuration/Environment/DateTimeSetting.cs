/*
 * Turns configured format keys into .NET date and time patterns and writes them into a
 * CultureInfo. The static constructor fills two date tables sharing six order keys such as "DD MM
 * YYYY" (slash and hyphen patterns), a time table keyed "12H" and "24H", and the separator list;
 * the properties expose those keys or patterns. CultureDateTimeChanges reads DateFormat,
 * TimeFormat and Separator through Config and looks them up in these tables, so stored values must
 * equal the keys exactly.
 */
using System.Globalization;
using System.Linq;

#pragma warning disable 1591

namespace ConfigSuite.Configuration.Environment;
 
public class DateTimeSetting
{
    public static Dictionary<string, string>? m_SupportedDateFormatSep1; // YYYY/MM/DD
    public static Dictionary<string, string>? m_SupportedDateFormatSep2; // YYYY-MM-DD
    public static Dictionary<string, string>? m_SupportedTimeFormat; // HH:mm:ss
    public static List<string>? m_SupportedDateSeparatorFormat; // / -

    static DateTimeSetting()
    {
        // Date Diferents using slash separator(/)
        // YYYY/MM/DD MM/DD/YYYY DD/MM/YYYY DD/MM/YY MM/DD/YY YY/MM/DD
        m_SupportedDateFormatSep1 = new Dictionary<string, string>();

        // Date Diferents using hyphen separator(-)
        // YYYY-MM-DD MM-DD-YYYY DD-MM-YYYY DD-MM-YY MM-DD-YY YY-MM-DD
        m_SupportedDateFormatSep2 = new Dictionary<string, string>();

        m_SupportedTimeFormat = new Dictionary<string, string>();

        m_SupportedDateSeparatorFormat = new List<string>();

        m_SupportedDateFormatSep1["YYYY MM DD"] = "yyyy/MM/dd"; // 2016/02/25
        m_SupportedDateFormatSep1["DD MM YYYY"] = "dd/MM/yyyy"; // 25/02/2016
        m_SupportedDateFormatSep1["MM DD YYYY"] = "MM/dd/yyyy"; // 02/25/2016
        m_SupportedDateFormatSep1["YY MM DD"] = "yy/MM/dd"; // 16/02/25
        m_SupportedDateFormatSep1["DD MM YY"]   = "dd/MM/yy"; // 25/02/16
        m_SupportedDateFormatSep1["MM DD YY"] = "MM/dd/yy"; // 02/25/16

        m_SupportedDateFormatSep2["YYYY MM DD"] = "yyyy-MM-dd"; // 2016-02-25
        m_SupportedDateFormatSep2["DD MM YYYY"] = "dd-MM-yyyy"; // 25-02-2016
        m_SupportedDateFormatSep2["MM DD YYYY"] = "MM-dd-yyyy"; // 02-25-2016
        m_SupportedDateFormatSep2["YY MM DD"] = "yy-MM-dd"; // 16-02-25
        m_SupportedDateFormatSep2["DD MM YY"]   = "dd-MM-yy";   // 25-02-16
        m_SupportedDateFormatSep2["MM DD YY"] =   "MM-dd-yy";   // 02-25-16

        m_SupportedTimeFormat["12H"] = "hh:mm:ss tt";
        m_SupportedTimeFormat["24H"] = "HH:mm:ss";

        m_SupportedDateSeparatorFormat.Add("/");
        m_SupportedDateSeparatorFormat.Add("-");
    }

    /// <summary>
    /// Returns the six slash patterns followed by the six hyphen patterns, in a new list on each
    /// call.
    /// </summary>
    public static List<string> SupportedDateFormatValues
    {
        get
        {
            List<string> items = new List<string>();

            if (m_SupportedDateFormatSep1 is not null) items.AddRange(m_SupportedDateFormatSep1.Values.ToList());
            if (m_SupportedDateFormatSep2 is not null) items.AddRange(m_SupportedDateFormatSep2.Values.ToList());
            return items;
        }
    }

    public static string[] SupportedDateFormat
    {
        get
        {
            List<string> combinedList = m_SupportedDateFormatSep1.Keys.ToList();
            combinedList.AddRange(m_SupportedDateFormatSep1.Keys);

            return combinedList.ToArray();
        }
    }

    public static string[] SupportedTimeFormat
    {
        get { return m_SupportedTimeFormat.Keys.ToArray(); }
    }

    public static string[] SupportedDateSeparatorFormat
    {
        get { return m_SupportedDateSeparatorFormat.ToArray(); }
    }
    
    /// <summary>
    /// ci must be writable; a culture from LanguageSetting.Culture is newly constructed and so can
    /// be changed, while a read-only culture makes these setters throw.
    /// </summary>
    public static void CultureDateTimeChanges(CultureInfo ci)
    {
        string dateFormat = Config.GetConfigurationValue("DateFormat");
        string timeFormat = Config.GetConfigurationValue("TimeFormat");
        string separator = Config.GetConfigurationValue("Separator");

        // Any TimeFormat other than exactly "24H" or "12H", including empty, leaves
        // LongTimePattern as the culture already had it.
        if (timeFormat == "24H")
        {
            ci.DateTimeFormat.LongTimePattern = m_SupportedTimeFormat![timeFormat];
        }
        else if (timeFormat == "12H")
        {
            ci.DateTimeFormat.LongTimePattern = m_SupportedTimeFormat![timeFormat];
        }

        if (!string.IsNullOrEmpty(dateFormat))
        {
            // Only "/" selects the slash table; any other separator, empty included, selects the
            // hyphen table. A DateFormat key absent from the table throws KeyNotFoundException.
            // Example: "DD MM YYYY" with "-" gives "dd-MM-yyyy".
            if (separator == "/")
            {
                ci.DateTimeFormat.ShortDatePattern = m_SupportedDateFormatSep1![dateFormat];
            }
            else
            {
                ci.DateTimeFormat.ShortDatePattern = m_SupportedDateFormatSep2![dateFormat];
            }
        }

        if (!string.IsNullOrEmpty(separator))
        {
            ci.DateTimeFormat.DateSeparator = separator;
        }

        // Copied last so the short time and long date follow the values set above; moving these
        // before the assignments would copy the culture's previous patterns. E.g. 24H with "MM DD
        // YY" and "/" gives times "HH:mm:ss" and both date patterns "MM/dd/yy".
        ci.DateTimeFormat.ShortTimePattern = ci.DateTimeFormat.LongTimePattern;
        ci.DateTimeFormat.LongDatePattern  = ci.DateTimeFormat.ShortDatePattern;
    }
}
