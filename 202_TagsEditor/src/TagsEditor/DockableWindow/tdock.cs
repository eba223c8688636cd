  /*
   * Hosts a TView tag editor inside a dockable panel and forwards the editor interface calls to
   * it. CreateView builds the view, hooks it to the document's fill-view callback and to this
   * panel's selection handling, and adds it to gridTags. Until then, most members fall back to a
   * default such as null, -1, 0 or true. Selection changes come back through OnSelected, which
   * either hands the selected tag to the view or raises Selected with the document's property
   * container. Dispose undoes the wiring made in CreateView and drops the view.
   */
  using Editors;
  using Kernel;
  using Kernel.Messages;
  using System;
  using System.Collections.Generic;
  using System.Windows;
  using System.Windows.Input;
  using TagsEditor.Controls.TagsList;
  
  namespace TagsEditor.DockableWindow
  {
    public partial class TDock : AvalonDock.DockableContent, IView, ISelectable {
      private TView tv = null;
      private EditorReference lateHighlight;

      public TDock() { InitializeComponent(); } 

      #region IView implementation
      public IView CreateView(TDocument oDocument) {
        tv = new TView(oDocument);
        oDocument.zeraEventoFillView();
        // Registers the view's refill method so the document can ask it to redraw; the call after
        // it fills the view once right away.
        oDocument.RegisterFillViewEvent(new TDocument.FillView(tv.FillView));
        tv.FillView();
        // Reset after the first fill so that a view that was just opened does not start with the
        // document marked as changed.
        oDocument.IsDirty = false;
        tv.SelectDocPropertiesEvent += new TView.SelectDocPropertiesHandler(this.OnSelectDocProperties);
        gridTags.Children.Add(tv);
        return this;
      }
      public void UpdateTagTypes() {
        if (tv != null) tv.UpdateTagTypes();
      }
      public void UpdateTagCommGroups() {
        if (tv != null) tv.UpdateTagCommGroups();
      }
      private void OnSelectDocProperties() {
        // Setting -1 means the equality check in OnSelected() cannot end it early unless the list
        // selection is also -1.
        tv.LastSelectedItemIndex = -1;
        OnSelected();
      }
      public bool CanSaveDataType(string datatype) {
        if (tv != null) return tv.CanSaveDataType(datatype);
        else return true;
      }
      public void UpdateTagWrapperObjects(Dictionary<string, string> dChangedTypes, bool applyToAllMembers, Dictionary<string, string> changedTags = null) {
        if (tv != null) tv.UpdateTagWrapperObjects(dChangedTypes, applyToAllMembers, changedTags);
      }
      public void FillView(Kernel.Tag.TagManager tm) {
        // tv is read once, so the null check and the call use the same reference.
        TView local = tv;
        if (local != null) {
          local.FillView(tm, false);
        }
      }
      public int GetSelectedIndex() {
        if (tv != null) return tv.GetSelectedIndex();
        return -1;
      }
      public void SetSelectedIndex(int newIndex) {
        TView local = tv;
        if (local != null) {
          local.SetSelectedIndex(newIndex);
        }
      }
      #endregion

      private void DockTags_PreviewKeyDown(object sender, KeyEventArgs e) {
      }

      #region IEditor implementation
      public FrameworkElement Container { get { return this; } }

      public IDocument Document
      {
        get
        {
          TView local = tv;
          return (local == null) ? null : local.Document;
        }
        set
        {
          tv.Document = value;
        }
      }

      public void UpdateData() {
        TView local = tv;
        if (local != null) {
          local.UpdateData();
        }
      }
      
      /// <summary>
      /// Save and SaveAs first push the edits into the document with UpdateData, then let the view
      /// save, then raise Saved.
      /// </summary>
      public void MenuCommand(string cmd) {
        switch (cmd) {
          case "Save":
          case "SaveAs": 
            UpdateData();
            if (tv != null) tv.MenuCommand(cmd);
            OnSaved();
            break;
          case "Undo":
            Undo();
            break;
          case "Redo":
            Redo();
            break;
          default:
            tv.MenuCommand(cmd);
            break;
        }
      }
      public int UndoCount {
        get { 
          if (tv != null) return tv.UndoCount;
          else return 0; 
        }
      }

      public int RedoCount {
        get { 
          if (tv != null) return tv.RedoCount;
          else return 0;
        }
      }

      public void Undo()
      {
        TView local = tv;
        if (local != null) {
          local.Undo();
        }
      }

      public void Redo()
      {
        TView local = tv;
        if (local != null)
          local.Redo();
      }
      public void Highlight(EditorReference reference)
      {
        TView local = tv;
        if (local != null) {
          local.Highlight(reference);
        }
      }

      public event EventHandler Saved;

      /// <summary>
      /// Both accessors are empty, so a handler added here is dropped and never called.
      /// </summary>
      public event EventHandler Loaded { add { } remove { } }

      public EditorReference LateHighlight 
      { 
        get { return lateHighlight; }
        set { lateHighlight = value; }
      }

      /// <summary>
      /// When the view reports no view change, listeners receive the document's properties and the
      /// tag list selection is cleared.
      /// </summary>
      public void OnSelected(BoolEventArgs e) {
        if (tv != null) {
          tv.OnSelected(e);

          if (!e.ViewChanged) {
            if (Selected != null) Selected(getPropertyForDoc(), null);
            tv.TagList.UnselectAll();
          }
        }
      }
      public void OnSaved() {
        if (Saved != null) {
          Saved(this, new EventArgs());
        }
      }

      public IPropertyContainer getPropertyForDoc() {
        if (tv != null) return tv.getPropertyForDoc();
        return null;
      }

      #endregion

      public void OnSelected() {
        if (tv != null) {
          TagWrapper sp = tv.SelectedTag();
          if (sp != null) {
            // A wrapper with no Name is rebuilt from the manager's tag at the list's selected
            // index, if there is a selection and a document.
            if (sp.Name == null) {
              if (tv.TagList.SelectedIndex >= 0 && tv.Document != null)
                sp = new TagWrapper(tv, ((TDocument)tv.Document).Manager.Tags[tv.TagList.SelectedIndex]);
            }
            tv.SetSelectedProperty(sp, true);
            // Choosing the same row again returns before LastSelectedItemIndex is updated.
            if (tv.TagList.SelectedIndex == tv.LastSelectedItemIndex)
              return;
            // When this check is true, the stored index is reset to -1 so the next selection is
            // not skipped as a repeat.
            if (tv.TagList.CompareSelectedItemsWithOne(false, true, false)) {
              tv.LastSelectedItemIndex = -1;
              return;
            }
            tv.LastSelectedItemIndex = tv.TagList.SelectedIndex;
          } else {
            if (Selected != null) {
              tv.LastSelectedItemIndex = -1;
              Selected(getPropertyForDoc(), null);
            }
          }
        }
      }

      public void RefreshOnDocumentDeleting(bool clearOriginalTags = true) {
        tv.RefreshOnDocumentDeleting(clearOriginalTags);
      }
  
      public void RefreshOnDocumentDeleted() {
        tv.RefreshOnDocumentDeleted();
      }

    public event MouseButtonEventHandler Selected;

      public void OnSelected(object obj) {
        if (Selected != null) 
          Selected(obj, null);
      }

      #region IDisposable Support
      private bool _disposedDock = false; 

      /// <summary>
      /// The _disposedDock flag makes repeated calls do nothing; when disposing, the parameterless
      /// Dispose releases the view before the base cleanup.
      /// </summary>
      protected override void Dispose(bool disposing) {
        if (!_disposedDock) {
          if (disposing) {
            Dispose();
          }
          base.Dispose(disposing);
          _disposedDock = true;
        }
      }

      public override void Dispose() {
        if (tv != null) {
          ((TDocument)tv.Document).UnregisterFillViewEvent(new TDocument.FillView(tv.FillView));
          tv.SelectDocPropertiesEvent -= new TView.SelectDocPropertiesHandler(this.OnSelectDocProperties);
          tv.Dispose();
          tv = null;
        }
        base.Dispose(true);
      }


      #endregion

    }
  }
