/*
 * Holds a multi-tag viewer's settings: the serialized data source path, start index, count and
 * column items, plus editor state that is not serialized. Screen tags come from a registered
 * handler that ScreenTagDic calls on each read, caching the result in m_sScreenTagDic. CanDrop
 * reads only that cached field, so screen tags are found only after ScreenTagDic has been read.
 * CanDrop resolves the data source's root tag, then compares the GetIndexes result of a new column
 * path with that of each existing column.
 */
using ConfigSuite.Internationalization;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using Kernel.Helpers;
using WPFHelpers.Collections;

namespace Graphics.Objects.Properties;

[DataContract(Name = nameof(GMultiTagViewer),
    Namespace = "Graphics.Objects.Properties")]
public partial class GMultiTagViewer : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, ICommonProperty, IDragDropProperty, IDisposable, ITooltip
{
    #region --------------------------------- Internal Fields ---------------------------------

    /// <summary>
    /// CanDrop clears this and _auxDynVec before calling GetIndexes, and reads both after each
    /// call.
    /// </summary>
    private bool hasDynVectorMember;
    private DynamicVector _auxDynVec;
    private bool _bIsSubscribed;
    private TreeView treeView1 = new();
    private GetScreenTagsHandler screenTagHandler;
    public int m_iSelectedTab = 0;
    private Dictionary<string, string> m_sScreenTagDic;
    private bool m_bInUndoRedo;
    private MultiTagViewerItem _selectedColumn;
    private string _screenTagType;
    private string m_sFileName;
    private int m_iSelectedIndex;
    private PropertyChangedEventHandler propertyChangedHandler;
    private PropertyChangingEventHandler propertyChangingHandler;
    private bool m_bIsCommonPropertyEqual = true;
    private bool m_bIsUserObjectChild;
    private bool m_bIsMoving;
    private ItemMovingHandler itemMovingHandler;
    private ItemMovingHandler itemMovedHandler;
    private bool disposed;

    #endregion

    #region --------------------------------- DataMembers ---------------------------------

    /// <summary>
    /// CanDrop cuts this path at the first '.' and then at the first '[' to find the root tag name.
    /// </summary>
    [DataMember(Name = "DataSource")] private string _dataSource = "";
    [DataMember(Name = "StartIndex")] private int _startIndex;
    [DataMember(Name = "Count")] private int _count = 1;
    [DataMember(Name = "UseCount")] private bool _useCount;
    [DataMember(Name = "DataSourceType")] private EnumLogicalExprItemReferenceType m_eDataSourceType;
    [DataMember(Name = "ColumnsFields")]
    private PHIObservableCollectionWpf<MultiTagViewerItem> _columnsFields = new ();
    [DataMember(Name = "HasError")] private bool m_bHasError;

    #endregion

    #region --------------------------------- Properties ---------------------------------

    [Browsable(false)]
    public string TooltipMTVConfig => ConfigSuite.ProjectSettings.ProjectSettingsHandler.ShowTooltip? StringTable.PropertyGrid_Config_MTVConfig:null; 

    /// <summary>
    /// Kept private so handlers are added only through RegisterOnGetScreenTag and removed only
    /// through UnregisterOnGetScreenTag.
    /// </summary>
    private event GetScreenTagsHandler GetScreenTagsDicEvent
    {
        add { screenTagHandler += value; }
        remove { screenTagHandler -= value; }
    }
    public void RegisterOnGetScreenTag(GetScreenTagsHandler handler)
    {
        // The subscription on the next line runs whether or not a handler is already registered;
        // this removal only drops an earlier subscription of the same method, so it is not stacked
        // twice.
        if (screenTagHandler != null) UnregisterOnGetScreenTag(handler);
            GetScreenTagsDicEvent += handler;
    }
    public void UnregisterOnGetScreenTag(GetScreenTagsHandler handler)
    {
        if (screenTagHandler == null) return;
        foreach (var del in screenTagHandler.GetInvocationList())
        {
            // The match checks the method alone; the removal that follows uses normal delegate
            // equality.
            if (del.Method == handler.Method)
            {
                GetScreenTagsDicEvent -= handler;
                return;
            }
        }
    }

    #region Tag Manager
    public Dictionary<string, string> ScreenTagDic
    {
        get
        {
            if (screenTagHandler != null)
            {
                // With several handlers subscribed, the invocation returns the last handler's
                // dictionary. With none, the previous cached value, possibly null, is returned.
                m_sScreenTagDic = screenTagHandler();
            }

            return m_sScreenTagDic;
        }
    }
    public bool InUndoRedo
    {
        get => m_bInUndoRedo;
        set
        {
            // Each column item gets the same flag.
            m_bInUndoRedo = value;
            foreach (var n in ColumnsFields)
            {
                n.InUndoRedo = m_bInUndoRedo;
            }
        }
    }
    public List<object> ToLog { get; internal set; } = new();
    #endregion

    #endregion

    public GMultiTagViewer()
    {
        _selectedColumn = new ();
        SetNotificationChanges(false);
    }


    public int SelectedTab
    {
        get { return m_iSelectedTab; }
        set { m_iSelectedTab = value; }
    }

    /// <summary>
    /// Check if a new item can be added to DataSource by dropping on Designer
    /// </summary>
    public bool CanDrop(MultiTagViewerItem newItem)
    {
        ITypeString tag = default;
        string[] tagAndIndexes = default;
        int[] theirIndexes = default;
        hasDynVectorMember = false;
        _auxDynVec = null;
        string tagStr = DataSource;
        // For example, "Tank[2].Level" becomes "Tank[2]", then "Tank", which is looked up as
        // "TANK".
        if (tagStr.Contains('.'))
            tagStr = tagStr.Split('.')[0];
        if (tagStr.Contains('['))
            tagStr = tagStr.Split('[')[0];
        if (TagManager.TagsMap.ContainsKey(tagStr.ToUpper()))
            tag = TagManager.TagsMap[tagStr.ToUpper()] as ITypeString;
        else if (m_sScreenTagDic != null)
        {
            // Before checking if the new path corresponds to a DynVector check if it is an screen tag
            if (m_sScreenTagDic.ContainsKey(tagStr.StartsWith("#") ? tagStr.Substring(1) : tagStr))
            {
                // A leading '#' is stripped before the lookup, so "#Pump" and "Pump" hit the same
                // key. The mapped value is passed to TagManager.GetManager.
                tag = TagManager.GetManager(m_sScreenTagDic[tagStr.StartsWith("#") ? tagStr.Substring(1) : tagStr], true);
            }
        }

        // An unresolved root tag puts no limit on the drop.
        if (tag is null)
        {
            return true;
        }

        // For example, DataSource "Tank[2]" and Header "Level" give ["Tank[2]", "Level"].
        tagAndIndexes = (DataSource + "." + newItem.Header).Split('.');

        int[] newDynVectorIndex = GetIndexes(tag, tagAndIndexes);
        // A negative first entry accepts the drop without checking the existing columns.
        if (newDynVectorIndex[0] < 0)
        {
            return true;
        }
        // We check if the parent item is a dynamic vector
        DynamicVector dynVec = _auxDynVec;


        // The first column whose indexes differ rejects the drop. An empty collection accepts it.
        foreach (var m in ColumnsFields)
        {
            tagAndIndexes = (DataSource + "." + m.InternalPath).Split('.');

            theirIndexes = GetIndexes(tag, tagAndIndexes);

            // Once a dynamic-vector member is flagged, a column that leaves a different _auxDynVec
            // than the new item did is rejected.
            if (hasDynVectorMember && dynVec != _auxDynVec)
            {
                return false;
            }
            // Exactly four entries are compared, so both arrays must hold at least four.
            if ((newDynVectorIndex[0] == theirIndexes[0]) && (newDynVectorIndex[1] == theirIndexes[1]) && (newDynVectorIndex[2] == theirIndexes[2]) && (newDynVectorIndex[3] == theirIndexes[3]))
            {
                continue;
            }
            else
                return false;
        }
        return true;
    }
}
