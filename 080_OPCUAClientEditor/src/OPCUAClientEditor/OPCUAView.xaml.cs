using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;
using System.ComponentModel;
using Kernel;
using Kernel.Tag;
using Kernel.Helpers;
using Editors;
using Editors.Controls;
using OPCUAClientEditor.DockableWindows;
using OPCUAClientEditor.Dialogs;
using Kernel.Messages;
using WPFHelpers;
using WPFHelpers.Controls;
using Memento;
using Memento.Controls;
using Kernel.Helpers.Drivers;
using OPCUAClientEditor.Objects.Properties;
using TargetMementos;
using PortMementos;
using ServerNameMementos;
using SelectedIndexMementos;
using ExpressionBoolMementos;
using ExpressionMementos;
using ReadSettingsUndo;
using SecurityMementos;
using CredentialsMementos;
using StatusMementos;
using SubscriptionPropertiesUndo;

namespace OPCUAClientEditor
{    
    public partial class OPCUAView : Grid, ICommunicationView, INotifyPropertyChanged
    {
        public OPCUADocument m_OPCUADocument;
        private UndoRedoHistory<ArrayList> m_UndoRedoHistory;
        private ArrayList m_oChangedObjects;
        private OPCUADocProperty m_oDocProperty;

        public event SelectDocPropertiesHandler SelectDocPropertiesEvent;

        ///<summary>
        ///Restituisce il frameworkelement contenitore della view
        ///</summary>
        public FrameworkElement Container { get { return this; } }
        
        ///<summary>
        ///Restituisce o imposta il documento collegato alla view
        ///</summary>
        public IDocument Document 
        { 
            get{return m_OPCUADocument;} 
            set{m_OPCUADocument = value as OPCUADocument;}
        }
        
        ///<summary>
        ///Gestore dell'evento di selezione delle proprietà del documento
        ///</summary>
        public delegate void SelectDocPropertiesHandler();

        ///<summary>
        ///Restituisce il nome del controllo Enable ricavato dal nome del gruppo compilato
        ///</summary>
        public string EnableControlName
        {
            get 
            {
                // A compiled group name that starts with a digit gets a leading underscore. For
                // example, group "3Line" becomes control name "_3Line_Enable", and "Line3" becomes
                // "Line3_Enable".
                string groupName = Kernel.Helpers.Paths.ReturnCompiledGroupName(m_OPCUADocument.FullName, m_OPCUADocument.Editor.DocDirectory);

                if (!string.IsNullOrEmpty(groupName) && char.IsDigit(groupName[0]))
                    groupName = "_" + groupName;

                return groupName + "_Enable";
            }
        }

        /// <summary>
        /// Gestore eventi collegato ai campi delle proprietà della vista
        /// </summary>
        private void control_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The view can sit directly inside its OPCUADock or inside a Grid that the dock
            // contains. Both layouts are checked.
            OPCUADock oOPCUADock = this.Parent as OPCUADock;

            if (oOPCUADock == null && this.Parent is Grid && (this.Parent as Grid).Parent is OPCUADock)
                oOPCUADock = (this.Parent as Grid).Parent as OPCUADock;
            
            if (oOPCUADock != null)
            {                
                oOPCUADock.Activate();
                oOPCUADock.Manager.SelectDocument(oOPCUADock);

                if (this.SelectDocPropertiesEvent != null)
                    this.SelectDocPropertiesEvent();
            }
        }
        
        ///<summary>
        ///Inizializzazione array di controlli relativi all'undo-redo, aggiunta degli handler relativi agli eventi
        /// e i vari controlli compresi nel costruttore
        ///</summary>
        public OPCUAView(OPCUADocument doc)
        {
            this.m_OPCUADocument = doc;

            // Required to initialize variables
            InitializeComponent();

            // registrazione degli handler     
            this.m_OPCUADocument.RegisterOnPropertyChanged(new PropertyChangedEventHandler(onDocumentPropertyChanged));
            this.m_OPCUADocument.RegisterOnPropertyChanging(new PropertyChangingEventHandler(documentPropertyChanging));
            this.m_OPCUADocument.SubscriptionProperties.RegisterOnPropertyChanged(new PropertyChangedEventHandler(onDocumentPropertyChanged));
            this.m_OPCUADocument.SubscriptionProperties.RegisterOnPropertyChanging(new PropertyChangingEventHandler(documentPropertyChanging));
                         
            // The Enable control's name comes from the compiled group name, so it must be set
            // after InitializeComponent has created BControl.
            this.BControl.Name = EnableControlName;

            TGrid.InitializeTagsGrid(m_OPCUADocument.FullName, m_OPCUADocument.Editor.Server);
            TagsGrid.RegisterUpdateView(TGrid.UpdateGrid);

            TagsGrid.RegisterRefreshEvent(updateGrid);
            TagsGrid.RegisterSaveDocumentEvent(saveGrid);

            TagManager.RegisterOnTagManagerReloaded(TMReloading);

            this.PreviewMouseDown += new MouseButtonEventHandler(control_PreviewMouseDown);

            // Inizializza array di controlli
            m_oChangedObjects = new ArrayList();
            // The history works on this list: every memento stores the position of its target
            // object here, found with IndexOf when the memento is created. An object that is not
            // added below gets index -1 in its mementos, so any new undoable control or collection
            // must be added to this list.
            m_UndoRedoHistory = new UndoRedoHistory<ArrayList>(m_oChangedObjects);

            m_oChangedObjects.Add(txtTarget);
            m_oChangedObjects.Add(txtPort);
            m_oChangedObjects.Add(m_oBCSyncWrite);
            m_oChangedObjects.Add(m_oComboBoxAction);
            m_oChangedObjects.Add(BControl); // controllo Enable
            m_oChangedObjects.Add(TGrid.oTagsList);
            m_oChangedObjects.Add(TGrid.UpdatedItems);
            m_oChangedObjects.Add(m_OPCUADocument); // proprietà del documento
        }

        private void TMReloading(string e)
        {
            // The reload notification is queued on the view's dispatcher, so the grid is refreshed
            // on the UI thread.
            Dispatcher.BeginInvoke(new Action(updateGrid));
        }
        
        ///<summary>
        ///Aggiorna la griglia dei tag se il documento non ha modifiche in sospeso
        ///</summary>
        private void updateGrid()
        {
            // The grid is not reloaded while there are unsaved changes, so the user's pending
            // edits are not overwritten.
            if (!Document.IsDirty)
                TGrid.RefreshTGrid();
        }

        /// <summary>
        /// Handler del metodo di salvataggio dello stato del documento. Riferimento assegnato nel costruttore,
        /// esegue il salvataggio del documento e ne notifica il dock contenitore.
        /// </summary>
        private void saveGrid()
        {
            MenuCommand("Save");

            if (this.Parent is Grid && (this.Parent as Grid).Parent is OPCUADock)
                ((this.Parent as Grid).Parent as OPCUADock).OnSaved();
        }

        /// <summary>
        /// Gestore della richiesta di browse di un item della TagsGrid sul server Opc Ua
        /// </summary>
        private void TGrid_BrowseItem(object sender, RoutedEventArgs e)
        {
            // The endpoint is built as Target:Port, with "/ServerName" added only when a server
            // name is set. For example, "host:4840" or "host:4840/Srv".
            string opcUaInfo = m_OPCUADocument.Target + ":" + m_OPCUADocument.Port.ToString() + (string.IsNullOrEmpty(m_OPCUADocument.ServerName) ? "" : "/" + m_OPCUADocument.ServerName);

            TGRoutedEventArgs tgArgs = (TGRoutedEventArgs)e;
            tgArgs.NewItem = Communication.BrowseOpcUA(opcUaInfo, tgArgs.CurrentItem, m_OPCUADocument.Name, m_OPCUADocument.IsAnonymous,
                m_OPCUADocument.Username, m_OPCUADocument.Password, m_OPCUADocument.SecurityMode, m_OPCUADocument.SecurityPolicy);
        }

        /// <summary>
        /// Gestore dell'evento di modifica del documento della TagsGrid, crea il memento relativo all'azione
        /// utilizzata (inserimento, modifica, cancellazione) e imposta il documento come modificato.
        /// </summary>
        private void TGrid_OnChange(object sender, RoutedEventArgs e)
        {
            int oldSelectedIndex;
            TGChangedRoutedEventArgs tgArgs;
            TagsGrid tg = (TagsGrid)sender;
            tgArgs = (TGChangedRoutedEventArgs)e;
            // Both grid collections are recorded by their position in m_oChangedObjects, like
            // every other undo target.
            int curIndex = m_oChangedObjects.IndexOf(TGrid.oTagsList);
            int uptIndex = m_oChangedObjects.IndexOf(TGrid.UpdatedItems);

            // No memento is recorded while a cell is still being edited. The document is still
            // marked dirty below.
            if (!tg.IsEditingCell)
            {
                if (tgArgs.Action == TGAction.New)
                {
                    TagsGridInsertMemento uh = new TagsGridInsertMemento(curIndex, uptIndex, TGrid.EditingIndex, false);
                    SafeDo(uh);
                }
                else if (tgArgs.Action == TGAction.Replaced)
                {
                    TagsGridReplaceMemento uh = new TagsGridReplaceMemento(curIndex, uptIndex, TGrid.EditingIndex, TGrid.ItemOldValue.Tag, TGrid.ItemOldValue.Item);
                    SafeDo(uh);
                }
                else
                {
                    // After a delete the selection can already be cleared (-1). In that case the
                    // row index saved before the delete is used, so undo puts the row back where
                    // it was.
                    if (TGrid.SelectedIndex < 0)
                        oldSelectedIndex = TGrid.OldSelectedIndex;
                    else
                        oldSelectedIndex = TGrid.SelectedIndex;

                    TagsGridRemoveMemento uh = new TagsGridRemoveMemento(curIndex, uptIndex, oldSelectedIndex, TGrid.ItemOldValue, false);
                    SafeDo(uh);
                }
            }

            Document.IsDirty = true;
        }   

        /// <summary>
        /// Gestore dell'evento di cambiamento di un valore delle proprietà di sottoscrizione,
        /// imposta il documento come modificato
        /// </summary>
        private void onDocumentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only subscription changes are marked dirty here. Changes to the document's own
            // properties reach IsDirty in some other way.
            if (sender != m_OPCUADocument.SubscriptionProperties) return;
            
            this.Document.IsDirty = true;
        }

        /// <summary>
        /// Gestore dell'evento di cambiamento di un qualsiasi valore di controllo presente nel documento,
        /// crea il memento relativo e lo passa all'history per farne il do
        /// </summary>
        private void documentPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // PropertyChanging fires before the new value is stored. Each registra method
            // therefore reads the document's current, old value into the memento that undo
            // restores. Properties edited as a group, such as credentials, security, status and
            // read settings, share one memento type, so undo restores the whole group at once.
            if (string.Compare(e.PropertyName, "Enable") == 0)
                registraEnable();
            else if (string.Compare(e.PropertyName, "Target") == 0)
                registraTarget();
            else if (string.Compare(e.PropertyName, "Port") == 0)
                registraPort();
            else if (string.Compare(e.PropertyName, "ServerName") == 0)
                registraServerName();
            else if (string.Compare(e.PropertyName, "Action") == 0)
                registraAction();
            else if (string.Compare(e.PropertyName, "SyncWrite") == 0)
                registraSyncWrite();
            else if (string.Compare(e.PropertyName, "IsAnonymous") == 0)
                registraCredentials();
            else if (string.Compare(e.PropertyName, "Username") == 0)
                registraCredentials();
            else if (string.Compare(e.PropertyName, "Password") == 0)
                registraCredentials();
            else if (string.Compare(e.PropertyName, "SecurityMode") == 0)
                registraSecurity();
            else if (string.Compare(e.PropertyName, "SecurityPolicy") == 0)
                registraSecurity();
            else if (string.Compare(e.PropertyName, "Status") == 0)
                registraStatus();
            else if (string.Compare(e.PropertyName, "StatusRead") == 0)
                registraStatus();
            else if (string.Compare(e.PropertyName, "StatusWrite") == 0)
                registraStatus();
            else if (string.Compare(e.PropertyName, "ReadInterval") == 0)
                registraReadSettings();
            else if (string.Compare(e.PropertyName, "ReadType") == 0)
                registraReadSettings();
            else if (string.Compare(e.PropertyName, "SignatureAlgorithm") == 0)
                registraSecurity();

            // This check is separate from the name chain above because subscription properties are
            // recognised by their sender rather than by name. Any change coming from
            // SubscriptionProperties records a snapshot of all six subscription values.
            if (sender == m_OPCUADocument.SubscriptionProperties)
                registraSubscriptionProperties();
        }        

        #region Metodi Undo/Redo

        /// <summary>
        /// Effettua refresh dell'interfaccia grafica legata all'update del bind con le proprietà del documento
        /// </summary>
        public void UpdateData()
        {
            Keyboard.Focus(this);
        }

        /// <summary>
        /// Gestioni dei comandi di tipo undo-redo-save-saveas-tagintegration
        /// </summary>
        public void MenuCommand(string cmd)
        {
            switch(cmd)
            {
                case "Save":
                    {
                        saveCommand(cmd);
                        break;
                    }
                case "SaveAs":
                    {
                        saveCommand(cmd);
                        break;
                    }
                case "SaveAll":
                    {
                        saveCommand(cmd);   
                        break;
                    }
                case "TagIntegration":
                    {
                        TagIntegration();
                        break;
                    }
                case "Undo":
                    {
                        Undo();
                        break;
                    }
                case "Redo":
                    {
                        Redo();
                        break;
                    }
                default: break;
            }
        }
                
        /// <summary>
        /// Utilizzato all'interno del multimenucommand nei vari casi di selezione: salva, salva come, salva tutto,
        /// si preoccupa di aggiornare il grafico delle tabelle grids.
        /// </summary>
        /// <param name="e">La stringa che rappresenta il tipo di selezione effettuata</param>
        private void saveCommand(string e)
        {
            if (TGrid.CanSaveDocuments(Document.Editor.Container))
            {
                if (e == "Save" || e == "SaveAll")
                    Document.Save();
                else
                    Document.SaveAs();

                // SaveCancel is checked because Save and SaveAs can be cancelled. When they are,
                // the grid, history and pending updates are left exactly as they were.
                if (!m_OPCUADocument.SaveCancel)
                {
                    // The grid's own update handler is detached while it saves and regroups. This
                    // stops the save from triggering an update of this same grid. It is attached
                    // again right after.
                    TagsGrid.UpdateViewEvent -= TGrid.UpdateGrid;
                    TGrid.CanOrderCollection = false;
                    TGrid.ForceUpdateGroup(m_OPCUADocument.FullName);

                    TGrid.SaveGrid();

                    TagsGrid.UpdateViewEvent += TGrid.UpdateGrid;

                    if (TGrid.TGCellChanged)
                        Document.IsDirty = false;

                    // The history is emptied after a save, so undo can never step back past the
                    // saved state.
                    m_UndoRedoHistory.Clear();

                    TGrid.RefreshTGrid();
                    // The pending updates have been written by SaveGrid, so they are dropped here.
                    TGrid.UpdatedItems.Clear();
                }
            }

            // SaveAll always refreshes the grid, even when CanSaveDocuments refused the save. The
            // refresh still happens only if the document is not dirty.
            if (e == "SaveAll")
                updateGrid();
        }

        ///<summary>
        ///Restituisce il countro degli items nella pila di Undo
        ///</summary>
        public int UndoCount { get { return m_UndoRedoHistory.UndoCount; } }
        ///<summary>
        ///Restituisce il countro degli items nella pila di Redo
        ///</summary>
        public int RedoCount { get { return m_UndoRedoHistory.RedoCount; } }
        
        ///<summary>
        ///Esegue undo all'interno dell'history delle modfiche del documento,
        ///in base al tipo di iterazione: inserimento, aggiornamento oppure cancellazione
        ///</summary>
        public void Undo()
        {
            if(!m_UndoRedoHistory.CanUndo)
                return;

            m_UndoRedoHistory.Undo();

            // Undo always marks the document as modified first. The history is then asked to reset
            // IsDirty when the restored state calls for it.
            m_OPCUADocument.IsDirty = true;
            m_UndoRedoHistory.ClearIsDirty(m_OPCUADocument);

            // Undo or redo can leave blank rows or remove the trailing empty row. This step clears
            // the blanks, then makes sure there is a new-item row for entry.
            TGrid.RemoveEmptyTags();
            TGrid.TryAddNewItem();
        }

        ///<summary>
        ///Esegue redo all'interno dell'history delle modfiche del documento,
        ///in base al tipo di iterazione: inserimento, aggiornamento oppure cancellazione
        ///</summary>
        public void Redo()
        {
            if (!m_UndoRedoHistory.CanRedo)
                return;

            m_UndoRedoHistory.Redo();

            m_OPCUADocument.IsDirty = true;

            TGrid.RemoveEmptyTags();
            TGrid.TryAddNewItem();
        }

        /// <summary>
        /// Effettua il cambiamento del valore di Target all'interno dell'undoredo history
        /// </summary>
        private void registraTarget()
        {
            TargetMemento uh = new TargetMemento(m_oChangedObjects.IndexOf(m_OPCUADocument),
                           m_OPCUADocument.Target);

            SafeDo(uh);
        }

        /// <summary>
        /// Effettua il cambiamento del valore di Port all'interno dell'undoredo history
        /// </summary>
        private void registraPort()
        {
            PortMemento uh = new PortMemento(m_oChangedObjects.IndexOf(m_OPCUADocument),
                           m_OPCUADocument.Port);

            SafeDo(uh);
        }
				
        /// <summary>
        /// Effettua il cambiamento del valore di ServerName all'interno dell'undoredo history
        /// </summary>
        private void registraServerName()
        {
            ServerNameMemento uh = new ServerNameMemento(m_oChangedObjects.IndexOf(m_OPCUADocument),
                           m_OPCUADocument.ServerName);

            SafeDo(uh);
        }

        /// <summary>
        /// Effettua il cambiamento del valore di Action all'interno dell'undoredo history
        /// </summary>
        private void registraAction()
        {
            SelectedIndexMemento uh = new SelectedIndexMemento(m_oChangedObjects.IndexOf(m_oComboBoxAction),
                           (int)m_OPCUADocument.Action);

            SafeDo(uh);
        }

        /// <summary>
        /// Effettua il cambiamento del valore di SyncWrite all'interno dell'undoredo history
        /// </summary>
        private void registraSyncWrite()
        {
            ExpressionBoolMemento uh = new ExpressionBoolMemento(m_oChangedObjects.IndexOf(m_oBCSyncWrite),
                           m_OPCUADocument.SyncWrite);

            SafeDo(uh);
        }

        /// <summary>
        /// Effettua il cambiamento del valore di Enable all'interno dell'undoredo history
        /// </summary>
        private void registraEnable()
        {
            ExpressionMemento uh = new ExpressionMemento(m_oChangedObjects.IndexOf(BControl),
                           m_OPCUADocument.Enable);

            SafeDo(uh);
        }

        /// <summary>
        /// Effettua il cambiamento dei valori di autenticazione Opc Ua (anonymous, username, password) all'interno dell'undoredo history
        /// </summary>
        private void registraCredentials()
        {
            CredentialsMemento uh = new CredentialsMemento(m_oChangedObjects.IndexOf(m_OPCUADocument),
                           m_OPCUADocument.IsAnonymous, m_OPCUADocument.Username, m_OPCUADocument.Password);

            SafeDo(uh);
        }

        /// <summary>
        /// Effettua il cambiamento della modalità e della politica di sicurezza all'interno dell'undoredo history
        /// </summary>
        private void registraSecurity()
        {
            SecurityMemento uh = new SecurityMemento(m_oChangedObjects.IndexOf(m_OPCUADocument), m_OPCUADocument.SecurityMode, m_OPCUADocument.SecurityPolicy);

            SafeDo(uh);
        }

        /// <summary>
        /// Effettua il cambiamento dei valori di Status, StatusRead e StatusWrite all'interno dell'undoredo history
        /// </summary>
        private void registraStatus()
        {
            StatusMemento uh = new StatusMemento(m_oChangedObjects.IndexOf(m_OPCUADocument),
              m_OPCUADocument.Status, m_OPCUADocument.StatusRead, m_OPCUADocument.StatusWrite);

            SafeDo(uh);
        }

        /// <summary>
        /// Effettua il cambiamento delle proprietà di lettura del documento all'interno dell'undoredo history
        /// </summary>
        private void registraReadSettings()
        {
            ReadSettingsMemento uh = new ReadSettingsMemento(m_oChangedObjects.IndexOf(m_OPCUADocument),
                            m_OPCUADocument.ReadType, m_OPCUADocument.ReadInterval);

            SafeDo(uh);
        }

        /// <summary>
        /// Effettua il cambiamento delle proprietà di sottoscrizione all'interno dell'undoredo history
        /// </summary>
        private void registraSubscriptionProperties()
        {
            OPCUASubscriptionProperties subscription = m_OPCUADocument.SubscriptionProperties;

            SubscriptionPropertiesMemento uh = new SubscriptionPropertiesMemento(m_oChangedObjects.IndexOf(m_OPCUADocument),
                            subscription.PublishingInterval, subscription.MaxNotificationPerPublish, subscription.Priority,
                            subscription.SamplingInterval, subscription.QueueSize, subscription.DiscardOldest);

            SafeDo(uh);
        }
        #endregion

        #region Metodi undoredo

        /// <summary>
        /// Esegue il do del memento solo se non è in corso un undo o un redo
        /// </summary>
        private void SafeDo(IMemento<ArrayList> memento)
        {
            // Applying a memento during undo or redo sets document properties again, which raises
            // PropertyChanging and routes back here. Without this guard, each undo or redo would
            // push a new entry and corrupt the history.
            if (!m_UndoRedoHistory.InUndoRedo)
                m_UndoRedoHistory.Do(memento);
        }      
                
        #endregion

        /// <summary>
        /// Porta il focus sul controllo del documento indicato dal riferimento
        /// </summary>
        public void Highlight(EditorReference reference)
        {
            OPCUAEditorReference opcUaRef;

            TGrid.UnselectAllCells();

            opcUaRef = reference as OPCUAEditorReference;

            if (opcUaRef != null)
            {
                if (opcUaRef.Flag)
                {
                    if (opcUaRef.GetReferenceInfo() == "Tags List")
                        TGrid.TagsGrid_Highlight(((OPCDAEditorReference)reference).TagName);
                    return;
                }
                if (opcUaRef.GetReferenceInfo() == "Enable")
                {
                    FocusManager.SetFocusedElement(this, BControl.expContent());
                    BControl.FocusTagExpression();
                    return;
                }
                if (opcUaRef.GetReferenceInfo() == "Sync Write")
                {
                    FocusManager.SetFocusedElement(this, m_oBCSyncWrite.expContent());
                    m_oBCSyncWrite.FocusTagExpression();
                    return;
                }
                if (opcUaRef.GetReferenceInfo() == "Status")
                {
                    tpStatus.GetTextObj().Focus();
                    tpStatus.GetTextObj().SelectAll();
                    return;
                }
                if (opcUaRef.GetReferenceInfo() == "StatusRead")
                {
                    tpStatusRead.GetTextObj().Focus();
                    tpStatusRead.GetTextObj().SelectAll();
                    return;
                }
                if (opcUaRef.GetReferenceInfo() == "StatusWrite")
                {
                    tpStatusWrite.GetTextObj().Focus();
                    tpStatusWrite.GetTextObj().SelectAll();
                }
            }
            else if (reference is TagEditorReference)
            {
                TGrid.TagsGrid_Highlight(((TagEditorReference)reference).m_sName);
                return;
            }            
        }

        ///<summary>
        ///Evento di save
        ///</summary>
        public event EventHandler Saved
        {
            add { }
            remove { }
        }
        
        ///<summary>
        ///Evento di loading terminato
        ///</summary>
        public event EventHandler Loaded
        {
            add { }
            remove { }
        }

        private EditorReference _LateHighlight;
        ///<summary>
        ///Reference da eseguire dopo il caricamento del documento
        ///</summary>
        public EditorReference LateHighlight
        {
            get { return _LateHighlight; }
            set { _LateHighlight = value; }
        }

        ///NON UTILIZZATO
        public void OnSelected()
        {
            
        }
        
        ///NON UTILIZZATO
        public void OnSelected(Editors.BoolEventArgs e)
        {

        }
                
        ///<summary>
        ///Restituisce la proprietà presente nel documento
        ///</summary>
        public IPropertyContainer getPropertyForDoc()
        {
            // The property container is created on first request and the same instance is reused
            // afterwards.
            if (m_oDocProperty == null)
                m_oDocProperty = new OPCUADocProperty((OPCUADocument)this.Document);

            return m_oDocProperty;
        }
        
        ///NON UTILIZZATO
        public event MouseButtonEventHandler Selected
        {
            add { }
            remove { }
        }

        ///<summary>
        ///Cancella la TG della comunicazione del documento corrente, se abilitata
        ///</summary>
        ///<return>Esito false: TG disabilitata
        /// Esito true: Comunicazione cancellata</return>
        public bool DeleteTGCommunication()
        {
            // A copy of the list is taken before the delete, so the save below works on the rows
            // as they were before TGrid.DeleteTGCommunication ran.
            List<TagsListItem> oTagsListSnapshot = new List<TagsListItem>(TGrid.oTagsList);
            
            if (TGrid.CanSaveDocuments(Document.Editor.Container, oTagsListSnapshot))
            {
                TGrid.DeleteTGCommunication();
            }
            else
                return false;
            
            // Salvo doc.
            TGrid.SaveDocuments(Document.Editor.Container, true, oTagsListSnapshot, true);
            return true;
        }

        ///<summary>
        ///Rinomina e aggiorna la lista di tags da salvare (in relazione alla directory appena modificata)
        ///</summary>
        public void RenameOpenedTagsGrid()
        {
            TGrid.ForceUpdateGroup(m_OPCUADocument.FullName);
        }

        private void TagIntegration()
        {
            bool? dlgResult;

            OpcUaTagIntegrationDlg dlg = new OpcUaTagIntegrationDlg(TGrid.oTagsList.ToList());

            //Info Autenticazione Opc 
            string opcUaInfo = m_OPCUADocument.Target + ":" + m_OPCUADocument.Port.ToString() + (string.IsNullOrEmpty(m_OPCUADocument.ServerName) ? "" : "/" + m_OPCUADocument.ServerName);

            dlg.FillOpcUaInfo(opcUaInfo, m_OPCUADocument.IsAnonymous, m_OPCUADocument.Username, m_OPCUADocument.Password,
                m_OPCUADocument.SecurityMode, m_OPCUADocument.SecurityPolicy);
            dlgResult = dlg.ShowDialog();

            // A null result (dialog closed) and false (cancelled) both leave the grid unchanged.
            if (dlgResult == null)
                return;

            if (dlgResult == false)
                return;

            List<TagIntegrationOpcUaItem> tagsOpcUa = null;
            tagsOpcUa = dlg.Tags.ToList();

            if (tagsOpcUa == null)
                return;

            // Everything from here to EndCompoundDo, including removals, edits and inserts raised
            // through RaiseOnChangeEvent, becomes a single undo step. The early returns above
            // happen before the compound is opened.
            m_UndoRedoHistory.BeginCompoundDo();

            //Rimuove dalla griglia i tag non presenti tra quelli selezionati
            List<TagsListItem> unusedItems = TGrid.oTagsList.Where(item => !tagsOpcUa.Any(opcUaItem => opcUaItem.TagName == item.Tag)).ToList();

            foreach (TagsListItem item in unusedItems)
            {
                // The blank entry row has no tag and is kept.
                if (string.IsNullOrEmpty(item.Tag)) continue;

                // The old value and index are set before the delete event is raised, because
                // TGrid_OnChange reads them to build the remove memento.
                TGrid.ItemOldValue = item;
                TGrid.OldSelectedIndex = TGrid.oTagsList.IndexOf(item);
                TGrid.AddItemToRemove(item);
                TGrid.RaiseOnChangeEvent(TGAction.Deleted);
            }

            // The document is marked modified only when at least one row with a real tag was
            // removed.
            if (unusedItems.Count > 1 || (unusedItems.Count == 1 && !string.IsNullOrEmpty(unusedItems[0].Tag)))
                m_OPCUADocument.IsDirty = true;

            foreach (var element in tagsOpcUa)
            {
                string tag = element.TagName;

                ITag specificTag = TagManager.GetRuntimeTagFromTagName(tag) as ITag;

                // A tag that does not exist yet, or exists only as a dummy, is created in the
                // project before it is mapped.
                if (specificTag == null || TagManager.IsDummyTag(specificTag))
                {
                    //Percorso di salvataggio dei tag importati: target del documento + percorso dell'item
                    string directory = string.IsNullOrEmpty(element.Path) ? "" : Path.GetDirectoryName(element.Path);
                    string tagsPath = null;

                    if (!string.IsNullOrEmpty(directory))
                    {
                        // The target's dots become underscores and the result is upper-cased. For
                        // example, target "plc.local" with item path "Area1/Motor" gives tagsPath
                        // "PLC_LOCAL/AREA1/TAGS". When the item has no directory, tagsPath stays
                        // null.
                        directory = Path.Combine(m_OPCUADocument.Target.Replace(".", "_"), directory);
                        tagsPath = Path.Combine(directory, "Tags");
                        tagsPath = tagsPath.Replace("\\", "/").ToUpper();
                    }

                    if (!File.Exists(Paths.AppendTagsPath(tagsPath + ".tg")))
                    {
                        TagManager.Create(tagsPath, false);
                    }

                    createFolders(directory);

                    string fullTagPath = "";

                    // Brackets and dots are not kept in created tag names. For example,
                    // "Motor[1].Speed" becomes "Motor_1__Speed". Lookups below still use the
                    // server's original TagName.
                    tag = tag.Replace('[', '_').Replace(']', '_').Replace('.', '_');

                    if (TagManager.SaveNewTag(tag, element.TagType, tagsPath, 0, 0, 0, 0, false, ref fullTagPath))
                        specificTag = TagManager.GetRuntimeTagFromTagName(tag) as ITag;
                }

                // Items whose tag could be neither found nor created are skipped, without a
                // message.
                if (specificTag == null)
                {
                    continue;
                }

                TagsListItem cloneItem = null;
                // An existing row is matched case-insensitively against the unconverted server tag
                // name.
                cloneItem = TGrid.oTagsList.FirstOrDefault(t => t.Tag != null 
                                                            && t.Tag.ToUpper() == element.TagName.ToUpper());

                if (cloneItem != null)
                {
                    // The row already maps to this item, so there is nothing to record.
                    if (cloneItem.Item == element.Item)
                        continue;

                    TGrid.EditingItem = cloneItem;
                    TGrid.AddItemToUpdate(cloneItem);
                    // A clone is taken before Item is reassigned, so the edit memento holds the
                    // previous mapping.
                    TGrid.ItemOldValue = cloneItem.Clone() as TagsListItem;
                    TGrid.RaiseOnChangeEvent(TGAction.Replaced);
                    cloneItem.Item = element.Item;
                    m_OPCUADocument.IsDirty = true;

                    continue;
                }
                // New rows use the converted tag name that was just created or found.
                TagsListItem newItem = new TagsListItem() { Tag = tag, Item = element.Item };
                TGrid.AddItemToUpdate(newItem);
                TGrid.oTagsList.Add(newItem);
                TGrid.RaiseOnChangeEvent(TGAction.New);
                m_OPCUADocument.IsDirty = true;
            }

            Window win = Application.Current != null ? Application.Current.MainWindow : null;
            IViewContainer viewCont = win as IViewContainer;

            if (viewCont != null)
                viewCont.UpdateNumberOfTags();

            TGrid.RemoveEmptyTags();
            TGrid.TryAddNewItem();

            m_UndoRedoHistory.EndCompoundDo();
        }

        /// <summary>
        /// Crea un percorso di cartelle nella cartella Tags del progetto selezionata, se non esiste, in modo di rispecchaire
        /// il percorso del documento nel progetto in cui viene effettuato il salvataggio
        /// </summary>
        private void createFolders(string directory)
        {
            //Se il percorso non è esistente appende Tags a progetto
            if (string.IsNullOrEmpty(directory)) return;

            try
            {
                // The directory here was built with Path.Combine, so splitting on the platform
                // separator gives one folder name per level.
                string[] strArray = directory.Split(Path.DirectorySeparatorChar); /*{ "Testo1", "Testo2", "..." }*/
                string Dir = Kernel.Helpers.Paths.TagsPath; /*Progetto + Tags*/
                string sZviluppo;//Cartella key

                for (int index = 0; index < strArray.Length; ++index)
                {
                    sZviluppo = strArray[index];
                    // Each level is created under the project's Tags folder in turn, so the folder
                    // tree mirrors the item path.
                    Dir = Path.Combine(Dir, sZviluppo);

                    if (Directory.Exists(Dir)) continue;

                    Directory.CreateDirectory(Dir);
                }
            }
            catch { }
        }

        #region INotifyPropertyChanged Members
        ///<summary>
        ///Gestione aggiunta eventi collegati ai campi di proprietà del documento in utilizzo
        ///</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        ///<summary>
        ///Avvia l'evento di modifica della proprietà passato come parametro
        ///</summary>
        public void SetChanged(string prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
        #endregion

        #region IDisposable Members (by CA1063)

        /// <summary>
        /// Metodo dispose creato anche come distruttore, compatibile con IDisposable
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);

        }

        //Variabile di controllo dell'avvenuta distruzione
        private bool disposing_started = false;

        protected virtual void Dispose(bool disposing)
        {
            //By CA1063, your Dispose method should be able to be called more than once without throwing an exception.
            if (!this.disposing_started)
            {
                if (disposing)
                {
                    //dispose degli handler
                    TagsGrid.UnregisterUpdateView(TGrid.UpdateGrid);                    
                    TagsGrid.UnregisterRefreshEvent(updateGrid);
                    TagsGrid.UnregisterSaveDocumentEvent(saveGrid);
                    TagManager.UnregisterOnTagManagerReloaded(TMReloading);

                    PreviewMouseDown -= new MouseButtonEventHandler(control_PreviewMouseDown);

                    if (m_UndoRedoHistory != null)
                    {
                        m_UndoRedoHistory.Clear();
                        m_UndoRedoHistory = null;
                    }

                    if (m_oChangedObjects != null)
                    {
                        m_oChangedObjects.Clear();
                        m_oChangedObjects = null;
                    }

                    if (m_OPCUADocument != null)
                    {
                        if (m_OPCUADocument.SubscriptionProperties != null)
                        {
                            // New delegate instances still unregister correctly, because delegates
                            // compare equal by target and method.
                            m_OPCUADocument.SubscriptionProperties.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(onDocumentPropertyChanged));
                            m_OPCUADocument.SubscriptionProperties.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(documentPropertyChanging));
                        }
                        m_OPCUADocument.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(onDocumentPropertyChanged));
                        m_OPCUADocument.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(documentPropertyChanging));

                        m_OPCUADocument.Dispose();             
                        m_OPCUADocument = null;
                    }

                    TGrid.Dispose();
                }

                //Finally, make sure to identify that the object has been finalized by setting some sort of instance variable.
                this.disposing_started = true;
            }
        }
        #endregion

        private void Grid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The grid is kept at least 180 wide and 1 less than its container. For example, a
            // width of 500 gives 499, and a width of 120 gives 179.
            TGrid.Width = ((((Grid)sender).ActualWidth < 180) ? 180 : ((Grid)sender).ActualWidth) - 1;
        }
    }
}
