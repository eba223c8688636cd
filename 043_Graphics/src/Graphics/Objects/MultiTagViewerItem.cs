/*
 * Models one column of the multi-tag viewer grid: its header, data path, width, header alignment,
 * visibility expression, background and foreground brushes with their dynamic sources, and the
 * graphic object that renders each cell. The state is stored through a data contract, and
 * Deserialized fills in defaults and moves older data into the current fields after loading. Each
 * setter raises PropertyChanging before it writes, unless InUndoRedo is set, and PropertyChanged
 * after it writes. SetNotificationChanges and the GraphicObject setter forward the events of child
 * objects through this item's own events. LoadComponentData binds the expressions to a
 * MultiTagViewer and reloads brush images, and CleanContainer removes those bindings again.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.ComponentModel;

using WPFHelpers.Controls;
using WPFHelpers.Collections;
using Editors;

using Graphics.Objects.Properties;
using Graphics.Objects.ItemObjects;

using Kernel.Messages;
using Kernel.Logic;

using ConfigSuite.Internationalization;
using ConfigSuite.RuntimeConfiguration;

using System.Runtime.Serialization;
using System.Windows.Controls;
using System.Windows.Media;

namespace Graphics.Objects
{
    
    /// <summary>
    /// Coluna do Multi TagViewer
    /// </summary>
    [KnownType(typeof(GItemExpr))]
    [DataContract(Name = "MultiTagViewerItem", Namespace = "Graphics.Dialogs")]
    public class MultiTagViewerItem : INotifyPropertyChanged, INotifyPropertyChanging, IIndexableItem, ICloneable, IComparable
    {
        #region Fields
        
        //Controles de alteração de valor.
        private bool subscribed = false;
        /// <summary>
        /// Holds a single handler, not a list. It is passed to the graphic object and to both
        /// dynamic sources only when GraphicObject is set or SetNotificationChanges runs, and
        /// Dispose unregisters it.
        /// </summary>
        private AcceptExpressionValueHandler _acceptExpressionValueHandler;
        [DataMember(Name = "Header")]
        private string header;
        [DataMember(Name = "IsVisible")]
        private GExpr isVisible;
        [DataMember(Name = "Path")]
        private string path;
        [DataMember(Name = "LastBackgroundColor")]
        private Brush lastBackgroundColor;
        [DataMember(Name = "Background")]
        private GPropBrush background;
        [DataMember(Name = "Foreground")]
        private GPropBrush foreground;
        [DataMember(Name = "DynamicSource", IsRequired = false)]
        private GItemExpr dynamicSource;
        [DataMember(Name = "BackgroundDynamicSource", IsRequired = false)]
        private GItemExpr backgroundDynamicSource;
        [DataMember(Name = "ForegroundDynamicSource", IsRequired = false)]
        private GItemExpr foregroundDynamicSource;
        [DataMember(Name = "Width")]
        private double width;
        /// <summary>
        /// The field has the abstract type, but the GraphicObject property accepts any
        /// IItemGraphicObject. The setter casts with "as", so a value that does not derive from
        /// AbstractItemGraphicObject is stored as null.
        /// </summary>
        [DataMember(Name = "GraphicObject")]
        private AbstractItemGraphicObject graphicObject;
        [DataMember(Name = "InputEnabled")]
        private bool inputEnabled;
        [DataMember(Name = "HeaderAlign")]
        private int headerAlign;
        [DataMember(Name = "ItemID")]
        Guid itemID;
        [DataMember(Name = "SelectTextOnFocus")]
        private bool selectTextOnFocus;
        [DataMember(Name = "DataSourceType")]
        private EnumLogicalExprItemReferenceType dataSourceType;

        /// <summary>
        /// Holds a serialized DataGridTemplateColumn. Deserialized turns it back into
        /// dataGridColumn.
        /// </summary>
        [DataMember(Name = "DataGridColumnObjectBytes")]
        private byte[] dataGridColumnBytes;
        /// <summary>
        /// Keeps the last value that HeaderAlign mapped. An index outside 0 to 2 returns whatever
        /// was mapped before, which starts as the enum default, Left.
        /// </summary>
        private  System.Windows.HorizontalAlignment headerAlignCopy;

        /// <summary>
        /// When true, every setter skips PropertyChanging but still raises PropertyChanged.
        /// </summary>
        bool inUndoRedo = false;
        private DataGridTemplateColumn dataGridColumn;
        /// <summary>
        /// Not a data member, so the render order is not stored with the column. The constructor
        /// starts it at -1.
        /// </summary>
        private int index;
        private bool disposed;

        #endregion

        #region Events
        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        /// <summary>
        /// Replaces any earlier handler. Nothing is registered here; the handler takes effect at
        /// the next GraphicObject assignment or SetNotificationChanges call.
        /// </summary>
        public void AddItemExpressionValueHandler(AcceptExpressionValueHandler handler)
        {
            _acceptExpressionValueHandler = handler;
        }
        public void RemoveItemExpressionValueHandler()
        {
            // Only forgets the handler. Registrations already made on the child objects stay in
            // place.
            _acceptExpressionValueHandler = null;
        }

        #region Propriedades
        /// <summary>
        /// Identificador único dessa coluna
        /// </summary>
        public Guid ItemID { get { return itemID; } }
        /// <summary>
        /// Checa se está registrado em OnPropertyChanging
        /// </summary>
        public bool IsSubscribed { get { return subscribed; } }
        /// <summary>
        /// Titulo da coluna do dataGrid
        /// </summary>
        public string Header
        {
            get { return header; }
            set
            {
                // A value equal to the current one raises no events. Otherwise the order is
                // Changing, then the write, then Changed, so listeners on Changing still see the
                // old header.
                if (value != header)
                {
                    if (!InUndoRedo)
                        SetChanging("Header");
                    header = value;
                    OnPropertyChanged("Header");
                }
            }
        }
        /// <summary>
        /// Alinhamento do texto no header da coluna
        /// </summary>
        public System.Windows.HorizontalAlignment HeaderAlign
        {
            get
            {
                // Maps the stored index to WPF alignment. For example, 1 gives Center, and 7
                // leaves the previous result in headerAlignCopy.
                switch (HeaderAlignIndex)
                {
                    case 0:
                        headerAlignCopy = System.Windows.HorizontalAlignment.Left;
                        break;
                    case 1:
                        headerAlignCopy = System.Windows.HorizontalAlignment.Center;
                        break;
                    case 2:
                        headerAlignCopy = System.Windows.HorizontalAlignment.Right;
                        break;
                }

                return headerAlignCopy;
            }
        }
        /// <summary>
        /// Indica o alinhamento do texto no header do multitagviewer, 0 => Left, 1 => Center, 2 => Right
        /// </summary>
        public int HeaderAlignIndex
        {
            get { return headerAlign; }
            set
            {
				if(headerAlign != value)
				{
		            if (!InUndoRedo)
			            SetChanging("HeaderAlignIndex");
	                headerAlign = value;
	                // Raises Changed twice, because HeaderAlign is derived from the index and
	                // bindings to it must refresh as well.
	                OnPropertyChanged("HeaderAlignIndex");
	                OnPropertyChanged("HeaderAlign");
			    }
            }
        }

        /// <summary>
        /// Expressão que define se coluna é visivel
        /// </summary>
        public GExpr IsVisible
        {
            get { return isVisible; }
            set
            {
                // There is no equality check here, so assigning the same expression still raises
                // both events.
                if (!InUndoRedo)
                    SetChanging("IsVisible");
                isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

		/// <summary>
		/// Propriedade OPC do item.
		/// </summary>
		public string Path
		{
			get 
			{
				return this.path;
			}
			set 
			{
				if (value != this.path)
				{
					if (!InUndoRedo)
						this.SetChanging("Path");
					this.path = value;
					OnPropertyChanged("Path");
				}
			}
		}

		/// <summary>
		/// Propriedade OPC interna do item.
		/// </summary>
		public string InternalPath
		{
			get
			{
				// Always returns the same string as Path.
				return this.Path;
			}
        }

        /// <summary>
        /// Coluna esta habilitada a entrada de dados
        /// </summary>
        public bool InputEnabled
        {
            get { return inputEnabled; }
            set
            {
                if (inputEnabled != value)
                {
                    if (!InUndoRedo)
                        SetChanging("InputEnabled");
                    inputEnabled = value;
                    OnPropertyChanged("InputEnabled");
                }
            }
        }

        /// <summary>
        /// Coluna com seleção de texto para edição
        /// </summary>
        public bool SelectTextOnFocus
        {
            get { return selectTextOnFocus; }
            set
            {
                if (selectTextOnFocus != value)
                {
                    if (!InUndoRedo)
                        SetChanging("SelectTextOnFocus");
                    selectTextOnFocus = value;
                    OnPropertyChanged("SelectTextOnFocus");
                }
            }
        }

        public Brush LastBackgroundColor
        {
            get { return lastBackgroundColor; }
            set
            {
                // Skips PropertyChanging and has no equality check, so every assignment raises
                // PropertyChanged.
                lastBackgroundColor = value;
                OnPropertyChanged("LastBackgroundColor");
            }
        }


        /// <summary>
        /// Expressão que define a cor de fundo
        /// </summary>
        public GPropBrush Background
        {
            get { return background; }
            set
            {
                // Equality is decided by GPropBrush.CompareTo, so the current background must be
                // non-null. The constructor and Deserialized both make sure it is.
                if (background.CompareTo(value) != 0)
                {
                    if (!InUndoRedo)
                        SetChanging("Background");
                    background = value;
                    OnPropertyChanged("Background");
                }

            }
        }
        /// <summary>
        /// Expressão que define a cor de frente ou imagem de frente.
        /// </summary>
        public GPropBrush Foreground
        {
            get { return foreground; }
            set
            {
                if (foreground.CompareTo(value) != 0)
                {
                    if (!InUndoRedo)
                        SetChanging("Foreground");
                    foreground = value;
                    OnPropertyChanged("Foreground");
                }

            }
        }

        /// <summary>
        /// Source de Dados do Objeto.
        /// </summary>
        public GItemExpr DynamicSource
        {
            get
            {
                return dynamicSource;
            }
            protected set
            {
                // This setter raises no change events.
                dynamicSource = value;
            }
        }
        /// <summary>
        /// Source de Dados do Objeto.
        /// </summary>
        public GItemExpr BackgroundDynamicSource
        {
            get
            {
                // Every read points the expression's Container at the current GraphicObject. After
                // ColumnType swaps the graphic object, the next read therefore rebinds the
                // expression.
                if (backgroundDynamicSource != null)
                    InitExpr(backgroundDynamicSource);

                return backgroundDynamicSource;
            }
            protected set
            {
                backgroundDynamicSource = value;
            }
        }

        /// <summary>
        /// Source de Dados do Objeto.
        /// </summary>
        public GItemExpr ForegroundDynamicSource
        {
            get
            {
                if (foregroundDynamicSource != null)
                    InitExpr(foregroundDynamicSource);

                return foregroundDynamicSource;
            }
            protected set
            {
                foregroundDynamicSource = value;
            }
        }
        /// <summary>
        /// Does nothing on a thread named "SaveHTMLThread", so that thread never changes expression
        /// containers.
        /// </summary>
        public void InitExpr(GItemExpr e)
        {
            if (Thread.CurrentThread.Name == "SaveHTMLThread")
                return;

            if (e != null)
                e.Container = this.GraphicObject;
        }
        /// <summary>
        /// Largura da coluna
        /// </summary>
        public double Width
        {
            get { return width; }
            set
            {
                if (width != value)
                {
                    if (!InUndoRedo)
                        SetChanging("Width");
                    width = value;
                    OnPropertyChanged("Width");
                }
            }
        }

        /// <summary>
        /// Propriedade que indica se está sendo feito Undo ou Redo no Multi TagViewer.
        /// </summary>
        public bool InUndoRedo
        {
            get { return this.inUndoRedo; }
            set 
            {
                this.inUndoRedo = value;
            }
        }

        public EnumLogicalExprItemReferenceType DataSourceType
        {
            get { return dataSourceType; }
            set
            {
                // Raises no change events. The new value is pushed to the current graphic object
                // only; a graphic object assigned later does not receive it from the GraphicObject
                // setter.
                if (dataSourceType != value)
                {                    

                    dataSourceType = value;

                    if (graphicObject != null)
                        graphicObject.DataSourceType = DataSourceType;
                }
            }
        }

        /// <summary>
        /// Define ou obtem um datagridColumn aranjado na hora de uma duplicata ou serialização, set Null ao final da duplicata
        /// </summary>
        public DataGridTemplateColumn DataGridColumnObject
        {
            // Not a data member. It is filled from dataGridColumnBytes in Deserialized.
            get { return dataGridColumn; }
            set 
            {
                dataGridColumn = value;
            }
        }
        #endregion
        #region Construtor
        /// <summary>
        /// Builds the path from the tree node and uses that path as the header too. The width is
        /// written to the field directly, so no event is raised for it, while the parameterless
        /// constructor leaves the width at 0.
        /// </summary>
        public MultiTagViewerItem(System.Windows.Controls.TreeViewItem item)
            : this()
        {
            Path = GetTreeViewItemPath(item);
            Header = Path;
            width = 60;
        }
        /// <summary>
        /// Order matters here. The brushes and dynamic sources must exist before GraphicObject is
        /// assigned, because its setter writes background.IsDynamic and foreground.IsDynamic and
        /// may register handlers on both dynamic sources.
        /// </summary>
        public MultiTagViewerItem()
        {
            isVisible = new GExpr();
            dynamicSource = new GItemExpr();
            backgroundDynamicSource = new GItemExpr();
            foregroundDynamicSource = new GItemExpr();
            itemID = Guid.NewGuid();
            // -1 marks a column that has not been given a render position yet.
            Index = -1;
            //Background
            background = new GPropBrush();
            //foreground
            foreground = new GPropBrush();

            // A new column starts visible. The expression text "true" is evaluated by GExpr.
            isVisible.Expression = "true";
            isVisible.PropertyName = "Is Visible";
            background.SelectedBrush = Brushes.Transparent;
            foreground.SelectedBrush = Brushes.Black;
            GraphicObject = new GItemText();
            selectTextOnFocus = true;
        }

        /// <summary>
        /// Walks up the parent TreeViewItems and joins their headers with dots. For example, Server
        /// &gt; Device &gt; Tag gives "Server.Device.Tag". The walk stops when a parent is not a
        /// TreeViewItem, such as the TreeView itself, and a null item gives an empty string.
        /// </summary>
        private string GetTreeViewItemPath(System.Windows.Controls.TreeViewItem item)
        {
            if (item == null)
                return "";

            TreeViewItem parent = item.Parent as TreeViewItem;
            if (parent == null)
                return item.Header.ToString();

            return GetTreeViewItemPath(parent) + "." + item.Header.ToString();
        }

        /// <summary>
        /// Two items are equal only when both the Path and the ItemID match. A Clone, which gets a
        /// fresh ItemID, is therefore not Equal to its source.
        /// </summary>
        public override bool Equals(object obj)
        {
            MultiTagViewerItem item = obj as MultiTagViewerItem;

            if (item == null)
                return false;

            Guid id = this.ItemID;

            if (Path != item.Path)
                return false;
            if (id.Equals(item.ItemID))
                return true;

            return false;
        }
        public override int GetHashCode()
        {
            // Uses the default object hash rather than Path or ItemID.
            return base.GetHashCode();
        }

        /// <summary>
        /// Compares the configured content and ignores ItemID, DataSourceType, LastBackgroundColor
        /// and the dynamic sources. Two items built separately with the same settings can pass here
        /// while Equals fails.
        /// </summary>
        public bool IsEquals(MultiTagViewerItem item)
        {
            if (item == null)
                return false;

            if (Path != item.Path)
                return false;

            if (background.CompareTo(item.Background) != 0)
                return false;

            if (foreground.CompareTo(item.Foreground) != 0)
                return false;

            if (Header != item.Header)
                return false;

            if (InputEnabled != item.InputEnabled)
                return false;

            if (SelectTextOnFocus != item.SelectTextOnFocus)
                return false;

            if (Width != item.Width)
                return false;

            if (Index != item.Index)
                return false;

            if (HeaderAlignIndex != item.HeaderAlignIndex)
                return false;

            if (IsVisible.CompareTo(item.IsVisible) != 0)
                return false;

            // If both graphic objects exist, their own CompareTo decides. Otherwise the items
            // match only when both graphic objects are null.
            if (GraphicObject != null && item.GraphicObject != null)
                return GraphicObject.CompareTo(item.GraphicObject) == 0;

            return GraphicObject == item.GraphicObject;
        }
        #endregion

        #region LoadComponents 

        /// <summary>
        /// Binds the visibility and brush expressions to the viewer that hosts the column and
        /// rebuilds image brushes from their stored paths. Processing stops early on a thread named
        /// "SaveHTMLThread".
        /// </summary>
        public void LoadComponentData(MultiTagViewer container)
        {
            if (Thread.CurrentThread.Name == "SaveHTMLThread")
                return;

            isVisible.Container = container;

            if (graphicObject != null)
                graphicObject.LoadContainer();

            var image = background.SelectedBrush as System.Windows.Media.ImageBrush;
            if (image != null)
            {
                // WPF does not allow a frozen Freezable to be changed, so a frozen ImageBrush is
                // cloned before its ImageSource is replaced. The clone is then stored back into
                // the brush.
                if (image.IsFrozen)
                    image = image.Clone();

                // PathPicture must hold an absolute URI or file path, because Uri(string) throws
                // on relative strings.
                image.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(background.PathPicture));
                background.SelectedBrush = image;
            }

            if (background.IsDynamic && background.DynamicColors != null)
            {
                foreach (var j in background.DynamicColors)
                {
                    // The ImageBrush of each dynamic colour is changed in place with its own
                    // PathPicture. No frozen check is made here.
                    if (j.Color is ImageBrush)
                        ((ImageBrush)j.Color).ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(j.PathPicture));
                }
            }

            // As with the background, a frozen foreground ImageBrush is cloned before its image is
            // reloaded.
            if (foreground.SelectedBrush is System.Windows.Media.ImageBrush)
            {
                var foreImage = (ImageBrush)foreground.SelectedBrush;
                if (foreImage.IsFrozen)
                    foreImage = foreImage.Clone();

                foreImage.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(foreground.PathPicture));
                foreground.SelectedBrush = foreImage;
            }

            if (foreground.IsDynamic && foreground.DynamicColors != null)
            {
                foreach (var j in foreground.DynamicColors)
                {
                    if (j.Color is ImageBrush)
                        ((ImageBrush)j.Color).ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(j.PathPicture));
                }
            }

            // Binding the brush expressions to the container is the last step, after the image
            // reload.
            background.Expression.Container = container;
            foreground.Expression.Container = container;
        }

        /// <summary>
        /// Detaches the expressions and the graphic object from the container set by
        /// LoadComponentData. Brush images are left as they are.
        /// </summary>
        public void CleanContainer()
        {
            isVisible.Container = null;
            background.Expression.Container = null;
            foreground.Expression.Container = null;
            if (graphicObject != null)
                graphicObject.CleanContainer();
        }
        #endregion

        /// <summary>
        /// Runs after the data contract has been read. It fills in whatever older saved data lacks,
        /// so the other members can assume non-null brushes, dynamic colour lists, both dynamic
        /// sources, isVisible and a graphic object.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        public void Deserialized(System.Runtime.Serialization.StreamingContext context)
        {
            if (lastBackgroundColor == null)
                lastBackgroundColor = Brushes.White;

            if (foreground == null)
            {
                foreground = new GPropBrush();
                foreground.SelectedBrush = Brushes.Black;
            }
            if (foreground.DynamicColors == null)
                foreground.DynamicColors = new PHIObservableCollectionWpf<DynamicColorColumns>();

            if (background == null)
            {
                background = new GPropBrush();
                background.SelectedBrush = Brushes.Transparent;
            }
            if (background.DynamicColors == null)
                background.DynamicColors = new PHIObservableCollectionWpf<DynamicColorColumns>();

            // Moves the older DynamicSource into the background source whenever the background
            // source is null or has an empty expression. An existing but empty background source
            // is replaced too.
            if (dynamicSource != null && (backgroundDynamicSource == null || string.IsNullOrEmpty(backgroundDynamicSource.Expression)))
            {
                backgroundDynamicSource = new GItemExpr();
                InitExpr(backgroundDynamicSource);
                backgroundDynamicSource.Expression = dynamicSource.Expression;

                // At runtime the older source is kept as loaded. Outside runtime it is dropped, so
                // it is no longer held by the item.
                if (!Program.IsRuntime)
                    dynamicSource = null;
            }

            if(backgroundDynamicSource == null)
            {
                backgroundDynamicSource = new GItemExpr();
                InitExpr(backgroundDynamicSource);
            }

            if (foregroundDynamicSource == null)
            {
                foregroundDynamicSource = new GItemExpr();
                InitExpr(foregroundDynamicSource);
            }

            // Makes the brush use the dynamic source object itself, not a copy, but only when
            // there is an expression and at least one dynamic colour. Later edits to either one
            // then show in both.
            if (!string.IsNullOrEmpty(backgroundDynamicSource.Expression)
                && !ReferenceEquals(background.Expression, backgroundDynamicSource)
                && background.DynamicColors.Count > 0)
            {
                background.Expression = backgroundDynamicSource;
            }

            // The foreground gets a new expression copied from its source only when the foreground
            // has no expression of its own, the source text is exactly "val", and there are
            // dynamic colours. For example, a source of "val*2" changes nothing here.
            if (!string.IsNullOrEmpty(foregroundDynamicSource.Expression)
                && (foreground.Expression == null || string.IsNullOrEmpty(foreground.Expression.Expression))
                && foregroundDynamicSource.Expression == "val"
                && foreground.DynamicColors.Count > 0)
            {
                foreground.Expression = new GExpr();
                foreground.Expression.Expression = foregroundDynamicSource.Expression;
            }

            if (isVisible == null)
            {
                isVisible = new GExpr();
                isVisible.Expression = "true";
            }
            else
            {
                // A visibility expression that was stored is always re-enabled on load.
                isVisible.IsEnabled = true;
            }
            isVisible.PropertyName = "Is Visible";

            // Assigning through the GraphicObject setter resets IsDynamic on both brushes. That is
            // why only the else branch, where the setter is not called, copies brush dynamism into
            // the GItemText.
            if (GraphicObject == null)
            {
                GraphicObject = new GItemText();
                // The discard exists only to run the Component getter on the new object.
                _ = GraphicObject.Component;

                //Carrega valores default nas colunas mudando o valor de WasDefaulColumn;
                //Que irá ser trabalhado no MultiTagViewer.OnRowsRendering.
                ((GItemText)GraphicObject).WasDefaulColumn = true;
            }
            else if (GraphicObject is GItemText)
            {
                //Atribui dinamismo a Background e Foreground
                ((GItemText)GraphicObject).IsDynamic = Background.IsDynamic || Foreground.IsDynamic;
            }

            if (dataGridColumnBytes != null && dataGridColumnBytes.Length > 0)
            {
                // The template column is rebuilt from bytes for every column type except a
                // GItemImage whose images are not dynamic.
                if (!(GraphicObject is GItemImage) || ((GItemImage)GraphicObject).DynamicImages.IsDynamic)
                    dataGridColumn = WPFHelpers.WPFHelper.ConvertByteArrayToObject(dataGridColumnBytes) as System.Windows.Controls.DataGridTemplateColumn;
            }

            // Data saved without an ItemID gets a fresh identity, so Equals can tell such columns
            // apart.
            if(itemID == Guid.Empty)
                itemID = Guid.NewGuid();
        }

        #region GetProperties
        #region Notification Changes
        /// <summary>
        /// Define se o tipo de operação que importa na listagem das alterações
        /// será análise das mudanças ou salvamento das mudanças.
        /// </summary>
        public void SetNotificationChanges(bool subscribed)
        {
            // Wiring only happens when a graphic object exists. Without one, only the flag is
            // stored and no brush or expression events are forwarded.
            this.subscribed = subscribed;

            if (graphicObject == null)
                return;

            graphicObject.SetNotificationChange();

            if (_acceptExpressionValueHandler != null)
            {
                graphicObject.SetItemsExprNotificationChanges(_acceptExpressionValueHandler);
                this.backgroundDynamicSource.RegisterOnAcceptExpressionValueEvent(_acceptExpressionValueHandler);
                this.foregroundDynamicSource.RegisterOnAcceptExpressionValueEvent(_acceptExpressionValueHandler);
            }

            // Changing events are forwarded only when subscribed is false. Changed events are
            // forwarded in both cases.
            if (!subscribed)
            {
                // Passes the current value of the PropertyChanging delegate. Delegates are
                // immutable, so handlers added to this item afterwards are not reached by these
                // children.
                this.graphicObject.RegisterOnPropertyChanging(PropertyChanging);
                // Brush and visibility events go through ProcessPropertyChanging, which raises
                // them again under this item's property names. Events from the dynamic sources go
                // straight to this item's current subscribers.
                background.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
                foreground.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
                this.backgroundDynamicSource.RegisterOnPropertyChanging(PropertyChanging);
                this.foregroundDynamicSource.RegisterOnPropertyChanging(PropertyChanging);
                this.isVisible.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
            }

            this.graphicObject.RegisterOnPropertyChanged(PropertyChanged);
            Background.SetNotificationChanges(subscribed);
            Background.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
            Foreground.SetNotificationChanges(subscribed);
            Foreground.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
            this.backgroundDynamicSource.RegisterOnPropertyChanged(PropertyChanged);
            this.foregroundDynamicSource.RegisterOnPropertyChanged(PropertyChanged);
            this.isVisible.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
        }

        #region Property Changing
        protected void SetChanging(string propertyName)
        {
            // Sends this item as the sender and does nothing when there are no subscribers.
            if (this.PropertyChanging != null)
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }

        protected void ProcessPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // Events from any sender other than isVisible, background or foreground are ignored.
            if (sender == this.isVisible)
            {
                this.SetChanging("IsVisible");
            }
            else if (sender == this.background)
            {
                this.SetChanging("Background");
            }
            else if (sender == this.foreground)
            {
                this.SetChanging("Foreground");
            }
        }

        /// <summary>
        /// Define o assinante do evento de alteração de propriedade
        /// PropertyChanging.
        /// </summary>
        /// <param name="handler">Função a ser definida.</param>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // Ignored while LogicalCompiler.ValidatingApplication is set.
            if (LogicalCompiler.ValidatingApplication)
                return;

            // Both branches add the handler. The else branch first removes entries with the same
            // method, so registering the same method again does not add a duplicate.
            if (PropertyChanging == null)
                PropertyChanging += handler;
            else
            {
                UnregisterOnPropertyChanging(handler);
                PropertyChanging += handler;
            }
        }

        /// <summary>
        /// Cancela o assinante.
        /// </summary>
        /// <param name="handler">Handler a ser cancelado.</param>
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (PropertyChanging == null)
                return;

            // Walks a snapshot of the invocation list. Matching is by Method alone, ignoring the
            // target, so a handler for the same method bound to another object is removed as well.
            var invocations = PropertyChanging.GetInvocationList();
            for (int i = 0; i < invocations.Length; i++)
            {
                System.Delegate invocation = invocations[i];

                if (invocation.Method == handler.Method)
                {
                    PropertyChanging -= invocation as PropertyChangingEventHandler;
                }
            }
        }
        #endregion

        #region Property Changed

        private void OnPropertyChanged(String propertyName)
        {
            // Sends this item as the sender and does nothing when there are no subscribers.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs (propertyName));
        }

        protected void ProcessPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == this.isVisible)
            {
                // Relies on LoadComponentData having bound isVisible to a MultiTagViewer. The
                // column's position in Config.ColumnsFields is the index passed on, together with
                // the evaluated visibility.
                var container = (sender as GExpr).Container as MultiTagViewer;
                container.SetColumnVisibility(container.Config.ColumnsFields.IndexOf(this), isVisible.ExpressionBool);

                OnPropertyChanged("IsVisible");
            }
            else if (sender == background)
            {
                //Apenas infomar que a coluna possui uma mudança de Brush ou Dynamic.
                OnPropertyChanged("Background");
            }
            else if (sender == foreground)
            {
                OnPropertyChanged("Foreground");
            }
        }
         
        /// <summary>
        /// Sinaliza o evento de property changed para esse objeto.
        /// </summary>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
                return;

            if (PropertyChanged == null)
                PropertyChanged += handler;
            else
            {
                // Same removal by Method before adding as in RegisterOnPropertyChanging, applied
                // here to PropertyChanged.
                UnregisterOnPropertyChanged(handler);
                PropertyChanged += handler;
            }
        }

        /// <summary>
        /// Método para descadastrar o handler do evento PropertyChanged.
        /// </summary>
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged == null)
                return;

            // Walks a snapshot of the invocation list and removes every entry whose Method
            // matches, whatever its target.
            var invocations = PropertyChanged.GetInvocationList();
            for (int i = 0; i < invocations.Length; i++)
            {
                var invocation = invocations[i];
                if (invocation.Method == handler.Method)
                {
                    PropertyChanged -= invocation as PropertyChangedEventHandler;
                }
            }
        }

        #endregion
        #endregion
        
        #endregion
        #region Propriedades Adicionais

        /// <summary>
        /// Retorna se o Item possui background dinamico
        /// </summary>
        public bool HasBackground
        {
            get
            {
                // Compares against the graphic object's ObjectType. Combobox and Image columns
                // report no background, and only Image columns report no foreground.
                if (ColumnType == "Combobox" || ColumnType == "Image")
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Retorna se o Item possui foreground dinâmico
        /// </summary>
        public bool HasForeground
        {
            get
            {
                if (ColumnType == "Image")
                    return false;
                return true;
            }
        }
        /// <summary>
        /// Retorna o tipo da coluna
        /// </summary>
        public string ColumnType
        {
            get
            {
                // A column without a graphic object reports "Text".
                if (GraphicObject == null)
                    return "Text";

                return GraphicObject.ObjectType;
            }
            set
            {
                IItemGraphicObject obj;

                // Null is ignored. A different value raises Changing under the name "MTVConfig"
                // before anything is replaced.
                if (value == null)
                    return;

                if (ColumnType != value && !InUndoRedo)
                    SetChanging("MTVConfig");

                if (GraphicObject != null && value == GraphicObject.ObjectType)
                    return;

                // Matches the value against the localized item object names. Any unknown value
                // becomes a text column.
                if (value == ConfigSuite.Internationalization.StringTable.ItemObject_Button)
                {
                    obj = new GItemButton();
                }
                else if (value == ConfigSuite.Internationalization.StringTable.ItemObject_CheckBox)
                {
                    obj = new GItemCheckBox();
                }
                else if (value == ConfigSuite.Internationalization.StringTable.ItemObject_Image)
                {
                    obj = new GItemImage();
                }
                else if (value == ConfigSuite.Internationalization.StringTable.ItemObject_Combobox)
                {
                    obj = new GItemComboBox();
                }
                else
                {
                    obj = new GItemText();
                }

                // The new object is only used for its runtime type. Its Component getter is
                // touched, and then the current graphic object is cloned into that type.
                _ = obj.Component;//Aciona o get, usa-se o Component para forçar o Get.

                // Going through the GraphicObject setter rewires events and clears IsDynamic on
                // both brushes. It also raises "GraphicObject", and the two Has* notifications
                // follow.
                GraphicObject = GraphicObject.Clone(obj.GetType()) as IItemGraphicObject;
                OnPropertyChanged("HasBackground");
                OnPropertyChanged("HasForeground");
            }
        }

        /// <summary>
        /// Retorna o objeto de exibição
        /// </summary>
        public IItemGraphicObject GraphicObject
        {
            // The setter rewires the same events as SetNotificationChanges for the new object.
            get { return graphicObject; }
            set
            {
                graphicObject = value as AbstractItemGraphicObject;                

                if (graphicObject != null)
                {
                    graphicObject.SetNotificationChange();

                    if (_acceptExpressionValueHandler != null)
                    {
                        graphicObject.SetItemsExprNotificationChanges(_acceptExpressionValueHandler);
                        backgroundDynamicSource.RegisterOnAcceptExpressionValueEvent(_acceptExpressionValueHandler);
                        foregroundDynamicSource.RegisterOnAcceptExpressionValueEvent(_acceptExpressionValueHandler);
                    }

                    graphicObject.RegisterOnPropertyChanged(PropertyChanged);

                    if (!subscribed)
                        graphicObject.RegisterOnPropertyChanging(PropertyChanging);
                }
                // Runs for every assignment, including null, so changing the column type always
                // turns off brush dynamism.
                background.IsDynamic = false;
                foreground.IsDynamic = false;
                OnPropertyChanged("GraphicObject");
            }
        }

        public void GetLogics(IList<ILogicalUnit> units)
        {
            // Passes the list to the graphic object so it can add its logical units. A column
            // without a graphic object adds none.
            if (GraphicObject != null)
                GraphicObject.GetLogics(units);
        }

        /// <summary>
        /// Retorna o Controle da célula
        /// </summary>
        public Control GetControl(System.Windows.Controls.DataGridCell cell)
        {
            // Searches the cell's visual tree for the control that matches the column type. Image
            // and text columns both look for a TextBox, and a null cell gives null.
            Control toReturn = null;

            if (cell == null)
                return toReturn;

            //Bool por Check
            if (GraphicObject is Graphics.Objects.ItemObjects.GItemCheckBox)
                toReturn = WPFHelpers.WPFHelper.FindVisualChild<CheckBox>(cell);
            else if (GraphicObject is Graphics.Objects.ItemObjects.GItemButton)
                toReturn = WPFHelpers.WPFHelper.FindVisualChild<Button>(cell);
            else if (GraphicObject is Graphics.Objects.ItemObjects.GItemComboBox)
                toReturn = WPFHelpers.WPFHelper.FindVisualChild<ComboBox>(cell);
            else
                toReturn = WPFHelpers.WPFHelper.FindVisualChild<TextBox>(cell);

            return toReturn;
        }

        #endregion
        #region Serialization

        /// <summary>
        /// Índice de definir a ordem de renderização das colunas do multi tagviewer
        /// </summary>
        public int Index
        {
            get { return index; }
            set
            {
                // No change events are raised here.
                index = value;
            }
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // Creates the runtime type through its parameterless constructor, so the copy gets a
            // new ItemID.
            MultiTagViewerItem toReturn = Activator.CreateInstance(this.GetType())
                               as MultiTagViewerItem;

            // The graphic object is assigned first because its setter clears IsDynamic on the
            // brushes. Background and Foreground are set afterwards with cloned brushes, so the
            // copy keeps the source's brush dynamism.
            toReturn.GraphicObject = (this.GraphicObject != null ?
                ((ItemObjects.AbstractItemGraphicObject)this.GraphicObject).Clone() as
                ItemObjects.IItemGraphicObject : null);

            toReturn.Path = this.Path;
            toReturn.Header = this.Header;
            toReturn.InputEnabled = this.InputEnabled;
            toReturn.SelectTextOnFocus = this.SelectTextOnFocus;
            toReturn.Width = this.Width;
            // The setter replaces the default brush only when CompareTo reports a difference.
            toReturn.Background = this.Background.Clone() as GPropBrush;
            toReturn.Foreground = this.Foreground.Clone() as GPropBrush;
            toReturn.BackgroundDynamicSource = this.BackgroundDynamicSource.Clone() as GItemExpr;
            toReturn.ForegroundDynamicSource = this.ForegroundDynamicSource.Clone() as GItemExpr;
            toReturn.Index = this.Index;
            toReturn.HeaderAlignIndex = this.HeaderAlignIndex;
            // DataSourceType, LastBackgroundColor, DynamicSource and the expression value handler
            // are not copied to the clone.
            toReturn.IsVisible = this.IsVisible.Clone() as GExpr;

            return toReturn;
        }
        #endregion

        #region Compare
        /// <summary>
        /// Returns only 0, when IsEquals holds, or 1, so it reports equality rather than an order.
        /// </summary>
        public int CompareTo(object obj)
        {
            var comp = obj as MultiTagViewerItem;
            if (comp == null)
                return 1;

            if(comp.IsEquals(this))
                return 0;

            return 1;
        }
        #endregion

        #region Validation
        public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "")
        {
            var tr = true;

            // Uses the non-short-circuit "&", so every part is validated and adds its messages to
            // errors even after an earlier failure.
            tr = tr & IsVisible.Validate(IsVisible.Expression, ref errors, "Column IsVisible", objectName, fileName);
            tr = tr & background.Validate("", ref errors, "Column Background", objectName, fileName); 
            tr = tr & foreground.Validate("", ref errors, "Column Foreground", objectName, fileName);
            tr = tr & backgroundDynamicSource.Validate(backgroundDynamicSource.Expression, ref errors, "Column Background DynamicSource", objectName, fileName);
            tr = tr & foregroundDynamicSource.Validate(foregroundDynamicSource.Expression, ref errors, "Column Foreground DynamicSource", objectName, fileName);
            // A column without a graphic object passes this step.
            tr = tr & (graphicObject == null || graphicObject.Validate(ref errors, "Column GraphicObject", objectName, fileName));

            return tr;
        }

        #endregion
        #region IDisposable
        public void Dispose()
        {
            // GC.SuppressFinalize is called once the managed cleanup has run.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A second call does nothing.
            if (disposed)
                return;

            if (disposing)
            {
                // Each dynamic source first drops the value handler, if one is set, and its
                // forwarding delegates, then is disposed and nulled.
                if (this.backgroundDynamicSource != null)
                {
                    if (_acceptExpressionValueHandler != null)
                        this.backgroundDynamicSource.UnregisterOnAcceptExpressionValueEvent(_acceptExpressionValueHandler);

                    this.backgroundDynamicSource.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
                    this.backgroundDynamicSource.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
                    backgroundDynamicSource.Dispose();
                    backgroundDynamicSource = null;
                }

                if (this.foregroundDynamicSource != null)
                {
                    if (_acceptExpressionValueHandler != null)
                        this.foregroundDynamicSource.UnregisterOnAcceptExpressionValueEvent(_acceptExpressionValueHandler);

                    this.foregroundDynamicSource.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
                    this.foregroundDynamicSource.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
                    foregroundDynamicSource.Dispose();
                    foregroundDynamicSource = null;
                }

                if (graphicObject != null)
                {
                    if (_acceptExpressionValueHandler != null)
                        this.graphicObject.UnsetItemsExprNotificationChanges(_acceptExpressionValueHandler);

                    // The graphic object is detached and disposed in the same way as the dynamic
                    // sources.
                    this.graphicObject.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                    this.graphicObject.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    graphicObject.Dispose();
                    graphicObject = null;
                }

                if (background != null)
                {
                    background.Dispose();
                    background = null;
                }

                if (foreground != null)
                {
                    foreground.Dispose();
                    foreground = null;
                }

                // The header and path are cleared last, after every child object has been
                // released.
                header = null;
                path = null;
            }

            disposed = true;
        }

        #endregion

            
    }
}
