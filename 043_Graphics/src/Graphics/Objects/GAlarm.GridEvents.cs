/*
 * Rebuilds and maintains the alarm data grid of this graphic object. Any change to the alarms
 * collection triggers RefreshAlarms, which does the following in order: clears the ordered alarms,
 * replaces both alarm collections, rebuilds the columns from the grid configuration, binds the
 * grid, applies the style and sets the grid lines. ApplyFontSettings copies the font property onto
 * the grid. Selection changes are written back to the SelectedGridIndex tag expression.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Graphics.Objects.Properties;
using Graphics.Objects.ViewModel;

using Kernel.Alarm;

namespace Graphics.Objects
{
    public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, Kernel.Tag.IEventHandler
    {
        #region Private Methods

        /// <summary>
        /// Does nothing until the grid exists. Bold and Italic are compared with true, so a null or
        /// false value gives the normal weight or style.
        /// </summary>
        private void ApplyFontSettings()
        {
            // Imposto il Font
            if (alarmGrid != null)
            {
                alarmGrid.FontFamily = fontProp.GetFontFamily();
                alarmGrid.FontSize = fontProp.Size;
                alarmGrid.FontWeight = fontProp.Bold == true ? FontWeights.Bold : FontWeights.Normal;
                alarmGrid.FontStyle = fontProp.Italic == true ? FontStyles.Italic : FontStyles.Normal;
            }
        }

        private void OnGridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection events that arrive after disposal are ignored, so the tag is not written.
            if (isDisposed)
            {
                return;
            }

            // With no row selected, the DataGrid reports -1, so the expression becomes "-1".
            SelectedGridIndex.Expression = ((DataGrid)sender).SelectedIndex.ToString();
        }

        private void OnAlarmsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Every kind of collection change, whether add, remove or reset, causes a full
            // rebuild.
            RefreshAlarms();
        }

        private void RefreshAlarms()
        {
            // Runs before the collections are replaced, so it still works on the old ones.
            ClearOrderedAlarms();

            alarmEvents = new ObservableCollection<IOrderedAlarmEvent>();
            historyAlarms = new ObservableCollection<IOrderedAlarmEvent>();

            // Cancello tutto il contenuto
            alarmGrid.Columns.Clear();

            // Columns follow the order of ColumnsFields. The enumerator is disposed in finally
            // even if CreateColumn throws.
            IEnumerator<GAlarmPropItem> enumAlarm1 = alarmConfiguration.GridConfig.ColumnsFields.GetEnumerator();
            try
            {
                while (enumAlarm1.MoveNext())
                {
                    alarmGrid.Columns.Add(CreateColumn(enumAlarm1.Current));
                }
            }
            finally
            {
                if (enumAlarm1 != null)
                {
                    enumAlarm1.Dispose();
                }
            }

            alarmGrid.ItemsSource = alarmEvents;

            // When not subscribed, a VMAlarm in state None wired to DispatchAlarm is added. If an
            // equal item is already present, the new one is disposed instead.
            if (!IsSubscribed)
            {
                VMAlarm check = new VMAlarm(EnumAlarmState.None, new VMAlarm.AlarmHandler(DispatchAlarm), alarmConfiguration.AlarmDates);
                if (ExtensionObservableCollection.ContainsItem(alarmEvents, check))
                {
                    check.Dispose();
                }
                else
                {
                    // Sincronizzo l'accesso alle classi!!!
                    ObservableCollection<IOrderedAlarmEvent> mutex = alarmEvents;

                    bool gotMutex = false;
                    try
                    {
                        // gotMutex makes sure Exit is called only if Enter actually took the lock.
                        Monitor.Enter(mutex, ref gotMutex);

                        // Aggiungo l'allarme alla collezione interna
                        alarmEvents.Add(check);
                    }
                    finally
                    {
                        if (gotMutex)
                        {
                            Monitor.Exit(mutex);
                        }
                    }
                }
            }

            alarmGrid.AutoGenerateColumns = false;
            // A count of 2 gives rows the alternation indexes 0 and 1 for alternating styles.
            alarmGrid.AlternationCount = 2;

            UpdateGridStyle();

            // Grid lines are either all shown or all hidden.
            if (ShowGridLines.Value)
            {
                SetLineStyle(DataGridGridLinesVisibility.All);
            }
            else
            {
                SetLineStyle(DataGridGridLinesVisibility.None);
            }
        }

        #endregion Private Methods
    }
}
