/*
 * Sets up a tab item of a TabControl whose Tag holds a GTab, for runtime use. InitTabItem first
 * calls LoadGTabItems for each configured column field at the tab's index. When the content is a
 * ScrollViewer, it waits for that viewer to load and then queues work on the GDocument inside it.
 * That work sets the document's caching flag, subscribes it to the engine, can register an on-open
 * action that assigns initial screens to GGroupScreen items, and subscribes objects once per group
 * screen.
 */
using Editors;
using Graphics;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Kernel.Engine;
using Kernel.Helpers;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using WPFHelpers.Utils;

namespace GraphicsEngine{	
	public partial class GraphicsManager	
	{		
		public static void InitTabItem(TabControl tabControl, TabItem tabItem, bool executeOnOpen = true, bool isCaching = false)
		{
			// Returns without doing anything for null arguments or for an item the control does
			// not contain.
			if (tabControl == null || tabItem == null || !tabControl.Items.Contains(tabItem))
			{
				return;
			}
			// The index comes from the GTab's own m_oTab items, not from tabControl.Items, and is
			// -1 if the item is absent there.
			int index = ((GTab)tabControl.Tag).m_oTab.Items.IndexOf(tabItem);
			if (tabItem?.Content != null)
			{
				foreach (GTabItem currentTabItem in ((GTab)tabControl.Tag).TabConfig.ColumnsFields)
				{
					LoadGTabItems((GTab)tabControl.Tag, engine, true, currentTabItem.Path, index);
				}
			}
			if (tabItem.Content is ScrollViewer)
			{
				// Declared as null first so the delegate can refer to itself and unsubscribe.
				RoutedEventHandler onLoaded = null;
				onLoaded = delegate
				{
					((ScrollViewer)tabItem.Content).Loaded -= onLoaded;
					// Queued at Loaded priority so the runtime view inside the ScrollViewer has
					// finished loading before its document is read; the handler removes itself
					// after its first run, so each InitTabItem call subscribes once.
					Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Loaded, (Action)delegate
					{
						GTabRuntimeView tabView = ((ScrollViewer)tabItem.Content).Content as GTabRuntimeView;
						GDocument gDocument = tabView != null ? tabView.Document as GDocument : null;
						if (gDocument != null)
						{
							gDocument.IsCaching = isCaching;
							gDocument.Subscribe(engine, true);
							if (executeOnOpen)
							{
								// The action is only registered under the document's full name
								// here; it runs later.
								GEngineHelper.AddOnOpenActionToExecute(gDocument.FullName, executeActionOpen);
							}
							void executeActionOpen()
							{
								ReadOnlyCollection<IGraphicObject> allItems = gDocument.Items;
								// Uses an exact type match, so subclasses of GGroupScreen are not
								// selected.
								Func<IGraphicObject, bool> predicate = (IGraphicObject itemLoop) => itemLoop.GetType() == typeof(GGroupScreen);
								foreach (GGroupScreen group in allItems.Where(predicate).ToList())
								{
									AssignScreen(group, gDocument);
								}
							}
							ReadOnlyCollection<IGraphicObject> allItems2 = gDocument.Items;
							Func<IGraphicObject, bool> predicate2 = (IGraphicObject itemLoop) => itemLoop.GetType() == typeof(GGroupScreen);
							foreach (GGroupScreen group2 in allItems2.Where(predicate2).ToList())
							{
								// Each call subscribes the whole document's objects, so three
								// group screens mean three identical subscriptions.
								SuscribeOnLoadedScreen(group2, gDocument);
							}
						}
					});
				};
				((ScrollViewer)tabItem.Content).Loaded += onLoaded;
			}
		}
		private static void AssignScreen(GGroupScreen group, GDocument doc)
		{
			bool isCaching = group.IsCaching;
			// Caching stays off while the screen is assigned, and the saved value is put back at
			// the end.
			group.IsCaching = false;
			string screenPath = string.Empty;
			string docFileName = Paths.GetDocumentFullNameFromPath(doc.Path, doc.Editor.Path, doc.Editor.Extention);
			// A selected index of 0 skips assignment; CanSetScreen also fills screenPath by
			// reference.
			if (group.InitialScreenList.SelectedIndex != 0 && GGroupScreen.CanSetScreen(group.InitialScreenList.SelectedValue, docFileName, group.ParentDocument, ref screenPath))
			{
				group.SetCrossReferenceGrid(group.InitialScreenList.SelectedValue, screenPath);
				GEngine.openGraphicInScreen(group, group.InitialScreenList.SelectedValue);
			}
			group.IsCaching = isCaching;
		}
		private static void SuscribeOnLoadedScreen(GGroupScreen group, GDocument doc)
		{
			doc.SubscribeObjects(engine, true);
		}
	}
}
