/*
 * Imports tags chosen in a dialog into this driver view as grid items inside one compound undo
 * step; Snmp drivers take a separate editing path instead. Each tag is found in the tag manager or
 * created, then given a driver URI whose item joins its comm values per errorMessages key with '¨'
 * separators. Any item already bound to that tag is removed first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DriverEditor.Dialogs;
using DriverRemoval;
using Editors;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Tag;

namespace DriverEditor
{
	public partial class DriverView : ScrollViewer, IView, ISelectable, IDisposable, ICommunicationView, INotifyPropertyChanged
	{
		public void TagIntegration()
		{
			if (m_oDocument == null)
				return;
			if (m_oDocument.DriverType == "Snmp")
			{
				EditTagIntegrations();
				return;
			}

			var dlg = new TagIntegrationDlg(m_oDocument.DriverType, m_oDocument.PropsDocument, isReadOnly);
			var result = dlg.ShowDialog();
			if (!result.HasValue || result.Value == false)
				return;
			var tags = dlg.Tags;
			if (tags == null) return;
			undoRedoHistory.BeginCompoundDo();

			foreach (var t in tags)
			{
				var tag = TagManager.GetRuntimeTagFromTagName(t.TagName) as ITag;

				if (tag == null || TagManager.IsDummyTag(tag))
					tag = GetOrCreateTag(t, dlg.TagsDocument);

				if (tag == null)
					continue;

				var idDriver = new CommURI("");
				idDriver.Server = ServerType.Driver.ToString();
				idDriver.Group = m_oDocument.FullNameDocument;
				// With two keys where only the first is present with value A, item grows "¨" then
				// "¨A¨" then "¨A¨¨".
				char chr = '¨';
				string item = chr.ToString();
				foreach (var name in errorMessages)
				{
					if (t.Comm.ContainsKey(name))
						item += t.Comm[name];
					item += "¨";
				}
				idDriver.Item = item;
				// Keeps only the text after the last '/', or the whole name when there is none,
				// since LastIndexOf gives -1.
				string tagName = tag.Name.ValueString.Remove(0, tag.Name.ValueString.LastIndexOf('/') + 1);

				IDriverItem generic = null;

				generic = driverItems.FirstOrDefault(x => x.Tag == t.TagName);

				// Replacing the existing item rather than adding another keeps at most one item
				// per tag name.
				if (generic != null)
				{
					List<int> added = new List<int>();
					added.Add(driverItems.IndexOf(generic));
					RemoveSelectedItems(added, true);
					generic.Dispose();
				}

				generic = new TagsGridDriverItem(idDriver.Uri, tagName);
				driverItems.Add(generic);
				undoRedoHistory.Do(new DriverRemoval.RemoveDriverAction(gridItems.IndexOf(gridTags), generic));
				m_oDocument.IsDirty = true;
			}

			var mw = Application.Current?.MainWindow as IViewContainer;
			if (mw != null)
				mw.UpdateNumberOfTags();
			RemoveEmptyItems();
			RefreshItems(true);
			undoRedoHistory.EndCompoundDo();
		}
	}
}
