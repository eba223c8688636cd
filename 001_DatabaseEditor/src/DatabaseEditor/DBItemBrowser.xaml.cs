/*
 * Dialog for picking an item as a "query/key" pair from a document. Queries lists the document's
 * query names and Keys lists the keys of the selected query, so setting Query also raises a change
 * for Keys to refresh that list. The constructor splits the incoming path into query and key. On
 * OK or Enter, the joined path is written back to Mock.notification and the window closes with
 * result true.
 */
using System.Linq;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;
using Kernel.Tag;
using Kernel.Helpers;
using WPFHelpers;
using Microsoft.Win32;
using Kernel;
using WPFHelpers.MockHelper;

namespace DatabaseEditor
{
    public partial class DBItemBrowser : Window, INotifyPropertyChanged
    {
        private string query = "";
        private string key = "";

        private DBDocument doc;

        public DBItemBrowser(DBDocument doc, string item)
        {
            var r = new DBEditor();
            this.doc = doc;
            Item = item;

            Mock.notification.Item = Item;

            InitializeComponent();
            PreviewKeyDown += OnPreviewKey;
            ConfigurationHelper.SetWindowImage(this, "Suite");
        }

        public string[] Queries { get => doc.Queries.Keys.ToArray(); }
        /// <summary>
        /// With no query chosen, an empty list is returned without looking anything up in the
        /// document.
        /// </summary>
        public string[] Keys => query.Length > 0 ? doc.Queries[query].GetKeys() : new string[] { };
        public string Query { get => query; set { query = value; SetChanged("Keys"); SetChanged("Query"); } }
        public string Key { get => key; set { key = value; SetChanged("Key"); } }
        /// <summary>
        /// Joins the two parts, e.g. query "A" and key "B" give "A/B". The setter raises no change
        /// events, so the constructor sets it before InitializeComponent.
        /// </summary>
        public string Item { get => query + "/" + key; 
            set {
                query = StringLine.GetElement(value, 0, '/');
                key = StringLine.GetElement(value, 1, '/');
            }
        }

        private void OnClick(object sender, RoutedEventArgs e)
        {
            Mock.SetDialogResult(this, true);
            Mock.notification.Item = Item;
            Close();
        }

        private void OnPreviewKey(object sender, KeyEventArgs e)
        {
            switch(e.Key)
            {
                case System.Windows.Input.Key.Enter: btnOk.Focus(); OnClick(sender, e); e.Handled = true; break;
            }
        }
        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetChanged(string prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
        #endregion
    }
}
