/*
 * Rebuilds the document's serialized OPC HDA item list from the tag manager's tags, dynamic tags
 * and dynamic vectors. It keeps only entries whose communication group's last path segment matches
 * the document's full name and whose server string equals the OpcHDA server type name. The
 * constructor registers the document fill callback, the assembly resolver, the view-path sync,
 * refresh and tag-manager-reload handlers. It then builds the item list once, hooks the wrapper
 * resource, allocates the save and host dictionaries and sets up undo tracking over a fixed set of
 * controls. A tag-manager reload triggers HandleRefresh on the UI dispatcher.
 */
using Editors;
using Editors.Controls;
using Kernel.Tag;
using Memento;
using OPCHDAClientEditor.Controls;
using OPCHDAClientEditor.OPCHDAKernel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Loader;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace OPCHDAClientEditor
{
    /// <summary>
    /// Interaction logic for OPCHDAView.xaml
    /// </summary>
    public partial class OPCHDAView : Grid, IView, ISelectable, IDisposable, ICommunicationView, INotifyPropertyChanged
    {
        public string SavedRemotePC
        {
            get
            {
                // An empty stored value is reported as "localhost"; any other value is returned
                // unchanged.
                if (lastRemotePC == "") return "localhost";
                else return lastRemotePC;
            }
        }

        /// <summary>
        /// Actualizamos los valores de los elementos DA y los tags necesarios.
        /// </summary>
        private void RefreshItemList()
        {
            // The first loop reads plain tags, the second reads the list returned by
            // RetrieveAllDynamicsTagsBeforeSerializing, and the third reads the list returned by
            // RetrieveAllDynamicsMembersBeforeSerializing.
            IList<DynamicVector> allDynamicMembers;
            IList<Kernel.Tag.ITag> allTags = Kernel.Tag.TagManager.RetrieveAllTagsBeforeSerializing();
            allDynamicMembers = Kernel.Tag.TagManager.RetrieveAllDynamicsTagsBeforeSerializing();
            IList<DynamicVector> allDynamicVectors;
            allDynamicVectors = Kernel.Tag.TagManager.RetrieveAllDynamicsMembersBeforeSerializing();
            ((OPCHDADocument)Document).contract.OPCHDASerialization.ItemsList.Clear();
            foreach (ITag tag in allTags)
            {
                // Takes the field at position 9 of the tag's comm string split on '-'; it is
                // matched against the tag's names below and decides how the item is named.
                string Properties = Kernel.Helpers.StringLine.GetElement(tag.Comm.ValueString, 9, '-');
                // Keeps only the text after the last '/', so "A/B/C" gives "C"; with no '/',
                // LastIndexOf returns -1 and Remove(0, 0) keeps the whole name.
                string mFullName_ = tag.Name.ValueString.Remove(0, tag.Name.ValueString.LastIndexOf('/') + 1);
                string mParcialName_ = "";
                // A tag with no parcial path falls back to its atomic name.
                if (string.IsNullOrEmpty(Kernel.Helpers.Paths.GetParcialPath(tag.Name.ValueString)))
                    mParcialName_ = tag.AtomicName;
                else
                    mParcialName_ = Kernel.Helpers.Paths.GetParcialPath(tag.Name.ValueString);
                // The group is upper-cased so the comparison with the upper-cased document name
                // ignores case.
                string regularExpr = tag.CommUri.Group.ToUpper();

                // Both branches split on either separator and keep the last segment, so
                // "PROJ\\DOCS/HDA1" becomes "HDA1"; a group with no separator is compared whole.
                if (regularExpr.Contains("\\"))
                {
                    string[] groupExpr = regularExpr.Split('\\', '/');
                    regularExpr = groupExpr[groupExpr.Length - 1];
                }
                else if (regularExpr.Contains("/"))
                {
                    string[] groupExpr = regularExpr.Split('\\', '/');
                    regularExpr = groupExpr[groupExpr.Length - 1];
                }
                //PROPERTIES
                if (Document.FullNameDocument.ToUpper() == regularExpr)
                {
                    Kernel.Helpers.ServerType type = Kernel.Helpers.ServerType.OpcHDA;
                    //Servidor local?
                    if (type.ToString() == tag.CommUri.Server)
                    {
                        string nombreParcial_ = Properties;
                        // A tag qualifies when its partial path equals the property field, or when
                        // the property field contains a dot and the tag's last name segment equals
                        // it; both checks ignore case.
                        if (mParcialName_.Equals(nombreParcial_, StringComparison.CurrentCultureIgnoreCase)
                            || (Properties.Contains(".") && mFullName_.Equals(nombreParcial_, StringComparison.CurrentCultureIgnoreCase)))
                        {
                            // The item name follows the same split: the last name segment for
                            // dotted property fields, otherwise the tag's atomic name.
                            OPCHDAItemProperties itemC = new OPCHDAItemProperties(tag.Comm.ValueString, Properties.Contains(".") ? mFullName_ : tag.AtomicName);
                            ((OPCHDADocument)Document).contract.OPCHDASerialization.ItemsList.Add(itemC);
                        }
                    }
                }
            }
            if (allDynamicMembers != null)
            {
                foreach (DynamicVector vect in allDynamicMembers)
                {
                    string regularExpr = vect.CommUri.Group.ToUpper();

                    if (regularExpr.Contains("\\"))
                    {
                        string[] groupExpr = regularExpr.Split('\\', '/');
                        regularExpr = groupExpr[groupExpr.Length - 1];
                    }
                    else if (regularExpr.Contains("/"))
                    {
                        string[] groupExpr = regularExpr.Split('\\', '/');
                        regularExpr = groupExpr[groupExpr.Length - 1];
                    }
                    //PROPERTIES
                    if (Document.FullNameDocument.ToUpper() == regularExpr)
                    {
                        Kernel.Helpers.ServerType type = Kernel.Helpers.ServerType.OpcHDA;
                        //Servidor local?
                        if (type.ToString() == vect.CommUri.Server)
                        {
                            // Dynamic tags skip the property-field check and are added under their
                            // atomic name whenever group and server match.
                            OPCHDAItemProperties item = new OPCHDAItemProperties(vect.Comm, vect.AtomicName);
                            ((OPCHDADocument)Document).contract.OPCHDASerialization.ItemsList.Add(item);
                        }
                    }
                }
            }
            if (allDynamicVectors != null)
            {
                foreach (DynamicVector vect in allDynamicVectors)
                {
                    string regularExpr = vect.CommUri.Group.ToUpper();

                    if (regularExpr.Contains("\\"))
                    {
                        string[] groupExpr = regularExpr.Split('\\', '/');
                        regularExpr = groupExpr[groupExpr.Length - 1];
                    }
                    else if (regularExpr.Contains("/"))
                    {
                        string[] groupExpr = regularExpr.Split('\\', '/');
                        regularExpr = groupExpr[groupExpr.Length - 1];
                    }
                    if (Document.FullNameDocument.ToUpper() == regularExpr)
                    {
                        Kernel.Helpers.ServerType type = Kernel.Helpers.ServerType.OpcHDA;
                        //Servidor local?
                        if (type.ToString() == vect.CommUri.Server)
                        {
                            // Vectors are added under the full vector name resolved by the tag
                            // manager rather than their atomic name.
                            string vectorFullName = Kernel.Tag.TagManager.GetVectorFullName(vect);
                            OPCHDAItemProperties item = new OPCHDAItemProperties(vect.Comm, vectorFullName);
                            ((OPCHDADocument)Document).contract.OPCHDASerialization.ItemsList.Add(item);
                        }
                    }
                }
            }
        }

        private void OnTagManagerReloaded(string managerName)
        {
            // Invoke runs HandleRefresh synchronously on the UI thread, so the reloading caller
            // waits until the view has refreshed.
            this.Dispatcher.Invoke(new Action(HandleRefresh));
        }

        public OPCHDAView(OPCHDADocument doc)
        {
            this.m_OPCHDADocument = doc;
            // With a null document no fill callback is registered, but the rest of construction
            // still runs.
            if (this.m_OPCHDADocument != null) this.m_OPCHDADocument.RegisterFillViewEvent(new OPCHDADocument.FillView(LoadDocumentView));
            this.InitializeComponent();
            this.dllHelper = new OpcHdaDllHelper();
            // Each view adds its own handler to the default load context, so assemblies that fail
            // normal probing are resolved through ResolveAssemblyFromInstallPath.
            AssemblyLoadContext.Default.Resolving += ResolveAssemblyFromInstallPath;
            ViewUpdater.RegisterUpdateOpenedViewGridEvent(new ViewUpdater.UpdateOpenedViewGrid(SyncDocumentPath));
            BControl.Name = this.EnableControlName;
            // The item list is built before the wrapper resource is looked up.
            RefreshItemList();
            // FindResource throws if the "opcHDAWrapper" resource cannot be found, so the XAML
            // must declare it.
            this.wrapper = (OPCHDAWrapper)this.FindResource("opcHDAWrapper");
            this.wrapper.View = this;
            this.wrapper.RegisterOnPropertyChanged(new PropertyChangedEventHandler(opcHDAWrapper_PropertyChanged));
            m_oTextBoxRemotePC.LostFocus += new RoutedEventHandler(m_oTextBoxRemotePC_LostFocus);
            this.ItemsToSave = new System.Collections.Generic.List<object>();
            this.AttributesToSave = new List<object>();
            this.actionsByProperty = new Dictionary<OPCHDAItemProperties, TGAction>();
            this.managersToSave = new Dictionary<string, TagManager>();
            this.tagsToUpdateView = new Dictionary<ITypeString, string>();
            this.itemHosts = new System.Collections.Generic.Dictionary<OPCHDAClientEditor.Controls.OPCHDAItemWrapper, System.Windows.Forms.Integration.WindowsFormsHost>();
            this.itemTextBoxes = new System.Collections.Generic.Dictionary<OPCHDAClientEditor.Controls.OPCHDAItemWrapper, WPFHelpers.Controls.PhiTextBox>();
            // PreviewMouseDown tunnels, so the parent dock is activated before child controls
            // handle the click.
            PreviewMouseDown += new MouseButtonEventHandler(ActivateParentDock);
            this.RegisterRefreshEvent(new OPCHDAView.Refresh(CollectTagsFromItems));
            Kernel.Tag.TagManager.RegisterOnTagManagerReloaded(new Kernel.Tag.TagManager.OnTagManagerReloadedHandler(OnTagManagerReloaded));
            //Agregamos los controles a la lista
            this.TrackedControls = new ArrayList();
            // The history is bound to the TrackedControls list; the six controls added next are
            // what undo and redo work over.
            UndoHistory = new UndoRedoHistory<ArrayList>(TrackedControls);
            TrackedControls.Add(m_oComboBoxServer);
            TrackedControls.Add(m_oTextBoxRemotePC);
            TrackedControls.Add(m_oTagPickerTrigger);
            TrackedControls.Add(m_oComboBoxAction);
            TrackedControls.Add(BControl);
            TrackedControls.Add(OPCHDAList);
            // Existing keys are removed first because ResourceDictionary.Add throws on a duplicate
            // key; transparent highlight and control brushes hide the list's default selection
            // colouring.
            if (OPCHDAList.Resources.Contains(SystemColors.HighlightBrushKey))
                this.OPCHDAList.Resources.Remove(SystemColors.HighlightBrushKey);
            this.OPCHDAList.Resources.Add(SystemColors.HighlightBrushKey, Brushes.Transparent);
            if (OPCHDAList.Resources.Contains(SystemColors.ControlBrushKey))
                this.OPCHDAList.Resources.Remove(SystemColors.ControlBrushKey);
            this.OPCHDAList.Resources.Add(SystemColors.ControlBrushKey, Brushes.Transparent);
        }
    }
}
