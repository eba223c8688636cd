/*
 * Keeps the view's object combo box and the graphic selection in step in both directions. When an
 * object is selected elsewhere, GView_OnSelectedGraphicObject looks it up in the item tree rooted
 * at m_oGraphicObjects[0] and shows it in the combo. When the user picks from the combo,
 * oComboBox_SelectionChanged turns the choice into a canvas selection, redirecting to a locked
 * parent group. Renaming and the autocomplete rebuild keep
 * ConfigHelper.AutoCompleteObjectsFunctions keyed by current object names.
 */
using ConfigSuite.Configuration;
using Editors;
using Graphics.Objects;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Graphics
{
    /// <summary>
    /// Logique d'interaction pour GView.xaml
    /// </summary> 
    public partial class GView : Grid, Editors.IView
    {
        private void GView_OnSelectedGraphicObject(object oSelectedObject, bool changeFocus)
        {
            try
            {
                // With no item tree loaded, only the script view focus is updated and the combo is
                // left as is.
                if (m_oGraphicObjects.Count <= 0)
                    ScriptView.UpdateFocusForSelection(oSelectedObject, changeFocus);
                else
                {
                    var item = m_oGraphicObjects[0].FindItem(oSelectedObject as IGraphicObject);

                    if (item != null)
                    {
                        // Compares components rather than item instances, so an object already
                        // shown in the combo is not reassigned.
                        if (oComboView.SelectedViewItem == null || ((GraphicItem)oComboView.SelectedViewItem).Component != item.Component)
                        {
                            if (oComboView.ItemsView != null)
                            {
                                oComboView.SelectedViewItem = item;
                                oComboView.SelectionDisplay = item.DisplayName;
                            }
                        }
                    }

                    ScriptView.UpdateFocusForSelection(oSelectedObject, changeFocus);
                }
            }
            catch
            {
            }
        }
        private void oComboBox_UpdateSource()
        {
            // Clearing ItemsSource first makes the combo rebind even though the same list instance
            // is assigned again.
            oComboView.ItemsSource = null;
            oComboView.ItemsSource = m_oGraphicObjects;
            oComboView.Items.Refresh();
            oComboView.UpdateLayout();
            WPFHelpers.WPFHelper.DoEvents();
        }

        private void oComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IGraphicObject? oSelectedObject = null;
            // The flag stays set for the whole handler, so other members can tell that a selection
            // came from the combo. It is cleared before returning.
            isSelectionComboView = true;
            if (e.AddedItems.Count > 0)
            {
                oSelectedObject = ((GraphicItem)e.AddedItems[0]).Component;

                if (oSelectedObject != null)
                {
                    GGrouping? oGroup = oSelectedObject.ParentGroup;
                    // Picking a child of a locked group moves the combo selection to the group's
                    // item instead of selecting the child.
                    if (oGroup != null && oGroup.IsLocked.Value)
                    {
                        var item = m_oGraphicObjects[0].FindItem(oGroup);
                        oComboView.SelectedViewItem = item;
                    }
                    else
                    {
                        // An existing multi-selection is cleared first, so picking from the combo
                        // leaves only this object selected.
                        if (SelectedObjects.Count > 1)
                        {
                            ClearSelection();
                            HideMarkers();
                        }
                        MakeSelection(oSelectedObject);
                    }
                }
                else if (SelectedObjects.Count <= 1)
                {
                    // An item with no component clears the selection only when at most one object
                    // was selected, so a multi-selection survives.
                    ClearSelection();
                    HideMarkers();
                    SetSelectedObject(null);
                }
            }

            isSelectionComboView = false;
            e.Handled = true;
        }

        private void DisableGroupChildren(GGrouping oGroup)
        {
            if (this.m_oGraphicObjects.Count <= 0)
                return;
            GraphicItem item = m_oGraphicObjects[0].FindItem(oGroup);
            if (item == null)
                return;
            foreach (GraphicItem child in item.Children)
            {
                // Children of a locked group are greyed and those of an unlocked group are black.
                // This does nothing if the group has no item in the tree.
                child.ItemForeground = oGroup.IsLocked.Value
                    ? System.Windows.Media.Brushes.Gray
                    : System.Windows.Media.Brushes.Black;
            }
        }

        public void SelectedGraphicItemRename(string newName)
        {
            // Does nothing when no item is selected or the name is unchanged.
            if (oComboView.SelectedViewItem == null || ((GraphicItem)oComboView.SelectedViewItem).Name == newName)
                return;

            GraphicItem oSelectedObject = oComboView.SelectedViewItem as GraphicItem;

            // Moves the function list to the new key so autocomplete keeps following the object.
            // For example, renaming "Rect1" to "Frame" re-keys its entry under "Frame".
            if (ConfigHelper.AutoCompleteObjectsFunctions.ContainsKey(oSelectedObject.Name))
            {
                List<string> funcs = ConfigHelper.AutoCompleteObjectsFunctions[oSelectedObject.Name];
                ConfigHelper.AutoCompleteObjectsFunctions.Remove(oSelectedObject.Name);
                ConfigHelper.AutoCompleteObjectsFunctions.Add(newName, funcs);
            }

            oSelectedObject.Name = newName;
            oComboView.Items.Refresh();

            sortObj();

            // Setting null and then the same item again makes the combo reapply the selection
            // after the list is re-sorted.
            oComboView.SelectedViewItem = null;
            oComboView.SelectedViewItem = oSelectedObject;
        }

        private static int SortByNameAscending(Type type1, Type type2)
        {
            return type1.Name.CompareTo(type2.Name);
        }

        public void UpdateObjectsFunctionsAutoComplete()
        {
            // Rebuilds the dictionary from scratch. ObjectsType is sorted alphabetically by short
            // type name before every document item is registered again.
            ConfigHelper.AutoCompleteObjectsFunctions.Clear();
            ObjectsType.Sort(new Comparison<Type>(SortByNameAscending));
            foreach (IGraphicObject item in _document.Items)
            {
                RegisterGetObjectStyle(item);
                InsertObjectToAutoComplete(item);
            }
        }
    }
}
