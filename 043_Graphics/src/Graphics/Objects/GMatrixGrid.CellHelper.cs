/*
 * Shows a value chosen in a matrix data grid and writes it to the tag bound to the selected cell.
 * RefreshCells finds the target cell's row by parsing the Title of the CellHelper row item, and
 * its column from the column's index. It then uses both to look up the cell's CellValue in
 * cellFormats. Two small nested classes store an owner and call arguments so that
 * HandlePropertyChanged or SubscribeItems can be run later through a parameterless method.
 * CellHelper is a data-contract row item holding a list of values and a title; disposing it
 * disposes and removes the list's items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;
using System.Windows.Controls;
using Kernel.Engine;
using Kernel.Tag;
using WPFHelpers.Converters;

namespace Graphics.Objects
{
    #region Namespace Graphics.Objects

    #region GMatrixGrid

    #region GMatrixGrid (Class)
    /// <summary>
    /// This class is responsible for the representation of the MatrixGrid. 
    /// </summary>
    public partial class GMatrixGrid
    {
        #region Methods
        /// <summary>
        /// Writes the selected value into the selected cell and into the tag bound to that cell.
        /// </summary>
        private void RefreshCells()
        {
            if (disposed)
            {
                return;
            }

            // At least one cell must be selected; only the first selected cell is used.
            DataGridCellInfo currentCell = dataGrid.SelectedCells[0];
            int row = 0;
            int column = dataGrid.Columns.IndexOf(currentCell.Column);

            DataGridCellInfo selectedCell = dataGrid.SelectedCells[0];
            // Row stays 0 unless the item is a CellHelper; if its Title does not parse, TryParse
            // also leaves row at 0. For example, Title "3" gives row 3 and Title "x" gives row 0.
            if (selectedCell.Item is CellHelper)
            {
                selectedCell = dataGrid.SelectedCells[0];
                int.TryParse(((CellHelper)selectedCell.Item).Title, out row);
            }

            DataGridCell cell = GetCell(row, column);
            // The grid text is set here before the tag is written, and is set again below,
            // formatted for Float tags.
            if (cell != null && cell.Content is TextBlock)
            {
                (cell.Content as TextBlock).Text = selectedValue.Expression;
            }

            // The key pairs column and row to find this cell's entry in cellFormats.
            CellKey key = default(CellKey);
            key.Column = column;
            key.Row = row;
            CellEvents.CellValue value = cellFormats[key];

            // Cells with no bound tag only get their displayed text updated.
            if (value.Tag != null)
            {
                value.Tag.ValueString = selectedValue.Expression;
            }

            if (cell == null)
            {
                return;
            }

            TextBlock textBlock = cell.Content as TextBlock;
            if (textBlock == null)
            {
                return;
            }

            // For Float tags, the expression is passed through the exponential converter with
            // NumberOfDecimals as its parameter and the current culture, so the grid shows the
            // converted number rather than the raw text.
            if (value.Tag != null && value.Tag.Type == EnumTagType.Float)
            {
                ExponentialToDoubleConverter converter = new ExponentialToDoubleConverter();
                textBlock.Text = converter.Convert(selectedValue.Expression, value.Tag.GetType(), NumberOfDecimals.Value, CultureInfo.CurrentCulture).ToString();
            }
            else
            {
                textBlock.Text = selectedValue.Expression;
            }
        }
        #endregion

        #region PropertyChangeContext
        /// <summary>
        /// Holds the owner, sender and event args so that HandlePropertyChanged can be called later
        /// from a method that takes no arguments.
        /// </summary>
        private sealed class PropertyChangeContext
        {
            public GMatrixGrid owner;
            public object sender;
            public PropertyChangedEventArgs eventArgs;

            internal void RaisePropertyChanged()
            {
                owner.HandlePropertyChanged(sender, eventArgs);
            }
        }
        #endregion

        #region EngineRelay
        /// <summary>
        /// Holds the owner, engine and update flag so that SubscribeItems can be called later from
        /// a method that takes no arguments.
        /// </summary>
        private sealed class EngineRelay
        {
            public GMatrixGrid owner;
            public IEngine engine;
            public bool updateFlag;

            internal void Execute()
            {
                owner.SubscribeItems(engine, updateFlag);
            }
        }
        #endregion
    }

    #endregion

    #endregion

    #region CellHelper

    #region CellHelper (Class)
    [DataContract(Name = "CellHelper", Namespace = "Graphics.Objects")]
    public class CellHelper : IDisposable
    {
        #region Members
        [DataMember(Name = "List")]
        private List<object> list;

        [DataMember(Name = "Title")]
        private string title;

        /// <summary>
        /// Not a data member, so instances created by deserialization start with disposed set to
        /// false.
        /// </summary>
        private bool disposed;
        #endregion

        #region Methods
        /// <summary>
        /// Called when [deserialized].
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserialized()]
        private void OnDeserialized(StreamingContext context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CellHelper"/> class.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <param name="title">The title.</param>
        public CellHelper(List<object> list, string title)
        {
            List = list;
            Title = title;
        }

        /// <summary>
        /// Stores the caller's list reference, so the emptying done by Dispose is visible to anyone
        /// else holding the same list.
        /// </summary>
        public List<object> List
        {
            get
            {
                return list;
            }
            set
            {
                list = value;
            }
        }

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the items of the list and clears the title.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release managed resources.</param>
        protected void Dispose(bool disposing)
        {
            // A second call returns at once, so no item is disposed twice.
            if (disposed)
            {
                return;
            }
            if (disposing)
            {
                if (list != null)
                {
                    // Items are removed from the front one at a time; items that are not
                    // IDisposable are simply removed. The list ends up empty but not null.
                    while (list.Count > 0)
                    {
                        if (list[0] is IDisposable)
                        {
                            ((IDisposable)list[0]).Dispose();
                        }
                        list.RemoveAt(0);
                    }
                }
                title = null;
            }
            // With disposing false, only this flag is set and the list and title are left
            // untouched.
            disposed = true;
        }
        #endregion
    }

    #endregion

    #endregion

    #endregion
}
