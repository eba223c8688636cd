/*
 * Fills a WPF DataGrid from one tag path by building its columns and a collection of row objects.
 * The path is resolved to a single tag through GeneralTagEnumerator over the parent document's
 * screen tags, and the tag's shape picks the layout. A one-dimensional vector gives one row, a
 * two-dimensional vector gives a rows-by-columns grid, a three-dimensional vector gives the same
 * grid taken at DepthValue, and any other non-vector tag gives a single cell. Each call replaces
 * cellItems but only adds to dataGrid.Columns.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Kernel;
using Kernel.Tag;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;

namespace Graphics.Objects {
    public partial class GMatrixGrid : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals {

        /// <summary>
        /// Returns quietly if resolving the path throws; cellItems is then already a new, empty
        /// collection. If no tag is found, no branch below matches and nothing is added.
        /// </summary>
        private void BuildGrid(string tagPath) {
            ITypeString b = null;
            try {
                this.cellItems = new ObservableCollection<CellHelper>();
                using (GeneralTagEnumerator a = new GeneralTagEnumerator(tagPath, this.ParentDocument.ScreenTags.Dic)) {
                    // Only the first enumerated item is looked at: an error code other than
                    // NoError leaves b null, and otherwise its tag is taken and the loop stops.
                    while (a.MoveNext()) {
                        var c = a.Current.ErrorCode;
                        if (c.Key != EnumTagStringErrors.NoError)
                            break;
                        b = a.FindTag(a.Current);
                        break;
                    }
                }
            } catch {
                return;
            }

            // The vector checks come before the general tag case; the last branch excludes every
            // AbstractVector, so other vector kinds add no columns or rows.
            if (b is Vector1Dim) {
                Vector1Dim v = b as Vector1Dim;
                int numberOfColumns = v.Size1.ValueInt;

                List<object> row = new List<object>();

                for (int i = 0; i < numberOfColumns; i++) {
                    DataGridTextColumn dc = new DataGridTextColumn();
                    dc.CanUserSort = false;
                    dc.Header = i.ToString();
                    // Each column binds to element 1 of cell i in the row's List and writes back
                    // when the cell loses focus.
                    dc.Binding = new Binding("List[" + i.ToString() + "][1]") {
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.LostFocus,
                        NotifyOnSourceUpdated = true,
                        NotifyOnTargetUpdated = true
                    };
                    dataGrid.Columns.Add(dc);

                    // Each cell is {tag name, "val" + index, null}; for i = 2 this is {name,
                    // "val2", null}, so column 2 shows "val2" through "List[2][1]".
                    row.Add(new object[] { (v[i] as ITag).Name.ValueString, "val" + i.ToString(), null });
                }
                // The single row gets the label "0".
                this.cellItems.Add(new CellHelper(row, "0"));

            } else if (b is Vector2Dim) {
                Vector2Dim v = b as Vector2Dim;
                int numberOfColumns = v.Size1.ValueInt;
                // Size1 gives the column count and Size2 the row count.
                int numberOfRows = v.Size2.ValueInt;

                for (int i = 0; i < numberOfRows; i++) {
                    List<object> row = new List<object>();
                    for (int j = 0; j < numberOfColumns; j++) {
                        // Columns are created only while filling the first row, so each one is
                        // added once; with zero rows the grid gets no columns.
                        if (i == 0) {
                            DataGridTextColumn dc = new DataGridTextColumn();
                            dc.CanUserSort = false;
                            dc.Header = j.ToString();
                            dc.Binding = new Binding("List[" + j.ToString() + "][1]") {
                                Mode = BindingMode.TwoWay,
                                UpdateSourceTrigger = UpdateSourceTrigger.LostFocus,
                                NotifyOnSourceUpdated = true,
                                NotifyOnTargetUpdated = true
                            };
                            dataGrid.Columns.Add(dc);
                        }
                        // The indexer is called with the row index first and the column index
                        // second.
                        row.Add(new object[] { (v[i, j] as ITag).Name.ValueString, "val" + j.ToString(), null });
                    }
                    this.cellItems.Add(new CellHelper(row, i.ToString()));
                }

            } else if (b is Vector3Dim) {
                Vector3Dim v = b as Vector3Dim;
                int numberOfColumns = v.Size1.ValueInt;
                int numberOfRows = v.Size2.ValueInt;
                // Only the slice at this depth is shown. Other depths need another build with a
                // different DepthValue.
                int depth = this.DepthValue;

                for (int i = 0; i < numberOfRows; i++) {
                    List<object> row = new List<object>();
                    for (int j = 0; j < numberOfColumns; j++) {
                        if (i == 0) {
                            DataGridTextColumn dc = new DataGridTextColumn();
                            dc.CanUserSort = false;
                            dc.Header = j.ToString();
                            dc.Binding = new Binding("List[" + j.ToString() + "][1]") {
                                Mode = BindingMode.TwoWay,
                                UpdateSourceTrigger = UpdateSourceTrigger.LostFocus,
                                NotifyOnSourceUpdated = true,
                                NotifyOnTargetUpdated = true
                            };
                            dataGrid.Columns.Add(dc);
                        }
                        // With depth 1, row 0 and column 3, the cell uses the name of v[0, 3, 1].
                        row.Add(new object[] { (v[i, j, depth] as ITag).Name.ValueString, "val" + j.ToString(), null });
                    }
                    this.cellItems.Add(new CellHelper(row, i.ToString()));
                }
            } else if (!(b is AbstractVector) && b as ITag != null) {
                List<object> row = new List<object>();

                DataGridTextColumn dcTag = new DataGridTextColumn();
                dcTag.CanUserSort = false;
                dcTag.Header = "0";
                dcTag.Binding = new Binding("List[0][1]") {
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.LostFocus,
                    NotifyOnSourceUpdated = true,
                    NotifyOnTargetUpdated = true
                };
                dataGrid.Columns.Add(dcTag);

                object value = new object[] { ((b as ITag).Name.ValueString), "val0", null };
                row.Add(value);
                this.cellItems.Add(new CellHelper(row, "0"));
            }
        }
    }
}
