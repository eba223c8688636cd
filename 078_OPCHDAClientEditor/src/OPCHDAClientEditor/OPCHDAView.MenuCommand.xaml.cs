/*
 * Routes editor menu commands for this partial view and resets the item list display. A save-type
 * command runs only when the container allows saving. On success it detaches the tag-manager
 * reload handler and saves each pending tag manager under its own lock. It then pushes the changed
 * tags to open views, refills the view and clears undo history before re-attaching the handler. On
 * failure, pending property actions and view updates are discarded.
 */
using Editors;
using Editors.Controls;
using Kernel.Tag;
using OPCHDAClientEditor.Controls;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using WPFHelpers.DataVirtualization;

namespace OPCHDAClientEditor;

public partial class OPCHDAView : Grid, IView, ISelectable, System.IDisposable, ICommunicationView, INotifyPropertyChanged
{
	public IDocument Document
	{
		get
		{
			return m_OPCHDADocument;
		}
		set
		{
			// A document of any other type leaves the field null, because the as cast yields null.
			m_OPCHDADocument = value as OPCHDADocument;
		}
	}

	public void UpdateData()
	{
		Keyboard.Focus(this);
		OPCHDAList.SelectedIndex = -1;
		// Reaches the list's scroll viewer through its first visual child so that the list returns
		// to the top.
		Decorator decorator = VisualTreeHelper.GetChild(OPCHDAList, 0) as Decorator;
		if (decorator != null)
		{
			ScrollViewer scrollViewer = decorator.Child as ScrollViewer;
			scrollViewer?.ScrollToVerticalOffset(0.0);
		}
		if (OPCHDAList.ItemsSource is VirtualizingCollection<OPCHDAItemWrapper> list)
		{
			list.RefreshDataSource();
		}
	}

	public void MenuCommand(string cmd)
	{
		if (cmd == "Save" || cmd == "SaveAll" || cmd == "SaveAs")
		{
			if (CanSaveDocuments(Document.Editor.Container))
			{
				if (m_OPCHDADocument.SaveAs(wrapper.headerProperties, ItemsToSave, indexedItems, AttributesToSave, cmd, ref actionsByProperty))
				{
					// The reload handler stays detached until the view has been refilled and
					// history cleared, and is attached again at the end of this branch.
					TagManager.UnregisterOnTagManagerReloaded(OnTagManagerReloaded);
					UpdateCommTags();
					actionsByProperty.Clear();
					foreach (KeyValuePair<string, TagManager> item in managersToSave)
					{
						TagManager value = item.Value;
						bool lockTaken = false;
						try
						{
							Monitor.Enter(value, ref lockTaken);
							item.Value.Save();
						}
						finally
						{
							if (lockTaken)
							{
								Monitor.Exit(value);
							}
						}
					}
					managersToSave.Clear();
					foreach (KeyValuePair<ITypeString, string> current in tagsToUpdateView)
					{
						ViewUpdater.OnUpdateView(current.Key, current.Value);
						string name = "";
						if (current.Key is ITag)
						{
							name = ((ITag)current.Key).Name.ValueString;
						}
						else if (current.Key is DynamicVector)
						{
							name = TagManager.GetVectorFullName(current.Key as DynamicVector);
						}
						// Keeps only the second path segment: "A/B" becomes "B", and "A/B/C" also
						// gives "B".
						if (name.Contains('/'))
						{
							name = name.Split('/')[1];
						}
						ViewUpdater.OnUpdateOpenedViewGrid(name, m_OPCHDADocument.FullNameDocument.Replace("/", "\\"));
					}
					tagsToUpdateView.Clear();
					FillView(Document as OPCHDADocument, saving: true);
					UndoHistory.Clear();
					TagManager.RegisterOnTagManagerReloaded(OnTagManagerReloaded);
				}
				else
				{
					actionsByProperty.Clear();
					tagsToUpdateView.Clear();
					// Returning here also skips the SaveAll tag collection below.
					return;
				}
			}
			if (cmd == "SaveAll")
			{
				CollectTagsFromItems();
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
		else if (cmd == "InsertOPCItem")
		{
			InsertOPCItem();
		}
		else if (cmd == "RemoveOPCItem")
		{
			RemoveOPCItem();
		}
	}
}
