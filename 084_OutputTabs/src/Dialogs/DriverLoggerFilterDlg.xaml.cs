/*
 * Lets the user choose driver logging options: three on/off flags plus a tree of driver types
 * whose driver documents can be checked. The constructor sets the flags through setters that raise
 * PropertyChanged. It then loads every document with a DriverEditor, groups the driver documents
 * by driver type, and builds one DriverEditorNode per type, passing each node the documents
 * already chosen in the given dictionary. After OK, callers read the flags and
 * RuntimeLoggerSourceDriversConfigured, which rebuilds the selection from the tree.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace OutputTabs.Dialogs {

  /// <summary>
  /// Interaction logic for DriverLoggerFilterDlg.xaml
  /// </summary>
  public partial class DriverLoggerFilterDlg : Window, INotifyPropertyChanged {

    private bool m_sourceDriver;
    private bool m_sourceDriverRead;
    private bool m_sourceDriverWrite;
    private List<DriverEditorNode> m_nodes;

    public bool SourceDriver {
      get { return m_sourceDriver; }
      set {
        // Returning early on an equal value means PropertyChanged fires only on a real change.
        if (m_sourceDriver == value) return;
        m_sourceDriver = value;
        SetChanged("SourceDriver");
      }
    }

    public bool SourceDriverRead {
      get { return m_sourceDriverRead; }
      set {
        if (m_sourceDriverRead == value) return;
        m_sourceDriverRead = value;
        SetChanged("SourceDriverRead");
      }
    }

    public bool SourceDriverWrite {
      get { return m_sourceDriverWrite; }
      set {
        if (m_sourceDriverWrite == value) return;
        m_sourceDriverWrite = value;
        SetChanged("SourceDriverWrite");
      }
    }

    /// <summary>
    /// Rebuilt on every read from the current check states; each type node becomes a key even when
    /// none of its documents is checked, in which case its list is empty.
    /// </summary>
    public Dictionary<string, List<string>> RuntimeLoggerSourceDriversConfigured {
      get {
        Dictionary<string, List<string>> result = new Dictionary<string, List<string>>();
        if (m_nodes != null) {
          foreach (DriverEditorNode node in m_nodes) {
            List<string> docs = new List<string>();
            foreach(DriverDocNode doc in node.Docs) {
              if (doc.IsChecked) docs.Add(doc.Name);
            }
            result.Add(node.Name, docs);
          }
        }
        return result;
      }
    }

    public DriverLoggerFilterDlg(bool sourceDriver, bool sourceDriverRead, bool sourceDriverWrite, Dictionary<string, List<string>> drivers) {
      m_nodes = new List<DriverEditorNode>();
      InitializeComponent();
      // Fields start as false, so only a true argument changes a value and raises PropertyChanged
      // here.
      SourceDriver = sourceDriver;
      SourceDriverRead = sourceDriverRead;
      SourceDriverWrite = sourceDriverWrite;
      FillDriverTypes(drivers);
    }


    /// <summary>Fill driver type -> driver document</summary>
    private void FillDriverTypes(Dictionary<string, List<string>> runtimeLoggerSourceDrivers) {
      DriverEditor.DriverEditor editor = new DriverEditor.DriverEditor();
      System.Collections.Generic.IList<Editors.IDocument> allDocs = editor.LoadAllDocuments();
      Dictionary<string, List<string>> drivers = new Dictionary<string, List<string>>();
      foreach (Editors.IDocument doc in allDocs) {
        DriverEditor.DriverDocument driverDoc = doc as DriverEditor.DriverDocument;
        if (driverDoc != null) {
          List<string> docs;
          // The first document of a driver type creates that type's list; later documents of the
          // same type are appended to it.
          if (drivers.TryGetValue(driverDoc.DriverType, out docs) == false) {
            docs = new List<string>();
            drivers.Add(driverDoc.DriverType, docs);
          }
          string fileName = driverDoc.FullNameDocument;
          // Drops everything up to and including the first backslash, so "Drivers\Pump.drv"
          // (backslash at index 7) becomes "Pump.drv"; a name with no backslash, or one at index
          // 0, is kept whole.
          if (fileName.IndexOf("\\") > 0) fileName = fileName.Substring(fileName.IndexOf("\\")+1);
          docs.Add(fileName);
        }
      }
      DriverTypesToTree(drivers, runtimeLoggerSourceDrivers);
    }

    /// <summary>Fill the tree with driver types -> driver documents</summary>
    /// <param name="drivers">driver type -> driver docs mapping</param>
    /// <param name="checkedDrivers">checked drivers, separate for each driver category</param>
    private void DriverTypesToTree(Dictionary<string, List<string>> drivers, Dictionary<string, List<string>> checkedDrivers) {
      if (m_nodes == null) m_nodes = new List<DriverEditorNode>();
      foreach (KeyValuePair<string, List<string>> p in drivers) {
        DriverEditorNode node = new DriverEditorNode(p.Key);
        // get the list of checked ones for current driver type
        List<string> checkedDriverNames = checkedDrivers == null ? null : checkedDrivers.ContainsKey(p.Key) ? checkedDrivers[p.Key] : new List<string>();
        node.FillDocs(p.Value, checkedDriverNames);
        m_nodes.Add(node);
      }
      tvDrivers.ItemsSource = m_nodes;
    }

    private void OnOK(object sender, RoutedEventArgs e) {
      // Marks the dialog as accepted so ShowDialog returns true.
      DialogResult = true;
      Close();
    }

    public event PropertyChangedEventHandler PropertyChanged;
    protected void SetChanged(string PropertyName) {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
    }

  }
}
