/*
 * A dockable pane that hosts one GView graphics editor and passes the editor interface calls
 * through to it. CreateView builds the view for a document, hooks three of the view's events to
 * handlers here, adds the view to gridGraphics and returns this pane. Before that call, and after
 * Dispose, many query members return false, 0 or null. When the view has loaded, OnLoaded focuses
 * its canvas, redraws group box borders, restores the scroll offsets and then raises Loaded.
 * Selection flows from the view back out through the Selected event. Dispose detaches the
 * handlers, disposes the view and clears the field.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using System.Printing;
using Kernel;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows.Media.Media3D;

using Editors;
using System.Windows.Threading;
using Kernel.Messages;
using AvalonDock;
using Memento;




namespace Graphics.DockableWindows
{ 
	/// <summary>
	/// Interaction logic for GraphicsDock.xaml
	/// </summary>
	public partial class GraphicsDock : AvalonDock.DockableContent, IView, ISelectable {


        /// <summary>
        /// Null before CreateView and after Dispose. The guarded members check it before
        /// forwarding.
        /// </summary>
        private GView m_oGView;
		public GView gView { get { return m_oGView; } }

        public GraphicsDock()
		{			
			InitializeComponent();			
		}

        /// <summary>
        /// isUserObject decides which property set OnSelected() reports for a single selection:
        /// user-object properties when true, document properties otherwise.
        /// </summary>
        public GraphicsDock(Boolean isUserObject) {
            InitializeComponent();
            IsUserObject = isUserObject;
        }

		#region IView Members

		/// <summary>
		/// The three handlers subscribed here are the same methods that Dispose unsubscribes. Any
		/// handler added here must also be removed there.
		/// </summary>
		public IView CreateView(GDocument oDocument)
		{
            m_oGView = new GView(oDocument);
            m_oGView.Selected += new MouseButtonEventHandler(OnGroupObject);
            m_oGView.SelectDocPropertiesEvent += new GView.SelectDocPropertiesHandler(m_oGView_SelectDocPropertiesEvent);
            this.gridGraphics.Children.Add(m_oGView);

            this.m_oGView.Loaded +=new EventHandler(OnViewLoaded);
			return this;
		}

        /// <summary>
        /// Adapts the view's Loaded event to OnLoaded. The pane's own Loaded event therefore fires
        /// only after the view's focus and scroll state are restored.
        /// </summary>
        private void OnViewLoaded(object a, EventArgs b)
        {
            this.OnLoaded(this, b);
        }
		
		public void FocusView()
		{
            // Queued at Send, the highest dispatcher priority, so it runs as soon as the
            // dispatcher is free. The null check inside the delegate covers a view disposed before
            // the delegate runs.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new System.Action(
                delegate() {
                if (m_oGView != null)
                {
                    System.Windows.Input.Keyboard.Focus(m_oGView.scroll);
                    m_oGView.UpdateScroll();
                }
            }
            ));
         }

        /// <summary>
        /// Re-raises the view's selection with its original sender and arguments.
        /// </summary>
        private void OnGroupObject(Object a, MouseButtonEventArgs b)
        {
            if (Selected != null)
                Selected(a, b);
        }		        
               
				
		public FrameworkElement Container
		{
            get {
                if (m_oGView == null)
                    return null;
                return m_oGView.Container; 
            }
		}

        public void UpdateData() {
            Keyboard.Focus(m_oGView);
        }

		public void MenuCommand(String cmd)
		{
            // EnabledSave is static, so this affects every GraphicsDock. It is set for any
            // command, before the view handles it.
            EnabledSave = true;
            m_oGView.MenuCommand(cmd);
            // Saved fires only for the exact strings "Save" and "SaveAs", after the view has
            // handled the command.
            if((cmd == "Save" || cmd == "SaveAs") && Saved != null)
                Saved(this, new EventArgs());
		}

        public bool CanGroup()
        {
            if (m_oGView == null)
                return false;
            return m_oGView.CanGroup();                                    
        }

        public bool CanUngroup()
        {
            if (m_oGView == null)
                return false;
            return m_oGView.CanUngroup();                                    
        }

        public bool CanResize()
        {
            if (m_oGView == null)
                return false;
            return m_oGView.CanResize();
        }

        public bool CanExecuteRibbons()
        {
            if (m_oGView == null)
                return false;
            return m_oGView.CanExecuteRibbons();
        }

        public bool CanExecuteZIndex()
        {
            if (m_oGView == null)
                return false;
            return m_oGView.CanExecuteZIndex();
        }

        public int UndoCount
        {
            get {

                if (m_oGView == null)
                    return 0;
                return m_oGView.UndoCount;            
            }
        }

        public int RedoCount
        {
            get
            {

                if (m_oGView == null)
                    return 0;
                return m_oGView.RedoCount;
            }
        }

		public IDocument Document
		{
			get {
                // Copying the field to a local makes the null check and the read use the same
                // reference.
                GView view = m_oGView;
                if (view == null)
                    return null;
                return view.Document;
            }
			set { m_oGView.Document = value; }
		}
        
        public delegate void GotFocusHandler(object sender);    

        public event MouseButtonEventHandler Selected;


		#endregion

		public static bool EnabledSave = false;

        public void Undo()
        {
            if (m_oGView != null)
                m_oGView.Undo();
        }

        public void Redo()
        {
            if (m_oGView != null)
                m_oGView.Redo();
        }

        public void Highlight(EditorReference reference)
        {
            if (m_oGView == null)
                return;
            m_oGView.Highlight(reference);
        }

        public event EventHandler Loaded;        

        public void OnLoaded(object sender, EventArgs e)
        {
            if (m_oGView != null)
            {
	            m_oGView.FocusCanvas();
	            m_oGView.UpdateGGroupBoxesBorders();
                // Restores the view's stored vertical and horizontal offsets after the borders are
                // updated.
                m_oGView.scroll.ScrollToVerticalOffset(m_oGView.VOffset);
    	        m_oGView.scroll.ScrollToHorizontalOffset(m_oGView.HOffset);
            }
    
            if (Loaded != null)
			{
				Loaded(sender, e);
			}	
        }

        public EditorReference LateHighlight {
            get
            {
                if(m_oGView == null)
                    return null;
                return m_oGView.LateHighlight;
            }
            set
            {
                if(m_oGView == null)
                    return;
                m_oGView.LateHighlight = value;
            }
        }

        public event EventHandler Saved;

        public void OnSelected()
        {
            OnSelected(IsUserObject);
        }

        public void OnSelected(bool isUserObject) {
            if (m_oGView == null)
                return;

            m_oGView.OnSelected();

            // With nothing selected, the view's OnSelected has still run, but no Selected event is
            // raised.
            if (m_oGView.SelectedObjects.Count == 0)
                return;
                        
            if (Selected != null)
            {
                // Example: with two objects selected, listeners receive CommonProperties. With one
                // selected, they receive getPropertyForUserObject() when isUserObject is true and
                // getPropertyForDoc() otherwise. The event args are null in both cases.
                if (m_oGView.SelectedObjects.Count > 1)
                    this.Selected(m_oGView.CommonProperties, null);
                else
                    this.Selected(isUserObject ? getPropertyForUserObject() : getPropertyForDoc(), null);
            }
        }

        /// <summary>
        /// With no view from CreateView, this falls back to Content when Content is itself a GView.
        /// </summary>
        public void OnSelected(BoolEventArgs e) {
            if (m_oGView != null)
            {
                m_oGView.OnSelected(e);
                return;
            }

            if (!(this.Content is GView))
                return;            

            ((GView)this.Content).OnSelected(e);            
        }

        public IPropertyContainer getPropertyForDoc()
        {
            return m_oGView.getPropertyForDoc();
        }

        public IPropertyContainer getPropertyForUserObject()
        {
            return m_oGView.getPropertyForUserObject();
        }

        /// <summary>
        /// Raised by the view when document properties should be shown. It reruns selection using
        /// this pane's IsUserObject flag.
        /// </summary>
        public void m_oGView_SelectDocPropertiesEvent()
        {
            OnSelected();
        }

        private Boolean m_bIsUserObject = false;
        public Boolean IsUserObject
        {
            get { return m_bIsUserObject; }
            set { m_bIsUserObject = value; }
        }

        #region IDisposable Membres

        private bool disposed = false;
        /// <summary>
        /// The disposed flag turns repeat calls into no-ops. When disposing is true, the hosted
        /// view is also released through Dispose().
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    Dispose();
                }
                base.Dispose(disposing);
                disposed = true;
            }
        }    
        
        public override void Dispose()
        {
            if (m_oGView != null)
            {                
                // A new delegate over the same target and method compares equal to the one added
                // in CreateView, so each of these lines removes that subscription.
                m_oGView.Loaded -= new EventHandler(OnViewLoaded);
                m_oGView.Selected -= new MouseButtonEventHandler(OnGroupObject);
                m_oGView.SelectDocPropertiesEvent -= new GView.SelectDocPropertiesHandler(m_oGView_SelectDocPropertiesEvent);
                m_oGView.Dispose();
                // Clearing the field makes later guarded members return their defaults, and lets a
                // pending FocusView delegate skip its work.
                m_oGView = null;
            }

            base.Dispose(true);
        }
        #endregion

    }



}
