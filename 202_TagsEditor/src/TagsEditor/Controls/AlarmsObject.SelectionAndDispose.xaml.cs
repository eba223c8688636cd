/*
 * Handles selection and teardown for the alarms grid. A reflection helper lists the public string
 * properties whose viewer attribute says to show them. SelectedItem and SelectItem read and set
 * the grid's current alarm row. Dispose detaches the command binding, grid and filter handlers and
 * the tag manager callback.
 */
using AlarmsEditor;
using ConfigSuite.AttributeHelper;
using Kernel.Tag;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

using WPFHelpers;
using WPFHelpers.Controls;
namespace TagsEditor.Controls;
public partial class AlarmsObject : UserControl, INotifyPropertyChanged, IDisposable
{
    private List<string> GetAlarmPropertyNames(Type type)
    {
        List<string> result = new List<string>();
        foreach (PropertyInfo prop in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            // Only string properties are considered; a missing attribute or Show set to false
            // excludes the property.
            if (prop.PropertyType == typeof(string))
            {
                var attribute = WPFHelpers.Controls.AttibuteHelpers.GetCustomAttribute<ShowOnTagViewerAttribute>(type, prop, true);
                if (attribute != null && attribute.Show)
                    result.Add(prop.Name);
            }
        }
        return result;
    }

    public TagAlarmItem? SelectedItem
    {
        get
        {
            // The first selected cell's row takes priority over SelectedItem; either path gives
            // null when the row is not a TagAlarmItem.
            if (gridTags.SelectedCells != null && gridTags.SelectedCells.Count > 0)
                return gridTags.SelectedCells.First().Item as TagAlarmItem;
            return gridTags.SelectedItem as TagAlarmItem;
        }
    }

    public void SelectItem(string tagName)
    {
        if (tagName is not null)
        {
            // Spaces and case are ignored, so "Tank 1" matches "tank1"; only the first match is
            // used.
            var selection = Items.FirstOrDefault(i => i.TagName.Replace(" ", "").ToLower() == tagName.Replace(" ", "").ToLower());
            if (selection is not null)
            {
                // Cell selection is cleared first because the SelectedItem getter prefers selected
                // cells and would otherwise report a stale row.
                gridTags.UnselectAllCells();
                gridTags.Focus();
                gridTags.SelectedItem = selection;
                gridTags.CurrentItem = selection;
                gridTags.ScrollIntoView(selection);
            }
        }
    }
    protected virtual void Dispose(bool disposing)
    {
        // The flag makes repeated calls do nothing.
        if (!isDisposed)
        {
            if (disposing)
            {
                gridTags.CommandBindings.Remove(commandBinding);
                commandBinding = null;
                txtFilter.TextChanged -= OnFilterTextChanged;
                gridTags.PreviewKeyDown -= HandleGridKeyDown;
                gridTags.PreviewKeyUp -= HandleGridKeyUp;
                gridTags.BeginningEdit -= OnGridBeginningEdit;
                TagManager.UnregisterUpdateAlarmEnumerationEvent(OnUpdateAlarmEnumeration);
            }
            isDisposed = true;
        }
    }

    public void Dispose()
    {
        // true: safe to free managed resources
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
}
