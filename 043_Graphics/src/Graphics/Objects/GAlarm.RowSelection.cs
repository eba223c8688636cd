/*
 * Sets the default styling for the alarm banner and handles row selection and acknowledgement in
 * its alarm grid. ApplyLayout seeds the brush editors, the e-signature flag, the grid index
 * property name, the alarm configuration defaults and the ordering combo. Of the two mouse
 * handlers, one clears the selection when the click lands outside any row. The other calls Ack
 * with no commentary when the already selected row is clicked. Ack acts only on the local alarm
 * type and may first ask for an electronic signature or a commentary before storing the commentary
 * and acknowledging the alarm.
 */
using System;
using System.Windows;
using System.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.ComponentModel;
using WPFHelpers.Dialogs;
using Kernel;
using Graphics.Objects.ViewModel;
using Graphics.Objects.Properties;
using ConfigSuite.AttributeHelper;
using Kernel.Alarm;
using Kernel.Messages;
using Kernel.Tag;
using Kernel.Helpers;
using WPFHelpers;
using WPFHelpers.Controls;
using ConfigSuite.ProjectSettings;
using ConfigSuite.ProjectSettings.LogLevel;
using ConfigSuite.Security;

namespace Graphics.Objects
{
   /// <summary>
   /// Oggetto grafico Widget Alarm Banner
   /// </summary>
   public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, IEventHandler
   {
      #region Metodi

      #region Private

      /// <summary>
      /// Imposta i valori predefiniti di pennelli, visibilità e ordinamento
      /// </summary>
      private void ApplyLayout()
      {
         // Every brush editor below keeps opacity editing visible and hides the dynamic and image
         // options, so only the default colour differs between them; selected lines use the system
         // highlight brush.
         lineStyleBrush.SelectedBrush = Brushes.White;
         lineStyleBrush.OpacityVisibility = Visibility.Visible;
         lineStyleBrush.ShowDynamic = Visibility.Collapsed;
         lineStyleBrush.ShowImage = Visibility.Collapsed;

         selectedLineStyleBrush.SelectedBrush = SystemColors.HighlightBrush;
         selectedLineStyleBrush.OpacityVisibility = Visibility.Visible;
         selectedLineStyleBrush.ShowDynamic = Visibility.Collapsed;
         selectedLineStyleBrush.ShowImage = Visibility.Collapsed;

         alternatedLineStyleBrush.SelectedBrush = Brushes.Beige;
         alternatedLineStyleBrush.OpacityVisibility = Visibility.Visible;
         alternatedLineStyleBrush.ShowDynamic = Visibility.Collapsed;
         alternatedLineStyleBrush.ShowImage = Visibility.Collapsed;

         backgroundBrush.SelectedBrush = Brushes.White;
         backgroundBrush.OpacityVisibility = Visibility.Visible;
         backgroundBrush.ShowDynamic = Visibility.Collapsed;
         backgroundBrush.ShowImage = Visibility.Collapsed;

         headerBackgroundBrush.SelectedBrush = Brushes.GhostWhite;
         headerBackgroundBrush.OpacityVisibility = Visibility.Visible;
         headerBackgroundBrush.ShowDynamic = Visibility.Collapsed;
         headerBackgroundBrush.ShowImage = Visibility.Collapsed;

         headerForegroundBrush.SelectedBrush = Brushes.Black;
         headerForegroundBrush.OpacityVisibility = Visibility.Visible;
         headerForegroundBrush.ShowDynamic = Visibility.Collapsed;
         headerForegroundBrush.ShowImage = Visibility.Collapsed;

         activeAckBrush.SelectedBrush = Brushes.Green;
         activeAckBrush.OpacityVisibility = Visibility.Visible;
         activeAckBrush.ShowDynamic = Visibility.Collapsed;
         activeAckBrush.ShowImage = Visibility.Collapsed;

         activeUnackBrush.SelectedBrush = Brushes.Red;
         activeUnackBrush.OpacityVisibility = Visibility.Visible;
         activeUnackBrush.ShowDynamic = Visibility.Collapsed;
         activeUnackBrush.ShowImage = Visibility.Collapsed;

         returnedUnackBrush.SelectedBrush = Brushes.Blue;
         returnedUnackBrush.OpacityVisibility = Visibility.Visible;
         returnedUnackBrush.ShowDynamic = Visibility.Collapsed;
         returnedUnackBrush.ShowImage = Visibility.Collapsed;

         // The event brush is the only one with HideBrush set, and its default colour is black.
         eventBrush.HideBrush = true;
         eventBrush.SelectedBrush = Brushes.Black;
         eventBrush.OpacityVisibility = Visibility.Visible;
         eventBrush.ShowDynamic = Visibility.Collapsed;
         eventBrush.ShowImage = Visibility.Collapsed;

         // Signature starts disabled; Ack checks HasEsign() before opening the signature window.
         esignConfig.HasEsign = false;

         selectedGridIndex.PropertyName = "Selected Grid Index";

         alarmConfiguration.setDefaults();

         // Options are added in the order Date, Priority, so index 0 selects ordering by date.
         orderCombo.Options.Add(AlarmOrder.Date.ToString());
         orderCombo.Options.Add(AlarmOrder.Priority.ToString());
         orderCombo.SelectedIndex = 0;
      }

      /// <summary>
      /// Evidenzia l'allarme indicato sul thread dell'interfaccia
      /// </summary>
      /// <param name="a"></param>
      private void DispatchAlarm(VMAlarm a)
      {
         // The call returns silently when the alarm, alarmEvents or the UI dispatcher is missing;
         // alarmEvents is only checked here, not used.
         if (a == null)
            return;

         if (alarmEvents == null)
            return;

         if (uiDispatcher == null)
            return;

         // Invoke is synchronous, so the caller waits until the UI thread has run DeselectLines
         // and then selected the given alarm.
         uiDispatcher.Invoke(new Action(() =>
         {
            DeselectLines();
            alarmGrid.SelectedItem = a;
         }));
      }

      private void RefreshSelectedRow(object a, RoutedEventArgs b)
      {
         try
         {
            // When SelectedItem is not a DataRowView, the 'as' yields null and reading Row throws,
            // which the catch below logs.
            DataRow dataRow = (alarmGrid.SelectedItem as DataRowView).Row;

            // valueTable is looked up by the DataRow; a null entry logs a warning and skips the
            // refresh, otherwise the whole collection view is refreshed.
            if (valueTable[dataRow] == null)
               RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.Graphics, "Hash table key not found for the selected Row");

            else
            {
               (alarmGrid.Items as ICollectionView).Refresh();
            }
         }
         catch (Exception ex)
         {
            // Any failure, including a bad cast or an empty selection, is logged at Info level and
            // swallowed.
            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Graphics, ex.Message, ex);
         }
      }

      /// <summary>
      /// Gestisce i click del grid
      /// </summary>
      /// <param name="a"></param>
      /// <param name="b"></param>
      private void OnGridBackgroundClick(object a, MouseButtonEventArgs b)
      {

         // The sender is expected to be the DataGrid; a click whose source lies inside a row
         // container returns, so only clicks on empty grid area clear the selection.
         DataGrid r = (DataGrid)a;

         if (ItemsControl.ContainerFromElement(r, b.OriginalSource as DependencyObject) is DataGridRow)
            return;

         DeselectLines();
      }

      /// <summary>
      /// Gestisce la pressione della ack singola
      /// </summary>
      /// <param name="a"></param>
      /// <param name="b"></param>
      private void HandleRowClick(object a, MouseButtonEventArgs b)
      {
         // Finds the row that contains the clicked element; null means the click was not on any
         // row.
         DataGridRow d = ItemsControl.ContainerFromElement((DataGrid)a, b.OriginalSource as DependencyObject) as DataGridRow;
         if (d == null)
            return;

         // Only a click on the row that is already selected triggers an ack; any other row is
         // ignored here.
         if (!d.Item.Equals(alarmGrid.SelectedItem))
            return;

         // A null commentary lets Ack decide whether to prompt for one.
         Ack(null);
      }

      /// <summary>
      /// Ack dell'allarme selezionato
      /// </summary>
      public void Ack(string commentary)
      {
         VMAlarm alarm;

         // AlarmType index 0 is treated as local; any other type, or no VMAlarm selected, makes
         // Ack return without doing anything.
         bool isLocal = alarmConfiguration.AlarmType.SelectedIndex == 0;

         alarm = alarmGrid.SelectedItem as VMAlarm;

         Nullable<bool> result;

         if (!(alarm != null && isLocal))
            return;

         if (alarm.AlarmStateEnum != EnumAlarmState.ActiveAck
             && ConfigSuite.ProjectSettings.ProjectSettingsHandler.AuditEnabled
             && HasEsign())
         {
            // The signed value is tag name and alarm type joined by " - ", for example "<tag> -
            // <type>".
            esignConfig.ValueParam = alarm.TagName + " - " + alarm.AlarmType.ToString();

            // Cancelling the signature aborts the ack; when commentary is enabled, the commentary
            // typed in the signature window replaces the one passed in.
            if (!Graphics.Helpers.EsignHelper.ShowEsignWindow(this, commentary))
               return;

            if (AlarmConfiguration.EnableCommentary.Value)
            {
               commentary = Graphics.Helpers.EsignHelper.EsignCommentary;
            }
         }
         else if (commentary == null
                  && AlarmConfiguration.EnableCommentary.Value
                  && alarm.AlarmStateEnum != EnumAlarmState.ActiveAck
                  && alarm.AlarmStateEnum != EnumAlarmState.ReturnedAck)
         {
            // Without the signature path, this dialog opens only when no commentary was passed,
            // commentary is enabled and the alarm is in neither acknowledged state.
            CommentaryAckDlg dlg = new CommentaryAckDlg();

            result = dlg.ShowDialog();

            // A false dialog result aborts the ack.
            if (!result.Value)
               return;

            // The typed commentary is used only if the alarm is still not acknowledged once the
            // modal dialog has closed.
            if (!alarm.Ack.ValueBool)
            {
               commentary = dlg.Commentary;
            }
         }

         // The commentary goes to the alarm service only when it is non-empty, while doAck below
         // runs in every case that gets this far, even with a null commentary.
         if (!String.IsNullOrEmpty(commentary))
            alarmService.SetCommentary(alarm.TagName, alarm.Type, commentary);

         alarm.doAck(commentary);
      }

      #endregion

      #endregion

   }
}
