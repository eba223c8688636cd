using System.Collections.Generic;

namespace LanguageEditor
{
    /// <summary>
    /// a helper class to access the active language to get translated values for a given key
    /// </summary>
    public abstract class LanguageRuntime
    {
        //the selected language dictionary
        private static Dictionary<string,string> selectedLanguageDictionary;

        /// <summary>
        /// returns the translated value of a given key
        /// if nothing is found it returns the key itself
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetValue(string key)
        {
            string value;
            if (string.IsNullOrEmpty(key))
            {
                // Null or empty keys are returned unchanged without loading the language document.
                return key;
            }

            if (selectedLanguageDictionary == null)
            {
                // Loading is retried on every lookup while no dictionary is available, and each
                // attempt takes the cross-process lock.
                UpdateLanguage();
            }

            if ((selectedLanguageDictionary != null) && (selectedLanguageDictionary.ContainsKey(key)))
            {
                value = selectedLanguageDictionary[key];
                // An entry that exists with an empty value still falls back to the key, so
                // untranslated entries show their key.
                if (!string.IsNullOrEmpty(value))
                {
                    return value;
                }
            }
            return key;
        }//CON

        private static void UpdateLanguage()
        {
            LanguageDocument doc = LanguageEditor.GetLanguageDocument();
            if (doc != null)
            {
                selectedLanguageDictionary = doc.GetSelectedLanguageDictionary();
            }
        }//CON
    }
}
