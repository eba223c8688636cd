using System.Collections.Generic;
using Kernel.Helpers;

namespace LanguageEditor
{
    /// <summary>
    /// a helper class to access the active language to get translated values for a given key
    /// </summary>
    public abstract class LanguageRuntime
    {
        //the selected language dictionary
        private static Dictionary<string,string> selectedLanguageDictionary;

        //the selected language, the document's application language until another is set
        private static string selectedLanguage;

        /// <summary>
        /// makes this class the one LanguageHelper asks for the selected language, the values of
        /// keys and translations, and the one it tells of a newly selected language
        /// </summary>
        public static void RegisterHandlers()
        {
            LanguageHelper.RegisterGetSelectedLanguage(GetSelectedLanguage);
            LanguageHelper.RegisterSetSelectedLanguage(SetSelectedLanguage);
            LanguageHelper.RegisterGetLanguageValue(GetValue);
            LanguageHelper.RegisterGetLanguageTranslation(GetTranslation);
        }//CON

        /// <summary>
        /// returns the name of the selected language
        /// </summary>
        public static string GetSelectedLanguage()
        {
            if (selectedLanguageDictionary == null)
            {
                UpdateLanguage();
            }
            return selectedLanguage;
        }//CON

        /// <summary>
        /// selects the language whose values GetValue returns from now on
        /// </summary>
        public static void SetSelectedLanguage(string language)
        {
            LanguageDocument doc = LanguageEditor.GetLanguageDocument();
            if (doc != null)
            {
                selectedLanguage = language;
                selectedLanguageDictionary = doc.GetLanguageDictionary(language);
            }
        }//CON

        /// <summary>
        /// returns the translation of a text into the target language, the selected language
        /// when none is given; the text itself when there is no language document
        /// </summary>
        public static string GetTranslation(string text, string targetLanguage, string sourceLanguage)
        {
            LanguageDocument doc = LanguageEditor.GetLanguageDocument();
            if (doc == null)
            {
                return text;
            }
            return doc.GetTranslation(text, targetLanguage ?? GetSelectedLanguage(), sourceLanguage);
        }//CON

        /// <summary>
        /// forgets the selected language, so that the next lookup takes the application language
        /// of the language document read again
        /// </summary>
        internal static void ResetLanguage()
        {
            selectedLanguage = null;
            selectedLanguageDictionary = null;
        }//CON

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
                selectedLanguage = doc.ApplicationLanguage;
                selectedLanguageDictionary = doc.GetSelectedLanguageDictionary();
            }
        }//CON
    }
}
