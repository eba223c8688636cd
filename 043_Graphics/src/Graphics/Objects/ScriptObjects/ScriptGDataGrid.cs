/*
 * Wraps a GDataGrid for scripts and forwards every member to it, keeping a typed reference
 * alongside the object given to the ScriptAbstracGObject base. Filter works on the grid's Config
 * rather than on the grid itself, and Refresh is a separate call.
 */
using System.Collections.Generic;

namespace Graphics.Objects.ScriptObjects
{
    public class ScriptGDataGrid : ScriptAbstracGObject, IGDataGrid, IAbstractGObject
    {
        private GDataGrid grid;

        public ScriptGDataGrid(GDataGrid gObject) : base(gObject)
        {
            grid = gObject;
        }

        public void Refresh()
        {
            grid.Refresh();
        }

        public string Filter
        {
            get
            {
                return grid.Config.Filter;
            }
            set
            {
                // Only stores the new filter string in the grid's config.
                grid.Config.Filter = value;
            }
        }

        public int SelectedIndex
        {
            get
            {
                return grid.SelectedIndex;
            }
            set
            {
                grid.SelectedIndex = value;
            }
        }

        /// <summary>
        /// Asked of the grid through ColumnsCount() on every read and not cached here; RowsCount
        /// works the same way.
        /// </summary>
        public int ColumnsCount
        {
            get
            {
                return grid.ColumnsCount();
            }
        }

        public int RowsCount
        {
            get
            {
                return grid.RowsCount();
            }
        }

        public List<string> GetSelectedRow()
        {
            return grid.GetSelectedRow();
        }

        public List<List<string>> GetSelectedRows()
        {
            return grid.GetSelectedRows();
        }

        /// <summary>
        /// Returns the grid's data as rows of cell strings, exactly as the grid builds them.
        /// </summary>
        public List<List<string>> GetData()
        {
            return grid.GetData();
        }
    }
}
