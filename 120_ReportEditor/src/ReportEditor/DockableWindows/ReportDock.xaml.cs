/*
 * Hosts a ReportView inside a dockable panel and passes editing, undo, highlight and save requests
 * on to it. CreateView builds the view for a ReportDocument, subscribes to its Loaded, MouseDown,
 * Selected and SelectDocPropertiesEvent events, and adds it to gridReport. Those events are raised
 * again as this dock's own Loaded and Selected events, and focus changes are also reported through
 * the static GotFocusEvent. CreateView must run before the members that use the view without a
 * null check, and Dispose removes the subscriptions again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AvalonDock;
using Kernel;
using Kernel.Messages;
using Editors;
using Microsoft.Win32;
using System.Windows.Markup;

namespace ReportEditor.DockableWindows
{
  /// <summary>
  /// Interaction logic for ReportDock.xaml
  /// </summary>
  public partial class ReportDock : DockableContent, IView, ISelectable, IDisposable
  {
#region properties
    /// <summary>
    /// Null until CreateView runs and set back to null by Dispose, so only Document, Container and
    /// OnSelected can be used safely outside that window.
    /// </summary>
    private ReportView m_oReportView = null;
    private bool m_bDisposed;

    public delegate void GotFocusHandler(object sender);
    /// <summary>
    /// Static, so one subscriber hears focus changes from every ReportDock; OnSelected raises it
    /// with the inner view as sender.
    /// </summary>
    public static event GotFocusHandler GotFocusEvent;

    protected override void Dispose(bool disposing)
    {
      // The flag is set after base disposal, so later calls return here at once.
      if (m_bDisposed)
        return;
      if (disposing)
        Dispose();
      base.Dispose(disposing);
      m_bDisposed = true;
    }

    public override void Dispose()
    {
      // Removes the same four handlers that CreateView attached before disposing the view, so the
      // view no longer calls back into this dock.
      if (m_oReportView != null)
      {
        m_oReportView.Loaded -= OnReportViewLoaded;
        m_oReportView.MouseDown -= OnReportViewMouseDown;
        m_oReportView.Selected -= OnReportViewSelected;
        m_oReportView.SelectDocPropertiesEvent -= m_oReportView_SelectDocPropertiesEvent;
        m_oReportView.Dispose();
        m_oReportView = null;
      }
      base.Dispose(true);
    }

    public void UpdateData()
    {
      Keyboard.Focus(m_oReportView);
    }

    public void MenuCommand(string cmd)
    {
      // A command with an argument, such as "ChangeFontSize 12", splits into more than one part;
      // everything after the prefix ("12") is passed on, and any other command with spaces is
      // ignored.
      string[] row = cmd.Split(' ');
      if (row.Length > 1)
      {
        if (row[0] == "ChangeFontSize")
          m_oReportView.ChangeFontSize(cmd.Remove(0, "ChangeFontSize ".Length));
        else if (row[0] == "ChangeFontFamily")
          m_oReportView.ChangeFontFamily(cmd.Remove(0, "ChangeFontFamily ".Length));
        return;
      }
      // Single-word commands reach the view first; the three save commands then also save this
      // dock's document and raise Saved.
      m_oReportView.MenuCommand(cmd);
      if (cmd == "Save")
      {
        Document.Save();
        OnSaved();
      }
      else if (cmd == "SaveAs")
      {
        Document.SaveAs();
        OnSaved();
      }
      else if (cmd == "SaveAll")
      {
        Document.Save();
        OnSaved();
      }
    }

    public IPropertyContainer getPropertyForDoc()
    {
      return m_oReportView.getPropertyForDoc();
    }

    public void m_oReportView_SelectDocPropertiesEvent()
    {
      OnSelected();
    }

    public Editors.IDocument Document
    {
      get
      {
        if (m_oReportView == null)
          return null;
        return m_oReportView.Document;
      }
      // A value that is not a ReportDocument becomes null through the "as" cast.
      set { m_oReportView.Document = value as ReportDocument; }
    }

    #region ISelectable Members

    /// <summary>
    /// Selección del documento.
    /// Llama al evento de selección del documento.
    /// </summary>
    public event MouseButtonEventHandler Selected;
    public void OnSelected()
    {
      if (Selected == null || m_oReportView == null)
        return;
      // The sender is the document's property container and the event arguments are null.
      Selected(getPropertyForDoc(), null);
      if (GotFocusEvent != null)
        GotFocusEvent(m_oReportView);
    }
    public void OnSelected(BoolEventArgs e)
    {
      OnSelected();
    }
    #endregion
    #endregion

    #region ISaved Members

    public event EventHandler Saved;
    public void OnSaved()
    {
      if (Saved != null)
        Saved(this, new EventArgs());
    }

    #endregion

    #region IView Members

    public FrameworkElement Container
    {
      get
      {
        if (m_oReportView == null)
          return null;
        return m_oReportView.Container as FrameworkElement;
      }
    }
    #endregion

    #region IUndoContainer Members

    public void Undo()
    {
      m_oReportView.Undo();
    }

    public int UndoCount
    {
      get { return m_oReportView.UndoCount; }
    }

    public void Redo()
    {
      m_oReportView.Redo();
    }

    public int RedoCount
    {
      get { return m_oReportView.RedoCount; }
    }

    #endregion

    #region ILoaded Members

    public event EventHandler Loaded;
    public void OnLoaded(object sender, EventArgs e)
    {
      if (Loaded != null)
        Loaded(sender, e);
      ReportView reportView = Container as ReportView;

      // ObjToFocus is cleared once it has been focused, so the focus request is applied only once.
      if (reportView.ObjToFocus != null)
      {
        reportView.setFocus();
        reportView.ObjToFocus = null;
      }
    }

    #endregion

    #region decl class members

    public EditorReference LateHighlight
    {
      get { return m_oReportView.LateHighlight; }
      set { m_oReportView.LateHighlight = value; }
    }
    public void Highlight(EditorReference reference)
    {
      m_oReportView.Highlight(reference);
    }
    #endregion

    public ReportDock()
    {
      InitializeComponent();
    }

    #region IView Members
    public IView CreateView(ReportDocument oDocument)
    {
      (m_oReportView = new ReportView(oDocument)).Loaded += OnReportViewLoaded;
      m_oReportView.MouseDown += OnReportViewMouseDown;
      m_oReportView.Selected += OnReportViewSelected;
      m_oReportView.SelectDocPropertiesEvent += m_oReportView_SelectDocPropertiesEvent;
      gridReport.Children.Add(m_oReportView);
      
      return this;
    }
    private void OnReportViewLoaded(object a, EventArgs b)
    {
      OnLoaded(this, b);
    }


    private void OnReportViewSelected(object a, MouseButtonEventArgs b) 
    { 
      // Passes on the view's own sender and arguments, unlike OnSelected, which sends the property
      // container.
      if (Selected != null) 
        Selected(a, b); 
    }


    private void OnReportViewMouseDown(object a, MouseButtonEventArgs b)
    {
      // Clears the focused element in this focus scope before focusing the dock itself.
      FocusManager.SetFocusedElement(this, null);
      Focus();
    }
    #endregion
  }
}
