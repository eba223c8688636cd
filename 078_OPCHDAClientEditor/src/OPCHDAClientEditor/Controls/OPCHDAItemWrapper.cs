/*
 * Exposes one OPC HDA item's settings as bindable properties: tag, item, start and end times, item
 * type, value count, resample interval, bounds and sync mode. Each property reads and writes the
 * OPCHDAItemProperties object selected by an item allocator. Most setters ignore null or unchanged
 * values, raise PropertyChanging before the write so the owning view can push an undo memento, and
 * raise PropertyChanged afterwards, which marks the view's document dirty. Start and end times
 * each have a mode index (0 for a DateTime, 1 for free text, other values for a "now" string) and
 * a display string, and the time setters keep the two in step. A tag rename is refused when a list
 * entry already uses that tag, and changing the item rewrites the communication URI of the
 * matching tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Controls;
using OPCHDAClientEditor.OPCHDAKernel;
using WPFHelpers;
using WPFHelpers.Controls;
using WPFHelpers.DataVirtualization;

namespace OPCHDAClientEditor.Controls;

/// <summary>
/// Every property casts itemAllocator.Selected to OPCHDAItemProperties with "as", so if Selected is
/// any other type the cast yields null and the access throws NullReferenceException.
/// </summary>
public class OPCHDAItemWrapper : INotifyPropertyChanged
{
    /// <summary>
    /// Backing delegate for OnCloneHDAItem. CloneHDAItem invokes it with this wrapper and the item
    /// that was cloned.
    /// </summary>
    private CloneHDAItemDelegate cloneHDAItem;
    private bool isNew;
    private OPCHDAView hdaView;
    /// <summary>
    /// A single static factory is shared by all wrappers. Each constructor that does not receive
    /// data asks it for a fresh item.
    /// </summary>
    private static OPCHDAFactory factory = new OPCHDAFactory();
    /// <summary>
    /// Selected on this allocator is the properties object behind every property here.
    /// </summary>
    private IItemAllocator itemAllocator;
    /// <summary>
    /// Tag held just before the most recent accepted rename.
    /// </summary>
    private string oldTag;
    /// <summary>
    /// While true, ProcessPropertyChanging skips pushing undo mementos.
    /// </summary>
    private bool suspendMemento;
    /// <summary>
    /// Raw display strings for the time columns. The StartTimeValue and EndTimeValue getters
    /// reformat them when they parse as dates.
    /// </summary>
    private string startTimeValue;
    private string endTimeValue;
    public string[] syncList;
    private PropertyChangedEventHandler propertyChanged;
    private PropertyChangingEventHandler propertyChanging;
    /// <summary>
    /// Position of this entry in the view's list box. The Tag setter uses it to find the row's text
    /// box.
    /// </summary>
    private int index;
    private bool isCloned;
    private bool isCloning;
    /// <summary>
    /// Clone produced by CloneHDAItem. It stays null until a clone succeeds.
    /// </summary>
    private object itemObject;

    /// <summary>
    /// Handlers are added and removed with a compare-exchange loop. A new delegate list is built
    /// from a snapshot and is stored only if the field still holds that snapshot; otherwise the
    /// loop retries, so a concurrent subscribe or unsubscribe is not lost.
    /// </summary>
    public event CloneHDAItemDelegate OnCloneHDAItem
    {
        add
        {
            CloneHDAItemDelegate current = this.cloneHDAItem;
            CloneHDAItemDelegate previous;
            do
            {
                previous = current;
                CloneHDAItemDelegate combined = (CloneHDAItemDelegate)Delegate.Combine(previous, value);
                current = Interlocked.CompareExchange(ref this.cloneHDAItem, combined, previous);
            }
            while (current != previous);
        }
        remove
        {
            CloneHDAItemDelegate current = this.cloneHDAItem;
            CloneHDAItemDelegate previous;
            do
            {
                previous = current;
                CloneHDAItemDelegate reduced = (CloneHDAItemDelegate)Delegate.Remove(previous, value);
                current = Interlocked.CompareExchange(ref this.cloneHDAItem, reduced, previous);
            }
            while (current != previous);
        }
    }

    /// <summary>
    /// Creates a new, unsaved item from the factory. Index stays 0, View stays null and the time
    /// display strings stay unset. A property change before View is assigned throws, because
    /// ProcessPropertyChanged dereferences hdaView.
    /// </summary>
    public OPCHDAItemWrapper()
    {
        syncList = new string[2];
        itemAllocator = new ItemAllocator<IOPCHDAItem>(factory.Create());
        isNew = true;
        StartList();
        SubscribeEvents();
    }

    /// <summary>
    /// Same as the parameterless constructor, but it records the view and sets Index to -1, meaning
    /// the entry has no row yet.
    /// </summary>
    public OPCHDAItemWrapper(OPCHDAView view)
    {
        syncList = new string[2];
        itemAllocator = new ItemAllocator<IOPCHDAItem>(factory.Create());
        isNew = true;
        hdaView = view;
        index = -1;
        StartList();
        SubscribeEvents();
    }

    /// <summary>
    /// Wraps existing item data. hdaView must be assigned before the Update calls, because they can
    /// run the date and index setters, which use hdaView.InUndoRedo and View.STIndex. Those setters
    /// run before SubscribeEvents, so loading pushes no mementos.
    /// </summary>
    public OPCHDAItemWrapper(object data, OPCHDAView view)
    {
        syncList = new string[2];
        hdaView = view;
        itemAllocator = new ItemAllocator<IOPCHDAItem>(data);
        UpdateStartTimeValue((itemAllocator.Selected as OPCHDAItemProperties).StartTimeIndex);
        UpdateEndTimeValue((itemAllocator.Selected as OPCHDAItemProperties).EndTimeIndex);
        // Changes reported by the allocator itself also mark the document dirty.
        itemAllocator.PropertyChanged += ProcessPropertyChanged;
        isNew = false;
        StartList();
        SubscribeEvents();
    }

    /// <summary>
    /// Runs the loading constructor, then records whether the item is already a clone. When it is,
    /// ItemObject never clones again. SubscribeEvents runs once, inside the chained constructor,
    /// and the second StartList rewrites the same two values.
    /// </summary>
    public OPCHDAItemWrapper(OPCHDAView view, object item, bool bCloned)
        : this(item, view)
    {
        IsCloned = bCloned;
        StartList();
    }

    public IItemAllocator ItemAllocator => itemAllocator;

    public bool IsNew
    {
        get
        {
            return isNew;
        }
        set
        {
            isNew = value;
        }
    }

    public OPCHDAView View
    {
        get
        {
            return hdaView;
        }
        set
        {
            hdaView = value;
        }
    }

    public string Tag
    {
        get
        {
            return (itemAllocator.Selected as OPCHDAItemProperties).Tag;
        }
        // The setter accepts a rename only if it differs from the current tag after an optional
        // leading '@' is removed, and only if no list entry uses it.
        set
        {
            if (value == null)
            {
                return;
            }
            if (value == (itemAllocator.Selected as OPCHDAItemProperties).Tag)
            {
                return;
            }
            // A leading '@' is dropped before comparing. For example, with the current tag
            // "Pump1", the value "@Pump1" becomes "Pump1" and is ignored.
            if (value.StartsWith('@'.ToString()))
            {
                value = value.Substring(1);
                if (value == (itemAllocator.Selected as OPCHDAItemProperties).Tag)
                {
                    return;
                }
            }
            // On a duplicate, the text box in the row at Index is set back to the current Tag, so
            // the edit is reverted on screen. An Index outside the list's rows throws here.
            if (IsTagInUse(value))
            {
                WPFHelper.FindVisualChild<PhiTextBox>(WPFHelper.FindAllVisualChild<ListBoxItem>(hdaView.OPCHDAList)[Index]).Valor = Tag;
                return;
            }
            // Raised before the write, so the memento handler runs while the wrapper still holds
            // the old tag.
            OnPropertyChanging("Tag");
            oldTag = (itemAllocator.Selected as OPCHDAItemProperties).Tag;
            // OldTag keeps the first tag that existed before any rename. For example, after
            // renaming A to B and then B to C, OldTag is A and oldTag is B.
            if (string.IsNullOrEmpty((itemAllocator.Selected as OPCHDAItemProperties).OldTag))
            {
                (itemAllocator.Selected as OPCHDAItemProperties).OldTag = oldTag;
            }
            (itemAllocator.Selected as OPCHDAItemProperties).Tag = value;
            OnPropertyChanged("Tag");
        }
    }

    /// <summary>
    /// Compares both the full tag and the tag without a trailing "[...]" suffix against every
    /// non-empty tag in View.Items, ignoring case. On the first match it shows a message box.
    /// </summary>
    private bool IsTagInUse(string tag)
    {
        string baseTag = tag;
        // For example, "Flow[3]" gives the base "Flow". A tag that ends in "]" but has no "["
        // keeps its full text as the base.
        int bracketIndex = tag.LastIndexOf("[");
        if (baseTag.EndsWith("]") && bracketIndex >= 0)
        {
            baseTag = baseTag.Substring(0, bracketIndex);
        }
        int count = 0;
        foreach (DataWrapper<OPCHDAItemWrapper> item in View.Items)
        {
            if (string.IsNullOrEmpty(item.Data.Tag))
            {
                continue;
            }
            if (tag.ToUpper() == item.Data.Tag.ToUpper() || baseTag.ToUpper() == item.Data.Tag.ToUpper())
            {
                count++;
            }
            // Because the check sits inside the loop, the method returns at the first match, so
            // the message box appears at most once per call.
            if (count > 0)
            {
                WPFHelpers.Dialogs.CustomMessageBox.Show(System.Windows.Application.Current.MainWindow, string.Format("The tag {0} is already in use", tag));
                return true;
            }
        }
        return false;
    }

    public string Item
    {
        get
        {
            return (itemAllocator.Selected as OPCHDAItemProperties).Item;
        }
        set
        {
            // Stores the new item string, then points the tag's communication value at this
            // document group, the OPC HDA server type and the new item.
            if (value == null || value == (itemAllocator.Selected as OPCHDAItemProperties).Item)
            {
                return;
            }
            OnPropertyChanging("Item");
            (itemAllocator.Selected as OPCHDAItemProperties).Item = value;
            OnPropertyChanged("Item");
            // ItemHda is derived from Item, so bound views of it are refreshed too.
            OnPropertyChanged("ItemHda");
            // Looks up the tag by name with the '@' prefix, and uses only the first match.
            Kernel.Tag.TagEnumerator tags = new Kernel.Tag.GeneralTagEnumerator("@" + Tag, null);
            if (tags.MoveNext())
            {
                Kernel.Tag.TagManager manager = Kernel.Tag.TagManager.GetManagerFromTagName(tags.Current.MainTag);
                // When no manager owns the main tag, the item is still changed but no
                // communication URI is written.
                if (manager is null)
                {
                    return;
                }
                Kernel.Tag.ITag tag = manager.GetTag(Tag, false);
                // The URI starts empty and is filled field by field. Its Uri string is then stored
                // as the tag's communication value.
                Kernel.Helpers.ICommURI uri = new Kernel.Helpers.CommURI("");
                uri.Group = hdaView.m_OPCHDADocument.Name;
                uri.Server = Kernel.Helpers.ServerType.OpcHDA.ToString();
                uri.Item = Item;
                tag.Comm.Value = uri.Uri;
                uri.Dispose();
            }
            tags.Dispose();
        }
    }

    public string ItemHda
    {
        get
        {
            // Element 0 of Item, split on '-'.
            return Kernel.Helpers.StringLine.GetElement(Item, 0, '-');
        }
        set
        {
            if (value != null && value != Kernel.Helpers.StringLine.GetElement(Item, 0, '-'))
            {
                // Goes through the Item setter, so the memento, the notifications and the tag URI
                // update all run.
                Item = Kernel.Helpers.StringLine.SetElement(Item, 0, value, '-');
            }
        }
    }

    public string StartTime
    {
        get
        {
            return (itemAllocator.Selected as OPCHDAItemProperties).StartTime;
        }
        // Assigning a free-text start time switches the start mode to 1.
        set
        {
            if (value == null)
            {
                return;
            }
            if (value == (itemAllocator.Selected as OPCHDAItemProperties).StartTime)
            {
                return;
            }
            OnPropertyChanging("StartTime");
            (itemAllocator.Selected as OPCHDAItemProperties).StartTime = value;
            // While InUndoRedo is true, a nested StartTimeDate assignment (from
            // UpdateStartTimeValue) raises no PropertyChanging, so the edit pushes only the
            // StartTime memento.
            hdaView.InUndoRedo = true;
            StartTimeValue = value;
            // StartTimeIndex raises PropertyChanging only for value 2, so this switch adds no
            // memento of its own.
            if (StartTimeIndex != 1)
            {
                StartTimeIndex = 1;
            }
            hdaView.InUndoRedo = false;
            OnPropertyChanged("StartTime");
        }
    }

    public string EndTime
    {
        get
        {
            return (itemAllocator.Selected as OPCHDAItemProperties).EndTime;
        }
        set
        {
            if (value == null)
            {
                return;
            }
            if (value == (itemAllocator.Selected as OPCHDAItemProperties).EndTime)
            {
                return;
            }
            OnPropertyChanging("EndTime");
            (itemAllocator.Selected as OPCHDAItemProperties).EndTime = value;
            hdaView.InUndoRedo = true;
            EndTimeValue = value;
            if (EndTimeIndex != 1)
            {
                EndTimeIndex = 1;
            }
            hdaView.InUndoRedo = false;
            OnPropertyChanged("EndTime");
        }
    }

    public DateTime StartTimeDate
    {
        get
        {
            return (itemAllocator.Selected as OPCHDAItemProperties).StartTimeDate;
        }
        set
        {
            // Dates are compared by their ToString text. Differences that the text does not show,
            // such as milliseconds under the default format, count as no change.
            if (!(value.ToString() != (itemAllocator.Selected as OPCHDAItemProperties).StartTimeDate.ToString()))
            {
                return;
            }
            // Inside a time setter or an undo/redo, InUndoRedo is true and no memento is pushed
            // for this nested change.
            if (!hdaView.InUndoRedo)
            {
                OnPropertyChanging("StartTimeDate");
            }
            (itemAllocator.Selected as OPCHDAItemProperties).StartTimeDate = value;
            // Assigning a date switches the start mode to 0 and shows the date as the display
            // string.
            hdaView.InUndoRedo = true;
            StartTimeValue = value.ToString();
            if (StartTimeIndex != 0)
            {
                StartTimeIndex = 0;
            }
            hdaView.InUndoRedo = false;
            OnPropertyChanged("StartTimeDate");
        }
    }

    public DateTime EndTimeDate
    {
        get
        {
            return (itemAllocator.Selected as OPCHDAItemProperties).EndTimeDate;
        }
        set
        {
            if (!(value.ToString() != (itemAllocator.Selected as OPCHDAItemProperties).EndTimeDate.ToString()))
            {
                return;
            }
            if (!hdaView.InUndoRedo)
            {
                OnPropertyChanging("EndTimeDate");
            }
            (itemAllocator.Selected as OPCHDAItemProperties).EndTimeDate = value;
            hdaView.InUndoRedo = true;
            EndTimeValue = value.ToString();
            if (EndTimeIndex != 0)
            {
                EndTimeIndex = 0;
            }
            hdaView.InUndoRedo = false;
            OnPropertyChanged("EndTimeDate");
        }
    }

    /// <summary>
    /// Start mode: 0 means StartTimeDate, 1 means StartTime, and any other value means the "now"
    /// text. Each change is copied to View.STIndex and refreshes StartTimeValue.
    /// </summary>
    public int StartTimeIndex
    {
        get
        {
            return (itemAllocator.Selected as OPCHDAItemProperties).StartTimeIndex;
        }
        set
        {
            if (value == (itemAllocator.Selected as OPCHDAItemProperties).StartTimeIndex)
            {
                return;
            }
            // Only a switch to mode 2 records a memento here. Switches to 0 or 1 come from the
            // date or text setters, which have already raised PropertyChanging.
            if (value == 2)
            {
                OnPropertyChanging("StartTimeIndex");
            }
            (itemAllocator.Selected as OPCHDAItemProperties).StartTimeIndex = value;
            View.STIndex = (itemAllocator.Selected as OPCHDAItemProperties).StartTimeIndex;
            UpdateStartTimeValue(value);
            OnPropertyChanged("StartTimeIndex");
        }
    }

    public int EndTimeIndex
    {
        get
        {
            return (itemAllocator.Selected as OPCHDAItemProperties).EndTimeIndex;
        }
        set
        {
            if (value == (itemAllocator.Selected as OPCHDAItemProperties).EndTimeIndex)
            {
                return;
            }
            if (value == 2)
            {
                OnPropertyChanging("EndTimeIndex");
            }
            (itemAllocator.Selected as OPCHDAItemProperties).EndTimeIndex = value;
            View.ETIndex = (itemAllocator.Selected as OPCHDAItemProperties).EndTimeIndex;
            UpdateEndTimeValue(value);
            OnPropertyChanged("EndTimeIndex");
        }
    }

    /// <summary>
    /// A stored value that starts with a digit and parses as a DateTime is reformatted with the
    /// project's date-time format. Other text, such as the "now" string, is returned unchanged, and
    /// null or empty gives "".
    /// </summary>
    public string StartTimeValue
    {
        get
        {
            if (!string.IsNullOrEmpty(startTimeValue))
            {
                if (char.IsNumber(startTimeValue[0]) && DateTime.TryParse(startTimeValue, out DateTime date))
                {
                    return date.ToString(ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateTimeFormatWithSeparator);
                }
                return startTimeValue;
            }
            return "";
        }
        set
        {
            // Stores the raw string and raises only PropertyChanged, so display updates never push
            // mementos.
            startTimeValue = value;
            OnPropertyChanged("StartTimeValue");
        }
    }

    public string EndTimeValue
    {
        get
        {
            if (!string.IsNullOrEmpty(endTimeValue))
            {
                if (char.IsNumber(endTimeValue[0]) && DateTime.TryParse(endTimeValue, out DateTime date))
                {
                    return date.ToString(ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateTimeFormatWithSeparator);
                }
                return endTimeValue;
            }
            return "";
        }
        set
        {
            endTimeValue = value;
            OnPropertyChanged("EndTimeValue");
        }
    }

    /// <summary>
    /// Chooses the start display string for a mode. 0 formats StartTimeDate, 1 copies StartTime,
    /// and any other value, including negative ones, uses the "now" text.
    /// </summary>
    private void UpdateStartTimeValue(int timeIndex)
    {
        DateTime date = StartTimeDate;
        // A start date still at the DateTime default value is first replaced with a new
        // DateTimeConfig value, so mode 0 never shows the empty date. That call runs the
        // StartTimeDate setter and can switch the mode to 0.
        if (date == DateTime.MinValue)
        {
            StartTimeDate = new Editors.Controls.DateTimeConfig().DateTime;
        }
        if (timeIndex == 0)
        {
            date = StartTimeDate;
            StartTimeValue = date.ToString();
        }
        else if (timeIndex == 1)
        {
            StartTimeValue = StartTime;
        }
        else
        {
            StartTimeValue = ConfigSuite.Internationalization.StringTable.AlamDatesNow;
        }
    }

    /// <summary>
    /// Mirror of UpdateStartTimeValue for the end time, using EndTimeDate, EndTime and the same
    /// "now" text.
    /// </summary>
    private void UpdateEndTimeValue(int timeIndex)
    {
        DateTime date = EndTimeDate;
        // An end date still at the DateTime default value is first replaced with a new
        // DateTimeConfig value. That call runs the EndTimeDate setter and can switch the mode to
        // 0.
        if (date == DateTime.MinValue)
        {
            EndTimeDate = new Editors.Controls.DateTimeConfig().DateTime;
        }
        if (timeIndex == 0)
        {
            date = EndTimeDate;
            EndTimeValue = date.ToString();
        }
        else if (timeIndex == 1)
        {
            EndTimeValue = EndTime;
        }
        else
        {
            EndTimeValue = ConfigSuite.Internationalization.StringTable.AlamDatesNow;
        }
    }

    /// <summary>
    /// A null item type becomes "Raw" on first read. This write raises no events, so it neither
    /// marks the document dirty nor records a memento.
    /// </summary>
    public string ItemType
    {
        get
        {
            if ((itemAllocator.Selected as OPCHDAItemProperties).ItemType == null)
            {
                (itemAllocator.Selected as OPCHDAItemProperties).ItemType = "Raw";
            }
            return (itemAllocator.Selected as OPCHDAItemProperties).ItemType;
        }
        set
        {
            if (value != (itemAllocator.Selected as OPCHDAItemProperties).ItemType && value != null)
            {
                OnPropertyChanging("ItemType");
                (itemAllocator.Selected as OPCHDAItemProperties).ItemType = value;
                OnPropertyChanged("ItemType");
            }
        }
    }

    /// <summary>
    /// No range check is made, so any int, including zero or a negative number, is stored and
    /// recorded.
    /// </summary>
    public int NumValues
    {
        get
        {
            return (itemAllocator.Selected as OPCHDAItemProperties).NumValues;
        }
        set
        {
            if (value != (itemAllocator.Selected as OPCHDAItemProperties).NumValues)
            {
                OnPropertyChanging("NumValues");
                (itemAllocator.Selected as OPCHDAItemProperties).NumValues = value;
                OnPropertyChanged("NumValues");
            }
        }
    }

    public int ResampleInterval
    {
        get
        {
            return (itemAllocator.Selected as OPCHDAItemProperties).ResampleInterval;
        }
        set
        {
            if (value != (itemAllocator.Selected as OPCHDAItemProperties).ResampleInterval)
            {
                OnPropertyChanging("ResampleInterval");
                (itemAllocator.Selected as OPCHDAItemProperties).ResampleInterval = value;
                OnPropertyChanged("ResampleInterval");
            }
        }
    }

    /// <summary>
    /// A null bounds value becomes the string "False" on first read, without raising events.
    /// </summary>
    public string Bounds
    {
        get
        {
            if ((itemAllocator.Selected as OPCHDAItemProperties).Bounds == null)
            {
                (itemAllocator.Selected as OPCHDAItemProperties).Bounds = "False";
            }
            return (itemAllocator.Selected as OPCHDAItemProperties).Bounds;
        }
        set
        {
            if (value != null && value != (itemAllocator.Selected as OPCHDAItemProperties).Bounds)
            {
                OnPropertyChanging("Bounds");
                (itemAllocator.Selected as OPCHDAItemProperties).Bounds = value;
                OnPropertyChanged("Bounds");
            }
        }
    }

    /// <summary>
    /// Fills the two sync choices, writing each slot only if it differs. Index 0 is "Synchronous"
    /// and index 1 is "Asynchronous", matching SyncIndex.
    /// </summary>
    public void StartList()
    {
        if (SyncList[0] != "Synchronous")
        {
            SyncList[0] = "Synchronous";
        }
        if (SyncList[1] != "Asynchronous")
        {
            SyncList[1] = "Asynchronous";
        }
    }

    public string[] SyncList
    {
        get
        {
            return syncList;
        }
        set
        {
            syncList = value;
        }
    }

    /// <summary>
    /// Returns 0 only when Sync equals the Synchronous name. Every other value, including
    /// unrecognised text, maps to 1.
    /// </summary>
    public int SyncIndex
    {
        get
        {
            if (!(Sync == Kernel.Helpers.eSync.Synchronous.ToString()))
            {
                return 1;
            }
            return 0;
        }
    }

    /// <summary>
    /// A null sync value defaults to the Synchronous name on first read, without raising events.
    /// </summary>
    public string Sync
    {
        get
        {
            if ((itemAllocator.Selected as OPCHDAItemProperties).Sync == null)
            {
                (itemAllocator.Selected as OPCHDAItemProperties).Sync = Kernel.Helpers.eSync.Synchronous.ToString();
            }
            return (itemAllocator.Selected as OPCHDAItemProperties).Sync;
        }
        set
        {
            if (value != null && value != (itemAllocator.Selected as OPCHDAItemProperties).Sync)
            {
                OnPropertyChanging("Sync");
                (itemAllocator.Selected as OPCHDAItemProperties).Sync = value;
                OnPropertyChanged("Sync");
            }
        }
    }

    /// <summary>
    /// Builds a new list on every read. The foreach casts each enum value to int, which only works
    /// while EnumItemType has int as its underlying type.
    /// </summary>
    public List<string> ItemTypes
    {
        get
        {
            List<string> list = new List<string>();
            // This lists the names of the EnumItemType members in alphabetical order, not in the
            // order they are declared.
            foreach (int itemType in Enum.GetValues(typeof(Kernel.Helpers.EnumItemType)))
            {
                list.Add(Enum.GetName(typeof(Kernel.Helpers.EnumItemType), itemType));
            }
            list.Sort();
            return list;
        }
    }

    public event PropertyChangedEventHandler PropertyChanged
    {
        add
        {
            PropertyChangedEventHandler current = this.propertyChanged;
            PropertyChangedEventHandler previous;
            do
            {
                previous = current;
                PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(previous, value);
                current = Interlocked.CompareExchange(ref this.propertyChanged, combined, previous);
            }
            while (current != previous);
        }
        remove
        {
            PropertyChangedEventHandler current = this.propertyChanged;
            PropertyChangedEventHandler previous;
            do
            {
                previous = current;
                PropertyChangedEventHandler reduced = (PropertyChangedEventHandler)Delegate.Remove(previous, value);
                current = Interlocked.CompareExchange(ref this.propertyChanged, reduced, previous);
            }
            while (current != previous);
        }
    }

    /// <summary>
    /// Raises PropertyChanged for the given name only when a handler is attached.
    /// </summary>
    private void OnPropertyChanged(string propertyName)
    {
        if (propertyChanged != null)
        {
            PropertyChangedEventArgs propertyChangedEventArgs = new PropertyChangedEventArgs(propertyName);
            propertyChanged(this, propertyChangedEventArgs);
        }
    }

    /// <summary>
    /// Any reported change marks the owning document dirty. This requires hdaView and its Document
    /// to be set.
    /// </summary>
    public void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
    {
        hdaView.Document.IsDirty = true;
    }

    public event PropertyChangingEventHandler PropertyChanging
    {
        add
        {
            PropertyChangingEventHandler current = this.propertyChanging;
            PropertyChangingEventHandler previous;
            do
            {
                previous = current;
                PropertyChangingEventHandler combined = (PropertyChangingEventHandler)Delegate.Combine(previous, value);
                current = Interlocked.CompareExchange(ref this.propertyChanging, combined, previous);
            }
            while (current != previous);
        }
        remove
        {
            PropertyChangingEventHandler current = this.propertyChanging;
            PropertyChangingEventHandler previous;
            do
            {
                previous = current;
                PropertyChangingEventHandler reduced = (PropertyChangingEventHandler)Delegate.Remove(previous, value);
                current = Interlocked.CompareExchange(ref this.propertyChanging, reduced, previous);
            }
            while (current != previous);
        }
    }

    /// <summary>
    /// Raises PropertyChanging for the given name only when a handler is attached. Setters call it
    /// before they write the new value.
    /// </summary>
    private void OnPropertyChanging(string propertyName)
    {
        if (propertyChanging != null)
        {
            PropertyChangingEventArgs propertyChangingEventArgs = new PropertyChangingEventArgs(propertyName);
            propertyChanging(this, propertyChangingEventArgs);
        }
    }

    /// <summary>
    /// Pushes an undo memento for this wrapper and the named property, unless suspendMemento is
    /// set.
    /// </summary>
    public void ProcessPropertyChanging(object sender, PropertyChangingEventArgs e)
    {
        if (suspendMemento)
        {
            return;
        }
        hdaView.PushOPCHDAListMemento(this, e.PropertyName);
    }

    /// <summary>
    /// The wrapper subscribes to its own events, so every PropertyChanging pushes a memento and
    /// every PropertyChanged marks the document dirty.
    /// </summary>
    private void SubscribeEvents()
    {
        PropertyChanging += ProcessPropertyChanging;
        PropertyChanged += ProcessPropertyChanged;
    }

    /// <summary>
    /// Row position used by the Tag setter. It is -1 for a wrapper made with only a view, and 0
    /// when left unset.
    /// </summary>
    public int Index
    {
        get
        {
            return index;
        }
        set
        {
            index = value;
        }
    }

    public bool IsCloned
    {
        get
        {
            return isCloned;
        }
        private set
        {
            isCloned = value;
        }
    }

    public bool IsCloning
    {
        get
        {
            return isCloning;
        }
        private set
        {
            isCloning = value;
        }
    }

    /// <summary>
    /// On the first read of an uncloned wrapper, this clones the selected item. If that item is not
    /// ICloneable, or its clone is null, IsCloned stays false and each later read tries again.
    /// </summary>
    public object ItemObject
    {
        get
        {
            if (!IsCloned)
            {
                CloneHDAItem(ItemAllocator.Selected);
            }
            return itemObject;
        }
    }

    /// <summary>
    /// IsCloning is true while the clone is made and while OnCloneHDAItem handlers run. Items that
    /// are not ICloneable are skipped without notifying anyone.
    /// </summary>
    protected void CloneHDAItem(object item)
    {
        if (!(item is ICloneable cloneable))
        {
            return;
        }
        IsCloning = true;
        object original = item;
        object clone = cloneable.Clone();
        if (clone != null)
        {
            IsCloned = true;
            itemObject = clone;
        }
        // Handlers receive the original item, not the clone, and run even when Clone returned
        // null.
        if (cloneHDAItem != null)
        {
            cloneHDAItem(this, original);
        }
        IsCloning = false;
    }
}
