/*
 * Handles the loading side of the HDA item view. It resolves assemblies from the install folder
 * and rebuilds the item list when the document's path changes. After a rebuild it logs a warning
 * for every tag that is no longer present. It also activates the hosting dock on a mouse click.
 * CollectTagsFromItems snapshots the current tags before RefreshItemList and FillView repopulate
 * Items, then compares against the new list.
 */
using AvalonDock;
using ConfigSuite.Internationalization;
using Editors;
using Kernel.Helpers;
using Kernel.Messages;
using OPCHDAClientEditor.Controls;
using OPCHDAClientEditor.DockableWindows;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WPFHelpers.DataVirtualization;

namespace OPCHDAClientEditor
{
    public partial class OPCHDAView : Grid, IView, ISelectable, IDisposable, ICommunicationView, System.ComponentModel.INotifyPropertyChanged
    {
        private Assembly ResolveAssemblyFromInstallPath(AssemblyLoadContext context, AssemblyName assemblyName)
        {
            if (assemblyName == null)
                return null;

            // Probes only the install folder for "<name>.dll"; returns null when that file does
            // not exist.
            string path = Path.Combine(Paths.InstallPath, assemblyName.Name + ".dll");
            if (!File.Exists(path))
                return null;
            return context.LoadFromAssemblyPath(path);
        }

        private void SyncDocumentPath(string oldPath, string newPath)
        {
            if (m_OPCHDADocument == null)
                return;
            if (m_OPCHDADocument.FullNameDocument == null)
                return;
            // Forward slashes are normalized to backslashes before an exact, case-sensitive
            // comparison, so only a real path change triggers the rebuild.
            if (m_OPCHDADocument.FullNameDocument.Replace("/", "\\").Equals(newPath))
                return;

            CollectTagsFromItems();
        }

        private void ActivateParentDock(object sender, MouseButtonEventArgs e)
        {
            OPCHDADock dock;
            // The view may sit inside an intermediate Grid, so the dock is looked up one level
            // higher in that case.
            if (Parent is Grid)
                dock = ((Grid)Parent).Parent as OPCHDADock;
            else
                dock = Parent as OPCHDADock;

            if (dock == null)
                return;

            dock.Activate();
            dock.Manager.SelectDocument(dock);

            if (documentPropertiesHandler == null)
                return;
            documentPropertiesHandler.Invoke();
        }

        public void Remote_GotFocus(object sender, RoutedEventArgs e)
        {
            m_oTextBoxRemotePC.SelectAll();
        }

        private void CollectTagsFromItems()
        {
            // Dirty documents are skipped, since the refill below rebuilds the view from the
            // document.
            if (Document.IsDirty)
                return;

            // Tags are stored with every '@' removed and trimmed, e.g. " @Tank1 " becomes "Tank1".
            List<string> tags = new List<string>();
            foreach (DataWrapper<OPCHDAItemWrapper> item in Items)
            {
                if (!string.IsNullOrEmpty(item.Data.Tag))
                    tags.Add(item.Data.Tag.Replace("@", "").Trim());
            }

            RefreshItemList();
            FillView(Document as OPCHDADocument, false);

            foreach (string tag in tags)
            {
                bool found = false;
                foreach (DataWrapper<OPCHDAItemWrapper> item in Items)
                {
                    // Matching ignores case, so "tank1" still finds "@TANK1"; the warning re-adds
                    // the '@' prefix.
                    if (item.Data.Tag != null && tag.ToUpper() == item.Data.Tag.Replace("@", "").Trim().ToUpper())
                        found = true;
                }

                if (!found)
                {
                    Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning,
                        new MessageData(string.Format(StringTable.DriverView_TagHasBeenRemoved, "@" + tag, Document.Name), Document.Name));
                }
            }
        }

        private void LoadDocumentView(OPCHDADocument document, bool reload = false)
        {
            FillView(document, false);
        }

        public VirtualizingCollection<OPCHDAItemWrapper> Items
        {
            // Throws InvalidCastException if ItemsSource holds a different collection type.
            get { return (VirtualizingCollection<OPCHDAItemWrapper>)OPCHDAList.ItemsSource; }
        }

        public bool CanExecuteFillView
        {
            get { return fillViewEnabled; }
            set { fillViewEnabled = value; }
        }
	}
}
