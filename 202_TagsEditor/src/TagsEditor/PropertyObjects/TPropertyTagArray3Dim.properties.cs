/*
 * Presents a three-dimensional tag array in a property grid as a read-only tag name, a member list
 * built from the array, and a SelectedMember property that wraps whichever member the list has
 * selected. SelectedMember keeps a one-entry cache of the last wrapper and moves the changed,
 * changing and update handlers from the old wrapper to the new one, so edits inside a member
 * surface as changes of this object. The constructor wires the name and the member list to the
 * same handlers, and Dispose detaches them again.
 */
using Kernel.Tag;
using System;
using System.Linq;
using System.ComponentModel;
using Microsoft.Windows.Controls.PropertyGrid.Attributes;
using ConfigSuite.AttributeHelper;

namespace TagsEditor.PropertyObjects
{
    public class TPropertyTagArray3Dim : TProperty, ITPropertyWithMembers, ITagsSettings
    {
        protected PropReadOnly m_sTagName;
        private bool m_blnUDT;
        private TagViewModel m_Members;

        /// <summary>
        /// Display name of the member whose wrapper sits in m_oldProp; together they form the cache
        /// read by SelectedMember. Starts as an empty string.
        /// </summary>
        protected string m_nOldSelectedItem;

        protected TProperty m_oldProp;

        protected Vector3Dim m_TagArray;

        [AttributeCategory("Category_Tag")]
        [OrderCategory(CategoryIndex.Tag)]
        [AttributeTooltip("PropertyGrid_Tag_Name")]
        [OrderAttribute(0)]
        [AttributeDisplayName("DisplayName_TagName")]
        [AttributeDescription("Description_TagName")]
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

        [Browsable(false)]
        public TagViewModel Members
        {
            get { return m_Members; }
        }

        [AttributeCategory("Category_Tag")]
        [OrderCategory(CategoryIndex.Tag)]
        [AttributeDisplayName("DisplayName_SelectedMember")]
        [AttributeDescription("Description_SelectedMember")]
        [AttributeTooltip("PropertyGrid_Tag_SelectedMember")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [ExpandableObject()]
        public TProperty SelectedMember
        {
            get
            {
                // With nothing selected, a view model built from the tag name's text stands in, so
                // the lookup below still gets a name.
                TagViewModel selectedItem = Members.SelectedItem;

                if (selectedItem == null)
                {
                    selectedItem = new TagViewModel(TagName.Text);
                }

                // The lookup runs before the cache check, so it happens on every get, even when
                // the cached wrapper is returned.
                object memberObject = GetSelectedItem(selectedItem.DisplayName, this.TagObject);

                // Cache hit: the same display name as last time returns the same wrapper, so the
                // grid keeps one object and handlers are not registered twice.
                if (m_oldProp != null)
                {
                    if (m_nOldSelectedItem == selectedItem.DisplayName)
                        return m_oldProp;
                }

                TProperty newProperty = null;

                // If the lookup finds nothing, the old wrapper and cached name are kept and null
                // is returned; e.g. with "A" cached and "B" not found, "B" yields null but a later
                // get for "A" still hits the cache.
                if (memberObject != null)
                {
                    // The old wrapper is detached first; otherwise it would keep raising changes
                    // into this object after being replaced.
                    if (m_oldProp != null)
                    {
                        m_oldProp.UnregisterOnPropertyChanged(OnMemberPropertyChanged);
                        m_oldProp.UnregisterOnPropertyChanging(OnItemPropertyChanging);
                        m_oldProp.UnregisterOnUpdateProperty(OnMemberUpdateProperty);
                    }

                    newProperty = TView.getPropertyForTagObject(memberObject, m_blnUDT);

                    if (newProperty != null)
                    {
                        newProperty.RegisterOnPropertyChanged(OnMemberPropertyChanged);
                        newProperty.RegisterOnPropertyChanging(OnItemPropertyChanging);
                        newProperty.RegisterOnUpdateProperty(OnMemberUpdateProperty);
                    }

                    // A null wrapper is cached too, which makes the next get skip the cache check
                    // and build again.
                    m_oldProp = newProperty;

                    m_nOldSelectedItem = selectedItem.DisplayName;
                }

                return newProperty;
            }
        }

        [Browsable(false)]
        public bool IsDataType
        {
            // Walks up to the topmost TagManager ancestor. A version of 0 defers to its
            // IsCreatingUdt flag; otherwise the answer is whether the static UDT table holds its
            // upper-cased name. No array, no parent, no name or no table gives false.
            get
            {
                if (m_TagArray != null)
                {
                    TagManager parent = m_TagArray.GetParent();

                    while (parent != null && parent.GetParent() != null)
                    {
                        parent = parent.GetParent();
                    }

                    if (parent != null)
                    {
                        if (parent.Version == 0)
                        {
                            return parent.IsCreatingUdt;
                        }

                        if (parent.Name != null)
                        {
                            if (TagManager.UDTs != null)
                            {
                                return TagManager.UDTs.ContainsKey(parent.Name.ToUpper());
                            }
                        }
                    }
                }

                return false;
            }
        }

        public void SelectAlarmsSettings()
        {
            SetChanged("AlarmsSettings");
        }

        /// <summary>
        /// A member's update is re-raised with this object as the source, after marking it changed.
        /// </summary>
        private void OnMemberUpdateProperty(TProperty property)
        {
            Changed = true;

            // signal update
            OnUpdateProperty(this);
        }

        [Browsable(false)]
        public ITypeString SampleTag
        {
            get
            {
                return m_TagArray.getSample();
            }
        }

        /// <summary>
        /// m_TagArray must be assigned before UpdateComboViewItems runs, because TagObject reads it
        /// to build the member list.
        /// </summary>
        public TPropertyTagArray3Dim(string sTagName, Vector3Dim tagArray, bool IsUDT)
        {
            m_sTagName = new PropReadOnly();
            m_sTagName.Text = sTagName;

            m_sTagName.RegisterOnPropertyChanging(this.OnItemPropertyChanging);

            m_blnUDT = IsUDT;
            m_TagArray = tagArray;

            m_nOldSelectedItem = "";

            this.m_sTagName.RegisterOnPropertyChanged(OnItemPropertyChanged);
            this.m_Members = UpdateComboViewItems(TagObject, OnItemPropertyChanged);

        }

        /// <summary>
        /// AlarmSettings is forwarded alone; any other member change raises SelectedMember first
        /// and then the member's own property name.
        /// </summary>
        private void OnMemberPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "AlarmSettings")
            {
                SetChanged("AlarmSettings");
            }
            else
            {
                SetChanged("SelectedMember");
                SetChanged(e.PropertyName);
            }
        }

        /// <summary>
        /// Only two senders matter: the name object, which raises TagName, and a view model inside
        /// Members, which marks the object changed, signals an update and then raises
        /// SelectedMember so the grid re-reads the selection. Anything else is ignored.
        /// </summary>
        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == m_sTagName)
            {
                SetChanged("TagName");
            }
            else if (sender is TagViewModel && this.Members.Contains(sender))
            {
                Changed = true;

                // signal update
                OnUpdateProperty(this);

                SetChanged("SelectedMember");
            }
        }

        private void OnItemPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            SetChanging(e.PropertyName);
        }

        [Browsable(false)]
        public override object TagObject
        {
            get
            {
                return m_TagArray;
            }
        }

        [Browsable(false)]
        public string LayoutValue
        {
            // Always reads null; assignments are discarded.
            get { return null; }
            set { }
        }

        public string GetAlarmsSettingsName()
        {
            // Derives the name from the array's sample element, and only when the array is not
            // empty. An ITag gives its AtomicName; a TagManager gives its first flat tag's name,
            // cut to the part after the first '/', e.g. "Motor/Speed" gives "Speed" and "A/B/C"
            // gives "B". Any other sample gives null.
            if (m_TagArray != null)
            {
                if (m_TagArray.Count > 0)
                {
                    object sample = m_TagArray.getSample();

                    ITag member = sample as ITag;

                    if (member != null)
                    {
                        return member.AtomicName;
                    }

                    TagManager group = sample as TagManager;

                    if (group != null)
                    {
                        var members = group.FlatTags;
                        if (members.Count > 0)
                        {
                            var name = members[0].Name.ValueString;

                            if (name.Contains('/'))
                            {
                                return name.Split('/')[1];
                            }

                            return name;
                        }
                    }
                }
            }

            return null;
        }

        public override Kernel.Messages.EditorReference GetEditorReference()
        {
            // The parent's name, or an empty string when there is no parent, is paired with the
            // array's atomic name.
            string name;

            if (m_TagArray.GetParent() != null)
                name = m_TagArray.GetParent().Name;
            else
                name = "";

            return new Kernel.Messages.TagEditorReference(name, m_TagArray.AtomicName, false);
        }

        public override string getIndex()
        {
            return "TagDimension.htm";
        }

        protected override void Dispose(bool disposing)
        {
            // A second call returns here without touching the fields again.
            if (_disposed)
                return;

            if (disposing)
            {
                // Handlers are removed before each object is disposed and the field cleared, so no
                // event reaches this object afterwards.
                if (m_sTagName != null)
                {
                    m_sTagName.UnregisterOnPropertyChanged(OnItemPropertyChanged);
                    m_sTagName.UnregisterOnPropertyChanging(OnItemPropertyChanging);
                    m_sTagName.Dispose();
                    m_sTagName = null;
                }

                if (m_oldProp != null)
                {
                    m_oldProp.UnregisterOnPropertyChanged(OnMemberPropertyChanged);
                    m_oldProp.UnregisterOnPropertyChanging(OnItemPropertyChanging);
                    m_oldProp.UnregisterOnUpdateProperty(OnMemberUpdateProperty);
                    m_oldProp.Dispose();
                    m_oldProp = null;
                }


                // The member list is disposed only when it is a different object from root.
                if (m_Members != null && m_Members != root)
                {
                    m_Members.Dispose();
                    m_Members = null;
                }

            }

            base.Dispose(disposing);
        }
    }
}
