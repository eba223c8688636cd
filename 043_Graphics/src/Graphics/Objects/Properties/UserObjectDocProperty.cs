/*
 * Exposes a GDocument's window size and its CanResize, IncludeBackground and BlockInDashboards
 * settings as property-grid entries, each held in a wrapper object seeded from the document. The
 * constructor subscribes this object to every wrapper's changing and changed notifications, so
 * grid edits flow into HandlePropertyChanging and HandlePropertyChanged. Those handlers tell
 * wrappers apart by reference, write new values back to the document, reposition document items
 * after size changes, and re-raise the notification under this object's own names. Validate runs
 * all four wrappers, and the Register methods keep one subscription per handler method.
 */
using System;
using System.Collections.Generic;
using AvalonDock;
using Graphics;
using System.ComponentModel;
using Kernel.Messages;
using Editors;
using ConfigSuite.AttributeHelper;
using SWTB.SymbolFactory.API;

namespace Graphics.Objects.Properties
{
    [AttributeDisplayName("DisplayName_GUserObject")]
    public class UserObjectDocProperty : GenericDocProperty
    {
        #region Attributes
        protected GSize m_Size;

        protected GPropBool m_bBlockInDashboards;

        protected GPropBool m_bIncludeBackground;

        protected GPropBool m_bCanResize;
        #endregion
        #region Constructors
        public UserObjectDocProperty(GDocument doc)
            : base(doc)
        {
            // Uses the document's WindowSize when it has one and a new GSize otherwise; the
            // document's WindowSize is only written back later, in HandlePropertyChanged.
            m_Size = this.GDocument.WindowSize != null ? this.GDocument.WindowSize : new GSize();

            m_Size.DisplayHeightTag.IsEnabled = true;
            m_Size.DisplayHeightTag.IsCommonPropertyEqual = true;

            m_Size.DisplayWidthTag.IsEnabled = true;
            m_Size.DisplayWidthTag.IsCommonPropertyEqual = true;

            // From here on any change to the size wrapper reaches the two handlers below, which
            // recognise it by comparing the sender with m_Size.
            m_Size.RegisterOnPropertyChanged(this.HandlePropertyChanged);
            m_Size.RegisterOnPropertyChanging(this.HandlePropertyChanging);

            m_Size.IsCommonPropertyEqual = true;

            // Each flag wrapper starts from the document's current value; the document is updated
            // again only when HandlePropertyChanged sees the wrapper change.
            m_bCanResize = new GPropBool() { Value = this.GDocument.CanResize };

            m_bCanResize.RegisterOnPropertyChanged(this.HandlePropertyChanged);
            m_bCanResize.RegisterOnPropertyChanging(this.HandlePropertyChanging);

            m_bCanResize.IsCommonPropertyEqual = true;

            m_bIncludeBackground = new GPropBool() { Value = this.GDocument.IncludeBackground };

            m_bIncludeBackground.RegisterOnPropertyChanged(this.HandlePropertyChanged);
            m_bIncludeBackground.RegisterOnPropertyChanging(this.HandlePropertyChanging);

            m_bIncludeBackground.IsCommonPropertyEqual = true;

            m_bBlockInDashboards = new GPropBool() { Value = this.GDocument.BlockInDashboards };

            m_bBlockInDashboards.RegisterOnPropertyChanged(this.HandlePropertyChanged);
            m_bBlockInDashboards.RegisterOnPropertyChanging(this.HandlePropertyChanging);

            m_bBlockInDashboards.IsCommonPropertyEqual = true;
        }
        #endregion

        #region Properties
        [Browsable(false)]
        [Editors.HidePropertyAttribute]
        public virtual GDocument GDocument
        {

            // The as-cast yields null when m_doc is not a GDocument, and the constructor and
            // handlers dereference this property without a check.
            get { return m_doc as GDocument; }

            // Goes through the base Document property; the getter reads the result back from
            // m_doc.
            set { this.Document = value; }
        }

        /// <summary>
        /// Propiedad Size
        /// </summary>
        [Microsoft.Windows.Controls.PropertyGrid.Attributes.ExpandableObject]
        [System.ComponentModel.TypeConverter(typeof(ExpandableObjectConverter))]
        [OrderCategory(3)]
        [AttributeCategory("Category_Info")]
        [AttributeDisplayName("DisplayName_Size")]
        [AttributeDescription("Description_SizeValue")]
        [AttributeTooltip("PropertyGrid_Info_Size")]
        [IsChildCategorized(false)]
        public GSize Size
        {
            get { return m_Size; }
            set
            {
                // Swapping the object does not subscribe the handlers to the new one and does not
                // write it to GDocument; only a Size notification is raised.
                m_Size = value;
                SetChanged("Size");
            }
        }

        [OrderCategory(2)]
        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_BlockInDashboards")]
        [AttributeDescription("Description_BlockInDashboards")]
        [AttributeTooltip("PropertyGrid_Config_BlockInDashBoards")]
        public GPropBool BlockInDashboards
        {
            get { return m_bBlockInDashboards; }
            // As with Size, a replaced wrapper is not subscribed and its value is not copied to
            // the document.
            set { m_bBlockInDashboards = value; SetChanged("BlockInDashboards"); }
        }

        [OrderCategory(2)]
        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_IncludeBackground")]
        [AttributeDescription("Description_IncludeBackground")]
        [AttributeTooltip("PropertyGrid_Config_KeepBackgroundSize")]
        public GPropBool IncludeBackground
        {
            get { return m_bIncludeBackground; }
            set { m_bIncludeBackground = value; SetChanged("IncludeBackground"); }
        }

        [OrderCategory(3)]
        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_CanResize")]
        [AttributeDescription("Description_CanResize")]
        [AttributeTooltip("PropertyGrid_Config_CanResize")]
        public GPropBool CanResize
        {
            get { return m_bCanResize; }
            set { m_bCanResize = value; SetChanged("CanResize"); }
        }

        [OrderCategory(4)]
        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_ObjectTags")]
        [AttributeDescription("Description_ObjectTags")]
        [AttributeTooltip("PropertyGrid_Config_ObjectTags")]
        public DictionaryOfScreenTags ScreenTags
        {
            // Read-only and not cached: each read returns the document's current dictionary.
            get { return GDocument.ScreenTags; }
        }
        #endregion

        #region Events attached
        private void HandlePropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // Senders are matched with Equals, and known wrappers get a name prefixed with
            // UserObject, so a CanResize edit raises PropertyChanging as "UserObjectCanResize" but
            // PropertyChanged as "CanResize"; any other sender keeps its own property name.
            if (sender.Equals(this.m_Size))
                SetChanging("UserObjectSize");
            else if (sender.Equals(this.m_bCanResize))
                SetChanging("UserObjectCanResize");
            else if (sender.Equals(this.m_bBlockInDashboards))
                SetChanging("UserObjectBlockInDashboards");
            else if (sender.Equals(this.m_bIncludeBackground))
                SetChanging("UserObjectIncludeBackground");
            else
                SetChanging(e.PropertyName);

        }

        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            // Branch order matters: IncludeBackground needs both the name and the sender to match,
            // while a size notification named Size takes the next branch and any other name from
            // m_Size falls to the repositioning branch further down.
            if (e.PropertyName == "IncludeBackground" && sender == m_bIncludeBackground)
            {
                this.GDocument.IncludeBackground = m_bIncludeBackground.Value;
                SetChanged("IncludeBackground");
            }
            else if (e.PropertyName == "Size" && sender == m_Size)
            {
                // A width tag whose logical expression does not refer to a tag has its expression
                // text rewritten from the numeric width with no decimals, so a fractional width
                // such as 320.6 becomes "321"; a null expression leaves the tag alone.
                if (m_Size._WidthTag.LogicalExpr != null && !m_Size._WidthTag.LogicalExpr.HasTagExpression)
                    m_Size._WidthTag.Expression = m_Size._Width.ToString("F0");

                if (m_Size._HeightTag.LogicalExpr != null && !m_Size._HeightTag.LogicalExpr.HasTagExpression)
                    m_Size._HeightTag.Expression = m_Size._Height.ToString("F0");

                if (m_Size.InUndoRedo)
                {
                    if (m_Size.Changed)
                    {
                        m_Size.Width.Value = ((GSize)sender).Width.Value;
                    }

                    if (m_Size.Changed)
                    {
                        m_Size.Height.Value = ((GSize)sender).Height.Value;
                    }

                }

                // The document's size is stored before Size is raised, so listeners already see
                // the new window size on GDocument.
                this.GDocument.WindowSize = m_Size;

                SetChanged("Size");

                // In this branch items are repositioned only during undo or redo; a plain Size
                // change leaves them where they are.
                if (m_Size.InUndoRedo)
                {
                    using (var it = GDocument.Items.GetEnumerator())
                    {
                        while (it.MoveNext())
                        {
                            IGraphicObject item = it.Current;

                            // The location is marked as in undo/redo while it is moved and cleared
                            // afterwards; a GViewElement is skipped, and its flag is cleared
                            // before continue so it is not left set.
                            item.Location.InUndoRedo = true;

                            if (item is AbstractGObject)
                            {
                                // Equals (docWidth - itemWidth) / 2, which centres the item: a
                                // 200-wide object in an 800-wide window gets Left = -((200 - 800)
                                // / 2) = 300.
                                item.Location._Left = -((item.Size._Width - this.Size._Width) / 2);
                            }
                            else if(item is GViewElement)
                            {
                                item.Location.InUndoRedo = false;
                                continue;
                            }
                            else if (item.Location._Left + item.Size._Width > 2 * this.Size._Width)
                                item.Location._Left = -((item.Size._Width - this.Size._Width) / 2);

                            if (item is AbstractGObject)
                            {
                                // The vertical rule matches the horizontal one: AbstractGObject
                                // items are always centred, and other items only when their bottom
                                // edge passes twice the window height.
                                item.Location._Top = -((item.Size._Height - this.Size._Height) / 2);
                            }

                            else if (item.Location._Top + item.Size._Height > 2 * this.Size._Height)
                                item.Location._Top = -((item.Size._Height - this.Size._Height) / 2);

                            item.Location.InUndoRedo = false;
                        }
                    }
                }
            }
            else if (sender == m_Size)
            {
                // Other notifications from m_Size reposition items every time, not only during
                // undo or redo, and do not write WindowSize to the document.
                using (var it = GDocument.Items.GetEnumerator())
                {
                    while (it.MoveNext())
                    {
                        IGraphicObject item = it.Current;

                        item.Location.InUndoRedo = true;

                        if (item is AbstractGObject)
                        {
                            item.Location._Left = -((item.Size._Width - this.Size._Width) / 2);
                        }
                        else if (item is GViewElement)
                        {
                            item.Location.InUndoRedo = false;
                            continue;
                        }
                        else if (item.Location._Left + item.Size._Width > 2 * this.Size._Width)
                            item.Location._Left = -((item.Size._Width - this.Size._Width) / 2);

                        if (item is AbstractGObject)
                        {
                            item.Location._Top = -((item.Size._Height - this.Size._Height) / 2);
                        }
                        else if (item.Location._Top + item.Size._Height > 2 * this.Size._Height)
                            item.Location._Top = -((item.Size._Height - this.Size._Height) / 2);

                        item.Location.InUndoRedo = false;
                    }
                }
                // Width and Height are raised as two separate notifications after all items have
                // been moved.
                SetChanged("Width");
                SetChanged("Height");
            }
            else if (sender == m_bCanResize)
            {
                // Copies the flag to the document before re-raising under the plain property name.
                this.GDocument.CanResize = m_bCanResize.Value;
                SetChanged("CanResize");
            }
            else if (sender == m_bBlockInDashboards)
            {
                this.GDocument.BlockInDashboards = m_bBlockInDashboards.Value;
                SetChanged("BlockInDashboards");
            }
            else
            {
                // Notifications from any other sender are passed on unchanged.
                SetChanged(e.PropertyName);
            }
        }

        public override bool Validate(ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "")
        {
            // The non-short-circuit & runs every wrapper's Validate, so all of them add their
            // messages to errors even after one has failed; the result is true only if all four
            // pass.
            return m_Size.Validate("", ref errors, propertyName, objectName, fileName) &
                   m_bCanResize.Validate("", ref errors, propertyName, objectName, fileName) &
                   m_bIncludeBackground.Validate("", ref errors, propertyName, objectName, fileName) &
                   m_bBlockInDashboards.Validate("", ref errors, propertyName, objectName, fileName);
        }

        public override string getIndex()
        {
            // Returns a fixed page name, whatever the document's state.
            return "UserObjectDocument.html";
        }
        #endregion

        #region Notification
        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetChanged(string prop)
        {
            // With no subscribers nothing is raised.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        /// <summary>
        /// Removes every existing delegate with the same method before adding, so registering one
        /// handler twice leaves a single subscription.
        /// </summary>
        public override void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged == null)
            {
                PropertyChanged += handler;
            }
            else
            {
                UnregisterOnPropertyChanged(handler);
                PropertyChanged += handler;
            }
        }

        public override void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged != null)
            {
                // Loops over a snapshot of the invocation list, so removing delegates inside the
                // loop does not disturb it.
                Delegate[] list = PropertyChanged.GetInvocationList();
                for (int i = 0; i < list.Length; i++)
                {
                    Delegate current = list[i];
                    // Only the method is compared, not the target, so the same method subscribed
                    // from other instances is removed as well.
                    if (current.Method == handler.Method)
                        PropertyChanged -= (PropertyChangedEventHandler)current;
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        protected void SetChanging(string prop)
        {
            if (PropertyChanging != null)
                PropertyChanging(this, new PropertyChangingEventArgs(prop));
        }

        /// <summary>
        /// Uses the same replace-then-add rule as RegisterOnPropertyChanged, for the changing
        /// event.
        /// </summary>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (PropertyChanging == null)
            {
                PropertyChanging += handler;
            }
            else
            {
                UnregisterOnPropertyChanging(handler);
                PropertyChanging += handler;
            }
        }

        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (PropertyChanging != null)
            {
                Delegate[] list = PropertyChanging.GetInvocationList();
                for (int i = 0; i < list.Length; i++)
                {
                    Delegate current = list[i];
                    // Matches on method alone, as in UnregisterOnPropertyChanged.
                    if (current.Method == handler.Method)
                        PropertyChanging -= (PropertyChangingEventHandler)current;
                }
            }
        }
        #endregion
    }
}
