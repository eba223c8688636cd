/*
 * A dockable panel wraps a VXLView. CreateView builds the view for a document, places it in
 * gridVXL, and subscribes to the view's Loaded and SelectDocPropertiesEvent so they resurface as
 * this dock's Loaded and Selected events. Most members forward straight to the wrapped view, so
 * CreateView must run before them. Save commands raise Saved once the view has run them. Dispose
 * unhooks both subscriptions, disposes the view and drops the reference.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AvalonDock;
using Editors;
using Kernel.Messages;

namespace VXLEditor.DockableWindows
{
  public partial class VXLDock : DockableContent, IView, ISelectable, IDisposable, ITagsGridDock
  {
    /// <summary>
    /// The wrapped editor view; null before CreateView and after Dispose.
    /// </summary>
    private VXLView m_oVXLView;
    private MouseButtonEventHandler m_oSelected;
    /// <summary>
    /// Held for callers through LateHighlight.
    /// </summary>
    private EditorReference m_oEditorReference;
    private EventHandler m_oLoaded;
    private EventHandler m_oSaved;
    /// <summary>
    /// Set once Dispose(bool) finishes, so repeated calls return at once.
    /// </summary>
    private bool disposed;

    public VXLDock()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Returns the dock itself as the IView, so callers work through the dock, which forwards to
    /// the view.
    /// </summary>
    public IView CreateView(VXLDocument oDocument)
    {
      this.m_oVXLView = new VXLView(oDocument);
      // Subscribed before the view joins the visual tree, so its Loaded event cannot be missed and
      // reaches OnLoaded.
      this.m_oVXLView.Loaded += new RoutedEventHandler(this.VXLDock_Loaded);
      this.gridVXL.Children.Add(this.m_oVXLView);
      this.m_oVXLView.SelectDocPropertiesEvent += new VXLView.SelectDocPropertiesHandler(this.m_oVXLView_SelectDocPropertiesEvent);
      return this;
    }

    /// <summary>
    /// Re-raised with the dock, not the view, as sender.
    /// </summary>
    private void VXLDock_Loaded(object oSender, RoutedEventArgs oArgs) => this.OnLoaded(this, oArgs);

    private void m_oVXLView_MouseDown(object oSender, MouseButtonEventArgs oArgs)
    {
      if (this.m_oSelected == null)
        return;
      this.m_oSelected(oSender, oArgs);
    }

    public FrameworkElement Container => this.m_oVXLView.Container;

    public void UpdateData() => Keyboard.Focus(this.m_oVXLView);

    public void MenuCommand(string cmd)
    {
      // Only "Save" and "SaveAs" take the longer path; every other command goes to the view
      // unchanged.
      if (!(cmd == "Save") && !(cmd == "SaveAs"))
      {
        this.m_oVXLView.MenuCommand(cmd);
      }
      else
      {
        // Keyboard focus moves to the view before the save runs. Saved is raised only after the
        // view's command returns, so an exception from it skips Saved.
        this.UpdateData();
        this.m_oVXLView.MenuCommand(cmd);
        this.OnSaved();
      }
    }

    public int UndoCount => this.m_oVXLView.UndoCount;

    public int RedoCount => this.m_oVXLView.RedoCount;

    public IDocument Document
    {
      // The getter returns null before CreateView; the setter throws NullReferenceException then.
      get => this.m_oVXLView == null ? null : this.m_oVXLView.Document;
      set => this.m_oVXLView.Document = value;
    }

    public event MouseButtonEventHandler Selected
    {
      add
      {
        // Lock-free add: if another thread swapped the delegate between the read and the write,
        // CompareExchange returns that newer delegate and the loop combines onto it instead. For
        // example, reading null while another thread adds B makes the first exchange fail and
        // return B, and the retry stores B plus value.
        MouseButtonEventHandler oSelected = this.m_oSelected;
        MouseButtonEventHandler comparand;
        do
        {
          comparand = oSelected;
          oSelected = Interlocked.CompareExchange<MouseButtonEventHandler>(ref this.m_oSelected, (MouseButtonEventHandler) Delegate.Combine(comparand, value), comparand);
        }
        while (oSelected != comparand);
      }
      remove
      {
        MouseButtonEventHandler oSelected = this.m_oSelected;
        MouseButtonEventHandler comparand;
        do
        {
          comparand = oSelected;
          oSelected = Interlocked.CompareExchange<MouseButtonEventHandler>(ref this.m_oSelected, (MouseButtonEventHandler) Delegate.Remove(comparand, value), comparand);
        }
        while (oSelected != comparand);
      }
    }

    public void RenameOpenedTagsGrid() => this.m_oVXLView.RenameOpenedTagsGrid();

    public void Undo() => this.m_oVXLView.Undo();

    public void Redo() => this.m_oVXLView.Redo();

    public EditorReference LateHighlight
    {
      get => this.m_oEditorReference;
      set => this.m_oEditorReference = value;
    }

    public void Highlight(EditorReference reference)
    {
      // Sets logical focus within this dock's focus scope to the view before highlighting.
      FocusManager.SetFocusedElement(this, this.m_oVXLView);
      this.m_oVXLView.Highlight(reference);
    }

    public event EventHandler Loaded
    {
      add
      {
        // Same retry loop as Selected, applied to the Loaded handlers.
        EventHandler oLoaded = this.m_oLoaded;
        EventHandler comparand;
        do
        {
          comparand = oLoaded;
          oLoaded = Interlocked.CompareExchange<EventHandler>(ref this.m_oLoaded, (EventHandler) Delegate.Combine(comparand, value), comparand);
        }
        while (oLoaded != comparand);
      }
      remove
      {
        EventHandler oLoaded = this.m_oLoaded;
        EventHandler comparand;
        do
        {
          comparand = oLoaded;
          oLoaded = Interlocked.CompareExchange<EventHandler>(ref this.m_oLoaded, (EventHandler) Delegate.Remove(comparand, value), comparand);
        }
        while (oLoaded != comparand);
      }
    }

    public void OnLoaded(object sender, EventArgs e)
    {
      // Nothing happens when no handler is attached.
      if (this.m_oLoaded == null)
        return;
      this.m_oLoaded(sender, e);
    }

    public event EventHandler Saved
    {
      add
      {
        // Same retry loop as Selected, applied to the Saved handlers.
        EventHandler eventHandler = this.m_oSaved;
        EventHandler comparand;
        do
        {
          comparand = eventHandler;
          eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.m_oSaved, (EventHandler) Delegate.Combine(comparand, value), comparand);
        }
        while (eventHandler != comparand);
      }
      remove
      {
        EventHandler eventHandler = this.m_oSaved;
        EventHandler comparand;
        do
        {
          comparand = eventHandler;
          eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.m_oSaved, (EventHandler) Delegate.Remove(comparand, value), comparand);
        }
        while (eventHandler != comparand);
      }
    }

    public void OnSelected()
    {
      if (this.m_oSelected == null)
        return;
      // The sender is the document's property container, not the dock, and the event args are
      // null; handlers must not expect MouseButtonEventArgs.
      this.m_oSelected(this.getPropertyForDoc(), null);
    }

    /// <summary>
    /// The BoolEventArgs value is ignored.
    /// </summary>
    public void OnSelected(BoolEventArgs e) => this.OnSelected();

    public void OnSaved()
    {
      if (this.m_oSaved == null)
        return;
      this.m_oSaved(this, new EventArgs());
    }

    public IPropertyContainer getPropertyForDoc() => this.m_oVXLView.getPropertyForDoc();

    /// <summary>
    /// Called by the view's SelectDocPropertiesEvent hooked in CreateView.
    /// </summary>
    public void m_oVXLView_SelectDocPropertiesEvent() => this.OnSelected();

    protected override void Dispose(bool disposing)
    {
      if (this.disposed)
        return;
      // With disposing true, the public Dispose releases the view first.
      if (disposing)
        this.Dispose();
      base.Dispose(disposing);
      this.disposed = true;
    }

    public override void Dispose()
    {
      if (this.m_oVXLView != null)
      {
        // Removal with fresh delegates works because delegate equality compares target and method.
        this.m_oVXLView.Loaded -= new RoutedEventHandler(this.VXLDock_Loaded);
        this.m_oVXLView.SelectDocPropertiesEvent -= new VXLView.SelectDocPropertiesHandler(this.m_oVXLView_SelectDocPropertiesEvent);
        this.m_oVXLView.Dispose();
        // Cleared so Document returns null and a second Dispose skips this block.
        this.m_oVXLView = null;
      }
      base.Dispose(true);
    }
  }
}
