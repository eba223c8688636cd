/*
 * Binds the log window's source filters and severity radio buttons to the runtime logger settings
 * held by ProjectSettingsHandler. Each source property reads and writes its setting directly, with
 * no local copy. Its setter then raises PropertyChanged and invokes pendingRuntimeUpdate when that
 * delegate is set. Change notifications go through SetChanged to a handler field that the custom
 * PropertyChanged accessors update without locks. The radio button handlers turn a button's Tag
 * text into a MessageSeverity for LogLevel, and check the button whose Tag matches the current
 * level.
 */
using Editors;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using WPFHelpers;
using WPFHelpers.Controls;
using ConfigSuite.ProjectSettings;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using System.Windows.Threading;
using ConfigSuite.Configuration;
using Utils = WPFHelpers.Utils;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace OutputTabs {
    public partial class LogWindow : DataGridFix, INotifyPropertyChanged {
        /// <summary>
        /// The value lives only in ProjectSettingsHandler, so the getter always returns the stored
        /// setting and the setter's write is what persists the choice; the seven properties below
        /// follow the same pattern.
        /// </summary>
        public bool SourceOPCRead {
            get => ProjectSettingsHandler.RuntimeLoggerSourceOPCRead;
            set {
                ProjectSettingsHandler.RuntimeLoggerSourceOPCRead = value;
                // SourceAll is notified only when a source is switched on; switching one off
                // raises only the source's own name.
                if (ProjectSettingsHandler.RuntimeLoggerSourceOPCRead) {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceOPCRead");
                // The null-conditional call skips the runtime refresh when no pendingRuntimeUpdate
                // delegate is assigned, so setting a source before one exists only stores the
                // value and notifies bindings.
                pendingRuntimeUpdate?.Invoke();
            }
        }

        public bool SourceOPCWrite {
            get => ProjectSettingsHandler.RuntimeLoggerSourceOPCWrite;
            set {
                ProjectSettingsHandler.RuntimeLoggerSourceOPCWrite = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourceOPCWrite) {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceOPCWrite");
                pendingRuntimeUpdate?.Invoke();
            }
        }

        public bool SourceTrigger {
            get => ProjectSettingsHandler.RuntimeLoggerSourceTrigger;
            set {
                ProjectSettingsHandler.RuntimeLoggerSourceTrigger = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourceTrigger) {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceTrigger");
                pendingRuntimeUpdate?.Invoke();
            }
        }

        public bool SourceUserMessage {
            get => ProjectSettingsHandler.RuntimeLoggerSourceUserMessage;
            set {
                ProjectSettingsHandler.RuntimeLoggerSourceUserMessage = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourceUserMessage) {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceUserMessage");
                pendingRuntimeUpdate?.Invoke();
            }
        }

        public bool SourceAudit {
            get => ProjectSettingsHandler.RuntimeLoggerSourceAudit;
            set {
                ProjectSettingsHandler.RuntimeLoggerSourceAudit = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourceAudit) {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceAudit");

                pendingRuntimeUpdate?.Invoke();
            }
        }

        public bool SourceTags {
            get => ProjectSettingsHandler.RuntimeLoggerSourceTags;
            set {
                ProjectSettingsHandler.RuntimeLoggerSourceTags = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourceTags) {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceTags");
                pendingRuntimeUpdate?.Invoke();
            }
        }

        public bool SourceViewer {
            get => ProjectSettingsHandler.RuntimeLoggerSourceViewer;
            set {
                ProjectSettingsHandler.RuntimeLoggerSourceViewer = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourceViewer) {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceViewer");
                pendingRuntimeUpdate?.Invoke();
            }
        }

        public bool SourceWeb {
            get => ProjectSettingsHandler.RuntimeLoggerSourceWeb;
            set {
                ProjectSettingsHandler.RuntimeLoggerSourceWeb = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourceWeb) {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceWeb");
                pendingRuntimeUpdate?.Invoke();
            }
        }

        /// <summary>
        /// Reads and writes the isInitialized field directly and raises no change notification, so
        /// bindings are not told when it changes.
        /// </summary>
        public bool EnableOPC {
            get => isInitialized;
            set => isInitialized = value;
        }

        /// <summary>
        /// Evaluated on every read with no PropertyChanged raised, so a binding picks up a change
        /// in ConfigHelper.HasPIInstalled only when it reads the property again.
        /// </summary>
        public Visibility VisibilityPI => ConfigHelper.HasPIInstalled ? Visibility.Visible : Visibility.Collapsed;

        #region SetChanged
        /// <summary>
        /// Helper method to simply fire the NotifyPropertyChanged with the correct property name
        /// </summary>
        /// <param name="prop">The property that will be fired on change</param>
        protected void SetChanged(string prop) => propertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        #endregion

        #region Property
        /// <summary>
        /// Custom accessors swap the handler field with a compare-and-exchange loop instead of a
        /// lock. Each pass combines or removes from a snapshot and publishes the result only if the
        /// field still holds that snapshot.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged {
            add {
                PropertyChangedEventHandler previous;
                PropertyChangedEventHandler current = propertyChanged;
                do {
                    previous = current;
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(previous, value);
                    // If another thread changed the field since the snapshot, CompareExchange
                    // returns that newer value, which differs from previous, so the loop retries
                    // with it and no subscription is lost.
                    current = Interlocked.CompareExchange(ref propertyChanged, combined, previous);
                } while (current != previous);
            }
            remove {
                PropertyChangedEventHandler previous;
                PropertyChangedEventHandler current = propertyChanged;
                do {
                    previous = current;
                    // Removing a handler that was never added returns the same delegate, so the
                    // exchange succeeds and the field is unchanged.
                    PropertyChangedEventHandler reduced = (PropertyChangedEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref propertyChanged, reduced, previous);
                } while (current != previous);
            }
        }
        #endregion
        #region Recurring Event Handlers
        /// <summary>
        /// Handles a severity radio button being checked and sets LogLevel from its Tag. Senders
        /// that are not RadioButtons, and buttons without a string Tag, are ignored.
        /// </summary>
        private void LogLevelChecked(object sender, RoutedEventArgs e) {
            RadioButton radioButton = sender as RadioButton;
            if (radioButton != null) {
                string tag = radioButton.Tag as string;
                // When the Tag already equals the current level's name, LogLevel is left as is and
                // its setter is not run again.
                if (tag != null && LogLevel.ToString() != tag) {
                    // Spaces are removed only for this comparison, so a Tag that reads None once
                    // spaces are dropped maps to None, while the other names must match exactly.
                    if (MessageSeverity.None.ToString() == tag.Replace(" ", "")) {
                        LogLevel = MessageSeverity.None;
                    }
                    else if (MessageSeverity.Info.ToString() == tag) {
                        LogLevel = MessageSeverity.Info;
                    }
                    else if (MessageSeverity.Warning.ToString() == tag) {
                        LogLevel = MessageSeverity.Warning;
                    }
                    else if (MessageSeverity.Info.ToString() == tag) {
                        LogLevel = MessageSeverity.Info;
                    }
                    else {
                        // Any Tag not matched above ends here: a Tag of Error sets Error, and so
                        // does any unrecognised text.
                        LogLevel = MessageSeverity.Error;
                    }
                }
            }

            System.Windows.Data.CollectionViewSource.GetDefaultView(logQueue);
        }

        /// <summary>
        /// Checks the sender button when its Tag, with spaces removed, equals the current LogLevel
        /// name. It never unchecks a button, so the others depend on radio group behaviour.
        /// </summary>
        private void UpdateLevelRadioButton(object sender, RoutedEventArgs e) {
            var radioButton = sender as RadioButton;
            if (radioButton == null) {
                return;
            }
            string tag = radioButton.Tag as string;
            if (tag == null) {
                return;
            }

            MessageSeverity level = LogLevel;
            // With LogLevel set to Warning, a button tagged Warning is checked, while one tagged
            // Info is left alone.
            if (level.ToString() == tag.Replace(" ", "")) {
                (sender as ToggleButton)!.IsChecked = true;
            }
        }
        #endregion
    }
}
