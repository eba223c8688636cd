/*
 * Presents a two-dimensional tag array (Vector2Dim) in a property grid with a read-only name, a
 * member tree and a property object for the selected member. SelectedMember builds that member
 * property on demand through TView.getPropertyForTagObject and caches it under the selected
 * display name. When the selection changes, it moves this object's event handlers from the cached
 * property to the new one. Events from the name, the member tree and the cached property are
 * raised again as change notifications of this object. Dispose unhooks and disposes the name, the
 * cached property and the tree.
 */
using System;
using System.Linq;
using System.ComponentModel;
using TagsEditor.Properties;
using ConfigSuite.AttributeHelper;
using Microsoft.Windows.Controls.PropertyGrid.Attributes;

namespace TagsEditor.PropertyObjects
{
    public class TPropertyTagArray2Dim : TProperty, ITPropertyWithMembers, ITagsSettings
    {
        #region Properties
        /// <summary>
        /// Created in the constructor, which hooks prop_OnPropertyChanging and
        /// item_OnPropertyChanged to it; Dispose removes those handlers.
        /// </summary>
        protected PropReadOnly m_sTagName;
		private bool IsUdt;

        /// <summary>
        /// Name of the tag
        /// </summary>
        [AttributeTooltip("PropertyGrid_Tag_Name")]
        [AttributeDescription("Description_TagName")]
        [AttributeDisplayName("DisplayName_TagName")]
        [Order(0)]
        [OrderCategory(CategoryIndex.Tag)]
        [AttributeCategory("Category_Tag")]
        public virtual PropReadOnly TagName
        {
            get
            {
                return m_sTagName;
            }
            set
            {
                m_sTagName = value;
                SetChanged("TagName");
            }
        }

		/// <summary>
		/// Built once in the constructor by UpdateComboViewItems with item_OnPropertyChanged as the
		/// handler, and disposed in Dispose.
		/// </summary>
		private TagViewModel root;
        [Browsable(false)]
		public TagViewModel Members { get { return root; } }

		/// <summary>
		/// Display name that m_oldProp was built for; SelectedMember uses the two fields together
		/// as a one-entry cache.
		/// </summary>
		protected string m_nOldSelectedItem = "";
        protected TProperty m_oldProp; // contains the old property value (unregister then)

        [AttributeTooltip("PropertyGrid_Tag_SelectedMember")]
        [AttributeDisplayName("DisplayName_SelectedMember")]
        [OrderCategory(CategoryIndex.Tag)]
        [AttributeCategory("Category_Tag")]
        [ExpandableObject]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [AttributeDescription("Description_SelectedMember")]
        public TProperty SelectedMember
        {
            get
            {
                // With no selection, a temporary view model carrying the tag name is used as the
                // lookup key.
                TagViewModel item = Members.SelectedItem;
                if (item == null)
                    item = new TagViewModel(TagName.Text);

                object o = GetSelectedItem(item.DisplayName, this.TagObject);
                // A cache hit returns the existing property without registering its handlers
                // again, so each change is forwarded only once.
                if (m_oldProp != null && m_nOldSelectedItem == item.DisplayName)
                    return m_oldProp;

                if (o == null)
                {
                    // A failed lookup returns null and leaves the cached pair unchanged.
                    return null;
                }
                else
                {
                    // The old property's handlers are removed first so that it no longer raises
                    // changes on this object.
                    if (m_oldProp != null)
                    {
                        m_oldProp.UnregisterOnPropertyChanged(prop_OnPropertyChanged);
                        m_oldProp.UnregisterOnPropertyChanging(prop_OnPropertyChanging);
                        m_oldProp.UnregisterOnUpdateProperty(prop_OnUpdateProperty);
                    }
                    TProperty prop = TView.getPropertyForTagObject(o, IsUdt);
                    if (prop != null)
                    {
                        prop.RegisterOnPropertyChanging(prop_OnPropertyChanging);
                        prop.RegisterOnPropertyChanged(prop_OnPropertyChanged);
                        prop.RegisterOnUpdateProperty(prop_OnUpdateProperty);
                    }
                    // A null prop is cached as well, but the null check at the cache hit then
                    // fails, so the next read with the same name looks the member up again.
                    m_oldProp = prop;
                    this.m_nOldSelectedItem = item.DisplayName;
                    return prop;
                }
            }
        }

		/// <summary>
		/// A member update marks this object as changed and raises the update again with this
		/// object as the source.
		/// </summary>
		private void prop_OnUpdateProperty(TProperty prop)
		{
			Changed = true;
			OnUpdateProperty(this);
		}

        [Browsable(false)]
		public bool IsDataType
		{
			get
			{
				// Walks up to the topmost parent. A root with Version 0 reports IsCreatingUdt;
				// otherwise the upper-cased root name is looked up in the UDT dictionary, so a
				// root named "Motor" matches the key "MOTOR".
				if (m_TagArray != null)
				{
					var parent = m_TagArray.GetParent();
					while (parent != null && parent.GetParent() != null)
						parent = parent.GetParent();

					if (parent != null)
					{
						if (parent.Version == 0)
							return parent.IsCreatingUdt;

						if (parent.Name != null && Kernel.Tag.TagManager.UDTs != null)
							return Kernel.Tag.TagManager.UDTs.ContainsKey(parent.Name.ToUpper());
					}
				}

				return false;
			}
		}

        #endregion

        protected Kernel.Tag.Vector2Dim m_TagArray;
		/// <summary>
		/// AlarmSettings is forwarded alone; any other member property also raises SelectedMember
		/// so that the grid refreshes the expanded member.
		/// </summary>
		private void prop_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "AlarmSettings")
                this.SetChanged("AlarmSettings");
            else
            {
                this.SetChanged("SelectedMember");
                this.SetChanged(e.PropertyName);
            }
		}

        /// <summary>
        /// Serves both the name object and the tree's view models; events from any other sender are
        /// ignored.
        /// </summary>
        private void item_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == m_sTagName)
            {
                SetChanged("TagName");
                return;
            }
            if (sender is TagViewModel && Members.Contains(sender))
            {
                Changed = true;
                OnUpdateProperty(this);
                SetChanged("SelectedMember");
            }
        }

        private void prop_OnPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            SetChanging(e.PropertyName);
        }


        [Browsable(false)]
		public override Object TagObject
		{
			get { return m_TagArray;}
		}


		/// <summary>
		/// Always reads as null, and the setter discards its value.
		/// </summary>
		[Browsable(false)]
		public string LayoutValue
		{
			get { return null; }
			set { }
		}

        
        /// <summary>
        /// Returns null for a null or empty array. An ITag sample yields its AtomicName. For a
        /// TagManager sample, the name of the first flat tag is used, keeping only the part after
        /// the first '/', so "Pump/Speed" gives "Speed" and "A/B/C" gives "B".
        /// </summary>
        public string GetAlarmsSettingsName()
        {
            if (m_TagArray == null || m_TagArray.Count <= 0)
                return null;

            object o = m_TagArray.getSample();
            if (o is Kernel.Tag.ITag tag)
                return tag.AtomicName;
                
            if (o is Kernel.Tag.TagManager manager)
            {
                var manIt = manager.FlatTags;
                if (manIt.Count > 0)
                {
                    string s = manIt[0].Name.ValueString;
                    if (s.Contains('/'))
                    {
                        s = s.Split('/')[1]; // remove manager name
                    }
                    return s;
                }
            }
            return null;
        }


        public override Kernel.Messages.EditorReference GetEditorReference()
        {
            // An array without a parent is referenced with an empty parent name.
            string parentName = (m_TagArray.GetParent() != null) ? (m_TagArray.GetParent().Name) : "";
            return new Kernel.Messages.TagEditorReference(parentName, m_TagArray.AtomicName, false);
        }

        public override string getIndex()
        {
            return "TagDimension.htm";
        }

        /// <summary>
        /// Gets the sample tag.
        /// </summary>
        /// <value>The sample tag.</value>
        [Browsable(false)]
        public Kernel.Tag.ITypeString SampleTag
        {
            get { return m_TagArray.getSample(); }
        }


        public TPropertyTagArray2Dim(string sTagName, Kernel.Tag.Vector2Dim tagArray, bool IsUDT)
        {
            // Assigned first because TagObject returns this field, and UpdateComboViewItems reads
            // it below.
            m_TagArray = tagArray;
            m_sTagName = new PropReadOnly();
            IsUdt = IsUDT;
            m_sTagName.Text = sTagName;
            m_sTagName.RegisterOnPropertyChanging(new PropertyChangingEventHandler(prop_OnPropertyChanging));
            m_sTagName.RegisterOnPropertyChanged(new PropertyChangedEventHandler(item_OnPropertyChanged));
            root = UpdateComboViewItems(this.TagObject, item_OnPropertyChanged);
        }

        public void SelectAlarmsSettings()
        {
            SetChanged("AlarmsSettings");
        }

        /// <summary>
        /// Handlers are removed before each object is disposed. The _disposed flag skips this
        /// cleanup on a repeated call, but base.Dispose is still called every time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (m_sTagName != null)
                    {
                        m_sTagName.UnregisterOnPropertyChanging(prop_OnPropertyChanging);
                        m_sTagName.UnregisterOnPropertyChanged(item_OnPropertyChanged);
                        m_sTagName.Dispose();
                    }
                    m_sTagName = null;
                    if (m_oldProp != null)
                    {
                        m_oldProp.UnregisterOnPropertyChanging(prop_OnPropertyChanging);
                        m_oldProp.UnregisterOnPropertyChanged(prop_OnPropertyChanged);
                        m_oldProp.UnregisterOnUpdateProperty(prop_OnUpdateProperty);
                        m_oldProp.Dispose();
                        m_oldProp = null;
                    }
                    if (root != null)
                    {
                        root.Dispose();
                        root = null;
                    }
                }
            }
            base.Dispose(disposing);
        }
    }
}
