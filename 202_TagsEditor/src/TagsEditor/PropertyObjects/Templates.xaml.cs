/*
 * Code-behind for a XAML resource dictionary: the constructor loads the markup, and the four event
 * handlers defined here have empty bodies.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Editors;
using System.Windows.Data;

namespace TagsEditor.PropertyObjects
{
    public partial class Templates : ResourceDictionary
    {

        public Templates()
        {
            // Without this call, the markup's resources and its handler hookups would not be
            // created for this instance.
            InitializeComponent();
        }

        private void PropertyMonitor_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void TComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
        }

        private void ComboBox_DataContextChanged(object sender, EventArgs e)
        {
            
        }

        private void ComboBox_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            
        }

    }
}
