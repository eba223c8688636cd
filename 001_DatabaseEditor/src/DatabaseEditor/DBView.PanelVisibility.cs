using System.Windows;
using System.Collections;
using Memento;

namespace DatabaseEditor
{
    /// <summary>
    /// The members of the view the other DBView parts use and no part declares: the state of the
    /// generated InitializeComponent, and the visibility of the table and free query panels and
    /// the table list, which follow the selected query (the setter of SelectedQuery raises their
    /// change).
    /// </summary>
    public partial class DBView
    {
        private bool isComponentInitialized;

        public Visibility TableQueryVisibility
        {
            get { return currentQuery != null && currentQuery.IsTableQuery ? Visibility.Visible : Visibility.Collapsed; }
        }

        public Visibility FreeQueryVisibility
        {
            get { return currentQuery != null && !currentQuery.IsTableQuery ? Visibility.Visible : Visibility.Collapsed; }
        }

        public Visibility QueryPropertiesVisibility
        {
            get { return currentQuery != null ? Visibility.Visible : Visibility.Collapsed; }
        }

        public string[] Tables
        {
            get { return document?.Tables; }
        }
    }
}
