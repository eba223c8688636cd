/*
 * Holds the bindable properties of a multi-tag viewer and turns its data source into a tree of tag
 * members. Setters announce edits through SetChanging and SetChanged, and most of them skip the
 * "changing" notice while InUndoRedo is set. UpdateFromDataSource first tries to resolve the
 * source as a general tag. It then clears treeView1 and passes the result to AddTagToTreeView. If
 * no tag was found there, AddTagToTreeView tries a screen-tag lookup instead. It records which
 * kind of reference was found in DataSourceType, and that value is copied down to every column.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Printing;
using System.Windows.Controls;
using System.Linq;
using System.Xml.Serialization;
using WPFHelpers.Collections;
using Kernel.Helpers;
using Kernel.Tag;
using Kernel.Messages;
using Kernel.Logic;
using Kernel;
using WPFHelpers;
using WPFHelpers.Converters;
using WPFHelpers.Controls;
using ConfigSuite.Internationalization;
using System.Web;
using static System.Net.Mime.MediaTypeNames;
using System.Windows.Controls.Primitives;
using System.Reflection;
using System.Transactions;
using System.Security.RightsManagement;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.Design.Behavior;
using Graphics.Objects.ItemObjects;
using DynamicExpresso;
using ConfigSuite.ProjectSettings;

namespace Graphics.Objects.Properties
{
    public partial class GMultiTagViewer : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, ICommonProperty, IDragDropProperty, IDisposable, ITooltip
    {

#region Properties
        public bool UseCount
        {
            get { return _useCount; }
            set
            {
                if (_useCount != value)
                {
                    if (!InUndoRedo)
                        SetChanging("UseCount");
                    _useCount = value;
                }
                // SetChanged is raised even when the value is unchanged, while SetChanging only
                // comes before a real change.
                SetChanged("UseCount");
            }
        }
        public string SelectedHeader
        {
            // Reads and writes the header of the selected column directly, so SelectedColumn must
            // be set first.
            get { return SelectedColumn.Header; }
            set
            {
                SelectedColumn.Header = value;
            }
        }
        public MultiTagViewerItem SelectedColumn
        {
            get { return _selectedColumn; }
            set
            {
                _selectedColumn = value;
                // GroupBoxVisibility and Visibility are computed from SelectedColumn, so they are
                // notified here as well.
                SetChanged("SelectedColumn");
                SetChanged("GroupBoxVisibility");
                SetChanged("Visibility");
            }
        }

        public Visibility Visibility
        {
            get
            {
                // The column editor is hidden when no column is selected or when the selected
                // column shows an image or a button.
                if (SelectedColumn==null || 
                    (SelectedColumn.GraphicObject is GItemImage) || 
                    (SelectedColumn.GraphicObject is GItemButton))
                    return Visibility.Hidden;
                return Visibility.Visible;
            }
        }
        public PHIObservableCollectionWpf<MultiTagViewerItem> ColumnsFields
        {
            get
            {
                return _columnsFields;
            }
            set
            {
                // Replaces the reference only when the contents differ, and it registers no item
                // handlers, unlike SetColumnsFields.
                if (!IsColumnsFieldsEqual(value))
                {
                    _columnsFields = value;
                    SetChanged("ColumnsFields");
                }
            }
        }

        public EnumLogicalExprItemReferenceType DataSourceType
        {
            get { return m_eDataSourceType; }
            private set
            {
                if (m_eDataSourceType != value)
                {
                    m_eDataSourceType = value;

                    // Each column gets the same reference type, so the columns stay consistent
                    // with the viewer's source.
                    for (int i = 0; i < _columnsFields.Count; ++i)
                        _columnsFields[i].DataSourceType = m_eDataSourceType;
                }
            }
        }
        public string SelectedScreenTagType
        {
            set
            {
                _screenTagType = value;
            }
            get
            {
                return _screenTagType;
            }
        }
        public Visibility GroupBoxVisibility
        {
            get
            {
                if (SelectedColumn != null)
                    return Visibility.Visible;
                return Visibility.Hidden;
            }

        }

        public bool AllowColumnConfig
        {
            get
            {
                // True as soon as at least one column exists.
                if (ColumnsFields.Count != 0)
                    return true;
                return false;
            }
        }
        public string FileName
        {
            get { return m_sFileName; }
            set { m_sFileName = value; }
        }
        public int SelectedIndex
        {
            get
            {
                return m_iSelectedIndex;
            }
            set
            {
                m_iSelectedIndex = value;
                SetChanged("SelectedIndex");
            }
        }
#endregion

#region Methods

        public void SetColumnsFields(PHIObservableCollectionWpf<MultiTagViewerItem> collection)
        {
            if (!IsColumnsFieldsEqual(collection))
            {
                if (!InUndoRedo)
                    SetChanging("ColumnsFields");
                // The index is saved before the collection is replaced and is set again
                // afterwards, which also raises its change notice.
                int selectedIndex = SelectedIndex;
                ColumnsFields.SetCollection(collection);
                foreach (MultiTagViewerItem it in _columnsFields)
                {
                    it.RegisterOnPropertyChanged(item_PropertyChanged);
                    // Changing handlers are attached only when _bIsSubscribed is false. Each item
                    // is also given that flag through SetNotificationChanges.
                    if (!_bIsSubscribed)
                        it.RegisterOnPropertyChanging(item_PropertyChanging);
                    it.SetNotificationChanges(_bIsSubscribed);
                }
                SelectedIndex = selectedIndex;
                SetChanged("ColumnsFields");
            }
        }
        public bool IsColumnsFieldsEqual(PHIObservableCollectionWpf<MultiTagViewerItem> oFiels)
        {
            // The comparison depends on order and uses CompareTo on each pair. The same items in a
            // different order count as not equal.
            if (oFiels.Count != ColumnsFields.Count)
                return false;
            for (int i = 0; i < oFiels.Count; ++i)
            {
                if (oFiels[i].CompareTo(ColumnsFields[i]) != 0)
                    return false;
            }
            return true;
        }

        public ItemCollection TagProperties
        {
            get { return treeView1.Items; }
        }
        public void UpdateFromDataSource()
        {
            try
            {
                string sOriginalTag = DataSource;
                object oTag = null;

                string sTextTag = sOriginalTag;
                // A name without the prefix gets one: "Tank1" becomes "@Tank1", while "@Tank1" is
                // kept as it is.
                if (!sTextTag.StartsWith("@"))
                    sTextTag = string.Concat("@", sTextTag);

                VectorGeneralTagEnumerator eVectorTags = new VectorGeneralTagEnumerator(sTextTag, m_sScreenTagDic);
                // A lookup happens only when the first vector element is valid and the general
                // parse reports NoError. FindTag runs on an enumerator built without the
                // screen-tag dictionary.
                if (eVectorTags.MoveNext() && eVectorTags.Current.IsValid)
                {
                    GeneralTagEnumerator e = new GeneralTagEnumerator(sTextTag, m_sScreenTagDic);
                    if (e.MoveNext() && e.Current.ErrorCode.Key == EnumTagStringErrors.NoError)
                    {
                        GeneralTagEnumerator etagerror = new GeneralTagEnumerator(sTextTag, null);
                        oTag = etagerror.FindTag(e.Current);
                        etagerror.Dispose();
                    }
                    e.Dispose();
                }

                // The tree is cleared even when no tag was found. AddTagToTreeView receives the
                // original string, not the "@" form.
                treeView1.Items.Clear();
                AddTagToTreeView(ref sOriginalTag, ref oTag);

                eVectorTags.Dispose();
            }
            catch { }
        }


        private void AddTagToTreeView(ref string sTag, ref object oTag)
        {
            // Starts at None, so a source that resolves neither way leaves None.
            DataSourceType = EnumLogicalExprItemReferenceType.None;

            if (oTag != null)
            {
                // For a vector, the members of its sample element are shown instead of the vector
                // itself.
                if (oTag is AbstractVector)
                    AddTagMembersToTreeView(((AbstractVector)oTag).getSample(), null);
                else
                    AddTagMembersToTreeView(oTag, null);

                DataSourceType = EnumLogicalExprItemReferenceType.Tag;
                return;
            }

            string sPeopleString = sTag;
            // Screen-tag validation needs a "#" prefix, but GetMember is given the name without
            // it.
            if (!sPeopleString.StartsWith("#"))
                sPeopleString = string.Concat("#", sTag);

            using (ScreenTagEnumerator e = new ScreenTagEnumerator(sPeopleString))
            {
                if (e.MoveNext() && e.Current.IsValid(ScreenTagDic))
                {
                    if (sTag.StartsWith("#"))
                        sTag = sTag.Substring(1);

                    // When a member is found, the recursive call takes the non-null branch and
                    // sets DataSourceType to Tag. Control then comes back here, and the line below
                    // overwrites it with ScreenTag.
                    oTag = ScreenTagEnumerator.GetMember(sTag, m_sScreenTagDic);
                    if (oTag == null)
                    {
                        // A valid screen tag whose member cannot be resolved is logged as a
                        // warning tagged with FileName. DataSourceType still becomes ScreenTag.
                        string sErrorMsg = string.Format(StringTable.MTV_WrongStructure, sTag);
                        MessageData msgData = new MessageData(sErrorMsg, FileName);
                        Logger.Log(LogLevel.MessageSeverity.Warning, msgData);
                    }
                    else
                        AddTagToTreeView(ref sTag, ref oTag);

                    DataSourceType = EnumLogicalExprItemReferenceType.ScreenTag;
                }
            }
        }

#endregion
    }
}
