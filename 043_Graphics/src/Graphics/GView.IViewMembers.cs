/*
 * Implements the view side of a graphics editor. Undo and redo counts come from the history, with
 * zero when there is none. Loaded and Saved events keep their subscribers in handler fields.
 * Selection handling gives ObjectMouseDown subscribers the property container that fits the
 * current selection; the document and user-object containers are built lazily and reused.
 * Initialisation runs once when the canvas loads. The canvas and script panes swap rows, and the
 * grid is toggled on the canvas with the choice saved in project settings.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Kernel;
using Kernel.Messages;
using Editors;
using Graphics.Dialogs;
using System.ComponentModel;
using ConfigSuite;
using System.Windows.Media.TextFormatting;
using Graphics.Objects.Properties;
using Graphics.Objects;
using System.Windows.Controls.Primitives;
using WPFHelpers.Utils;


namespace Graphics
{
    /// <summary>
    /// Interaktionslogik für GView.xaml
    /// </summary>
    public partial class GView : Grid, IView, ISelectable, IDisposable, INotifyPropertyChanged
    {

        /// <summary>
        /// Gibt die Anzahl der Undo-Schritte zurück
        /// </summary>
            [HidePropertyAttribute]
            public int UndoCount
            {
                get
                {
                    // Without a history there is nothing to undo, so zero is returned instead of
                    // failing; RedoCount below follows the same rule.
                    if (m_oUndoRedoHistory != null)
                    {
                        return m_oUndoRedoHistory.UndoCount;
                    }
                    else return 0;
                }
            }

            /// <summary>
            /// Gibt die Anzahl der Redo-Schritte zurück
            /// </summary>
            [HidePropertyAttribute]
            public int RedoCount
            {
                get
                {
                    if (m_oUndoRedoHistory != null)
                    {
                        return m_oUndoRedoHistory.RedoCount;
                    }
                    else return 0;
                }
            }

      

            #region Properties

            /// <summary>
            /// Subscribers are stored in loadedHandler through explicit accessors. OnLoaded is what
            /// invokes them, once, from topCanvas_Loaded.
            /// </summary>
            public event EventHandler Loaded
            {
                add { loadedHandler += value; }
                remove { loadedHandler -= value; }
            }

            public void OnLoaded(object sender, EventArgs e)
            {
                // Raises the event only when there is at least one subscriber.
                if (loadedHandler != null)
                    loadedHandler(sender, e);
            }


            [HidePropertyAttribute]
        public EditorReference LateHighlight
        {
            get { return m_graphicReference; }
            // The setter casts with "as", so assigning a reference that is not a
            // GraphicEditorReference stores null.
            set { m_graphicReference = value as GraphicEditorReference; }
        }

            /// <summary>
            /// Occures when this View gets saved
            /// </summary>
            public event EventHandler Saved
            {
                add { savedHandler += value; }
                remove { savedHandler -= value; }
            }

        #endregion

            public void OnSelected()
            {
                // With no ObjectMouseDown subscriber the method returns at once, and the
                // compound-do registration and helper offset cleanup below are skipped as well.
                if (ObjectMouseDown == null)
                    return;
                // The container is chosen by selection count. One object goes through
                // SetSelectedObject, several objects share m_oCommonProperties, and an empty
                // selection shows the document's own properties.
                if (m_oSelectedObjects.Count == 1)
                {
                    SetSelectedObject(m_oSelectedObjects[0]);
                }
                else
                   if (m_oSelectedObjects.Count > 1)
                    ObjectMouseDown(m_oCommonProperties, null);                    
                else
                {
                    // A user-object document gets its own property container instead of the
                    // general document one.
                    ObjectMouseDown(_document.IsUserObject ? getPropertyForUserObject() : getPropertyForDoc(), null);   
                }            
                // The begin and end compound-do handlers are registered under the document's full
                // name, so they are tied to this document.
                Events.RegisterGViewBeginCompoundDo(GViewSelectedItems_BeginPropertiesChangedEvent1,this.Document.FullName);
                Events.RegisterGViewEndCompoundDo(GViewSelectedItems_EndPropertiesChangedEvent1, this.Document.FullName);
                CleanHelperOffsets();
            }

            public void OnSelected(BoolEventArgs e)
            {
                // A tab click that did not change the view clears the selection and the selected
                // object before the shared selection logic runs.
                if (!e.ViewChanged && e.TabClicked)
                {
                    ClearSelection();
                    SetSelectedObject(null);
                }
                OnSelected();
            }
      

            public IPropertyContainer getPropertyForDoc()
            {
                // Built on first use only, so later calls return the same instance with its
                // handlers already registered once. It is also added to m_oGraphicsArray, and the
                // list is created if it does not exist yet.
                if (_oGraphicsDocProperty == null) 
                {
                    _oGraphicsDocProperty = new GraphicsDocProperty((GDocument)Document);
                    _oGraphicsDocProperty.Cache.SetNotificationChanges(true);
                    _oGraphicsDocProperty.Cache.RegisterOnPropertyChanged(DocPropertyChangedEventHandler);
                    _oGraphicsDocProperty.RegisterOnPropertyChanging(GView_PropertyChanging);
                    if (m_oGraphicsArray == null) 
                        m_oGraphicsArray = new List<object>();                      
                    m_oGraphicsArray.Add(_oGraphicsDocProperty);
                }
                return _oGraphicsDocProperty;
            }

            public IPropertyContainer getPropertyForUserObject()
            {
                if (_oUserObjectDocProperty == null)
                {
                    _oUserObjectDocProperty = new UserObjectDocProperty((GDocument)Document);
                    // Unlike the document container, this one registers only for property-changing
                    // notifications and turns on no cache change notifications.
                    _oUserObjectDocProperty.RegisterOnPropertyChanging(GView_PropertyChanging);
                    m_oGraphicsArray.Add(_oUserObjectDocProperty);
                }
                return _oUserObjectDocProperty;
            }

            private void topCanvas_Loaded(object sender, RoutedEventArgs e)
            {
                 // WPF can raise Loaded more than once, for example when the element is added to
                 // the tree again. The null check on hasLoaded lets this initialisation run only
                 // on the first load.
                 if (hasLoaded == null)
                {
                    hasLoaded = true;
                    if (ribbonCleanup != null)
                        ribbonCleanup();  
                    MenuCommand("");
                    this.OnLoaded(this, e);
                    AdjustPanel();
                }
            }

            #region IView Members

            public bool IsSwapped
            {
                set
                {
                    _swapped = value;
                    SetChanged("IsSwapped");
                    // Setting IsSwapped to true puts the canvas in row 2 and the script in row 0;
                    // false restores canvas 0 and script 2. Each row setter raises its own change
                    // notification, so bindings move both panes.
                    if (this.IsSwapped)
                    {
                        RowCanvas = 2;
                        RowScript = 0;
                    }
                    else
                    {
                        RowCanvas = 0;
                        RowScript = 2;
                    }
                }
                get
                {
                    return _swapped;
                }
            }

            public int RowCanvas
            {
                set
                {
                    _rowCanvas = value;
                    SetChanged("RowCanvas");
                }
                get
                {
                    return _rowCanvas;
                }
            }

            public int RowScript
            {
                set
                {
                    _rowScript = value;
                    SetChanged("RowScript");
                }
                get
                {
                    return _rowScript;
                }
            }

            private void SwapButton_Click(object sender, RoutedEventArgs e)
            {
                this.IsSwapped = !this.IsSwapped;
            }


            private void CollapsePaneButton_Click(object sender, RoutedEventArgs e)
            {
                ShowDesign();
            }

        #endregion

        private void CollapseGridButton_Click(object sender, RoutedEventArgs e)
        {
            // Whether the grid is currently a child of topCanvas decides the direction of the
            // toggle. The new state is written to ProjectSettingsHandler.ShowGrid.
            if (!topCanvas.Children.Contains(grid))
            {
                addGrid();
                ConfigSuite.ProjectSettings.ProjectSettingsHandler.ShowGrid = true;
            }
            else
                if (grid != null)
                {
                    // Removal is attempted only when a grid instance exists.
                    removeGrid();
                    ConfigSuite.ProjectSettings.ProjectSettingsHandler.ShowGrid = false;
                }
        }
    }
}
