/*
 * Copies device property values between driver documents, matching properties by Name and skipping
 * any named in WorksheetProps. CopyDeviceValue pulls values into this document from the document
 * created for its channel name. SendDeviceValue pushes this document's values through
 * ApplyDeviceProperties, first to every .drv file under Folder (saving each) and then to the
 * opened channel driver views (in memory only).
 */
using Editors;
using Kernel.Helpers;
using DriverEditor.Objects.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DriverEditor;

public partial class DriverDocument : AbstractDocument, IDriverDocument, IDriverAsDeviceDocument
{
	public void CopyDeviceValue() {
		string name = this.GetChannelName(true);
		if (Editor is not null)
		{
			if (Editor.CreateDocument(name) is DriverDocument temp)
			{
				// Only this document's properties change; any without a same-named match in temp
				// keep their current value.
				for (int i = 0; i < PropsDocument.Count; i++)
				{
					if (WorksheetProps.Contains(PropsDocument[i].Name))
					{
						continue;
					}
					var h = temp.PropsDocument.FirstOrDefault(t => t.Name == PropsDocument[i].Name);
					if (h is not null)
					{
						PropsDocument[i] = h.Clone();
					}
				}
			}
		}
	}
	public void SendDeviceValue()
	{
		// AllDirectories means .drv files in nested subfolders are updated as well.
		string[] files = Directory.GetFiles(Folder, "*.drv", System.IO.SearchOption.AllDirectories);
		foreach (var item in files)
		{
			if (this.Editor is not null)
			{
				var sourceDoc = Editor.CreateDocument(item) as DriverDocument;
				if (sourceDoc is not null)
				{
					ApplyDeviceProperties(sourceDoc, true);
				}
			}
		}
		var container = this.Editor?.Container;
		if (container is not null)
		{
			var name = GetChannelName(true);
			var views = this.Editor?.Container.GetChannelDriversOpened(name);
			if (views is not null)
			{
				foreach (var v in views)
				{
					if (v is not null)
					{
						var doc = v.Document as DriverDocument;
						if(doc is not null)
						{
							// isSave is false, so open documents are changed in memory but not
							// written to disk here.
							ApplyDeviceProperties(doc, false);
						}
					}
				}
			}
		}
	}
	private void ApplyDeviceProperties(DriverDocument paramDoc,bool isSave)
	{
		if(paramDoc is null)
		{
			return;
		}
		if(paramDoc.PropsDocument is null)
		{
			paramDoc.PropsDocument = new List<DriverDocumentProperty>();
		}
		// When both lists already compare equal element by element, nothing is copied and the save
		// step is skipped.
		if (PropsDocument.SequenceEqual(paramDoc.PropsDocument))
		{
			return;
		}
		for (int i = 0; i <paramDoc.PropsDocument.Count; i++)
		{
			if (WorksheetProps.Contains(paramDoc.PropsDocument[i].Name))
			{
				continue;
			}
			var h= PropsDocument.FirstOrDefault(t => t.Name == paramDoc.PropsDocument[i].Name);
			if (h is not null)
			{
				// Each match is cloned, so the two documents never share a property instance.
				paramDoc.PropsDocument[i] = h.Clone();
			}
		}
		if(isSave)
		{
			// The flag is set only around the Save call and cleared right after it.
			paramDoc.IsUpdateingDeviceInfo = true;

			paramDoc.Save();
			paramDoc.IsUpdateingDeviceInfo = false;
		}
		
	}
}
