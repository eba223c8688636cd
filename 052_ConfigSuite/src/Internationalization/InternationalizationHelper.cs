using ConfigSuite.Configuration;
using System.Globalization;

namespace ConfigSuite.Internationalization
{
    /// <summary>
    /// A class that handle internationalization
    /// </summary>
    public class InternationalizationHelper
    {
        /// <summary>
        /// Get a new instance of <see cref="CultureInfo"/> based on the user's language setting in the Config file.
        /// </summary>
        public static CultureInfo GetCulture()
        {
            // Any value other than the three listed names, including null, falls back to en-US.
            string lang = Config.GetConfigurationValue("Language");

            string cultureName;
            if (lang == "Português")
                cultureName = "pt-BR";
            else if (lang == "Français")
                cultureName = "fr-FR";
            else if (lang == "Deutsch")
                cultureName = "de-DE";
            else
                cultureName = "en-US";

            // Takes the language from the setting but keeps the current culture's list and decimal
            // separators, so a de-DE culture on an en-US machine still parses "1.5" as one and a
            // half.
            var culture = new CultureInfo(cultureName)
            {
                TextInfo = { ListSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator },
                NumberFormat = { NumberDecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator }
            };

            return culture;
        }

    }
}
