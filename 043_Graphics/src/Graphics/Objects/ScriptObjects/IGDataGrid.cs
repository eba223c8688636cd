/*
 * Declares a script data grid with filter, selection and counts, returning rows as lists of
 * strings.
 */
using Kernel.Tag;
using System.Collections.Generic;

namespace Graphics.Objects.ScriptObjects
{
  public interface IGDataGrid : IAbstractGObject
  {
    string Filter { get; set; }
    int SelectedIndex { get; set; }
    int ColumnsCount { get; }
    int RowsCount { get; }

    void Refresh();
    List<string> GetSelectedRow();
    List<List<string>> GetSelectedRows();
    List<List<string>> GetData();
  }
}
