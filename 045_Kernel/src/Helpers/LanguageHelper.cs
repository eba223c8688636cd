/*
 * A static hub through which other parts of the program supply language behaviour by subscribing
 * to events. Each feature has a delegate type, an event, a Register/Unregister pair and a static
 * method that raises the event. Callers use the static methods and get defaults when nothing is
 * subscribed. Registering first removes any subscriber built on the same method, so re-registering
 * replaces an entry rather than stacking it. The script-call builder is the one member that
 * touches no event.
 */
using System;
using System.Collections.Generic;

namespace Kernel.Helpers
{
    public class LanguageHelper
    {
        /// <summary>
        /// Public and mutable. When false, GetSelectedLanguage returns an empty string without
        /// calling any handler; no other member reads this flag.
        /// </summary>
        public static bool IsLanguageEnabled = true;

        /// <summary>
        /// Each delegate fixes the signature of one event below. For the value-returning ones, a
        /// multicast invocation yields only the last subscriber's result.
        /// </summary>
        public delegate void UpdateLanguageDictionaryHandler(string newKey);
        public delegate string GetSelectedLanguageHandler();
        public delegate void SetSelectedLanguageHandler(string language);
        public delegate string GetLanguageValueHandler(string key);
        public delegate string GetLanguageTranslationHandler(string text, string targetLanguage, string sourceLanguage);
        public delegate Dictionary<string, Dictionary<string, string>> GetLanguagesDictionariesHandler();
        public delegate void UpdateGraphicsOpenedHandler();

        #region [ UpdateLanguageDictionary ]

        public static event UpdateLanguageDictionaryHandler UpdateLanguageDictionaryEvent;

        /// <summary>
        /// Because matching goes by Method alone, registering the same method twice leaves one
        /// entry. Two handlers bound to different instances of the same method also replace each
        /// other instead of coexisting.
        /// </summary>
        public static void RegisterUpdateLanguageDictionary(UpdateLanguageDictionaryHandler handler)
        {
            if (UpdateLanguageDictionaryEvent != null)
            {
                UnregisterUpdateLanguageDictionary(handler);
            }
            UpdateLanguageDictionaryEvent += handler;
        }

        /// <summary>
        /// GetInvocationList returns an array copy, so removing entries inside the loop is allowed.
        /// The registered delegate, not the argument, is removed, which drops every entry whose
        /// Method matches whatever its target. With no subscribers this returns at once; otherwise
        /// the handler must be non-null because its Method is read.
        /// </summary>
        public static void UnregisterUpdateLanguageDictionary(UpdateLanguageDictionaryHandler handler)
        {
            if (UpdateLanguageDictionaryEvent == null)
            {
                return;
            }
            foreach (Delegate registered in UpdateLanguageDictionaryEvent.GetInvocationList())
            {
                if (registered.Method == handler.Method)
                {
                    UpdateLanguageDictionaryEvent -= (UpdateLanguageDictionaryHandler)registered;
                }
            }
        }

        /// <summary>
        /// Does nothing when no one is subscribed; otherwise every subscriber receives newKey in
        /// registration order.
        /// </summary>
        public static void UpdateLanguageDictionary(string newKey)
        {
            UpdateLanguageDictionaryEvent?.Invoke(newKey);
        }

        #endregion

        /// <summary>
        /// Builds the text of a script call rather than a translated value. Single quotes become
        /// the marker first, then CRLF and LF become a backslash-n pair, and the backslash doubling
        /// runs last, so it also doubles the backslashes the newline steps just produced. Example:
        /// "it's" gives GetLanguageValue('it*SV_SQ*s'); followed by a newline, or without the
        /// semicolon and newline when endLine is false.
        /// </summary>
        public static string GetHtmlLanguegeValue(string text, bool endLine = true)
        {
            if (string.IsNullOrEmpty(text))
            {
                // A null or empty text yields an empty quoted literal, with no semicolon even when
                // endLine is true.
                return "''";
            }
            return "GetLanguageValue('"
                + text.Replace("'", "*SV_SQ*").Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\\", "\\\\")
                + "')"
                + (endLine ? ";\n" : "");
        }

        #region [ GetSelectedLanguage ]

        public static event GetSelectedLanguageHandler GetSelectedLanguageEvent;

        public static void RegisterGetSelectedLanguage(GetSelectedLanguageHandler handler)
        {
            if (GetSelectedLanguageEvent != null)
            {
                UnregisterGetSelectedLanguage(handler);
            }
            GetSelectedLanguageEvent += handler;
        }

        public static void UnregisterGetSelectedLanguage(GetSelectedLanguageHandler handler)
        {
            if (GetSelectedLanguageEvent == null)
            {
                return;
            }
            foreach (Delegate registered in GetSelectedLanguageEvent.GetInvocationList())
            {
                if (registered.Method == handler.Method)
                {
                    GetSelectedLanguageEvent -= (GetSelectedLanguageHandler)registered;
                }
            }
        }

        /// <summary>
        /// Returns "" when disabled, null when no handler is subscribed, and otherwise the last
        /// subscriber's value.
        /// </summary>
        public static string GetSelectedLanguage()
        {
            if (!IsLanguageEnabled)
            {
                return "";
            }
            return GetSelectedLanguageEvent?.Invoke();
        }

        #endregion

        #region [ SetSelectedLanguage ]

        public static event SetSelectedLanguageHandler SetSelectedLanguageEvent;

        public static void RegisterSetSelectedLanguage(SetSelectedLanguageHandler handler)
        {
            if (SetSelectedLanguageEvent != null)
            {
                UnregisterSetSelectedLanguage(handler);
            }
            SetSelectedLanguageEvent += handler;
        }

        public static void UnregisterSetSelectedLanguage(SetSelectedLanguageHandler handler)
        {
            if (SetSelectedLanguageEvent == null)
            {
                return;
            }
            foreach (Delegate registered in SetSelectedLanguageEvent.GetInvocationList())
            {
                if (registered.Method == handler.Method)
                {
                    SetSelectedLanguageEvent -= (SetSelectedLanguageHandler)registered;
                }
            }
        }

        /// <summary>
        /// Unlike the getter, this is not gated by IsLanguageEnabled, so it still reaches
        /// subscribers when the flag is false.
        /// </summary>
        public static void SetSelectedLanguage(string language)
        {
            SetSelectedLanguageEvent?.Invoke(language);
        }

        #endregion

        #region [ GetLanguageValue ]

        public static event GetLanguageValueHandler GetLanguageValueEvent;

        public static void RegisterGetLanguageValue(GetLanguageValueHandler handler)
        {
            if (GetLanguageValueEvent != null)
            {
                UnregisterGetLanguageValue(handler);
            }
            GetLanguageValueEvent += handler;
        }

        public static void UnregisterGetLanguageValue(GetLanguageValueHandler handler)
        {
            if (GetLanguageValueEvent == null)
            {
                return;
            }
            foreach (Delegate registered in GetLanguageValueEvent.GetInvocationList())
            {
                if (registered.Method == handler.Method)
                {
                    GetLanguageValueEvent -= (GetLanguageValueHandler)registered;
                }
            }
        }

        /// <summary>
        /// Falls back to the key itself when there is no subscriber or the subscriber returns null
        /// or empty. Example: with nothing registered, "Save" comes back as "Save".
        /// </summary>
        public static string GetLanguageValue(string key)
        {
            var value = GetLanguageValueEvent?.Invoke(key);
            if (!string.IsNullOrEmpty(value))
            {
                return value;
            }
            return key;
        }

        #endregion

        #region [ GetLanguageTranslation ]

        public static event GetLanguageTranslationHandler GetLanguageTranslationEvent;

        public static void RegisterGetLanguageTranslation(GetLanguageTranslationHandler handler)
        {
            if (GetLanguageTranslationEvent != null)
            {
                UnregisterGetLanguageTranslation(handler);
            }
            GetLanguageTranslationEvent += handler;
        }

        public static void UnregisterGetLanguageTranslation(GetLanguageTranslationHandler handler)
        {
            if (GetLanguageTranslationEvent == null)
            {
                return;
            }
            foreach (Delegate registered in GetLanguageTranslationEvent.GetInvocationList())
            {
                if (registered.Method == handler.Method)
                {
                    GetLanguageTranslationEvent -= (GetLanguageTranslationHandler)registered;
                }
            }
        }

        /// <summary>
        /// Passes null as the source language. Unlike GetLanguageValue, there is no fallback to the
        /// original text, so the result is null when nothing is subscribed.
        /// </summary>
        public static string GetLanguageTranslation(string text, string targetLanguage)
        {
            return GetLanguageTranslationEvent?.Invoke(text, targetLanguage, null);
        }

        public static string GetLanguageTranslation(string text, string targetLanguage, string sourceLanguage)
        {
            return GetLanguageTranslationEvent?.Invoke(text, targetLanguage, sourceLanguage);
        }

        #endregion

        #region [ GetLanguagesDictionaries ]

        public static event GetLanguagesDictionariesHandler GetLanguagesDictionariesEvent;

        public static void RegisterGetLanguagesDictionaries(GetLanguagesDictionariesHandler handler)
        {
            if (GetLanguagesDictionariesEvent != null)
            {
                UnregisterGetLanguagesDictionaries(handler);
            }
            GetLanguagesDictionariesEvent += handler;
        }

        public static void UnregisterGetLanguagesDictionaries(GetLanguagesDictionariesHandler handler)
        {
            if (GetLanguagesDictionariesEvent == null)
            {
                return;
            }
            foreach (Delegate registered in GetLanguagesDictionariesEvent.GetInvocationList())
            {
                if (registered.Method == handler.Method)
                {
                    GetLanguagesDictionariesEvent -= (GetLanguagesDictionariesHandler)registered;
                }
            }
        }

        public static Dictionary<string, Dictionary<string, string>> GetLanguagesDictionaries()
        {
            // The null-coalescing fallback means callers never receive null here. They get a fresh
            // empty dictionary when no handler is subscribed or the handler returns null, and
            // changes to that empty instance are not kept anywhere.
            return GetLanguagesDictionariesEvent?.Invoke() ?? new Dictionary<string, Dictionary<string, string>>();
        }

        #endregion

        #region [ UpdateGraphicsOpened ]

        public static event UpdateGraphicsOpenedHandler UpdateGraphicsOpenedEvent;

        /// <summary>
        /// Follows the same replace-on-register rule as the other sections, using this section's
        /// own unregister method.
        /// </summary>
        public static void RegisterUpdateGraphicsOpened(UpdateGraphicsOpenedHandler handler)
        {
            if (UpdateGraphicsOpenedEvent != null)
            {
                UnRegisterUpdateGraphicsOpened(handler);
            }
            UpdateGraphicsOpenedEvent += handler;
        }

        public static void UnRegisterUpdateGraphicsOpened(UpdateGraphicsOpenedHandler handler)
        {
            if (UpdateGraphicsOpenedEvent == null)
            {
                return;
            }
            foreach (Delegate registered in UpdateGraphicsOpenedEvent.GetInvocationList())
            {
                if (registered.Method == handler.Method)
                {
                    UpdateGraphicsOpenedEvent -= (UpdateGraphicsOpenedHandler)registered;
                }
            }
        }

        /// <summary>
        /// A plain notification with no payload or result; with no subscribers it is a no-op.
        /// </summary>
        public static void UpdateGraphicsOpened()
        {
            UpdateGraphicsOpenedEvent?.Invoke();
        }

        #endregion
    }
}
