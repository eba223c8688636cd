/*
 * Checks a tag name typed into the picker and, if the user agrees, opens a dialog to create that
 * tag. ValidateNameTag blocks re-entry with IsValidating. It rejects the name early when creation
 * is not allowed or when _nameTagError already holds a known error, and otherwise asks the user to
 * confirm creating the base name. The rejection paths after the creation check mark the control in
 * error, raise "NameTag" and log a warning. That warning carries an editor reference that
 * ApplyDataContextId fills with the id from the DataContext. Success needs both a true dialog
 * result and TagExists for the original value.
 */
using Kernel;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;
using Kernel.Messages;
using Kernel.Helpers;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System;
using WPFHelpers;
using WPFHelpers.Dialogs;



namespace Editors.Controls
{
    public partial class TagPicker : System.Windows.Controls.UserControl, System.ComponentModel.IDataErrorInfo, INotifyPropertyChanged
    {
        #region Methods
        public bool ValidateNameTag(string value, string view, String path)
        {
            // A validation already running makes this call return false at once, with no state
            // changed.
            if (this.IsValidating) return false;

            IsValidating = true;

            // If a new tag cannot be created, the name is cleared to empty and focus goes back to
            // the text box, with no prompt and no log.
            if (!this.OnCanCreateNewTag())
            {
                _nameTagInvalid = true;
                TPHasError = true;
                _nameTag = "";
                if (this.TPNameTag != _nameTag)
                    this.TPNameTag = _nameTag;
                OnPropertyChanged("NameTag");
                ptbTagName.Focus();
                IsValidating = false;
                return false;
            }

            // The tpErrorTag match counts only while _tagErrorPending is set.
            if (_nameTagError.Contains(string.Format(StringTable.TagException_DoNotAcepptGeneric, value))
                || (_nameTagError.Contains(StringTable.tpErrorTag) && _tagErrorPending)
                || _nameTagError.Contains(StringTable.tpErrorSintax)
                || _nameTagError.Contains(StringTable.tpErrorMember))
            {
                _nameTagInvalid = true;
                TPHasError = true;
                _nameTag = value;

                var editorReference = GetEditorReference();
                ApplyDataContextId(editorReference);

                Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, new MessageData(_nameTagError, view, null, path, editorReference));

                // Only the displayed name loses its spaces; _nameTag keeps the value as typed.
                this.TPNameTag = _nameTag.Replace(" ", "");
                OnPropertyChanged("NameTag");
                UpdateNameTagError();
                // Clearing the pending flag lets the next validation with the same tag error go on
                // to the creation prompt.
                if (_nameTagError.Contains(StringTable.tpErrorTag))
                    _tagErrorPending = false;

                IsValidating = false;
                return false;
            }

            try
            {
                // Cuts the name down to its base name, first at '[' and then at '.'. For example,
                // "Motor[3].Speed" becomes "Motor", and "A.B[1]" becomes "A.B" and then "A".
                string text = value;
                char bracket = '[';
                if (text.Contains(bracket))
                {
                    text = text.Substring(0, text.IndexOf('['));
                }

                char dot = '.';

                if (text.Contains(dot))
                {
                    text = text.Substring(0, text.IndexOf('.'));
                }

                // Any answer other than Yes rejects the name, and closing the box counts as a
                // rejection.
                if (WPFHelpers.Dialogs.CustomMessageBox.Show(WPFHelpers.MockHelper.Mock.MainWindow, string.Format(StringTable.NewTag_Question, text), StringTable.NewTag, MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                {
                    _nameTagInvalid = true;
                    TPHasError = true;
                    _nameTag = value;
                    if (this.TPNameTag != _nameTag)
                        this.TPNameTag = _nameTag;

                    var declinedReference = GetEditorReference();
                    ApplyDataContextId(declinedReference);

                    Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, new MessageData(string.Format(StringTable.TagException_Exception, _nameTag), view, null, path, declinedReference));

                    OnPropertyChanged("NameTag");
                    UpdateNameTagError();
                    // The finally block still resets IsValidating on this return and on the later
                    // ones.
                    return false;
                }

                _nameTagError = "";
                ptbTagName.Focus();

                // The leading '@' is removed only for the NewTag dialog, so "@Motor" appears as
                // "@Motor" in the question but as "Motor" in the dialog.
                char character = '@';
                if (text.StartsWith(character.ToString()))
                {
                    text = text.Substring(1);
                }

                var container = new NewTag(text);
                // Outside unit tests, the dialog is owned by the main window and centred on it.
                if (!ProjectSettingsHandler.IsUnitTest)
                {
                    container.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                    container.Owner = WPFHelpers.MockHelper.Mock.MainWindow;
                }

                WPFHelpers.MockHelper.Mock.notification.genericWindow = container;
                bool? result = WPFHelpers.MockHelper.Mock.notification.GenericShowDialog();
                // Because the non-short-circuit & is used, TagExists runs even when the dialog
                // returns false. A null result counts as false. The check uses the full original
                // value, including any brackets, dots or '@'.
                if (result.GetValueOrDefault() & TagExists(value))
                {
                    _nameTag = value;
                    _nameTagInvalid = false;
                    TPHasError = false;
                    if (this.TPNameTag != _nameTag)
                        this.TPNameTag = _nameTag;
                    OnPropertyChanged("NameTag");

                    if (TagCreated != null)
                        TagCreated.Invoke();

                    return true;
                }

                // Reached when the dialog was cancelled or the tag still does not exist.
                _nameTagInvalid = true;
                TPHasError = true;
                _nameTag = value;

                var failedReference = GetEditorReference();
                ApplyDataContextId(failedReference);

                Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, new MessageData(string.Format(StringTable.TagException_Exception, _nameTag), view, null, path, failedReference));

                OnPropertyChanged("NameTag");
                UpdateNameTagError();
                return false;
            }
            catch (Exception)
            {

            }
            finally
            {
                IsValidating = false;
            }

            // Reached only after an exception inside the try block, because every other path
            // returns earlier.
            return false;
        }

        /// <summary>
        /// Tries the alarm, events and history reference types in that order. The id is copied only
        /// when the DataContext yields a Guid. A null reference, another type or a non-Guid id
        /// leaves the reference unchanged.
        /// </summary>
        private void ApplyDataContextId(EditorReference editorReference)
        {
            var alarmReference = editorReference as AlarmEditorReference;
            if (alarmReference != null)
            {
                object alarmId = WPFHelpers.WPFHelper.GetDataContextAlarmId(this.DataContext);
                if (alarmId is Guid)
                    alarmReference.m_sAlarmId = (Guid)alarmId;
                return;
            }

            var eventsReference = editorReference as EventsEditorReference;
            if (eventsReference != null)
            {
                object eventId = WPFHelpers.WPFHelper.GetDataContextEventId(this.DataContext);
                if (eventId is Guid)
                    eventsReference.Id = (Guid)eventId;
                return;
            }

            var historyReference = editorReference as HistoryEditorReference;
            if (historyReference != null)
            {
                object historyId = WPFHelpers.WPFHelper.GetDataContextHistoryId(this.DataContext);
                if (historyId is Guid)
                    historyReference.Id = (Guid)historyId;
            }
        }

        #endregion
    }
}
