using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Graphics.Objects.Properties;
using Kernel.Alarm;
using Kernel.Tag;
using WPFHelpers.Controls;

namespace Graphics.Objects
{
    /// <summary>
    /// The alarm viewer's grid and the refresh source the other pieces of GAlarm use.
    /// </summary>
    public partial class GAlarm
    {
        /// <summary>
        /// Source of the token (eventToken) of the event monitor task; the same source the
        /// refresh is cancelled through on dispose.
        /// </summary>
        private CancellationTokenSource refreshSource { get => _timeout_cts; set => _timeout_cts = value; }

        /// <summary>
        /// Delegate types of the calls the viewer hands to its grid's dispatcher.
        /// </summary>
        private static class Callbacks
        {
            public delegate void HistoryDelegate(AlarmHistItem[] alarms);
        }

        /// <summary>
        /// True while Dispose tears the members down.
        /// </summary>
        private bool isDisposing;

        /// <summary>
        /// Released on dispose before the alarm service is disconnected; nothing sets them in
        /// this version (the grid's text colour comes from the font and the line brushes).
        /// </summary>
        private IDisposable alarmSubscription;
        private GPropBrush foregroundBrush;

        protected override FrameworkElement CreateComponent()
        {
            if (disposed || isDisposed)
                return null;
            if (alarmGrid == null)
            {
                alarmGrid = new DataGridFix
                {
                    AutoGenerateColumns = false,
                    IsReadOnly = true,
                    CanUserAddRows = false,
                    CanUserDeleteRows = false,
                    HeadersVisibility = DataGridHeadersVisibility.Column
                };
                alarmGrid.MouseDoubleClick += HandleRowClick;
                alarmGrid.MouseDown += OnGridBackgroundClick;
                uiDispatcher = alarmGrid.Dispatcher;
                alarmEvents ??= new ObservableCollection<IOrderedAlarmEvent>();
                alarmGrid.ItemsSource = alarmEvents;
            }
            return alarmGrid;
        }

        /// <summary>
        /// A change of one of the viewer's properties; at run time it is handled on the grid's
        /// thread (PropertyChangedNotifier), as the change may come from a tag's thread.
        /// </summary>
        protected override void ProcessPropertyChanged(object obj, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (uiDispatcher != null && !uiDispatcher.CheckAccess())
            {
                PropertyChangedNotifier notifier = new PropertyChangedNotifier { Owner = this, Sender = obj, PropertyArgs = e };
                uiDispatcher.BeginInvoke(new Action(notifier.RaisePropertyChanged));
                return;
            }
            HandlePropertyChanged(obj, e);
        }

        private void HandlePropertyChanged(object obj, System.ComponentModel.PropertyChangedEventArgs e)
        {
            string name = obj == lineStyleBrush ? "LineStyle"
                : obj == alternatedLineStyleBrush ? "AlternatedLineStyle"
                : obj == selectedLineStyleBrush ? "SelectedLineStyle"
                : obj == backgroundBrush ? "Background"
                : obj == headerBackgroundBrush ? "HeaderBackground"
                : obj == headerForegroundBrush ? "HeaderForeground"
                : null;
            if (name != null)
            {
                if (e.PropertyName != "IsCommonPropertyEqual")
                {
                    UpdateGridStyle();
                    SetChanged(name);
                }
                return;
            }

            name = obj == activeUnackBrush ? "ActiveUnackBrush"
                : obj == activeAckBrush ? "ActiveAckBrush"
                : obj == returnedUnackBrush ? "ReturnedUnackBrush"
                : obj == eventBrush ? "EventBrush"
                : obj == orderCombo ? "Order"
                : obj == esignConfig ? "Esign"
                : obj == selectedGridIndex ? "SelectedGridIndex"
                : null;
            if (name != null)
            {
                if (e.PropertyName != "IsCommonPropertyEqual")
                    SetChanged(name);
                return;
            }

            if (obj == fontProp)
            {
                if (e.PropertyName != "IsCommonPropertyEqual")
                {
                    ApplyFontSettings();
                    SetChanged("Font");
                }
            }
            else if (obj == ShowGridLines2)
            {
                if (e.PropertyName != "IsCommonPropertyEqual")
                {
                    if (alarmGrid != null)
                        SetLineStyle(ShowGridLines2.Value ? DataGridGridLinesVisibility.All : DataGridGridLinesVisibility.None);
                    SetChanged("ShowGridLines");
                }
            }
            else if (obj == alarmConfiguration)
            {
                if (e.PropertyName != "IsCommonPropertyEqual")
                    SetChanged(e.PropertyName);
            }
            else
            {
                base.ProcessPropertyChanged(obj, e);
            }
        }

        /// <summary>
        /// Applies the viewer's brushes to the grid: background, line and alternated line,
        /// selected line, header background and foreground.
        /// </summary>
        private void UpdateGridStyle()
        {
            if (alarmGrid == null)
                return;
            alarmGrid.Background = backgroundBrush?.SelectedBrush;
            alarmGrid.RowBackground = lineStyleBrush?.SelectedBrush;
            alarmGrid.AlternatingRowBackground = alternatedLineStyleBrush?.SelectedBrush;

            Style headerStyle = new Style(typeof(System.Windows.Controls.Primitives.DataGridColumnHeader));
            if (headerBackgroundBrush?.SelectedBrush != null)
                headerStyle.Setters.Add(new Setter(Control.BackgroundProperty, headerBackgroundBrush.SelectedBrush));
            if (headerForegroundBrush?.SelectedBrush != null)
                headerStyle.Setters.Add(new Setter(Control.ForegroundProperty, headerForegroundBrush.SelectedBrush));
            alarmGrid.ColumnHeaderStyle = headerStyle;

            if (selectedLineStyleBrush?.SelectedBrush != null)
            {
                Style rowStyle = new Style(typeof(DataGridRow));
                Trigger selected = new Trigger { Property = DataGridRow.IsSelectedProperty, Value = true };
                selected.Setters.Add(new Setter(Control.BackgroundProperty, selectedLineStyleBrush.SelectedBrush));
                rowStyle.Triggers.Add(selected);
                alarmGrid.RowStyle = rowStyle;
            }
        }

        /// <summary>
        /// Last step of loading a saved alarm viewer: the working members that field initializers
        /// create for a new one (deserialization runs no initializer).
        /// </summary>
        private void CompleteDeserialization()
        {
            valueTable ??= new System.Collections.Hashtable();
        }

        /// <summary>
        /// The tag property a date field names (a tag instead of a date), or null when no such
        /// tag exists.
        /// </summary>
        private ITagProperty FindTag(string tagName)
        {
            if (string.IsNullOrEmpty(tagName))
                return null;
            return ViewerTagManager.GetTagProperty(tagName, 0, true);
        }

        private ITagProperty GetVariableData(string tagName) => FindTag(tagName);

        private bool CheckTagName(string tagName) => FindTag(tagName) != null;

        /// <summary>After a re-sort the user may sort the grid's columns, except in the event and
        /// history view, whose rows are merged occurrences.</summary>
        private void SetCanUserSortColumns(bool canUserSort)
        {
            alarmGrid.CanUserSortColumns = canUserSort;
        }
    }
}
