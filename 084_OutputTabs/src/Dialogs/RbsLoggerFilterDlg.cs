/*
 * Shows a WPF dialog for choosing, per driver, which rule-based-system documents feed the runtime
 * logger, along with two source flags. The constructor sets the flags, loads every RBS document,
 * groups the documents under driver names and builds a tree of DriverEditorNode items with earlier
 * selections applied. After OK, callers read RuntimeLoggerSourceRbsConfigured, which rebuilds the
 * map of drivers to checked documents from those nodes.
 */
using ConfigSuite;
using DriverEditor;
using Editors;
using RuleBasedSystemEditor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;

namespace OutputTabs.Dialogs
{
	/// <summary>
	/// Interaction logic for RbsLoggerFilterDlg.xaml
	/// </summary>
	public partial class RbsLoggerFilterDlg : Window, INotifyPropertyChanged
	{
		bool _sourceBasic;
		public bool SourceBasic
		{
			get { return _sourceBasic; }
			set
			{
				if (_sourceBasic != value)
				{
					_sourceBasic = value;
					SetChanged("SourceBasic");
				}
			}
		}

		bool _sourceAdvanced;
		public bool SourceAdvanced
		{
			get { return _sourceAdvanced; }
			set
			{
				if (_sourceAdvanced != value)
				{
					_sourceAdvanced = value;
					SetChanged("SourceAdvanced");
				}
			}
		}

		List<DriverEditorNode> mDrivers;
		/// <summary>
		/// Every driver node becomes a key, even with no checked documents, and then maps to an
		/// empty list; with no drivers the result is an empty dictionary.
		/// </summary>
		public Dictionary<string, List<string>> RuntimeLoggerSourceRbsConfigured
		{
			get
			{
				Dictionary<string, List<string>> _rbs = new Dictionary<string, List<string>>();
				if (mDrivers != null)
				{
					foreach (var driver in mDrivers)
					{
						var _docs = new List<string>();
						foreach (var doc in driver.Docs)
						{
							if (doc.IsChecked)
							{
								_docs.Add(doc.Name);
							}
						}
						_rbs.Add(driver.Name, _docs);
					}
				}
				return _rbs;
			}
		}

		public RbsLoggerFilterDlg(bool sourceBasic, bool sourceAdvanced, Dictionary<string, List<string>> rbs)
		{
			mDrivers = new List<DriverEditorNode>();

			InitializeComponent();

			SourceBasic = sourceBasic;
			SourceAdvanced = sourceAdvanced;

			InitDrivers(rbs);
		}

		void InitDrivers(Dictionary<string, List<string>> rbs)
		{
			var e = new RBSEditor();
			var all_docs = e.LoadAllDocuments();

			Dictionary<string, List<string>> configured_rbs = new Dictionary<string, List<string>>();
			// Documents are processed in Status order. A META document creates the bucket for its
			// name, and any other document is kept only if a bucket for its driver already exists
			// by the time it is reached.
			foreach (RBSDocument doc in all_docs.Select(d => d as RBSDocument).Where(d => d != null).OrderBy(d => d.Status).ToList())
			{
				List<string> _rbs = null;
				var found = true;
				switch (doc.Status)
				{
					case (int)DriverStatusEnum.META:
						if (!configured_rbs.TryGetValue(doc.Name, out _rbs))
						{
							_rbs = new List<string>();
							configured_rbs.Add(doc.Name, _rbs);
						}
						found = false;
						break;
					case (int)DriverStatusEnum.NONE:
					case (int)DriverStatusEnum.METACOMPONENT:
						found = false;
						break;
					default:
						{
							// The driver name is the folder holding the document, e.g.
							// "C:\cfg\Pump\main.rbs" gives "Pump".
							var driver_name = Path.GetFileName(Path.GetDirectoryName(doc.Path));
							if (!configured_rbs.TryGetValue(driver_name, out _rbs))
							{
								found = false;
							}
						}
						break;
				}

				if (found)
				{
					var doc_name = doc.FullNameDocument;
					// Drops everything up to the first backslash, so "Pump\main" becomes "main"; a
					// backslash at index 0 is left alone.
					if (doc_name.IndexOf("\\") > 0)
					{
						doc_name = doc_name.Substring(doc_name.IndexOf("\\") + 1);
					}
					_rbs.Add(doc_name);
				}
			}

			InitTree(configured_rbs, rbs);
		}
		void InitTree(Dictionary<string, List<string>> configured, Dictionary<string, List<string>> selected)
		{
			if (mDrivers == null)
			{
				mDrivers = new List<DriverEditorNode>();
			}
			List<string> _meta;
			// The "Rule Based System" entry is added first so it heads the tree; the loop below
			// skips it to avoid a second node.
			if (configured.TryGetValue("Rule Based System", out _meta))
			{
				InitDriver1("Rule Based System", _meta, selected);
			}
			foreach (var entry in configured)
			{
				if (entry.Key == "Rule Based System")
				{
					continue;
				}
				InitDriver1(entry.Key, entry.Value, selected);
			}
			tvDrivers.ItemsSource = mDrivers;
		}
		void InitDriver1(string driver_name, List<string> configured, Dictionary<string, List<string>> selected)
		{
			var driver = new DriverEditorNode(driver_name);
			// A null map passes null to FillDocs, while a map without this driver passes an empty
			// list.
			var selected_rbs = selected == null ? null : (selected.ContainsKey(driver_name) ? selected[driver_name] : new List<string>());
			driver.FillDocs(configured, selected_rbs);
			mDrivers.Add(driver);
		}

		private void OnOk(object sender, RoutedEventArgs e)
        {
			// Makes ShowDialog return true so the caller knows to read the selections.
			DialogResult = true;
			Close();
		}

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The setters call this only when a value actually changes.
		/// </summary>
		protected void SetChanged(string PropertyName)
		{
			// show is changed
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
			}
		}
		#endregion
	}
}
