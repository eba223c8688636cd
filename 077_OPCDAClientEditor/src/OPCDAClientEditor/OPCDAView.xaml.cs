/*
 * A WPF grid view that edits an OPC DA communication document and its tags grid. When the document
 * raises PropertyChanging, the matching *CMD helper reads the old value and records it in the
 * undo/redo history as a memento. Each memento points at its control by that control's position in
 * m_alAttributes. The view also saves the document together with the tags grid, lists OPC servers
 * by calling GetServers through reflection on SvOpcDA.dll, and moves focus to fields named by
 * editor references. Dispose removes every handler the constructor added, including the static
 * TagsGrid and TagManager ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.Loader;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Editors;
using Editors.Controls;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using Memento;
using Memento.Controls;
using Mementos.BoolControlExpression;
using Mementos.BoolControlState;
using Mementos.CheckBoxState;
using Mementos.ComboBoxIndex;
using Mementos.ComboBoxText;
using Mementos.TextBoxObject;
using Mementos.TextBoxValue;
using OPCDAClientEditor.DockableWindows;
using OPCDAClientEditor.Objects.Properties;
using TagPickerFocusMemento;
using TagPickerNameMemento;
using TagPickerRestoreMemento;
using WPFHelpers.Controls;

namespace OPCDAClientEditor
{
	public partial class OPCDAView : Grid, ICommunicationView, INotifyPropertyChanged
	{
		#region Attributes
		/// <summary>
		/// The edited document, also exposed through Document and Settings; Dispose disposes it and
		/// sets it to null.
		/// </summary>
		private OPCDADocument                           m_oDoc;
		/// <summary>
		/// Stays true until the first mouse move over the server control; while true, Servers
		/// returns null, so no server query runs.
		/// </summary>
		public bool                                     isInitializing;
		/// <summary>
		/// Cached GetServers method of opcManager; while null, GetGetServersMethodInfo tries to
		/// load it again.
		/// </summary>
		private MethodInfo                              updatetagbyrefArray;
		private object                                  opcManager;
		/// <summary>
		/// History over m_alAttributes; mementos address controls by their index in that list.
		/// </summary>
		private UndoRedoHistory<ArrayList>              m_oUndoRedo;
		/// <summary>
		/// Ordered list of the controls that undo/redo can restore; a control's position is the key
		/// stored in mementos.
		/// </summary>
		private ArrayList                               m_alAttributes;
		private OPCDADocProperty                        m_oProperty;
		private bool                                    disposed;			
		#endregion

		public delegate void SelectDocPropertiesHandler();
		public event SelectDocPropertiesHandler SelectDocPropertiesEvent;

		/// <summary>
		/// An empty RemotePC becomes "localhost", and that value is written back into the box, so
		/// clearing the box shows "localhost".
		/// </summary>
		public void m_oTextBoxRemotePC_LostFocus (object sender, RoutedEventArgs e)
		{
			TGrid.HostName = ((OPCDADocument) Document).RemotePC == "" ? "localhost" : ((OPCDADocument) Document).RemotePC;
			m_oTextBoxRemotePC.Valor = TGrid.HostName;
		}

		public OPCDAView (OPCDADocument document)
		{
			// Set before XAML loads, so Servers returns null until the user first moves over the
			// server control.
			this.isInitializing = true;
			this.m_oDoc = document;
			this.InitializeComponent();
			AssemblyLoadContext.Default.Resolving += CurrentDomain_AssemblyResolve;

			m_oDoc.RegisterOnPropertyChanged(OnDocPropertyChanged);
            m_oDoc.RegisterOnPropertyChanging(OnDocPropertyChanging);

            // The name depends on m_oDoc.FullName, so m_oDoc must be assigned before this line.
            BControl.Name = EnableControlName;

            TGrid.InitializeTagsGrid(m_oDoc.FullName, m_oDoc.Editor.Server);
            TGrid.HostName = ((OPCDADocument) Document).RemotePC == "" ? "localhost" : ((OPCDADocument) Document).RemotePC;
            m_oTextBoxRemotePC.LostFocus += m_oTextBoxRemotePC_LostFocus;
            // These registrations are static. Dispose removes them with new delegates, which
            // compare equal to these ones because they share the same target and method.
            TagsGrid.RegisterUpdateView (new TagsGrid.UpdateView (TGrid.UpdateGrid));
            TagsGrid.RegisterRefreshEvent (new TagsGrid.Refresh (UpdateGrids));
            TagsGrid.RegisterSaveDocumentEvent (new TagsGrid.SaveDocument (SaveTGDocuments));

			TagManager.RegisterOnTagManagerReloaded(OnTagManagerReloaded);
			PreviewMouseDown += OPCDAView_PreviewMouseDown;

			this.m_alAttributes = new ArrayList();
            // The history holds the same list reference, so controls added below are visible to
            // it.
            this.m_oUndoRedo = new UndoRedoHistory<ArrayList>(m_alAttributes);

			// The order of these adds fixes the indices that *CMD and OnChange obtain through
			// IndexOf; reordering the list after mementos are recorded would point them at the
			// wrong controls.
			this.m_alAttributes.Add(m_oComboBoxServer);
			this.m_alAttributes.Add(m_oTextBoxRemotePC);
			this.m_alAttributes.Add(m_oBCSyncWrite);
			this.m_alAttributes.Add(m_oTextBoxUpdateRate);
			this.m_alAttributes.Add(m_oComboBoxAction);
			this.m_alAttributes.Add(BControl);
			this.m_alAttributes.Add(TGrid.oTagsList);
			this.m_alAttributes.Add(TGrid.UpdatedItems);
			this.m_alAttributes.Add(tpStatus);
			this.m_alAttributes.Add(tpStatusRead);
			this.m_alAttributes.Add(tpStatusWrite);
			this.m_alAttributes.Add(ckbForceV2);
		}

	    /// <summary>
	    /// Resolves a missing assembly by loading "&lt;simple name&gt;.dll" from the install
	    /// folder; a null name gives null.
	    /// </summary>
	    private Assembly CurrentDomain_AssemblyResolve(AssemblyLoadContext e, AssemblyName o)
		{
			if (o == null) return null;
            var oAssemblyPathname = System.IO.Path.Combine (Paths.InstallPath, o.Name + ".dll");

			if (oAssemblyPathname != null)
                return e.LoadFromAssemblyPath(oAssemblyPathname);

			return null;
		}

		/// <summary>
		/// The owning OPCDock is either the parent or, when the view sits inside a Grid, the
		/// grandparent. The dock is activated and selected before SelectDocPropertiesEvent is
		/// raised; if there is no dock, nothing happens.
		/// </summary>
		private void OPCDAView_PreviewMouseDown (object sender, MouseButtonEventArgs e)
		{
			OPCDock dock;
			if (this.Parent is Grid) dock = ((Grid) this.Parent).Parent as OPCDock;
			else dock = this.Parent as OPCDock;
			if (dock == null) return;

			dock.Activate ();
			dock.Manager.SelectDocument (dock);
			if (SelectDocPropertiesEvent != null)SelectDocPropertiesEvent ();
		}


        public void Remote_GotFocus (object sender, RoutedEventArgs e)
		{
			m_oTextBoxRemotePC.SelectAll ();
		}

		private void OnTagManagerReloaded (string sFilename)
        {
        	// The reload may be raised from any thread; BeginInvoke queues the refresh on this
        	// view's dispatcher.
        	Dispatcher.BeginInvoke(new Action(() => UpdateGrids()));
		}

		private void UpdateGrids ()
		{
			// A refresh is skipped while the document has unsaved changes, so those edits stay in
			// the grid.
			if (Document.IsDirty) return;
			TGrid.RefreshTGrid ();
		}

		private void SaveTGDocuments ()
		{
			MenuCommand ("Save");
			// The dock is told about the save only when the layout is OPCDock > Grid > this view.
			if (Parent is Grid && ((Grid) Parent).Parent is OPCDock) ((OPCDock) ((Grid) Parent).Parent).OnSaved ();
		}

		private void OnDocPropertyChanged(object src, PropertyChangedEventArgs ea)
		{
			if (string.Compare (ea.PropertyName, "RemotePC") == 0)
			{
				// A new host changes which servers are listed, so bindings on Servers are told to
				// query again.
				SetChanged ("Servers");
			}
		}

        /// <summary>
        /// PropertyChanging fires before the document value changes, so each *CMD reads the old
        /// value to record. Property names not listed here leave no undo step.
        /// </summary>
        private void OnDocPropertyChanging(object src, PropertyChangingEventArgs ea)
        {
			if (string.Compare (ea.PropertyName, "RemotePC") == 0)
			{
				RemotePCCMD ();
			}
			else if (string.Compare (ea.PropertyName, "Server") == 0)
			{
				ServerCMD ();
			}
			else if (string.Compare (ea.PropertyName, "ForceV2") == 0)
			{
				ForceV2CMD ();
			}
			else if (string.Compare (ea.PropertyName, "Action") == 0)
			{
				ActionIndexCMD ();
			}
			else if (string.Compare (ea.PropertyName, "SyncWrite") == 0)
			{
				SyncWriteCMD ();
			}
			else if (string.Compare (ea.PropertyName, "UpdateRate") == 0)
			{
				UpdateRateCMD ();
			}
			else if (string.Compare (ea.PropertyName, "Enable") == 0)
			{
				BControlCMD ();
			}
			else if (string.Compare (ea.PropertyName, "Status") == 0)
			{
				StatusCMD ();
			}
			else if (string.Compare (ea.PropertyName, "StatusRead") == 0)
			{
				StatusReadCMD ();
			}
			else if (string.Compare (ea.PropertyName, "StatusWrite") == 0)
			{
				StatusWCMD ();
			}
		}

		#region Commands

		/// <summary>
		/// The grid's first SaveDocuments pass acts as a gate: if it returns false, the document is
		/// not saved. UpdatedItems is captured before saving, because the later SaveGrid call needs
		/// the items as they stood. A cancelled save leaves the grid and the history untouched.
		/// SaveAll refreshes the grids even when the save did not go through.
		/// </summary>
		public void MenuCommand (string cmd)
		{
			if (cmd == "Save" || cmd == "SaveAll" || cmd == "SaveAs")
			{
				if (TGrid.SaveDocuments (Document.Editor.Container, false))
				{
					List<TagsListItem> cachedItems = TGrid.UpdatedItems;
					if (cmd == "Save" || cmd == "SaveAll")
						Document.Save ();
					else
						Document.SaveAs ();

					if (!((OPCDADocument) Document).SaveCancel)
					{
						// The static update handler is detached while the grid is regrouped under
						// the possibly new FullName and saved, then attached again afterwards.
						TagsGrid.UpdateViewEvent -= new TagsGrid.UpdateView (TGrid.UpdateGrid);
						TGrid.CanOrderCollection = false;
						TGrid.ForceUpdateGroup (m_oDoc.FullName);
						TGrid.HostName = ((OPCDADocument) Document).RemotePC == "" ? "localhost" : ((OPCDADocument) Document).RemotePC;
						TGrid.SaveGrid (cachedItems);
						TagsGrid.UpdateViewEvent += new TagsGrid.UpdateView (TGrid.UpdateGrid);
						if (TGrid.TGCellChanged)
							Document.IsDirty = false;
						// Clearing the history after a save means undo cannot step back past the
						// save point.
						m_oUndoRedo.Clear ();
						// Second grid pass, with true, after the document itself has been written.
						TGrid.SaveDocuments (Document.Editor.Container, true);
					}
				}
				if (cmd == "SaveAll")
				{
					UpdateGrids ();
				}
			}
	        else if (cmd == "Undo")
			{
				Undo();
			}
			else if (cmd == "Redo")
			{
				Redo();
			}
		}

		public void Undo ()
		{
			if (m_oUndoRedo.CanUndo)
			{
				m_oUndoRedo.Undo();
				// After an undo, the history decides whether the document is still dirty.
				m_oUndoRedo.ClearIsDirty(m_oDoc);
			}
		}
	
		public void Redo ()
		{
			if (m_oUndoRedo.CanRedo)
			{
				m_oUndoRedo.Redo();
				// A redo always marks the document dirty.
				m_oDoc.IsDirty = true;
			}
		}

		/// <summary>
		/// Records a tags grid change as an insert, replace or remove memento; each one carries the
		/// indices of oTagsList and UpdatedItems in m_alAttributes. Nothing is recorded while a
		/// cell is being edited, but the document is marked dirty in every case.
		/// </summary>
		private void OnChange(object sender, RoutedEventArgs ea)
		{
			TagsGrid grid = (TagsGrid) sender;
			TGChangedRoutedEventArgs e = (TGChangedRoutedEventArgs) ea;
			int index = m_alAttributes.IndexOf(TGrid.oTagsList);
			int indexOpened = m_alAttributes.IndexOf(TGrid.UpdatedItems);
			if (!grid.IsEditingCell)
			{
				if (e.Action == TGAction.New)
				{
					Do(new TagsGridInsertMemento (index, indexOpened, TGrid.EditingIndex, false));
				}
				else if (e.Action == TGAction.Replaced)
				{
					Do(new TagsGridReplaceMemento (index, indexOpened, TGrid.EditingIndex, TGrid.ItemOldValue.Tag, TGrid.ItemOldValue.Item));
				}
				else
				{
					// Any action other than New or Replaced is recorded as a removal.
					Do(new TagsGridRemoveMemento (index, indexOpened, TGrid.SelectedIndex, TGrid.ItemOldValue, false));
				}
			}
			Document.IsDirty = true;
		}

		public bool DeleteTGCommunication()
        {
            // The copy keeps the items as they were before deletion, and the same copy is passed
            // to both SaveDocuments calls.
            List<TagsListItem> cachedItems = new List<TagsListItem>(TGrid.oTagsList);

            // If the first pass fails, nothing is deleted and false is returned.
            if (!TGrid.SaveDocuments(Document.Editor.Container, false, cachedItems, true)) return false;

			TGrid.DeleteTGCommunication();
			
			TGrid.SaveDocuments(Document.Editor.Container, true, cachedItems, true);

            return true;
        }


        public void RenameOpenedTagsGrid ()
		{
            TGrid.ForceUpdateGroup (m_oDoc.FullName);
		}

		#endregion

		#region IDocument members

		#region IDisposable members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		/// <summary>
		/// Standard dispose pattern: after the first call, disposed is true and later calls do
		/// nothing. Handlers are removed before the history, the document and the grid are cleared.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					AssemblyLoadContext.Default.Resolving -= CurrentDomain_AssemblyResolve;
					m_oTextBoxRemotePC.LostFocus -= m_oTextBoxRemotePC_LostFocus;
					TagsGrid.UnregisterUpdateView (new TagsGrid.UpdateView (TGrid.UpdateGrid));
					TagsGrid.UnregisterRefreshEvent (new TagsGrid.Refresh (UpdateGrids));
	                TagsGrid.UnregisterSaveDocumentEvent (new TagsGrid.SaveDocument (SaveTGDocuments));
					TagManager.UnregisterOnTagManagerReloaded(OnTagManagerReloaded);
					PreviewMouseDown -= OPCDAView_PreviewMouseDown;

					if (m_oUndoRedo != null)
					{
						m_oUndoRedo.Clear();
						m_oUndoRedo = null;
					}
					if (m_alAttributes != null)
					{
						m_alAttributes.Clear();
						m_alAttributes = null;
					}
					if (m_oDoc != null)
					{
						m_oDoc.UnregisterOnPropertyChanged(OnDocPropertyChanged);
                        m_oDoc.UnregisterOnPropertyChanging(OnDocPropertyChanging);
						m_oDoc.Dispose();
						m_oDoc = null;
					}

					opcManager = null;
					updatetagbyrefArray = null;
					TGrid.Dispose();
				}
			}
			this.disposed = true;
		}

		private void SizeChange(object sender, SizeChangedEventArgs e)
		{
			// Keeps the grid at least 179 wide: a width of 150 gives 179, and 400 gives 399.
			TGrid.Width = (((Grid) sender).ActualWidth < 180 ? 180 : ((Grid) sender).ActualWidth) - 1;
		}

		#region ISaveDocument members

		/// <summary>
		/// Builds a name from the compiled group name: "3Pumps" gives "_3Pumps_Enable", "Line1"
		/// gives "Line1_Enable", and an empty name gives "Enable". A leading digit is prefixed with
		/// "_" so the result does not start with a digit.
		/// </summary>
		public string EnableControlName
		{
			get
			{
				string name = Paths.ReturnCompiledGroupName(m_oDoc.FullName, m_oDoc.Editor.DocDirectory);
				if (string.IsNullOrEmpty(name))
					return "Enable";

				if (Char.IsDigit(name[0]))
					name = "_" + name;

				return name +"_Enable";
			}
		}

		public OPCDADocument Settings
		{
			get { return m_oDoc; }
		}

		#endregion
		
		//Método a llamar para obtener los servers (host == "" si es local)
		public void GetServers (IList<string> names, string hostName)
		{
			try
			{
				var oMethodInfo = GetGetServersMethodInfo();
				if (oMethodInfo != null)
				{
					object[] oArrayP = { hostName };
					// hostName is the only argument passed to the reflected GetServers call; its
					// result is used only if it is a string array.
					object oArray = oMethodInfo.Invoke (opcManager, oArrayP);
					if (oArray != null)
					{
						var oStringArray = oArray as string[];
						if (oStringArray != null)
						{
							foreach (string sServer in oStringArray)
							{
								if (!names.Contains (sServer)) names.Add (sServer);
							}
						}
					}
				}
			}
			catch (Exception oEx)
			{
				string sOpcDaError = ExceptionsTreatments.GetoOpcDaError (hostName, "GetServers", oEx);
				Logger.Log (ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, sOpcDaError);
			}
		}

		/// <summary>
		/// Loads SvOpcDA.dll from the install folder, creates SvOpcDA.Runtime and caches its
		/// GetServers method. If the instance or the method is not found, the cache stays null and
		/// the load is retried on the next call.
		/// </summary>
		private MethodInfo GetGetServersMethodInfo ()
		{
			if (updatetagbyrefArray == null)
			{
				Assembly assemblydll = Assembly.LoadFile(Path.Combine(Paths.InstallPath, "SvOpcDA.dll"));
				if (assemblydll != null)
				{
					opcManager = assemblydll.CreateInstance("SvOpcDA.Runtime");
					if (opcManager != null)
					{
						updatetagbyrefArray = opcManager.GetType().GetMethod ("GetServers");
					}
				}
			}
			
			return updatetagbyrefArray;
		}

		public string Enable
		{
			get { return m_oDoc.Enable; }
			set
			{
				// Setting the same value does nothing, so "Enable" is raised only on a real
				// change.
				if (string.Compare (value, m_oDoc.Enable) == 0) return;

				m_oDoc.Enable = value;
				SetChanged ("Enable");
			}
		}

		public void UpdateData()
		{
			Keyboard.Focus(this);
		}

		#endregion

		#region IPropertyContainer Members

		public event PropertyChangedEventHandler PropertyChanged;

		public void SetChanged (string prop)
		{
			if (PropertyChanged != null)
				PropertyChanged (this, new PropertyChangedEventArgs (prop));
		}

		#endregion

        public int UndoCount
        {
            get { return m_oUndoRedo.UndoCount; }
        }


        public int RedoCount
        {
            get { return m_oUndoRedo.RedoCount; }
        }

        /// <summary>
        /// Creates the property container on first call and returns the same one afterwards.
        /// </summary>
        public Editors.IPropertyContainer getPropertyForDoc()
        {
            if (m_oProperty == null)
                m_oProperty = new OPCDADocProperty(m_oDoc);

            return m_oProperty;
        }

	    private void OnBrowseItem(object sender, RoutedEventArgs e)
	    {
	        // The dialog owner is the window containing the sender, or the application main window
	        // if there is none.
	        Window window = WPFHelpers.WPFHelper.GetVisualParent<Window>(sender as Visual);
            if (window == null)
		        window = Application.Current.MainWindow;

		    (e as TGRoutedEventArgs).NewItem = Document.BrowseItem(window, (e as TGRoutedEventArgs).CurrentItem);
		}

		private void OnPreviewValueChange(object sender, RoutedEventArgs e)
		{
			// Marking the preview event handled stops it from routing any further.
			e.Handled = true;
		}

		private void OnPreviewItemChange (object sender, RoutedEventArgs e)
		{
			e.Handled = true;
		}

		#region Highlight

		public void Highlight (EditorReference reference)
		{
			// The selection is always cleared first; reference types not matched below only clear
			// it.
			TGrid.UnselectAllCells ();
			if (reference is OPCDAEditorReference) HighlightDocReference ((OPCDAEditorReference) reference);
			else if (reference is TagEditorReference) TGrid.TagsGrid_Highlight (((TagEditorReference) reference).m_sName);
		}

		private void HighlightDocReference (OPCDAEditorReference reference)
		{
			// With Flag set, only "Tags List" is handled; every other info string is ignored.
			if (reference.Flag)
			{
				if (reference.GetReferenceInfo() == "Tags List") TGrid.TagsGrid_Highlight (reference.TagName);
			}
			else if (reference.GetReferenceInfo() == "Enable")
			{
				FocusManager.SetFocusedElement(this, BControl.expContent());
				BControl.FocusTagExpression();
			}
			else if (reference.GetReferenceInfo() == "Sync Write")
			{
				FocusManager.SetFocusedElement(this, m_oBCSyncWrite.expContent());
				m_oBCSyncWrite.FocusTagExpression();
			}
			else if (reference.GetReferenceInfo() == "Status")
			{
				tpStatus.GetTextObj().Focus();
				tpStatus.GetTextObj().SelectAll();
			}
			else if (reference.GetReferenceInfo() == "StatusRead")
			{
				tpStatusRead.GetTextObj().Focus();
				tpStatusRead.GetTextObj().SelectAll();
			}
			else if (reference.GetReferenceInfo() == "StatusWrite")
			{
				tpStatusWrite.GetTextObj().Focus();
				tpStatusWrite.GetTextObj().SelectAll();
			}
			else if (reference.GetReferenceInfo() == "Update Rate") FocusManager.SetFocusedElement(this, m_oTextBoxUpdateRate);
		}
		#endregion

		#region Undo/Redo helpers

		/// <summary>
		/// Each *CMD helper records the document's value from before the change, paired with the
		/// index of the control that shows it.
		/// </summary>
		private void RemotePCCMD ()
		{
			var oldvalue = m_oDoc.RemotePC;
			var prop = m_alAttributes.IndexOf( m_oTextBoxRemotePC );
			Do( new TextBoxValueMemento(prop, oldvalue) );
		}

		private void ForceV2CMD ()
		{
            var oldvalue = m_oDoc.ForceV2;
            var prop = m_alAttributes.IndexOf( ckbForceV2 );
		    Do( new CheckBoxStateMemento(prop, oldvalue) );
		}
		
		private void UpdateRateCMD ()
		{
			var oldvalue = m_oDoc.UpdateRate;
			var prop = m_alAttributes.IndexOf( m_oTextBoxUpdateRate );
			Do( new TextBoxObjectMemento(prop, oldvalue) );
		}

		private void SyncWriteCMD ()
        {
            var oldvalue = m_oDoc.SyncWrite;
            var prop = m_alAttributes.IndexOf( m_oBCSyncWrite );
            Do(new BoolControlExpressionMemento(prop, oldvalue));
        }

        private void ActionIndexCMD ()
        {
            var oldvalue = m_oDoc.Action;
            var prop = m_alAttributes.IndexOf( m_oComboBoxAction );
            // The Action value is cast to int, because combo box mementos store an item index.
            Do(new ComboBoxIndexMemento(prop, (int) oldvalue));
        }

        private void ServerCMD ()
		{
			var oldvalue = m_oDoc.Server;
			var prop = m_alAttributes.IndexOf( m_oComboBoxServer );
			Do(new ComboBoxTextMemento(prop, oldvalue));
		}

		private void BControlCMD ()
		{
            var oldvalue = m_oDoc.Enable;
            var prop = m_alAttributes.IndexOf( BControl );
            Do(new BoolControlStateMemento(prop, oldvalue));
		}

		/// <summary>
		/// The three status pickers each use a different tag picker memento type.
		/// </summary>
		private void StatusCMD ()
		{
			var remoteName = m_oDoc.Status;
			var prop = m_alAttributes.IndexOf( tpStatus );
			Do (new TagNameMemento (prop, remoteName));
		}

		private void StatusReadCMD ()
		{
			var localName = m_oDoc.StatusRead;
			var prop = m_alAttributes.IndexOf( tpStatusRead );
			Do (new TagFocusMemento (prop, localName));
		}

		private void StatusWCMD ()
		{
			string remoteName = m_oDoc.StatusWrite;
			var prop = m_alAttributes.IndexOf( tpStatusWrite );
			Do (new TagRestoreMemento (prop, remoteName));
		}

        /// <summary>
        /// Steps are not recorded while the history is itself undoing or redoing, so restoring a
        /// value does not push a new step.
        /// </summary>
        private void Do(IMemento<ArrayList> state)
		{
			if (!m_oUndoRedo.InUndoRedo)
				m_oUndoRedo.Do(state);
		}
		#endregion

		#region Servers

		public string[] Servers
		{
			get
			{
				List<string> lstServers = null;
				if (!isInitializing)
				{
					lstServers = new List<string>();
					if (m_oDoc.RemotePC.Length > 0 && !m_oDoc.RemotePC.Equals("localhost"))
					{
						if (!m_oDoc.RemotePC.Equals("127.0.0.1") && isActiveIpOrDomainName (m_oDoc.RemotePC))
						{
							GetServers(lstServers, m_oDoc.RemotePC);
						}
						else
						{
							GetServers(lstServers, "");
						}
					}
					else
					{
						GetServers(lstServers, "");
					}

					return lstServers.ToArray();
				}
				return null;
			}
		}

		/// <summary>
		/// Only the first mouse move does any work: it ends initialization and raises "Servers"
		/// under a wait cursor; later moves return at once.
		/// </summary>
		private void OnServerControlMouseMove (object sender, MouseEventArgs e)
		{
			if (!isInitializing) return;

			Cursor = Cursors.Wait;
			isInitializing = false;
			SetChanged ("Servers");
			Cursor = Cursors.Arrow;
		}

		/// <summary>
		/// Pings the host with a 250 ms timeout; a failed reply or any exception gives false.
		/// </summary>
		private bool isActiveIpOrDomainName (string server)
		{
			try
			{
				using (Ping ping = new Ping())
				{
					var options = new PingOptions();
					const int timeout = 250;
					var pingReply = ping.Send (server, timeout);
					if (pingReply.Status == IPStatus.Success)
					{
						return true;
					}
				}
			}
			catch (Exception)
			{
			}

			return false;
		}

		#endregion

		#region ICommunicationView Members

	    public FrameworkElement Container
	    {
	        get { return this; }
	    }

	    public IDocument Document
		{
            get { return m_oDoc; }
            // A document that is not an OPCDADocument sets m_oDoc to null.
            set { m_oDoc = value as OPCDADocument; }
		}

		#endregion
	}
}
