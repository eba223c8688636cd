/*
 * Holds a serializable list of languages, each with key/value items, together with the name of the
 * selected application language and an enabled flag. The first language in the list is the key
 * language: new keys are added to every language, but only the key language gets the key as its
 * text, and logical objects are taken from its items. Enabling can be vetoed by an optional
 * callback that is registered through a lock-free event. Translation works in two steps: source
 * text is mapped to a key, then the key is mapped to the target language's text. Every failure
 * returns the input unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings.LogLevel;
using Editors;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;

namespace LanguageEditor;

[DataContract(Namespace = "LanguageEditor", Name = "LanguageDocument")]
public partial class LanguageDocument : AbstractDocument
{
    #region Delegates

    public delegate bool CanEnableLanguageHandler();

    #endregion

    #region Events

    /// <summary>
    /// Backing delegate for CanEnableLanguageEvent. It is null while no handler is attached and is
    /// read directly by the IsLanguageEnabled setter.
    /// </summary>
    private CanEnableLanguageHandler? _canEnableLanguage;

    public event CanEnableLanguageHandler CanEnableLanguageEvent
    {
        // Compare-and-swap loop: it combines the handler into a snapshot and retries if another
        // thread replaced the field in the meantime, so concurrent adds are not lost.
        add
        {
            var original = _canEnableLanguage;
            CanEnableLanguageHandler? previous;
            do
            {
                previous = original;
                var newToWrite = (CanEnableLanguageHandler?)Delegate.Combine(previous, value);
                original = Interlocked.CompareExchange(ref _canEnableLanguage, newToWrite, previous);
            }
            while (!ReferenceEquals(original, previous));
        }
        // Same compare-and-swap pattern as add, so a concurrent add or remove cannot overwrite
        // this removal.
        remove
        {
            var original = _canEnableLanguage;
            CanEnableLanguageHandler? previous;
            do
            {
                previous = original;
                var newToWrite = (CanEnableLanguageHandler?)Delegate.Remove(previous, value);
                original = Interlocked.CompareExchange(ref _canEnableLanguage, newToWrite, previous);
            }
            while (!ReferenceEquals(original, previous));
        }
    }

    /// <summary>
    /// Does nothing while the application is being validated. Otherwise it first removes every
    /// handler with the same method, so registering the same method twice leaves a single entry.
    /// </summary>
    public void RegisterCanEnableLanguage(CanEnableLanguageHandler handler)
    {
        if (LogicalCompiler.ValidatingApplication)
        {
            return;
        }

        if (_canEnableLanguage != null)
        {
            UnregisterCanEnableLanguage(handler);
        }

        CanEnableLanguageEvent += handler;
    }

    public void UnregisterCanEnableLanguage(CanEnableLanguageHandler handler)
    {
        if (_canEnableLanguage == null)
        {
            return;
        }

        // Loops over a snapshot of the invocation list, so removing entries during the loop is
        // allowed. The match is by method only, so handlers for that method on any target object
        // are removed.
        var invocationList = _canEnableLanguage.GetInvocationList();
        for (var i = 0; i < invocationList.Length; i++)
        {
            var s = invocationList[i];
            if (s.Method == handler.Method)
            {
                CanEnableLanguageEvent -= (CanEnableLanguageHandler)s;
            }
        }
    }

    #endregion

    #region Public properties

    /// <summary>
    /// Serialized under the name "IsLanguageEnabled". Assigning the field directly skips the veto
    /// and the change notifications.
    /// </summary>
    [DataMember(Name = "IsLanguageEnabled")]
    public bool _isLanguageEnabled;

    public bool IsLanguageEnabled
    {
        get => _isLanguageEnabled;
        set
        {
            if (_isLanguageEnabled == value)
            {
                return;
            }

            bool? currentValue = null;
            var del = _canEnableLanguage;
            // The veto is asked only when enabling, and disabling always goes through. With
            // several handlers, calling the multicast delegate returns only the last handler's
            // result.
            if (value && del is not null)
            {
                currentValue = del();
            }

            // A null result means no handler was attached, so enabling is allowed.
            if (currentValue is not null)
            {
                if (!currentValue.Value)
                {
                    return;
                }
            }

            // The early returns above skip SetChanging and SetChanged, so nothing is reported when
            // the value is unchanged or the change is vetoed.
            SetChanging(nameof(IsLanguageEnabled));
            _isLanguageEnabled = value;
            SetChanged(nameof(IsLanguageEnabled));
        }
    }

    /// <summary>
    /// May be null after deserialization; OnDeserialized replaces it with an empty string.
    /// GetSelectedLanguageDictionary uses it as a language name.
    /// </summary>
    [DataMember(Name = "ApplicationLanguage")]
    public string? _applicationLanguage;

    public string? ApplicationLanguage
    {
        get => _applicationLanguage;
        set
        {
            if (_applicationLanguage == value)
            {
                return;
            }

            SetChanging(nameof(ApplicationLanguage));
            _applicationLanguage = value;
            SetChanged(nameof(ApplicationLanguage));
        }
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Serialized as "LanguageItems". Index 0 is the key language used by KeyLanguageName,
    /// UpdateDictionaries and getLogicalObjects.
    /// </summary>
    [DataMember(Name = "LanguageItems")]
    private List<Language> _languages;

    /// <summary>
    /// Returns the document's own list, so changes made by callers change the document directly.
    /// </summary>
    public List<Language> Languages
        => _languages;

    /// <summary>
    /// Builds a new list on every call, in the same order as Languages.
    /// </summary>
    public List<string> LanguagesNames
    {
        get
        {
            var lr = new List<string>();
            foreach (var lang in _languages)
            {
                lr.Add(lang.Name);
            }

            return lr;
        }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Linear scan that returns the first language with that exact name. It returns null when none
    /// matches, so callers must check the result, as GetTranslation does.
    /// </summary>
    public Language GetLanguage(string name)
    {
        foreach (var lang in _languages)
        {
            if (lang.Name == name)
            {
                return lang;
            }
        }

        return null!;
    }

    /// <summary>
    /// Keyed by language name. Dictionary.Add throws if two languages share a name.
    /// </summary>
    public Dictionary<string, Dictionary<string, string?>> GetLanguagesDictionaries()
    {
        var dictionaries = new Dictionary<string, Dictionary<string, string?>>();
        foreach (var lang in _languages)
        {
            var page = GetLanguageDictionary(lang.Name);
            dictionaries.Add(lang.Name, page);
        }

        return dictionaries;
    }

    /// <summary>
    /// Same result as GetLanguage, but using LINQ; it is null when the name is absent.
    /// </summary>
    public Language FindLanguage(string languageName)
        => _languages.FirstOrDefault(language => language.Name == languageName)!;

    /// <summary>
    /// An empty or unknown name gives an empty dictionary. Items with null or empty keys are
    /// skipped, and a key repeated within one language makes Add throw.
    /// </summary>
    public Dictionary<string, string?> GetLanguageDictionary(string languageName)
    {
        var lr = new Dictionary<string, string?>();
        if (string.IsNullOrEmpty(languageName))
        {
            return lr;
        }

        var lang = _languages.FirstOrDefault(lang => lang.Name == languageName);
        if (lang is null)
        {
            return lr;
        }

        foreach (var item in lang.Items)
        {
            if (!string.IsNullOrEmpty(item.Key))
            {
                lr.Add(item.Key, item.Value);
            }
        }

        return lr;
    }

    /// <summary>
    /// If ApplicationLanguage is empty, the result is an empty dictionary.
    /// </summary>
    public Dictionary<string, string?> GetSelectedLanguageDictionary()
    {
        return GetLanguageDictionary(ApplicationLanguage!);
    }

    /// <summary>
    /// Does nothing unless languages are enabled and at least one language exists. For example,
    /// with languages [en, de] and newKey "Start", en gets ("Start", "Start"), de gets ("Start",
    /// ""), and the document is then saved.
    /// </summary>
    public void UpdateDictionaries(string newKey)
    {
        if (!IsLanguageEnabled || _languages.Count <= 0)
        {
            return;
        }

        // first check whether newKey already exists in the source language
        if (_languages[0].Items.Find(item => item.Key == newKey) is not null)
        {
            // Duplicates are checked only in the key language, so a key that exists only in other
            // languages is still added to all of them.
            return;
        }

        foreach (var lang in _languages)
        {
            // The choice is made by comparing names, not indexes, so a later language with the
            // same name as the first also gets the key as its text.
            lang.Items.Add(new LanguageItem(newKey, (lang.Name == _languages[0].Name) ? newKey : ""));
        }

        // Save current configuration.
        Save();
    }

    #endregion

    /// <summary>
    /// When the name equals "Languages", HasFile is set before the base save. string.CompareTo uses
    /// a culture-sensitive comparison. The reload after the save runs on every call, whatever the
    /// name.
    /// </summary>
    public override void Save()
    {
        if (Name.CompareTo("Languages") == 0)
        {
            // already saved in setting
            HasFile = true;
        }

        base.Save();

        // After saving, the languages have to be reloaded.
        LanguageEditor.ReloadLanguageDocument();
    }

    /// <summary>
    /// The logical objects are the key language's items with non-empty keys. The list is empty when
    /// there are no languages.
    /// </summary>
    public override IList<object> getLogicalObjects()
    {
        var lr = new List<object>();
        if (Languages is not null && Languages.Count > 0)
        {
            foreach (var item in Languages[0].Items)
            {
                if (!string.IsNullOrEmpty(item.Key))
                {
                    lr.Add(item);
                }
            }
        }

        return lr;
    }

    /// <summary>
    /// A LanguageItem is described by its Key; any other object by its ToString result.
    /// </summary>
    public override string getLogicalObjectDescription(object logicalObject)
    {
        if (logicalObject is LanguageItem)
        {
        }
        else
        {
            return logicalObject.ToString()!;
        }

        return ((LanguageItem)logicalObject).Key;
    }

    /// <summary>
    /// DataContract deserialization does not run constructors, so fields missing from the stream
    /// would stay null. This restores the constructor's defaults.
    /// </summary>
    [OnDeserialized]
    private void OnDeserialized(StreamingContext context)
    {
        if (_applicationLanguage == null)
        {
            _applicationLanguage = string.Empty;
        }

        if (_languages == null)
        {
            _languages = new List<Language>();
        }
    }

    /// <summary>
    /// Null when the list is empty.
    /// </summary>
    public string? KeyLanguageName
    {
        get
        {
            if (_languages != null &&
                _languages.Count > 0)
            {
                return _languages[0].Name;
            }
            return null;
        }
    }


    /// <summary>
    /// Finds the translation of a string from one language to another.
    /// </summary>
    /// <param name="text">Text to be translated.</param>
    /// <param name="targetLanguageName">Language we want to translate the text to.</param>
    /// <param name="sourceLanguageName">Language of the text to be translated. If null, the text is taken as the translation key.</param>
    /// <param name="logError">True if errors during the translation have to be logged.</param>
    /// <returns>Translated string or text if not found.</returns>
    public string GetTranslation(string text, string targetLanguageName,
        string? sourceLanguageName = null, bool logError = true)
    {
        // A null or empty text is returned as it came in. Every failure path below also returns
        // the original text and logs only when logError is true.
        if (string.IsNullOrEmpty(text))
        {
            if (logError)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System,
                    StringTable.SVApplications_GetTranslation_TextInputEmpty);
            }
            return text;
        }

        if (string.IsNullOrEmpty(targetLanguageName))
        {
            if (logError)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System,
                    StringTable.SVApplications_GetTranslation_TargetLanguageEmpty);
            }
            return text;
        }

        // When the source language is not set, the text to be translated is
        // used as the key itself (the language of the translation key).
        if (sourceLanguageName == null)
        {
            // With no source language, the text itself is looked up as a key in the target
            // language.
            var targetLanguage = GetLanguage(targetLanguageName);
            if (targetLanguage is null)
            {
                if (logError)
                {
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System,
                        string.Format(StringTable.SVApplications_GetTranslation_LanguageNotFound, targetLanguageName));
                }
                return text;
            }

            if (targetLanguage.Items.Count == 0)
            {
                if (logError)
                {
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System,
                        string.Format(StringTable.SVApplications_GetTranslation_EmptyDictionary, targetLanguageName));
                }
                return text;
            }

            // Assigned only so that the not-found message can name the key language.
            sourceLanguageName = KeyLanguageName;
            var translation = targetLanguage.FindTranslation(text);
            if (string.IsNullOrEmpty(translation))
            {
                if (logError)
                {
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, string.Format(
                        StringTable.SVApplications_GetTranslation_TranslationNotFound, text,
                        targetLanguageName, sourceLanguageName));
                }
                return text;
            }

            return translation;
        }

        // An empty source name is an error, unlike null, which selects the key-as-text path above.
        if (sourceLanguageName == "")
        {
            if (logError)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System,
                    StringTable.SVApplications_GetTranslation_SourceLanguageEmpty);
            }

            return text;
        }

        // get sourceLanguage dictionary
        var origin = GetLanguage(sourceLanguageName);
        // The source and target languages are each checked for existence and for a non-empty item
        // list before any lookup. Each check logs its own message.
        if (origin is null)
        {
            if (logError)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System,
                    string.Format(StringTable.SVApplications_GetTranslation_LanguageNotFound, sourceLanguageName));
            }

            return text;
        }

        if (origin.Items.Count == 0)
        {
            if (logError)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System,
                    string.Format(StringTable.SVApplications_GetTranslation_EmptyDictionary, sourceLanguageName));
            }

            return text;
        }

        // Get the final reference to the language we want to translate "to"
        var targetLanguageDictionary = GetLanguage(targetLanguageName);
        if (targetLanguageDictionary is null)
        {
            if (logError)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System,
                    string.Format(StringTable.SVApplications_GetTranslation_LanguageNotFound, targetLanguageName));
            }
            return text;
        }

        if (targetLanguageDictionary.Items.Count == 0)
        {
            if (logError)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System,
                    string.Format(StringTable.SVApplications_GetTranslation_EmptyDictionary, targetLanguageName));
            }
            return text;
        }

        // Find the key from the source dictionary: the idea is
        // to have the text to translate as key in the source language.
        string key = origin.FindKey(text);
        // First step of the two-step lookup: FindKey maps the source-language text to its key, and
        // an empty result stops the translation.
        if (string.IsNullOrEmpty(key))
        {
            if (logError)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, string.Format(
                    StringTable.SVApplications_GetTranslation_TranslationNotFound, text,
                    targetLanguageName, sourceLanguageName));
            }

            return text;
        }

        // Second step: the key found in the source language is looked up in the target language.
        var result = targetLanguageDictionary.FindTranslation(key);
        if (string.IsNullOrEmpty(result))
        {
            if (logError)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, string.Format(
                    StringTable.SVApplications_GetTranslation_TranslationNotFound, text,
                    targetLanguageName, sourceLanguageName));
            }
            // if not found just send back the text
            return text;
        }

        return result;
    }
}
