/*
 * Hosts a single AlarmView inside a dockable pane and exposes the editor view, selection and
 * disposal contracts by forwarding to that view. CreateView must run first: it builds the view for
 * a document, hooks the view's events onto this dock's own events, fills the view and places it in
 * gridAlarms. Most members then call straight through to alarmView. Save and SaveAs commit the
 * view's data before the command and raise Saved after it. Dispose unhooks and disposes the view
 * and clears the field.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Kernel.Messages;
using AvalonDock;
using ConfigSuite;
using Editors;
using Kernel;
using WPFHelpers;
namespace AlarmsEditor.DockableWindows;

public partial class AlarmsDock : DockableContent, IView, ISelectable, IDisposable
{
	public delegate void GotFocusHandler(AlarmView view);

	private AlarmView alarmView;

	/// <summary>
	/// Static, so it is shared by every AlarmsDock instance: selecting any dock notifies all
	/// GotFocusEvent subscribers.
	/// </summary>
	private static GotFocusHandler gotFocusSubscribers;

	private EventHandler loadedSubscribers;

	private EventHandler savedSubscribers;

	private MouseButtonEventHandler selectedSubscribers;

	private bool disposed;

	/// <summary>
	/// Each accessor reads the current delegate, builds the combined or reduced delegate, and swaps
	/// it in only if the field still holds what was read. If another thread changed the field in
	/// between, the loop retries with the newer value. Loaded, Saved and Selected use the same
	/// pattern.
	/// </summary>
	public static event GotFocusHandler GotFocusEvent
	{
		add
		{
			GotFocusHandler current = gotFocusSubscribers;
			GotFocusHandler expected;
			do
			{
				expected = current;
				GotFocusHandler updated = (GotFocusHandler)Delegate.Combine(expected, value);
				current = Interlocked.CompareExchange(ref gotFocusSubscribers, updated, expected);
			}
			while (current != expected);
		}
		remove
		{
			GotFocusHandler current = gotFocusSubscribers;
			GotFocusHandler expected;
			do
			{
				expected = current;
				GotFocusHandler updated = (GotFocusHandler)Delegate.Remove(expected, value);
				current = Interlocked.CompareExchange(ref gotFocusSubscribers, updated, expected);
			}
			while (current != expected);
		}
	}

	public AlarmsDock()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Returns the dock itself rather than the inner AlarmView, so callers keep using this
	/// wrapper's members and events.
	/// </summary>
	public IView CreateView(ADocument oDocument)
	{
		alarmView = new AlarmView(oDocument);
		alarmView.SelectDocPropertiesEvent += AlarmView_SelectDocProperties;
		alarmView.Loaded += AlarmView_Loaded;
		alarmView.Selected += AlarmView_Selected;
		// The subscription lets the document refill the view later, and the direct call below
		// populates it straight away.
		oDocument.FillViewEvent += alarmView.FillView;
		alarmView.FillView(oDocument);
		gridAlarms.Children.Add(alarmView);
		return this;
	}

	private void AlarmView_SelectDocProperties()
	{
		OnSelected();
	}

	private void AlarmView_Loaded(object a, EventArgs e)
	{
		// Raises Loaded with the dock as sender in place of the inner view.
		OnLoaded(this, e);
	}

	private void AlarmView_Selected(object a, MouseButtonEventArgs e)
	{
		if (selectedSubscribers != null)
		{
			// Passes the view's sender and mouse args through unchanged.
			selectedSubscribers(a, e);
		}
	}

	public FrameworkElement Container
	{
		get
		{
			return alarmView.Container;
		}
	}

	public void UpdateData()
	{
		alarmView.UpdateData();
	}

	public void UpdateView()
	{
		alarmView.UpdateConnectionItems();
	}

	public void MenuCommand(string cmd)
	{
		// Save and SaveAs both call UpdateData first, so the view's pending edits reach the
		// document before the view handles the command. Saved is raised once the view's
		// MenuCommand returns. Any other command goes straight to the view, with no UpdateData and
		// no Saved.
		if (cmd == "Save")
		{
			UpdateData();
			alarmView.MenuCommand(cmd);
			OnSaved();
		}
		else if (cmd == "SaveAs")
		{
			UpdateData();
			alarmView.MenuCommand(cmd);
			OnSaved();
		}
		else
		{
			alarmView.MenuCommand(cmd);
		}
	}

	public int UndoCount => alarmView.UndoCount;

	public int RedoCount => alarmView.RedoCount;

	public IDocument Document
	{
		get
		{
			// The only member that tolerates a null view. It returns null before CreateView and
			// after Dispose.
			return alarmView?.Document;
		}
		set
		{
			alarmView.Document = value;
		}
	}

	public void Undo()
	{
		alarmView.Undo();
	}

	public void Redo()
	{
		alarmView.Redo();
	}

	public void Highlight(EditorReference reference)
	{
		alarmView.Highlight(reference);
	}

	public event EventHandler Loaded
	{
		add
		{
			EventHandler current = loadedSubscribers;
			EventHandler expected;
			do
			{
				expected = current;
				EventHandler updated = (EventHandler)Delegate.Combine(expected, value);
				current = Interlocked.CompareExchange(ref loadedSubscribers, updated, expected);
			}
			while (current != expected);
		}
		remove
		{
			EventHandler current = loadedSubscribers;
			EventHandler expected;
			do
			{
				expected = current;
				EventHandler updated = (EventHandler)Delegate.Remove(expected, value);
				current = Interlocked.CompareExchange(ref loadedSubscribers, updated, expected);
			}
			while (current != expected);
		}
	}

	public void OnLoaded(object sender, EventArgs e)
	{
		if (loadedSubscribers != null)
		{
			loadedSubscribers(sender, e);
		}
	}

	public EditorReference LateHighlight
	{
		get
		{
			return alarmView.LateHighlight;
		}
		set
		{
			alarmView.LateHighlight = value;
		}
	}

	public event EventHandler Saved
	{
		add
		{
			EventHandler current = savedSubscribers;
			EventHandler expected;
			do
			{
				expected = current;
				EventHandler updated = (EventHandler)Delegate.Combine(expected, value);
				current = Interlocked.CompareExchange(ref savedSubscribers, updated, expected);
			}
			while (current != expected);
		}
		remove
		{
			EventHandler current = savedSubscribers;
			EventHandler expected;
			do
			{
				expected = current;
				EventHandler updated = (EventHandler)Delegate.Remove(expected, value);
				current = Interlocked.CompareExchange(ref savedSubscribers, updated, expected);
			}
			while (current != expected);
		}
	}

	public void OnSelected()
	{
		if (selectedSubscribers != null)
		{
			// The document's property container becomes the sender and the args are null.
			// GotFocusEvent fires only when at least one Selected subscriber exists.
			selectedSubscribers(getPropertyForDoc(), null);
			if (gotFocusSubscribers != null)
			{
				gotFocusSubscribers(alarmView);
			}
		}
	}

	/// <summary>
	/// Unlike the parameterless overload, this notifies any Selected subscribers and then always
	/// forwards the args to the view.
	/// </summary>
	public void OnSelected(BoolEventArgs e)
	{
		// Hands the view the same BoolEventArgs instance, whether or not anyone is subscribed.
		selectedSubscribers?.Invoke(getPropertyForDoc(), null);
		alarmView.OnSelected(e);
	}

	public event MouseButtonEventHandler Selected
	{
		add
		{
			MouseButtonEventHandler current = selectedSubscribers;
			MouseButtonEventHandler expected;
			do
			{
				expected = current;
				MouseButtonEventHandler updated = (MouseButtonEventHandler)Delegate.Combine(expected, value);
				current = Interlocked.CompareExchange(ref selectedSubscribers, updated, expected);
			}
			while (current != expected);
		}
		remove
		{
			MouseButtonEventHandler current = selectedSubscribers;
			MouseButtonEventHandler expected;
			do
			{
				expected = current;
				MouseButtonEventHandler updated = (MouseButtonEventHandler)Delegate.Remove(expected, value);
				current = Interlocked.CompareExchange(ref selectedSubscribers, updated, expected);
			}
			while (current != expected);
		}
	}

	public void OnSelected(object obj)
	{
		if (selectedSubscribers != null)
		{
			// The given object is passed as the sender, with null mouse args.
			selectedSubscribers(obj, null);
		}
	}

	public void OnSaved()
	{
		if (savedSubscribers != null)
		{
			savedSubscribers(this, new EventArgs());
		}
	}

	public IPropertyContainer getPropertyForDoc()
	{
		return alarmView.getPropertyForDoc();
	}

	protected override void Dispose(bool disposing)
	{
		// The flag makes repeated calls return at once. It is set only after the base disposal has
		// run.
		if (disposed)
		{
			return;
		}
		if (disposing)
		{
			Dispose();
		}
		base.Dispose(disposing);
		disposed = true;
	}

	/// <summary>
	/// Detaches the three handlers added in CreateView, so the disposed view no longer calls back
	/// into this dock. The view is then disposed and the field cleared.
	/// </summary>
	public override void Dispose()
	{
		if (alarmView != null)
		{
			alarmView.Loaded -= AlarmView_Loaded;
			alarmView.Selected -= AlarmView_Selected;
			alarmView.SelectDocPropertiesEvent -= AlarmView_SelectDocProperties;
			alarmView.Dispose();
			alarmView = null;
		}
		base.Dispose(true);
	}
}
