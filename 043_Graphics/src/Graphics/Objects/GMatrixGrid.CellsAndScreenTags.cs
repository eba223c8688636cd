/*
 * Finds the WPF DataGrid row and cell containers behind the grid and, when the first lookup
 * returns null, scrolls the target into view and looks again. It also copies the grid with each
 * property object replaced by its own clone, and resolves screen-tag references that can carry a
 * bracketed index. CheckHTMLTag ties these together: it looks the data source up as a tag and
 * falls back to ResolveTagReference, whose only lasting effects there are hasTagBinding and the
 * tag lookup it performs.
 */
using Graphics.Objects.Properties;
using Kernel.Tag;
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using WPFHelpers.MockHelper;

namespace Graphics.Objects {
    public partial class GMatrixGrid :AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals{

        /// <summary>
        /// Returns null for a negative column, a missing row container or a missing cells
        /// presenter. Otherwise it tries the presenter once, scrolls the row's item and column into
        /// view, and tries again.
        /// </summary>
        public DataGridCell GetCell(int row, int column) {
            if (column < 0)
                return null;

            DataGridRow rowContainer = GetRow(row);
            if (rowContainer == null)
                return null;

            var presenter = WPFHelpers.MockHelper.Mock.FindVisualChild<DataGridCellsPresenter>(rowContainer);
            if (presenter == null)
                return null;

            var cell = (DataGridCell)WPFHelpers.MockHelper.Mock.ContainerFromIndex(presenter.ItemContainerGenerator,column, true);
            if (cell != null)
                return cell;
            // The bounds check keeps an out-of-range column from reaching dataGrid.Columns. In
            // that case the second lookup runs without scrolling.
            if (dataGrid.Columns.Count > column) {
                dataGrid.ScrollIntoView(dataGrid.Items[row], dataGrid.Columns[column]);
            }
            return (DataGridCell)WPFHelpers.MockHelper.Mock.ContainerFromIndex(presenter.ItemContainerGenerator, column, true);
        }

        /// <summary>
        /// Returns null for a negative index or when no dataGrid exists. Otherwise it tries the
        /// generator, then lays out and scrolls, then tries once more.
        /// </summary>
        public DataGridRow GetRow(int index) {
            DataGridRow row;
            if (index < 0)
                return null;
            if (dataGrid != null) {
                row = (DataGridRow)Mock.ContainerFromIndex(dataGrid.ItemContainerGenerator, index, true);
                if (row != null)
                    return row;
                if (dataGrid.Items.Count > index) {
                    dataGrid.UpdateLayout();
                    // Only items of type CellHelper are scrolled to. For any other item type the
                    // retry runs without scrolling.
                    var col =dataGrid.Items[index] as CellHelper;
                    if (col != null) {
                        dataGrid.ScrollIntoView(col);
                    }
                }
                return (DataGridRow)Mock.ContainerFromIndex(dataGrid.ItemContainerGenerator, index, true);
            }
            return null;
        }

        /// <summary>
        /// Starts from base.Clone and then assigns every property the result of that property's own
        /// Clone. The "as" casts give null if a Clone returns some other type.
        /// </summary>
        public override object Clone() {
            GMatrixGrid grid = (GMatrixGrid) base.Clone();
            grid.DataSource = DataSource.Clone() as GPropEditTag;
            grid.ColumnIndex = ColumnIndex.Clone() as GExpr;
            grid.RowIndex = RowIndex.Clone() as GExpr;
            grid.DepthIndex = DepthIndex.Clone() as GExpr;
            grid.SelectedValue = SelectedValue.Clone() as GExpr;
            grid.AltLineColor = AltLineColor.Clone() as GPropBrush;
            grid.Background = Background.Clone() as GPropBrush;
            grid.Foreground = Foreground.Clone() as GPropBrush;
            grid.ColumnHeaderBgd = ColumnHeaderBgd.Clone() as GPropBrush;
            grid.ColumnHeaderFgd = ColumnHeaderFgd.Clone() as GPropBrush;
            grid.LineColor = LineColor.Clone() as GPropBrush;
            grid.RowHeaderBgd = RowHeaderBgd.Clone() as GPropBrush;
            grid.RowHeaderFgd = RowHeaderFgd.Clone() as GPropBrush;
            grid.SelectedLine = SelectedLine.Clone() as GPropBrush;
            grid.ColumnWidth = ColumnWidth.Clone() as GPropEditDouble;
            grid.RowHeight = RowHeight.Clone() as GPropEditDouble;
            grid.Font = Font.Clone() as GFont;
            grid.InputEnable = InputEnable.Clone() as GPropBool;
            grid.ShowGridLines = ShowGridLines.Clone() as GPropBool;
            grid.CellAutoSize = CellAutoSize.Clone() as GPropBool;
            grid.NumberOfDecimals = NumberOfDecimals.Clone() as GNumberOfDecimals;
            grid.Esign = Esign.Clone() as GEsignConfig;
            return grid;
        }

        /// <summary>
        /// Removes a bracketed index that comes before the first dot, resolves the remaining name
        /// as a screen tag, then puts the index back into the result. Any exception is swallowed,
        /// so the result can be "" or partly built.
        /// </summary>
        private string ResolveTagReference(string strtag,bool isName){
            string retval="";
            string index="";
            int val = -1;
            GDocument doc;
            string innerTag;
            int tagInitIndex, tagEndIndex;
            try{
                // Example: "Tank[3].Level" sets index to "3" and val to 3, and strtag becomes
                // "Tank.Level". A name like "A.B[2]" is not changed, because its bracket comes
                // after the dot.
                if (strtag.Contains("[") && (!strtag.Contains(".") || strtag.IndexOf("[") < strtag.IndexOf("."))) {
                    tagInitIndex = strtag.IndexOf("[");
                    tagEndIndex = strtag.IndexOf("]");
                    index = strtag.Substring(tagInitIndex + 1, tagEndIndex - tagInitIndex - 1);
                    // When parsing fails, TryParse sets val to 0 rather than leaving -1. So any
                    // bracket that is present still has its text put back later.
                    int.TryParse(index, out val);
                    strtag = strtag.Substring(0, tagInitIndex) + strtag.Substring(tagEndIndex + 1, strtag.Length - tagEndIndex - 1);
                }

                // "Tank.Level" becomes "#Tank.Level._Name". Input that already ends in "._Name" or
                // starts with "#" is not prefixed or suffixed again.
                var tagName = strtag.EndsWith("._Name") ? strtag : strtag + "._Name";
                if (tagName[0] != '#') {
                    tagName = "#" + tagName;
                }

                doc = ParentDocument;
                innerTag = AbstractGObject.GetStrippedSourceName(CurrentTagName);
                // Applies the same bracket removal to the control's own tag name, so an indexed
                // binding still matches its entry in ScreenTags.
                if (innerTag.Contains("[") && (!innerTag.Contains(".") || innerTag.IndexOf("[") < innerTag.IndexOf("."))) {
                    tagInitIndex = innerTag.IndexOf("[");
                    tagEndIndex = innerTag.IndexOf("]");
                    innerTag = innerTag.Substring(0, tagInitIndex) + innerTag.Substring(tagEndIndex + 1, innerTag.Length - tagEndIndex - 1);
                }
                if (doc != null && doc.ScreenTags.Dic.ContainsKey(innerTag)) {
                    hasTagBinding = true;
                }

                if (IsSubscribed && CompiledObject != null){
                    // Only name lookups register for changes. CheckHTMLTag passes false and
                    // ignores the returned value.
                    if (isName) {
                        CompiledObject.RegisterOnScreenTagChanged(OnScreenTagChanged);
                    }
                    retval = CompiledObject.getScreenTagValue(tagName).ToString();

                    // Example: a value "Pump.Speed" with index "3" becomes "Pump[3].Speed", and a
                    // value "Pump" becomes "Pump[3]". Results equal to the checked literal are
                    // left as they are.
                    if (val >= 0 && retval != "?????"){
                        if (retval.Contains(".")){
                            retval = retval.Insert(retval.IndexOf("."), "[" + index + "]");
                        }
                        else
                        {
                            retval = retval + "[" + index + "]";
                        }
                    }
                }
            } catch {}
            return retval;
        }

        /// <summary>
        /// Ignores which tag changed and rebuilds the grid at its current depth.
        /// </summary>
        private void OnScreenTagChanged(string tagName) {
            ResetWithoutUpdateZIndex(DepthValue, true);
        }

        /// <summary>
        /// Sets isDirty to true only when the data source tag resolves to a DynamicVector. An empty
        /// tag, or an exception during the lookup, returns early and leaves isDirty unchanged.
        /// </summary>
        public void CheckHTMLTag() {
            object tagVal = null;
            ITypeString typeString = null;
            string tagName = DataSource.Tag;
            GeneralTagEnumerator enumerator;
            if (string.IsNullOrEmpty(tagName))
                return;
            try
            {
                // Only the first enumerated entry is read, and only when its error key equals the
                // enum's default value.
                string fullTagName = tagName.StartsWith("@") ? tagName : "@" + tagName;
                enumerator = new GeneralTagEnumerator(fullTagName, ParentDocument.ScreenTags.Dic);
                if (enumerator.MoveNext()) {
                    var error = enumerator.Current.ErrorCode;
                    if (error.Key == default(EnumTagStringErrors)) {
                        tagVal = TagManager.TagsMap[enumerator.Current.MainTag.ToUpper()];
                        typeString = enumerator.FindTag(enumerator.Current);
                    }
                }
                enumerator.Dispose(); enumerator = null;
            }
            catch
            {
                return;
            }
            // When the tag value or its type is missing, the code tries a screen-tag reference
            // instead. That fallback mainly updates hasTagBinding.
            if (tagVal == null || typeString == null) {
                try
                {
                    ResolveTagReference(tagName.Trim(), false);
                }
                catch (Exception)
                {
                    return;
                }
            }
            // A null typeString makes this false.
            isDirty = typeString is DynamicVector;
        }
    }
}
