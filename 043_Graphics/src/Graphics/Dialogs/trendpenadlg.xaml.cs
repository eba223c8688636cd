/*
 * Edits a trend pen through a clone made with Clone() on the pen passed in, and exposes that clone
 * as Edited for the caller to read once the dialog closes. The constructor sets up tag entry in
 * one of two ways: a combo box restricted to a supplied list of tags, or the free tag picker fed
 * with screen tags. Any Tag change on the clone is re-raised as a change of "Edited". On OK, the
 * tag's type decides the pen's value range, and the picker's type filter may then keep the dialog
 * open. Cancel closes it with a false result.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Graphics.Objects.Trend;
using System.Collections.Generic;
using WPFHelpers.Dialogs;
using System.Linq;
using ConfigSuite.Internationalization;
using System.Windows.Controls;
using Kernel.Tag;

namespace Graphics.Dialogs
{
    /// <summary>
    /// Interaction logic for TrendPenaDlg.xaml
    /// </summary>
    public partial class TrendPenaDlg : Window, INotifyPropertyChanged
    {
        public TrendPenaDlg(Pena pena, Dictionary<string, string> dicScresnTags, bool canEditTag, List<string> limitedTags = null, bool isScottPlot = false)
        {
            Original = pena;
            // All later edits go to this clone, and the caller reads it through Edited after a
            // true DialogResult.
            Edited = pena.Clone() as Pena;

            if(isScottPlot == true)
            {
                Edited.InitLinceStyleSourceForScottPlot();
            }

            // The handler is attached before any Tag assignment below, so every later Tag write,
            // including those in this constructor, passes through Edited_PropertyChanged.
            Edited.PropertyChanged += Edited_PropertyChanged;
            Edited.IsTagEditEnabled = canEditTag;
            bool initiallyUnnasigned = false;
            // "var" marks a pen without a tag. It is blanked before the controls load, and the
            // flag records that this happened.
            if (Edited.Tag == "var")//avoid tag mark for unasigned
            {
                Edited.Tag = "";
                initiallyUnnasigned = true;
            }
            InitializeComponent();
            // The caller's list is sorted in place. Its first entry is preselected and written
            // into Edited.Tag, replacing whatever tag the pen had. An empty list leaves no
            // selection, and Tag keeps its current value, which is "" if it started as "var".
            if (limitedTags != null)
            {
                limitedTags.Sort();
                cbTag.Visibility = Visibility.Visible;
                tagPicker.Visibility = Visibility.Collapsed;//empty codes on events and maybe causes some exceptions without this line.
                cbTag.ItemsSource = limitedTags;
                cbTag.Items.Refresh();
                if(limitedTags.Count > 0)
                {
                    cbTag.SelectedIndex = 0;
                    Edited.Tag = limitedTags[0];                    
                }
            }
            else
            {
                if (dicScresnTags != null)
                {
                    tagPicker.ScreenTagsDictionary = dicScresnTags;
                }                    
                // Writing pena.Tag back restores "var" after InitializeComponent. UpdateIsEnabled
                // then runs on that value.
                if (initiallyUnnasigned)
                {
                    Edited.Tag = pena.Tag;
                    Edited.UpdateIsEnabled();
                }
                   
            }

            WPFHelpers.ConfigurationHelper.SetWindowImage(this, "Graphics");

            //Track changes for notification
            Edited.SetNotificationChanges();
        }

        private void Edited_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Tag")
            {
                NotifyPropertyChanged("Edited");
            }
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // The tag type decides how the range is reset. A type other than Boolean, Integer or
            // Float skips both the range reset and the type filter check.
            string tagType = ViewerTagManager.GetTagType(Edited.Tag);
            double initialMin, initialMax, dres;

            if (tagType == "Boolean")
            {
                // A fixed band of -0.2 to 1.2 leaves a 0.2 margin around the values 0 and 1, and
                // the current Min and Max follow it.
                Edited.InitialMin = -0.2;
                Edited.InitialMax = 1.2;

                Edited.Min = Edited.InitialMin;
                Edited.Max = Edited.InitialMax;
            }
            else if(tagType == "Integer" || tagType == "Float")
            {
                // MinValue holds the stored minimum and MaxValue the stored maximum. When
                // either fails to parse, the previous InitialMin or InitialMax is kept.
                if (double.TryParse(ViewerTagManager.GetTagProperty(Edited.Tag, (int)PropArrayNames.MinValue).Value.ToString(), out initialMin))

                    Edited.InitialMin = initialMin;

                if (double.TryParse(ViewerTagManager.GetTagProperty(Edited.Tag, (int)PropArrayNames.MaxValue).Value.ToString(), out initialMax))

                    Edited.InitialMax = initialMax;

                // The current range always restarts from the initial range, whether or not the
                // parse succeeded.
                Edited.Min = Edited.InitialMin;
                Edited.Max = Edited.InitialMax;
            }
            else
            {
                // The dialog closes with a true result, and Min and Max stay as they were.
                DialogResult = true;
                return;
            }

            // The type filter only applies when the free tag picker is in use; a picker with no
            // filter refuses no type, as its tag browser does. Tags chosen from the limited list
            // are never checked against it.
            if (tagPicker.Visibility == Visibility.Visible)
            {
                if (tagPicker.TagsTypeFilter != null && tagPicker.TagsTypeFilter.Contains(tagType))
                {
                    CustomMessageBox.Show(string.Format(StringTable.Pena_InvalidType, tagType));
                    tagPicker.Focus();
                    // The dialog stays open without a result, so the refused tag can be corrected
                    // and the other edits are kept.
                    return;
                }
            }

            // Reached only for Boolean, Integer or Float tags that the filter accepted, or that
            // came from the limited list.
            DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void ColorComboBox_Click(object sender, RoutedEventArgs e)
        {
            // The dynamic color option is hidden before the color configuration opens from the
            // clicked control.
            Edited.GPenColor.ShowDynamic = Visibility.Hidden;
            Edited.GPenColor.Config(sender, e);
        }

        #region Properties

        private Pena _original;
        private Pena Original
        {
            get
            {
                return _original;
            }
            set
            {
                _original = value;
            }
        }

        private Pena _edited;
        public Pena Edited
        {
            get
            {
                return _edited;
            }
            private set
            {
                _edited = value;
            }
        }
        #endregion

        #region Event Methods
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        #region Private Methods

        /// <summary>
        /// Notification is raised only when there are subscribers. In this class the only property
        /// name raised is "Edited".
        /// </summary>
        void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                    PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion
    }
}
