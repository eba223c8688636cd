/*
 * Lets scripts drive a MultiTagViewer through IMultitagViewer, mostly by casting the stored
 * component back to MultiTagViewer and forwarding the call. Selection and column-visibility
 * setters branch on IsSubscribed. When subscribed, they write the live expression or grid state.
 * Otherwise they store the value in OnOpenValue or ColVisOnOpenValue. The selected row is read
 * straight from the DataGrid hosted inside the component's AdornedControl. Both Add overloads and
 * Remove only log a deprecation warning and leave the viewer unchanged.
 */
using Graphics;
using Graphics.Objects;
using Graphics.Objects.Adorners;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;


namespace MultiTagViewerScripts
{
    internal class MultiTagViewerScript : ScriptAbstracGObject, IMultitagViewer
    {
        /// <summary>
        /// Typed as AbstractGObject so IsSubscribed and Component are reachable directly; every
        /// MultiTagViewer-specific member needs a cast, which holds because the constructor only
        /// accepts a MultiTagViewer.
        /// </summary>
        private AbstractGObject _component;

        public MultiTagViewerScript(MultiTagViewer component) : base(component)
        {
            _component = component;
        }

        #region IMultitagViewer implementations

        public int SelectedGridIndex
        {
            get
            {
                try
                {
                    // Any exception while converting the expression, such as text that is not an
                    // integer, is turned into -1 instead of reaching the script.
                    return Convert.ToInt32(((MultiTagViewer)_component).SelectedGridIndex.Expression);
                }
                catch (Exception)
                {
                    return -1;
                }
            }
            set
            {
                // Setting 3 writes the string "3" either to the live Expression or, when not
                // subscribed, to OnOpenValue.
                if (_component.IsSubscribed)
                {
                    ((MultiTagViewer)_component).SelectedGridIndex.Expression = value.ToString();
                }
                else
                {
                    ((MultiTagViewer)_component).SelectedGridIndex.OnOpenValue = value.ToString();
                }
            }
        }

        public int SelectedArrayIndex
        {
            get 
            { 
                // Each nested type check falls through to -1, so the getter returns -1 rather than
                // throwing when there is no AdornedControl, no DataGrid or no MultiTagViewerRow
                // selected; otherwise it returns the row's own Index property, not its position in
                // the grid.
                if (_component.Component is AdornedControl)
                {
                    if((_component.Component as AdornedControl).Content is DataGrid)
                    {
                        if (((DataGrid)(_component.Component as AdornedControl).Content).SelectedItem is MultiTagViewerRow)
                            return ((MultiTagViewerRow)((DataGrid)(_component.Component as AdornedControl).Content).SelectedItem).Index;
                        else
                            return -1;
                    }
                }
                return -1;
            }
            set
            {
                if (this._component.IsSubscribed)
                {
                    // Here the control is cast directly, so it must be an AdornedControl hosting a
                    // DataGrid; with 5 items only 0 to 4 update SelectedIndex, yet
                    // LastSelectedGridIndex is recorded for any value, including -1; nothing
                    // happens when not subscribed.
                    if (value > -1 && value < ((DataGrid)(_component.Component as AdornedControl).Content).Items.Count)
                    {
                        ((MultiTagViewer)_component).SelectedIndex.Expression = value.ToString();
                        ((MultiTagViewer)_component).UpdateSelectedIndex(value);
                    }
                    ((MultiTagViewer)_component).LastSelectedGridIndex = value;
                }
            }
        }

        public void ChangeImageSource(int index, string address, string addressActive)
        {
            ((MultiTagViewer)_component).ChangeImageSource(index, address, addressActive);
        }

        public void ChangeBackground(int index, string address, string addressActive)
        {
            ((MultiTagViewer)_component).ChangeBackground(index, address, addressActive);
        }

        public int Count
        {
            get
            {
                return ((MultiTagViewer)_component).Count;
            }
            // Count is forwarded with no subscription check, unlike the selection and column
            // members.
            set
            {
                ((MultiTagViewer)_component).Count = value;
            }
        }

        public int ConfigCount
        {
            get
            {
                return ((MultiTagViewer)_component).ConfigCount;
            }
        }

        public int ConfigStartIndex
        {
            get
            {
                return ((MultiTagViewer)_component).ConfigStartIndex;
            }
        }

        public bool ConfigUseCount
        {
            get
            {
                return ((MultiTagViewer)_component).ConfigUseCount;
            }
        }

        public void Remove()
        {
            // Kept for the interface; it logs a warning from the string table and does nothing
            // else.
            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, Kernel.Messages.RuntimeSource.FunctionLibrary, ConfigSuite.Internationalization.StringTable.MTV_Script_Remove_Deprecated);
        }

        public void Add(string property, object value)
        {
            // Both Add overloads ignore their arguments and only log the deprecation warning.
            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, Kernel.Messages.RuntimeSource.FunctionLibrary, ConfigSuite.Internationalization.StringTable.MTV_Script_Add_Deprecated);
        }

        public void Add(Dictionary<string, object> properties)
        {
            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, Kernel.Messages.RuntimeSource.FunctionLibrary, ConfigSuite.Internationalization.StringTable.MTV_Script_Add_Deprecated);
        }

        public void Filter(string property, object value)
        {
            ((MultiTagViewer)_component).Filter(property, value);
        }

        public void Filter(Dictionary<string, object> properties)
        {
            ((MultiTagViewer)_component).Filter(properties);
        }

        public void RefreshIndex()
        {
            ((MultiTagViewer)_component).RefreshIndex();
        }

        public void HideColumn(int columnIndex)
        {
            if (_component.IsSubscribed)
            {
                // While subscribed, an index at or past Config.ColumnsFields.Count is silently
                // ignored.
                if (columnIndex < (((MultiTagViewer)_component).Config.ColumnsFields).Count)
                {
                    ((MultiTagViewer)_component).SetColumnVisibility(columnIndex, false);
                    MultiTagViewerItem col = ((MultiTagViewer)_component).Config.ColumnsFields[columnIndex];
                    // A column driven by a logical expression has that expression replaced with
                    // the constant "0", matching the false passed to SetColumnVisibility.
                    if (col.IsVisible.LogicalExpr != null)
                    {
                        col.IsVisible.Expression = "0";
                    }
                }
            }
            else
            {
                // Not subscribed: the request goes into ColVisOnOpenValue, created on first use;
                // an existing entry is removed first because Dictionary.Add throws on a duplicate
                // key, so HideColumn(2) then ShowColumn(2) leaves 2 mapped to true; no range check
                // applies here.
                if (((MultiTagViewer)_component).ColVisOnOpenValue == null)
                    ((MultiTagViewer)_component).ColVisOnOpenValue = new Dictionary<int, bool>();
                if (((MultiTagViewer)_component).ColVisOnOpenValue.ContainsKey(columnIndex))
                    ((MultiTagViewer)_component).ColVisOnOpenValue.Remove(columnIndex);
                ((MultiTagViewer)_component).ColVisOnOpenValue.Add(columnIndex, false);
            }
        }

        public void ShowColumn(int columnIndex)
        {
            if (_component.IsSubscribed)
            {
                if (columnIndex < (((MultiTagViewer)_component).Config.ColumnsFields).Count)
                {
                    ((MultiTagViewer)_component).SetColumnVisibility(columnIndex, true);
                    MultiTagViewerItem col = ((MultiTagViewer)_component).Config.ColumnsFields[columnIndex];
                    if (col.IsVisible.LogicalExpr != null)
                    {
                        // Mirrors HideColumn with "1" and true, and shares the same pending
                        // dictionary, so hide and show calls on one index overwrite each other.
                        col.IsVisible.Expression = "1";
                    }
                }
            }
            else
            {
                if (((MultiTagViewer)_component).ColVisOnOpenValue == null)
                    ((MultiTagViewer)_component).ColVisOnOpenValue = new Dictionary<int, bool>();
                if (((MultiTagViewer)_component).ColVisOnOpenValue.ContainsKey(columnIndex))
                    ((MultiTagViewer)_component).ColVisOnOpenValue.Remove(columnIndex);
                ((MultiTagViewer)_component).ColVisOnOpenValue.Add(columnIndex, true);
            }
        }

        public bool IsColumnVisible(int columnIndex)
        {
            return ((MultiTagViewer)_component).IsColumnVisible(columnIndex);
        }

        #endregion
    }
}
