using System;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using Application = System.Windows.Application;
using ZentaDex.Libs;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using LanguageEditor;
using ConfigSuite;
using WPFHelpers.Controls;
using Kernel.Helpers;
using Kernel.Messages;



namespace Viewer
{
    public partial class MainWindow : System.Windows.Window, System.ComponentModel.INotifyPropertyChanged
    {

        /// <summary>
        /// Checks the language menu item matching the given language
        /// </summary>
        /// <param name="languageToSelect"></param>
        private void CheckLanguageMenuItem(string languageToSelect)
        {
            // Selecting the language that is already pending does nothing, so repeated calls do
            // not clear and reapply the check mark.
            if (GetPendingText() == languageToSelect)
            {
                return;
            }
            // The language submenu is located among the top-level items by the match rule; if none
            // matches, no check marks change but the pending text is still updated below.
            var languageMenu = this.ToolStripItems.FirstOrDefault(MenuActions.Instance.MatchesLanguage) as ToolStripMenuItem;
            if (languageMenu != null)
            {
                // Only the remembered item is unchecked, so at most one entry stays checked as
                // long as CheckedMenuItem always tracks the checked entry.
                if (CheckedMenuItem != null)
                {
                    CheckedMenuItem.Checked = false;
                }
                // Every entry whose text equals the language is checked; with duplicate names the
                // last one becomes CheckedMenuItem while earlier ones stay checked too.
                foreach (ToolStripMenuItem menuItem in languageMenu.DropDownItems)
                {
                    if (menuItem.Text == languageToSelect)
                    {
                        this.CheckedMenuItem = menuItem;
                        menuItem.Checked = true;
                    }
                }
            }
            SetPendingText(languageToSelect);
        }

        /// <summary>
        /// Return the expected translation for the given english string
        /// </summary>
        /// <param name="stringInEnglish">The string in English</param>
        /// <param name="area">The optional area to filter the search</param>
        /// <param name="context">The optional context to filter the search</param>
        /// <param name="returnIfNoTranslationFound">True if the given original string should be returned when the language is not enabled</param>
        /// <returns>The expected translation or the given string</returns>
        private string GetTranslationCore(string stringInEnglish, string area, string context, bool returnIfNoTranslationFound)
        {
            var languageDoc = LanguageEditor.LanguageEditor.GetLanguageDocument();

            // Without a language document the English text is always returned; the warning is
            // logged only for callers that did not ask for a silent fallback.
            if (languageDoc == null)
            {
                if (!returnIfNoTranslationFound)
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning,
                                                    RuntimeSource.System,
                                                    StringTable.SVApplications_GetTranslation_LanguageDocumentNotFound);
                }
                return stringInEnglish;
            }

            // Silent-fallback callers return the original text whenever the language is disabled,
            // before any area handling.
            if (returnIfNoTranslationFound && !languageDoc.IsLanguageEnabled)
            {
                return stringInEnglish;
            }

            // An empty area means the pending language text is used as the area, which requires an
            // enabled language.
            if (string.IsNullOrEmpty(area))
            {
                if (!languageDoc.IsLanguageEnabled)
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning,
                                                    RuntimeSource.System,
                                                    StringTable.SVApplications_GetTranslation_TargetLanguageEmpty);
                    return stringInEnglish;
                }
                area = GetPendingText();
            }
            // The last argument is the inverse of the fallback flag, so the document is told to
            // report missing translations only for non-silent callers.
            return languageDoc.GetTranslation(stringInEnglish, area, context, !returnIfNoTranslationFound);
        }

        /// <summary>
        /// Returns the translation of the given string in the current application language or the given string if there is no translation available. 
        /// </summary>
        /// <param name="originalString">The string in the default application language</param>
        /// <returns>The translation of the given string in the current application language or the given string if there is no translation available</returns>
        private string GetTranslation(string originalString, string area, string context)
        {
            return GetTranslationCore(originalString, area, context, false);
        }

        /// <summary>
        /// Returns the translation of the given string in the current application language. 
        /// </summary>
        /// <param name="originalString"></param>
        /// <returns></returns>
        private string GetTranslationFromSource(string originalString)
        {
            // Uses the silent fallback: no warnings are logged and the original text comes back
            // when nothing can be translated.
            return GetTranslationCore(originalString, null, null, true);
        }

        /// <summary>
        /// Loads the language menu structure
        /// </summary>
        private ToolStripMenuItem BuildLanguageMenu()
        {
            LanguageDocument languageDoc = null;
            try
            {
                languageDoc = LanguageEditor.LanguageEditor.GetLanguageDocument();
                // A missing document or disabled language yields no menu, and callers get null.
                if (languageDoc == null || !languageDoc.IsLanguageEnabled)
                {
                    return null;
                }
                List<ToolStripItem> list = new List<ToolStripItem>();
                foreach (string text in languageDoc.LanguagesNames)
                {
                    var toolStripMenuItem = new ToolStripMenuItem(text);
                    toolStripMenuItem.Click += OnLanguageSelected;
                    // The entry matching the current application language starts checked.
                    if (languageDoc.ApplicationLanguage == text)
                    {
                        toolStripMenuItem.Checked = true;
                    }
                    list.Add(toolStripMenuItem);
                }
                // An empty language list also yields null rather than an empty submenu.
                if (list.Count <= 0)
                {
                    return null;
                }
                var toolStripMenuItem2 = new ToolStripMenuItem(StringTable.Language)
                {
                    Enabled = true
                };
                foreach (ToolStripMenuItem toolStripMenuItem3 in list)
                {
                    toolStripMenuItem2.DropDownItems.Add(toolStripMenuItem3);
                    // CheckedMenuItem is set here so a later CheckLanguageMenuItem can uncheck the
                    // initial entry.
                    if (toolStripMenuItem3.Checked)
                    {
                        CheckedMenuItem = toolStripMenuItem3;
                    }
                }
                return toolStripMenuItem2;
            }
            catch
            {
            }
            // Any exception while building the menu is swallowed and reported as null, the same as
            // no menu.
            return null;
        }

        /// <summary>
        /// Handles the Click event of a language menu item.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void OnLanguageSelected(object sender, EventArgs e)
        {
            // Only menu items carry a language name; other senders are ignored.
            if ((sender as System.Windows.Forms.ToolStripMenuItem) != null)
            {
                System.Windows.Forms.ToolStripMenuItem toolStripMenuItem = sender as System.Windows.Forms.ToolStripMenuItem;
                SVApplications.SetLanguage(toolStripMenuItem.Text);
            }
        }
    }
}
