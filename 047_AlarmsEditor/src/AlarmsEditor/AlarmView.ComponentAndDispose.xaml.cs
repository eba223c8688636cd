using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlarmsEditor.UndoInsertAlarm;
using ConfigSuite.Internationalization;
using Editors;
using WPFHelpers.DataVirtualization;

namespace AlarmsEditor
{
    /// <summary>
    /// Interaction logic for AlarmView.xaml
    /// </summary>
    public partial class AlarmView : System.Windows.Controls.ScrollViewer, IView, ISelectable, IDisposable, System.Windows.Markup.IComponentConnector
    {
        #region Methods

        private bool isComponentLoaded;

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "9.0.1.0")]
        public void InitializeComponent() {
            if (isComponentLoaded) {
                return;
            }
            isComponentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/AlarmsEditor;V4.1.3.0;component/alarmview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }


        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "9.0.1.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.cbAlarmType = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 2:
            this.lbConnItem = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 3:
            this.cbConnItem = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 4:
            this.AlarmsListBox = ((System.Windows.Controls.ListBox)(target));
            return;
            }
            this.isComponentLoaded = true;
        }

        private void RemoveSelectedAlarms()
        {
            var selectedItems = AlarmsListBox.SelectedItems;
            var virtCollection = AlarmsListBox.ItemsSource as VirtualizingCollection<AlarmsEditor.Controls.AlarmItemWrapper>;

            if (selectedItems.Count > 0)
            {
                var ret = WPFHelpers.MockHelper.Mock.notification.Show(Window.GetWindow(AlarmsListBox), StringTable.RemoveAlarm_Confirm_Text, StringTable.RemoveAlarm_Confirm_Caption, MessageBoxButton.YesNo);
                
                if (ret == MessageBoxResult.No)
                    return;
            }
            else
            {
                if (Window.GetWindow(AlarmsListBox) == null)
                    WPFHelpers.MockHelper.Mock.notification.Show(StringTable.Alarm_SelectOne);
                else
                    WPFHelpers.MockHelper.Mock.notification.Show(Window.GetWindow(AlarmsListBox), StringTable.Alarm_SelectOne, StringTable.Notification, MessageBoxButton.OK);
                return;
            }

            if (virtCollection != null)
            {
                undoHistory.BeginCompoundDo();
                for (int i = selectedItems.Count - 1; i >= 0; --i)
                {
                    var itemWrapper = selectedItems[i] as DataWrapper<AlarmsEditor.Controls.AlarmItemWrapper>;
                    itemWrapper.Index = items.IndexOf(itemWrapper.Data);

                    if (items.Count > itemWrapper.Index)
                        items.RemoveAt(itemWrapper.Index);

                    if (virtCollection.Count > itemWrapper.Index)
                        virtCollection.RemoveAt(itemWrapper.Index);
                    else
                        virtCollection.RemoveAt(virtCollection.Count - 1);

                    undoHistory.Do(new InsertAlarmMemento(itemWrapper.Index, itemWrapper));
                }
                undoHistory.EndCompoundDo();
            }

            document.IsDirty = true;
        }

        #endregion Methods

        #region Dispose

        /// <summary>
        /// Disposes the specified object.
        /// </summary>
        /// <param name="disposing">if set to true [disposing].</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!stateFlag)
            {
                if (disposing)
                {
                    if (undoHistory != null)
                    {
                        undoHistory.Clear();
                        undoHistory = null;
                    }
                    if (document != null)
                    {
                        document.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(OnDocumentPropertyChanged));
                        document.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(this.OnDocumentPropertyChanging));
                        document.UnregisterFillViewEvent(new ADocument.FillView(this.OnFillView));
                        AlarmsListBox.PreviewKeyDown -= new KeyEventHandler(OnAlarmsKeyDown);
                        AlarmsListBox.PreviewMouseDown -= new System.Windows.Input.MouseButtonEventHandler(OnAlarmsMouseDown);
                        AlarmsListBox.SelectionChanged -= new SelectionChangedEventHandler(AlarmsListBox_SelectionChanged);
                        document.Dispose();
                        document = null;
                    }
                    if (items != null)
                    {
                        for (int i = 0; i < items.Count; i++)
                        {
                            items[i] = null;
                        }
                        items.Clear();
                        items = null;
                    }
                    if (indexWrappers != null)
                    {
                        for (int i = 0; i < indexWrappers.Count; i++)
                        {
                            indexWrappers[i] = null;
                        }
                        indexWrappers.Clear();
                        indexWrappers = null;
                    }
                }
            }
            stateFlag = true;
        }
        #endregion
    }
}
