/*
 * Switches this view between a tag list and an alarm-history view through two tab buttons, keeping
 * button colours, the dock's property panel and paste availability in step with the shown mode.
 * ShowView toggles visibility and mode flags, building the alarm-history property object from the
 * loaded alarm document the first time alarm mode opens. The hover handlers swap foreground
 * brushes. InitializeComponent builds the child controls in code once, and ExportTags hands a
 * clone of the document's tag manager to an ImportExport window for CSV export.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;

using Editors;

using WPFHelpers;
using WPFHelpers.Dialogs;

using Kernel;
using Kernel.Tag;
using Kernel.Helpers;

using ConfigSuite.Internationalization;

using TagsEditor.PropertyObjects;
using TagsEditor.DockableWindow;
using TagsEditor.Controls.TagsList;

using AlarmsEditor;

namespace TagsEditor
{
    public partial class TView : Grid, IView
    {
        static TView()
        {
            // A static constructor assigns this field once, before the type is first used, so the
            // setting is shared by every instance.
            allowUndoRedo = true;
        }

        #region REGION

        private void ShowView(bool showTags)
        {
            // The dock is found two levels up: this view's parent Grid, then that grid's parent.
            // If either link is not of the expected type, dock stays null and the property panel
            // is not updated.
            Grid Parent1 = this.Parent as Grid;

            TDock dock = null;

            if(Parent1 != null)
            {
                dock = Parent1.Parent as TDock;
            }

            if(showTags)
            {
                // Paste is only offered while alarmsDirty is false (see CanPasteTagsObject). This
                // flag is therefore set false in tag mode and true in alarm mode, despite its
                // name.
                this.alarmsDirty = false;

                this.isSelectionChanging = true;

                this.ApplyButtonHighlight(this.btTag, this.btAlarm);

                this.TagList.Visibility = System.Windows.Visibility.Visible;

                this.gridAlarmView.Visibility = System.Windows.Visibility.Collapsed;

                this.currentProperty = null;

                if(dock != null)
                {
                    dock.OnSelected(dock.getPropertyForDoc());
                }

                // Foreground is reset to white only when the pointer is not over the button, so a
                // hover brush set by OnTabButtonMouseEnter stays until the pointer leaves.
                if(!this.btTag.IsMouseOver)
                {
                    this.btTag.Foreground = System.Windows.Media.Brushes.White;
                }
            }
            else
            {
                this.alarmsDirty = true;

                this.isSelectionChanging = false;

                this.ApplyButtonHighlight(this.btAlarm, this.btTag);

                this.TagList.UnselectAll();

                this.TagList.Visibility = System.Windows.Visibility.Collapsed;

                this.gridAlarmView.Visibility = System.Windows.Visibility.Visible;

                // The alarm-history property is built on first use. If no alarm document loads, it
                // stays null, the dock receives null, and the next switch to alarm mode tries
                // again.
                if(this.m_oAlarmHistoryProperty == null)
                {
                    this.InitializeAlarmHistory();
                }

                this.currentProperty = this.m_oAlarmHistoryProperty;

                if(dock != null)
                {
                    dock.OnSelected(this.currentProperty);
                }

                if(!this.btAlarm.IsMouseOver)
                {
                    this.btAlarm.Foreground = System.Windows.Media.Brushes.White;
                }
            }

            // Each mode switch clears the remembered selection index.
            this.lastSelectedIndex = -1;
        }

        #endregion REGION
        
        #region EVENT
        
        private void OnTabButtonMouseEnter(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.Button Btn = sender as System.Windows.Controls.Button;

            if(Btn != null)
            {
                // Only a button whose foreground is exactly Brushes.White turns to the highlight
                // brush. The test compares object references, so a separately created white brush
                // does not match.
                if(Btn.Foreground == System.Windows.Media.Brushes.White)
                {
                    Btn.Foreground = this.highlightBrush;
                }
            }
        }

        private void OnTabButtonMouseLeave(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.Button Btn = sender as System.Windows.Controls.Button;

            if((Btn != null) && (((System.Windows.Controls.Control)sender).Background == this.highlightBrush))
            {
                Btn.Foreground = System.Windows.Media.Brushes.White;
            }
        }

        /// <summary>
        /// Maps the sender to a tab button by its Name. Any other name falls back to btTag, so a
        /// sender named "x" yields btTag.
        /// </summary>
        private System.Windows.Controls.Button GetTabButton(object sender)
        {
            System.Windows.Controls.Button ButtonSelected = this.btTag;

            if(((FrameworkElement)sender).Name == "btTag")
            {
                return this.btTag;
            }
            else if(((FrameworkElement)sender).Name == "btAlarm")
            {
                return this.btAlarm;
            }

            return ButtonSelected;
        }
        #endregion EVENT

        #region Methods
        private void InitializeAlarmHistory()
        {
            ADocument DocumentCurr = this.LoadAlarmDocument();
            Kernel.Helpers.AlarmHistoryType alarmType;

            if(DocumentCurr != null)
            {
                // The stored alarm type is cast to AlarmHistoryType, and its enum name is passed
                // as text together with the document's database connection.
                alarmType = (Kernel.Helpers.AlarmHistoryType)DocumentCurr.AlarmType;
                this.m_oAlarmHistoryProperty = new TPropertyAlarmHistory(alarmType.ToString(), DocumentCurr.DatabaseConnection);
                m_oAlarmHistoryProperty.RegisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(AlarmsHistoryPropertyChanging));
                m_oAlarmHistoryProperty.RegisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(AlarmsHistoryPropertyChanged));
            }
        }

        public bool CanPasteTagsObject
        {
            get
            {
                // Outside alarm mode, and once TagList exists, the answer is whatever
                // TagList.CanPasteTags returns.
                if(!this.alarmsDirty && (this.TagList != null))
                {
                    return this.TagList.CanPasteTags;
                }

                return false;
            }
        }

        /// <summary>
        /// A second call returns at once. The tag grid, alarm grid and button border are added to
        /// this Grid in that order. Both buttons share one click handler, and their Names are set
        /// so GetTabButton can tell them apart.
        /// </summary>
        public void InitializeComponent()
        {
            if(this.isContentLoaded)
            {
                return;
            }

            this.isContentLoaded = true;

            this.gridTagsView = new Grid();
            this.TagList = new TagsEditor.Controls.TagsObject();
            this.gridTagsView.Children.Add(this.TagList);
            this.Children.Add(this.gridTagsView);

            this.gridAlarmView = new Grid();
            this.AlarmView = new TagsEditor.Controls.AlarmsObject();
            this.gridAlarmView.Children.Add(this.AlarmView);
            this.Children.Add(this.gridAlarmView);

            this.btTag = new System.Windows.Controls.Button();
            this.btTag.Name = "btTag";
            this.btTag.Click += this.HandleTagButtonClick;
            this.btTag.MouseEnter += this.OnTabButtonMouseEnter;
            this.btTag.MouseLeave += this.OnTabButtonMouseLeave;

            this.btAlarm = new System.Windows.Controls.Button();
            this.btAlarm.Name = "btAlarm";
            this.btAlarm.Click += this.HandleTagButtonClick;
            this.btAlarm.MouseEnter += this.OnTabButtonMouseEnter;
            this.btAlarm.MouseLeave += this.OnTabButtonMouseLeave;

            StackPanel modeButtons = new StackPanel();
            modeButtons.Orientation = System.Windows.Controls.Orientation.Horizontal;
            modeButtons.Children.Add(this.btTag);
            modeButtons.Children.Add(this.btAlarm);

            this.bModeView = new Border();
            this.bModeView.Child = modeButtons;
            this.Children.Add(this.bModeView);
        }

        private void ExportTags()
        {
            TagManager CloTm;
            FileDialog FD;
            
            CloTm = (Document as TDocument).Manager.Clone() as TagManager;

            // Export runs only when the view's item count equals the cloned manager's tag count.
            // Any mismatch, such as 10 items against 9 tags, skips the dialog and shows the
            // generic error.
            if (Items.Count == CloTm.Tags.Count)
            {
                FD = new SaveFileDialog();
                FD.InitialDirectory = Paths.TagsPath;
                FD.Filter = String.Format("Exported Tags (*.csv)| *.csv");
                if (FD.ShowDialog() == DialogResult.OK)
                {
                    new ImportExport(CloTm, false)
                    {
                        // The chosen name has ".extg" replaced by ".csv", so "tags.extg" becomes
                        // "tags.csv". The window is centred on the main window.
                        Owner                = System.Windows.Application.Current.MainWindow,
                        WindowStartupLocation= WindowStartupLocation.CenterOwner,
                        FileName             = FD.FileName.Replace(".extg", ".csv")
                    }.ExportClick();
                }

                return;
            }
            CustomMessageBox.Show(StringTable.ImportExport_GenericError);
        }

        #endregion REGION
    }
}
