/*
 * Maps the language names offered in configuration to culture codes and builds the CultureInfo for
 * the selected one.
 */
using System.Globalization;
using System.Linq;

#pragma warning disable 1591

namespace ConfigSuite.Configuration.Environment;

public class LanguageSetting
{
    private static Dictionary<string, string>? languagesDict = null;
    
    static LanguageSetting()
    {
        languagesDict = new Dictionary<string, string>();
        languagesDict["Deutsch"]    = "de-DE";      // German (Germany)
        languagesDict["English"]    = "en-US";      // English (United States)
        languagesDict["Français"]   = "fr-FR";      // French (France)
        languagesDict["Português"]  = "pt-BR";      // Portuguese (Brazil)
    }

    /// <summary>
    /// Gives the display names, not the culture codes, so the stored Language value is a name such
    /// as "Português".
    /// </summary>
    public static string[] SupportedCultures
    {
        get { return languagesDict.Keys.ToArray(); }
    }

    public static CultureInfo? Culture
    {
        get
        {
            CultureInfo? ci = null;
            string       selected = Config.GetConfigurationValue("Language");

            // An empty setting or a name not in the table both fall back to en-US; a new
            // CultureInfo is built on each read, so changes made to it stay with that caller.
            if (string.IsNullOrEmpty(selected))
            {
                ci = new CultureInfo("en-US");
                return ci;
            }

            if (!languagesDict.ContainsKey(selected))
            {
                ci = new CultureInfo("en-US");
                return ci;
            }

            ci = new CultureInfo(languagesDict[selected]);

            return ci;
        }
    }
}
