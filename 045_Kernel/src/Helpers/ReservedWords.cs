using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.CodeAnalysis.CSharp;

namespace Kernel.Helpers
{
    /// <summary>
    /// Checks a name given to a document, folder, tag or object against the words the product
    /// reserves: C# keywords (the logic is compiled as C#), the namespaces the compiled logic
    /// imports, device names Windows refuses as file names, the project folders, and the names a
    /// document adds with UpdateReservedWords. Error tells which list refused the last name.
    /// </summary>
    public class ReservedWords
    {
        // Namespaces the generated custom logic imports (LogicalCompiler.Header).
        private static readonly string[] DllNames = { "System", "Kernel", "PHIFunctionLibrary", "ServiceCommonTypes", "LanguageEditor", "ValroVo" };

        private static readonly string[] FileNames = { "CON", "PRN", "AUX", "NUL", "CLOCK$",
            "COM1", "COM2", "COM3", "COM4", "COM5", "COM6", "COM7", "COM8", "COM9",
            "LPT1", "LPT2", "LPT3", "LPT4", "LPT5", "LPT6", "LPT7", "LPT8", "LPT9" };

        private static readonly string[] FolderNames = { Paths.DOC_DIRECTORY_ALARMS, Paths.DOC_DIRECTORY_ALARMNOTIFICATION,
            Paths.DOC_DIRECTORY_TAGS, Paths.DOC_DIRECTORY_DATATYPES, Paths.DOC_DIRECTORY_USEROBJECTS, Paths.DOC_DIRECTORY_GRAPHICS,
            Paths.DOC_DIRECTORY_VXL, Paths.DOC_DIRECTORY_SERVICE, Paths.DOC_DIRECTORY_EVENTS, Paths.DOC_DIRECTORY_TUNNELING,
            Paths.DOC_DIRECTORY_IMAGES, Paths.DOC_DIRECTORY_VIDEOS, Paths.DOC_DIRECTORY_SYMBOLLIBRARY, Paths.DOC_DIRECTORY_DRIVER,
            Paths.DOC_DIRECTORY_HISTORY, Paths.DOC_DIRECTORY_RECIPE, Paths.DOC_DIRECTORY_REPORTS, Paths.DOC_DIRECTORY_FUNCTIONLIBRARY,
            Paths.DOC_DIRECTORY_LANGUAGE, Paths.DOC_DIRECTORY_DUMP, Paths.DOC_DIRECTORY_RULEBASEDSYSTEM };

        private readonly Dictionary<ReservedWordsErrors, List<string>> _Words = new Dictionary<ReservedWordsErrors, List<string>>();

        /// <summary>
        /// The list that refused the last name checked; None when it was accepted.
        /// </summary>
        public ReservedWordsErrors Error { get; private set; }

        /// <summary>
        /// Adds the names a document reserves (its functions, services, screens...), each under
        /// the error it gives.
        /// </summary>
        public void UpdateReservedWords(Dictionary<ReservedWordsErrors, List<string>> words)
        {
            foreach (var item in words)
            {
                if (!_Words.TryGetValue(item.Key, out var list))
                {
                    _Words[item.Key] = list = new List<string>();
                }

                list.AddRange(item.Value);
            }
        }

        /// <summary>
        /// True when the name is in no reserved list. An empty name is accepted. Keywords are
        /// compared as C# does (case-sensitive), the other names in any casing; folder names are
        /// checked only when the name is that of a folder.
        /// </summary>
        public bool IsValid(string word, bool checkFolderNames = false)
        {
            Error = ReservedWordsErrors.None;

            if (string.IsNullOrEmpty(word))
            {
                return true;
            }

            if (SyntaxFacts.GetKeywordKind(word) != SyntaxKind.None)
            {
                Error = ReservedWordsErrors.KeyWords;
            }
            else if (DllNames.Contains(word, StringComparer.OrdinalIgnoreCase))
            {
                Error = ReservedWordsErrors.DllReservedName;
            }
            else if (FileNames.Contains(Path.GetFileNameWithoutExtension(word), StringComparer.OrdinalIgnoreCase))
            {
                Error = ReservedWordsErrors.ReservedFileNames;
            }
            else if (checkFolderNames && FolderNames.Contains(word, StringComparer.OrdinalIgnoreCase))
            {
                Error = ReservedWordsErrors.ReservedFolderNames;
            }
            else
            {
                foreach (var item in _Words)
                {
                    if (item.Value.Contains(word, StringComparer.OrdinalIgnoreCase))
                    {
                        Error = item.Key;
                        break;
                    }
                }
            }

            return Error == ReservedWordsErrors.None;
        }

        /// <summary>
        /// False when the name starts with a digit, which no compiled identifier may.
        /// </summary>
        public bool ValidNumber(string word)
        {
            if (!string.IsNullOrEmpty(word) && char.IsDigit(word[0]))
            {
                Error = ReservedWordsErrors.InvalidDigitAsInitialChar;
                return false;
            }

            return true;
        }
    }
}
