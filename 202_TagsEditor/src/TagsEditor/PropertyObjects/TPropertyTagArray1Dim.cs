/*
 * Presents a one-dimensional tag array (Vector1Dim) as a property-grid object with a read-only tag
 * name, communication settings and a drop-down of array members. The member chosen in the
 * drop-down is turned into a child property when SelectedMember is read, and that child is cached
 * until the selected display name changes. Change, changing and update events from the name, the
 * communication settings and the current child are passed on as changes of this object. Dispose
 * unhooks the handlers that the constructor and SelectedMember registered and disposes the objects
 * this instance holds.
 */
using System;
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;
using Kernel.Alarm;
using System.ComponentModel;
using Editors.PropertyObjects;
using Microsoft.Windows.Controls.PropertyGrid.Attributes;
using Editors;
using ConfigSuite;
using ConfigSuite.AttributeHelper;

namespace TagsEditor.PropertyObjects
{
    /// <summary>
    /// Das Property stellt ein Tag mit Array Attributen dar.
    /// </summary>
    public class TPropertyTagArray1Dim : TProperty, ITPropertyWithMembers, ITagsSettings
    {
        /// <summary>
        /// The constructor registers changed and changing handlers on this object, so that a change
        /// of it is raised as "TagName".
        /// </summary>
        protected PropReadOnly m_sTagName;

        private PropCommDynamic m_CommDynamic;
        private TagViewModel m_MembersList;
        /// <summary>
        /// Passed to TView.getPropertyForTagObject when a child property is built, and decides
        /// whether the communication settings are hidden.
        /// </summary>
        private bool m_bIsUDT = true;


        /// <summary>
        /// Display name of the last selected member, together with the property built for it;
        /// SelectedMember returns m_oldProp unchanged while this name still matches.
        /// </summary>
        protected string m_nOldSelectedItem = "";
        protected TProperty m_oldProp = null;
        /// <summary>
        /// The array being edited; TagObject returns it.
        /// </summary>
        protected Vector1Dim m_TagArray = null;

        /// <summary>
        /// Name des Tags
        /// </summary>
        [AttributeTooltip("PropertyGrid_Tag_Name")]
        [AttributeDescription("Description_TagName")]
        [AttributeDisplayName("DisplayName_TagName")]
        [OrderCategory(AttributeHelper.CategoryIndex.Data)]
        [AttributeCategory("Category_Tag")]
        [OrderAttribute(0)]
        public virtual PropReadOnly TagName
        {
            get { return m_sTagName; }
            // Replaces the name object and raises "TagName" for the grid.
            set 
            {
                m_sTagName = value;
                SetChanged("TagName");
            }
        }

        /// <summary>
        /// Kommunikationeinstellungen
        /// </summary>
        [AttributeCategory("Category_Tag")]
        [OrderCategory(AttributeHelper.CategoryIndex.Data)]
        [OrderAttribute(1)]
        public PropCommDynamic DynURI
        {
            get { return m_CommDynamic; }
            set { m_CommDynamic = value; }
        }

        /// <summary>
        /// Liste der Tags, welche im DropDown aufgelistet werden
        /// </summary>
        [BrowsableAttribute(false)]
        public TagViewModel Members
        {
            // Null when the object was constructed with isRootTag set to false.
            get
            {
                return m_MembersList;
            }
        }


        /// <summary>
        /// Selektiertes Item aus der Drop-down Liste
        /// </summary>
        [ExpandableObject]
        [AttributeTooltip("PropertyGrid_Tag_SelectedMember")]
        [AttributeDescription("Description_SelectedMember")]
        [AttributeDisplayName("DisplayName_SelectedMember")]
        [AttributeCategory("Category_Tag")]
        [OrderCategory(AttributeHelper.CategoryIndex.Data)]
        public TProperty SelectedMember
        {
            get
            {
                // Without a drop-down selection, a view model named after the tag is used, so the
                // lookup falls back to the tag's own name.
                TagViewModel tagMembers = null;
                if (Members == null)
                    return null;

                tagMembers = Members.SelectedItem;
                if (tagMembers == null)
                    tagMembers = new TagViewModel(TagName.Text);

                TProperty query = null;
                object obj = null;
                obj = GetSelectedItem(tagMembers.DisplayName, TagObject);
                if (m_oldProp != null)
                {
                    // The cache check comes after the lookup, so the lookup runs on every read
                    // even when the cached property is returned.
                    if (m_nOldSelectedItem == tagMembers.DisplayName)
                    {
                        return m_oldProp;
                    }
                }

                // Returning here keeps the previous child, its handlers and the cached name
                // unchanged.
                if (obj == null)
                    return query;

                // The handlers move from the old child to the new one, so only the child now on
                // display reports changes to this object.
                if (m_oldProp != null)
                {
                    m_oldProp.UnregisterOnPropertyChanged(OnChildPropertyChanged);
                    m_oldProp.UnregisterOnPropertyChanging(OnPropertyChanging);
                    m_oldProp.UnregisterOnUpdateProperty(ChildUpdateProperty);
                }

                query = TView.getPropertyForTagObject(obj, m_bIsUDT);

                if (query != null)
                {
                    query.RegisterOnPropertyChanged(OnChildPropertyChanged);
                    query.RegisterOnPropertyChanging(OnPropertyChanging);
                    query.RegisterOnUpdateProperty(ChildUpdateProperty);
                }

                // The new property is cached even when it is null, so the next read with the same
                // display name returns that null.
                m_oldProp = query;
                m_nOldSelectedItem = tagMembers.DisplayName;
                return query;
            }
        }

        /// <summary>
        /// Ist Tag ein Datentyp
        /// </summary>
        [BrowsableAttribute(false)]
        public bool IsDataType
        {
            get
            {
                // Climbs to the topmost parent; for an array inside a structure inside tag manager
                // A, parentTag ends as A.
                TagManager parentTag = null;

                if (m_TagArray != null)
                {
                    parentTag = m_TagArray.GetParent();
                    while (parentTag != null && parentTag.GetParent() != null)
                    {
                        parentTag = parentTag.GetParent();
                    }
                }
                if (parentTag == null)
                {
                    return false;
                }

                // A parent with Version 0 is answered by its IsCreatingUdt flag instead of the UDT
                // table.
                if (parentTag.Version == 0)//IsCreatingUDT
                {
                    return parentTag.IsCreatingUdt;
                }

                if (parentTag.Name == null)
                {
                    return false;
                }

                if (TagManager.UDTs == null)
                {
                    return false;
                }

                // The lookup is case-insensitive only because the name is upper-cased; a parent
                // named "Motor" matches the key "MOTOR".
                return TagManager.UDTs.ContainsKey(parentTag.Name.ToUpper());
            }
        }

        /// <summary>
        /// Gibt ein Sample Tag zurück
        /// </summary>
        [BrowsableAttribute(false)]
        public ITypeString SampleTag
        {
            get
            {
                // Delegates to the array's getSample.
                return m_TagArray.getSample();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sTagName">Tag Name</param>
        /// <param name="tagArray">Feld(vector) aus dem das Property erstellt wird.</param>
        /// <param name="isUDT">checkt ob es ein UDT Tag ist</param>
        public TPropertyTagArray1Dim(string sTagName, Vector1Dim tagArray, bool isUDT, bool isRootTag = true)
        {
            // Communication settings are shown only for a DynamicVector that is not a UDT and has
            // a CommUri whose Server differs from ServerType.None; e.g. a non-UDT vector whose
            // Server is "None" gets them collapsed.
            m_TagArray = tagArray;
            m_sTagName = new PropReadOnly();
            m_sTagName.Text = sTagName;
            m_CommDynamic = new PropCommDynamic(tagArray as DynamicVector);
            m_bIsUDT = isUDT;
            if (tagArray is DynamicVector)
            {
                if (isUDT)
                {
                    m_CommDynamic.IsVisible = System.Windows.Visibility.Collapsed;
                }
                else if (((DynamicVector)tagArray).CommUri != null && ((DynamicVector)tagArray).CommUri.Server != ServerType.None.ToString())
                {
                    m_CommDynamic.IsVisible = System.Windows.Visibility.Visible;
                }
                else
                {
                    m_CommDynamic.IsVisible = System.Windows.Visibility.Collapsed;
                }

                // The handlers on the communication tag and its CommUri are removed again in
                // Dispose.
                m_CommDynamic.Tag.CommUri?.RegisterOnPropertyChanged(OnPropertyChanged);
                m_CommDynamic.Tag.RegisterOnPropertyChanged(OnPropertyChanged);
            }
            else
            {
                m_CommDynamic.IsVisible = System.Windows.Visibility.Collapsed;
            }

            m_sTagName.RegisterOnPropertyChanged(OnPropertyChanged);
            m_sTagName.RegisterOnPropertyChanging(OnPropertyChanging);

            m_CommDynamic.RegisterOnPropertyChanged(OnPropertyChanged);

            // Only root tags build the drop-down list; for the others Members stays null and
            // SelectedMember returns null.
            if (isRootTag)
            {
                m_MembersList = UpdateComboViewItems(TagObject, OnPropertyChanged);
            }
        }

        /// <summary>
        /// Sets the parent dirty
        /// </summary>
        /// <param name="e"></param>
        private void OnPropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            // Passes the property name on unchanged, so the parent sees the same name that the
            // child or the tag name raised.
            SetChanging(e.PropertyName);
        }

        /// <summary>
        /// calls SetChanged when Changed was called by child
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnChildPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Alarm settings changes are reported under their own name only; any other child
            // change raises "SelectedMember" first and then the child's own property name.
            if (e.PropertyName == "AlarmSettings")
            {
                SetChanged("AlarmSettings");
                return;
            }
            SetChanged("SelectedMember");
            SetChanged(e.PropertyName);
        }

        /// <summary>
        /// Reports this object instead of the child as updated and marks it changed, so listeners
        /// only see the array property.
        /// </summary>
        private void ChildUpdateProperty(TProperty prop)
        {
            OnUpdateProperty(this);
            Changed = true;
        }

        /// <summary>
        /// Property schon verändert
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Handlers are dispatched by sender: the name object, an entry of the member list, or
            // the communication tag; changes from any other sender raise nothing here.
            if (sender == m_sTagName)
            {
                SetChanged("TagName");
                return;
            }
            // A change on a drop-down entry means another member was selected, so the object is
            // flagged, updated and "SelectedMember" is re-read by the grid.
            if (sender is TagViewModel && Members.Contains(sender))
            {
                Changed = true;
                OnUpdateProperty(this);
                SetChanged("SelectedMember");
                return;
            }
            if (sender == m_CommDynamic.Tag)
            {
                SetChanged("CommDynamic");
            }
        }

        #region ITPropertyWithMember Member

        /// <summary>
        /// Gibt das Object zurück, welches bearbeitet wird
        /// </summary>
        [BrowsableAttribute(false)]
        public override object TagObject
        {
            get { return m_TagArray; }
        }

        #endregion

        #region IToInit Member

        /// <summary>
        /// Holds no layout; reads give null and writes are ignored.
        /// </summary>
        [BrowsableAttribute(false)]
        public string LayoutValue
        {
            get { return null; }
            set { }
        }
        #endregion

        #region ITagsSettings Member
        public void SelectAlarmsSettings()
        {
            // Only raises a change notification for "AlarmsSettings"; nothing is stored.
            SetChanged("AlarmsSettings");
        }

        /// <summary>
        /// Gibt den Namen der Alarm Settings Datei zurück.
        /// </summary>
        /// <returns></returns>
        public string GetAlarmsSettingsName()
        {
            object obj;
            TagManager manager;
            System.Collections.Generic.IList<ITag> flatTags;
            string alarmSettingsName;
            // A null or empty array has no sample, so there is no settings name.
            if (m_TagArray == null || m_TagArray.Count == 0)
            {
                return null;
            }

            obj = m_TagArray.getSample();
            if (obj is ITag)
            {
                // A sample that is a single tag gives its atomic name directly.
                return ((ITag)obj).AtomicName;
            }

            manager = obj as TagManager;
            if (manager != null)
            {
                flatTags = manager.FlatTags;

                if (flatTags.Count > 0)
                {
                    // A structured sample uses the name of its first flat tag; when that name
                    // holds a '/', the second segment is taken, e.g. "Pump/Speed" gives "Speed"
                    // and "A/B/C" gives "B".
                    alarmSettingsName = flatTags[0].Name.ValueString;
                    if (alarmSettingsName.Contains('/'))
                    {
                        alarmSettingsName = alarmSettingsName.Split('/')[1];
                    }
                    return alarmSettingsName;
                }
            }

            // Reached for a sample that is neither ITag nor TagManager, or a manager with no flat
            // tags.
            return null;
        }
        #endregion

        public override Kernel.Messages.EditorReference GetEditorReference()
        {
            string parent;
            // The parent name is empty for an array without a parent.
            if (m_TagArray != null && m_TagArray.GetParent() != null)
            {
                parent = m_TagArray.GetParent().Name;
            }
            else
            {
                parent = "";
            }
            return new Kernel.Messages.TagEditorReference(parent, m_TagArray.AtomicName, false);
        }

        public override string getIndex()
        {
            // Help page shown for this property.
            return "TagDimension.htm";
        }

        protected override void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls return without unregistering or disposing
            // again.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                if (m_sTagName != null)
                {
                    m_sTagName.UnregisterOnPropertyChanging(OnPropertyChanging);
                    m_sTagName.UnregisterOnPropertyChanged(OnPropertyChanged);
                    m_sTagName.Dispose();
                    m_sTagName = null;
                }
                // The member list is not disposed when it is the same object as root.
                if (m_MembersList != null && m_MembersList != root)
                {
                    m_MembersList.Dispose();
                    m_MembersList = null;
                }
                if (m_CommDynamic != null)
                {
                    m_CommDynamic.UnregisterOnPropertyChanged(OnPropertyChanged);
                    if (m_CommDynamic.Tag != null)
                    {
                        m_CommDynamic.Tag.UnregisterOnPropertyChanged(OnPropertyChanged);
                        m_CommDynamic.Tag.CommUri?.UnregisterOnPropertyChanged(OnPropertyChanged);
                    }
                    m_CommDynamic.Dispose();
                    m_CommDynamic = null;
                }
                // The cached child property was built through TView by this object, so it is
                // unhooked and disposed here together with the other objects.
                if (m_oldProp != null)
                {
                    m_oldProp.UnregisterOnPropertyChanging(OnPropertyChanging);
                    m_oldProp.UnregisterOnPropertyChanged(OnChildPropertyChanged);
                    m_oldProp.UnregisterOnUpdateProperty(ChildUpdateProperty);
                    m_oldProp.Dispose();
                    m_oldProp = null;
                }
            }

            base.Dispose(disposing);
        }
    }
}
