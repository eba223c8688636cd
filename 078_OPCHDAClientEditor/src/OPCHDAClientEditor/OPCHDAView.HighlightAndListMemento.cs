/*
 * Turns editor references into focus or row selection on this view, and records a property change
 * on an OPCHDA list row as an ItemWrapperMemento. Highlight sends an "Enable" or "Trigger"
 * reference to a specific input and any other OPCHDA reference to the list row whose tag matches.
 * PushOPCHDAListMemento reads the named property's current value and the row's index, then passes
 * them to PushOPCHDAMemento. It uses the shared STIndex and ETIndex fields, which persist between
 * calls.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;
using Editors;
using ItemWrapperMementos;
using Kernel.Messages;
using OPCHDAClientEditor.Controls;
using WPFHelpers.Controls;
using WPFHelpers.DataVirtualization;

namespace OPCHDAClientEditor;

public partial class OPCHDAView : Grid, IView, ISelectable, IDisposable, ICommunicationView, INotifyPropertyChanged
{
    public EditorReference LateHighlight
    {
        get
        {
            return editorReference;
        }
        set
        {
            editorReference = value;
        }
    }

    /// <summary>
    /// References that are not OPCHDAEditorReference match no case and do nothing.
    /// </summary>
    public void Highlight(EditorReference reference)
    {
        var index = -1;
        switch (reference)
        {
            // The "Enable" and "Trigger" guards come before the general OPCHDAEditorReference
            // case; moving that case first would send them into the tag search instead.
            case OPCHDAEditorReference when reference.GetReferenceInfo() == "Enable":
            {
                FocusManager.SetFocusedElement(this, BControl.expContent());
                BControl.FocusTagExpression();
                break;
            }
            case OPCHDAEditorReference when reference.GetReferenceInfo() == "Trigger":
            {
                m_oTagPickerTrigger.GetTextObj().Focus();
                m_oTagPickerTrigger.GetTextObj().SelectAll();
                break;
            }
            case OPCHDAEditorReference hdaReference:
            {
                var position = 0;
                // The loop does not stop at the first match, so the last matching tag wins: if
                // rows 1 and 4 share the tag, index ends as 4.
                foreach (var dataWrapper in Items)
                {
                    if (dataWrapper.Data.Tag == hdaReference.Tag)
                    {
                        index = position;
                    }
                    position++;
                }
                // With no matching tag, index stays -1 and the current selection is left
                // unchanged.
                if (index > -1)
                {
                    OPCHDAList.SelectedIndex = index;
                }
                break;
            }
        }
    }

    public void PushOPCHDAListMemento(OPCHDAItemWrapper itemWrapper, string propertyName)
    {
        object propertyValue = "";
        int rowIndex = 0;
        // i is the list's position in TrackedControls and is stored in the memento alongside the
        // row index.
        int i = TrackedControls.IndexOf(OPCHDAList);
        // For every property except "StartTime", the shared indices are refreshed from the item; a
        // "StartTime" change keeps the values from the previous call.
        if (propertyName != "StartTime")
        {
            STIndex = itemWrapper.StartTimeIndex;
            ETIndex = itemWrapper.EndTimeIndex;
        }
        switch (propertyName)
        {
            case "Item":
            {
                propertyValue = itemWrapper.Item;
                break;
            }
            case "ItemType":
            {
                propertyValue = itemWrapper.ItemType;
                break;
            }
            case "Tag":
            {
                propertyValue = itemWrapper.Tag;
                break;
            }
            case "StartTimeIndex":
            {
                propertyValue = itemWrapper.StartTimeIndex;
                break;
            }
            case "EndTimeIndex":
            {
                propertyValue = itemWrapper.EndTimeIndex;
                break;
            }
            case "StartTime":
            {
                propertyValue = itemWrapper.StartTime;
                break;
            }
            case "EndTime":
            {
                propertyValue = itemWrapper.EndTime;
                break;
            }
            case "Bounds":
            {
                propertyValue = itemWrapper.Bounds;
                break;
            }
            case "StartTimeDate":
            {
                propertyValue = itemWrapper.StartTimeDate;
                break;
            }
            case "EndTimeDate":
            {
                propertyValue = itemWrapper.EndTimeDate;
                break;
            }
            case "ResampleInterval":
            {
                propertyValue = itemWrapper.ResampleInterval;
                break;
            }
            case "NumValues":
            {
                propertyValue = itemWrapper.NumValues;
                break;
            }
            case "Sync":
            {
                propertyValue = itemWrapper.Sync;
                break;
            }
            // An unrecognised property name leaves propertyValue as the empty string set above.
            default:
            {
                break;
            }
        }
        // Only selected rows are searched, using ==; if the item is not selected, rowIndex stays
        // 0.
        foreach (DataWrapper<OPCHDAItemWrapper> dataWrapper in OPCHDAList.SelectedItems)
        {
            if (dataWrapper.Data == itemWrapper)
            {
                rowIndex = dataWrapper.Index;
                break;
            }
        }
        var oPCHDAListMemento = new ItemWrapperMemento(i, rowIndex, propertyName, propertyValue, STIndex, ETIndex, this);
        PushOPCHDAMemento(oPCHDAListMemento);
    }
}
