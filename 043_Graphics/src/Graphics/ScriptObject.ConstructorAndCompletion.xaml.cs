/*
 * Part of a script-editing user control. The constructor seeds the editor state, splits the tab
 * control's tabs into script tabs and the rest, and picks the starting tabs through two guarded
 * properties. One property remembers only the OnOpen, OnWhile and OnClose tabs, and the other only
 * tabs outside that set, so each keeps its own last choice. Completion text arrives through a
 * static event hooked by the register handlers and is stored in currentText. A static helper tells
 * whether a position sits inside an open quote.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers;
using WPFHelpers.Controls;
using WPFHelpers.Utils;

namespace Graphics;
/// <summary>
///     ScriptObject.xaml 的交互逻辑
/// </summary>
public partial class ScriptObject : UserControl, ITextEditor, INotifyPropertyChanged, IDisposable
{
    public TabItem LastObjTabItem
    {
        get => lastObjTabItem;
        // Null, the current tab and the three script tabs are ignored, so switching to a script
        // tab keeps the last non-script tab.
        set
        {
            if (value == null) return;
            if (lastObjTabItem == value) return;
            var tabName = value.Name;
            if (tabName == "tabItemSCR_OnOpen") return;
            if (tabName == "tabItemSCR_OnWhile") return;
            if (tabName == "tabItemSCR_OnClose") return;
            lastObjTabItem = value;
        }
    }

    public TabItem LastGrapTabItem
    {
        get => lastGrapTabItem;
        // Only the three script tabs are stored; any other tab leaves the previous value in place.
        set
        {
            if (value == null) return;
            if (lastGrapTabItem == value) return;
            var i = value.Name;
            if (i != "tabItemSCR_OnOpen" && i != "tabItemSCR_OnWhile" && i != "tabItemSCR_OnClose") return;
            lastGrapTabItem = value;
        }
    }

    public bool UseTagInitiator
    {
        get => isTabSwitching;
        set => isTabSwitching = value;
    }

    public bool Reloading
    {
        get => isCaretMoving;
        set => isCaretMoving = value;
    }

    public ScriptObject()
    {
        scriptTabItems = new List<TabItem>();
        otherTabItems = new List<TabItem>();
        currentText = "";
        oldTextValue = "";
        delimiters = new[] { ' ', '+', '-', '*', '/', '(', ')', ';', '\r', '\n', '\t', '!' };
        canFireSelectionChangedValue = true;
        canValidateValue = true;
        canChangeSelectedLogicsValue = true;
        // Placeholder tabs keep both properties non-null until the real starting tabs are assigned
        // below.
        lastObjTabItem = new TabItem();
        lastGrapTabItem = new TabItem();
        lastCaretPos = -1;
        lastSelectionStart = -1;
        focusRequested = true;
        isGraphTabEnabled = true;
        // Must run before the loop, because tabControl1 and the named tabs are created here; every
        // item must be a TabItem or the casts throw.
        InitializeComponent();
        foreach (var i in tabControl1.Items)
            if (((TabItem)i).Name.Contains("tabItemSCR")) scriptTabItems.Add((TabItem)i);
            else otherTabItems.Add((TabItem)i);
        PreviewMouseRightButtonDown += MoveCaretToMouse;
        // Deferred query: it is re-evaluated on each enumeration, so it reflects the tab items
        // present at that time.
        filteredTabItems = from TabItem i in tabControl1.Items where i.Name.Contains("tabItem") select i;
        LastGrapTabItem = tabItemSCR_OnOpen;
        LastObjTabItem = tabItemOBJ_MouseUp;
        UseTagInitiator = true;
    }

    private void TreeViewItemCollapsed(object sender, RoutedEventArgs e)
    {
        var treeViewItem = e.OriginalSource as ExtendedTreeViewItem;
        if (treeViewItem == null) return;
        var dataContextGraph = treeViewItem.DataContext as GraphicItem;
        if (dataContextGraph == null) return;
        // An item that is not yet updated is passed to OnItemExpanded instead of being collapsed.
        if (!dataContextGraph.AlreadyUpdated)
        {
            dataContextGraph.OnItemExpanded(e);
            return;
        }

        // Collapses the item, then its visual subtree, then notifies each direct child.
        dataContextGraph.OnItemCollapsed(e);
        TreeViewHelper.CollapsAll(treeViewItem);
        foreach (var child in dataContextGraph.Children) child.OnItemCollapsed(e);
    }

    private void UnregisterCompletionHandler(object sender, RoutedEventArgs e)
    {
        MyCompletionData.UnregisterOnCompleteMyCompletionDataEvent(OnCompletionComplete);
    }

    private void RegisterCompletionHandler(object sender, RoutedEventArgs e)
    {
        MyCompletionData.RegisterOnCompleteMyCompletionDataEvent(OnCompletionComplete);
    }

    private void OnCompletionComplete(string text)
    {
        currentText = text;
    }

    /// <summary>
    /// Returns true when position lies inside an unclosed ' or " quote. Example: for text a 'b c
    /// and position 5, the scan covers a 'b plus a space, opens a quote at index 2 and never closes
    /// it, so the result is true.
    /// </summary>
    private static bool IsNotTrailingSpace(object text, int position)
    {
        var str = (string)text;
        // Texts shorter than two characters and position 0 count as outside any quote; a position
        // beyond the length throws in Substring.
        if (str.Length < 2) return false;
        if (position == 0) return false;
        var subs = str.Substring(0, position);
        var previous = '\0';
        // A space means no quote is open.
        var quote = ' ';
        for (var i = 0; i < subs.Length; i++)
        {
            var facing = subs[i];
            if (quote == ' ')
            {
                if (facing == '\'' || facing == '"') quote = facing;
            }
            else if (quote == facing && previous != '\\')
            {
                // A matching quote closes the string only when the character just before it is not
                // a backslash, so an escaped quote keeps it open.
                quote = ' ';
            }

            previous = facing;
        }

        return quote != ' ';
    }
}
