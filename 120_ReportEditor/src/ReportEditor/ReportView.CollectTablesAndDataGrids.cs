/*
 * Walks the tables held in report figures, including figures nested inside table cells.
 * CollectTables registers tables that have no tag. A table whose cell spacing marks it as a data
 * grid gets a new DataGrid name and an RDataGrid entry in reportDocument.DataGrids and
 * DicDataGrids. Any other untagged table gets a new id and Table name, and is recorded in
 * TableDictionary and TableIDToTableVisual. A tagged data-grid table is replaced by a table
 * rebuilt from the RDataGrid of the same name. CollectDataGrids reads those tags back to find the
 * matching RDataGrid objects, so it depends on the names CollectTables assigns.
 */
using System;
using Editors;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Memento;
using System.Xml.Serialization;
using WPFHelpers;
using ReportEditor.Objects;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Forms;
using System.Printing;

namespace ReportEditor {
    /// <summary>
    /// Interaction logic for ReportView.xaml
    /// </summary>
    public partial class ReportView : ScrollViewer, INotifyPropertyChanged, IView, ISelectable, IDisposable
    {
            #region 私有方法

        /// <summary>
        /// 获取一个图形文件集合对象
        /// </summary>
        /// <param name="figure">图形对象</param>
        /// <param name="tableCount">获取到的表格个数</param>
        /// <returns>返回一个图形文件集合对象</returns>
        private List<Table> CollectTables(Figure figure, ref int tableCount) {
            Table table = null;
            List<Table> tables = new List<Table>();
            // A null figure yields an empty list and leaves tableCount unchanged.
            if(figure == null) {
                return tables;
            }
            // Only the figure's first block is examined; if it is not a Table, the result is an
            // empty list and tableCount is set to 0.
            table = figure.Blocks.FirstBlock as Table;
            if(table != null) {
                // The cell spacing doubles as a marker: a value within 1e-5 of 0.123456 flags the
                // table as a data grid rather than a plain table.
                bool isDataGrid = Math.Abs(table.CellSpacing - 0.123456) < 1e-5;
                // Registration happens only when TableDictionary exists, but the walk of nested
                // figures below runs either way.
                if(this.reportDocument.TableDictionary != null) {
                    // A plain table that already has a Tag counts as registered, so it is neither
                    // renamed nor returned.
                    if(isDataGrid || table.Tag == null) {
                        if(isDataGrid) {
                            if(table.Tag == null) {
                                // Name, Tag and the DicDataGrids key all use one string, e.g.
                                // DataGrid3 when GetNewDataGridNumber returns 3. CollectDataGrids
                                // later matches on this name.
                                string gridName = "DataGrid" + this.GetNewDataGridNumber().ToString();
                                table.Name = gridName;
                                table.Tag = gridName;
                                RDataGrid dataGrid = new RDataGrid(table);
                                (dataGrid.Table).Tag = gridName;
                                (dataGrid.Table).Name = gridName;
                                this.reportDocument.DataGrids.Add(dataGrid);
                                this.reportDocument.DicDataGrids.Add((dataGrid.Table).Tag.ToString(), dataGrid.Table);
                            } else {
                                // An already named grid is rebuilt: the figure's table is replaced
                                // by CreateTable from the RDataGrid whose Name equals the tag.
                                // With no match, the figure is left as it is.
                                RDataGrid matchedGrid = this.reportDocument.DataGrids.FirstOrDefault(grid => grid.Name == (table.Tag).ToString());
                                if(matchedGrid != null) {
                                    ((AnchoredBlock)figure).Blocks.Remove((Block)table);
                                    ((AnchoredBlock)figure).Blocks.Add((Block)matchedGrid.CreateTable(null));
                                }
                            }
                        } else {
                            // The same id keys both TableDictionary and TableIDToTableVisual, so
                            // the table and its figure can each be found from it.
                            int tableId = this.GetNewTableId();
                            string tableName = "Table" + (tableId).ToString();
                            table.Name = tableName;
                            table.Tag = tableName;
                            this.reportDocument.TableDictionary.Add(tableId, table);
                            this.reportDocument.TableIDToTableVisual.Add(tableId, figure);
                            if(table.Tag != null && table.Tag.ToString().ToLower().StartsWith("table")) {
                                tables.Add(table);
                            }
                        }
                    }
                }
                // Cell contents are searched for inline figures so that nested tables get
                // registered too. Any exception during this walk ends it without being reported.
                try {
                    foreach(TableRowGroup rowGroup in table.RowGroups) {
                        foreach(TableRow row in rowGroup.Rows) {
                            foreach(TableCell cell in row.Cells) {
                                foreach(Block block in cell.Blocks) {
                                    if(block is Paragraph) {
                                        foreach(Inline inline in(block as Paragraph).Inlines) {
                                            if(inline is Figure) {
                                                // The list returned by the nested call is not
                                                // merged, so nested tables are registered but not
                                                // returned here.
                                                this.CollectTables(inline as Figure, ref tableCount);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                } catch {
                }
            }
            // tableCount reflects only this level, so it is 0 or 1, e.g. 1 for a new untagged
            // plain table.
            tableCount = tables.Count();
            return tables;
        }

        /// <summary>
        /// 获取DataGrid集合对象
        /// </summary>
        /// <param name="figure">图形对象</param>
        /// <returns>返回一个DataGrid集合对象</returns>
        private List<RDataGrid> CollectDataGrids(Figure figure) {
            List<RDataGrid> dataGrids = new List<RDataGrid>();
            Table table = figure.Blocks.FirstBlock as Table;
            if(table != null) {
                // Matching ignores case, and every RDataGrid with that name is added, so duplicate
                // names give duplicate entries.
                if((table.Tag).ToString().ToLower().StartsWith("datagrid")) {
                    foreach(RDataGrid dataGrid in this.reportDocument.DataGrids) {
                        if(dataGrid.Name.ToLower() == (table.Tag).ToString().ToLower()) {
                            dataGrids.Add(dataGrid);
                        }
                    }
                }
                // Unlike CollectTables, this appends results from nested figures after this
                // level's grids, so the list covers the whole nesting.
                foreach(TableRowGroup rowGroup in table.RowGroups) {
                    foreach(TableRow row in rowGroup.Rows) {
                        foreach(TableCell cell in row.Cells) {
                            foreach(Block block in cell.Blocks) {
                                if(block is Paragraph) {
                                    foreach(Inline inline in(block as Paragraph).Inlines) {
                                        if(inline is Figure) {
                                            dataGrids.AddRange(this.CollectDataGrids(inline as Figure));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return dataGrids;
        }

        #endregion
    }
}
