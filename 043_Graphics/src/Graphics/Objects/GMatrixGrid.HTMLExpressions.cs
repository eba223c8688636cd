/*
 * Builds the client-side JavaScript for a matrix grid and appends it to the base object's script.
 * It declares a per-grid suppress flag, then wires delegated jQuery handlers. Clicking a cell or
 * focusing a cell's input pushes that cell's column and row index to the grid. Tooltip language
 * code is added when it is enabled. For the column, row and depth index and the selected value,
 * each expression that references tags gets a named function that re-evaluates it, is registered
 * through AddExpressionToList, and stores its tag on the grid. The shared flag keeps those
 * functions idle while a user-driven selection is being applied.
 */
using ConfigSuite;



using System;
using System.Text.Json.Serialization;

using Editors = Editors;

namespace Graphics.Objects
{
  public partial class GMatrixGrid : AbstractObjectWithItems, ICloneable, Kernel.Tag.IEventHandler, Objects.Properties.INumberOfDecimals
  {
    public override string HTMLExpressions
    {
      get
      {
        string htmlExpression;

        htmlExpression = base.HTMLExpressions;
        // The flag name embeds the grid name, so each grid on the page gets its own global; every
        // handler and expression function emitted below reads or sets it.
        htmlExpression += $"\t\t\tvar supress{Name.Text}Changing = false;\n";

        // The handler is bound on the wrapping div and delegated to the cells, so cells
        // re-rendered later are still handled.
        htmlExpression += $"\t\t\t$(\"#div{Name.Text}\").on('click', '#tbl{Name.Text} > tbody > tr > td', function(e){{\n";
        htmlExpression += "\t\t\t\te.preventDefault();\n";
        htmlExpression += "\t\t\t\tvar $this = jQuery(this);\n";
        // Raising the flag here makes the guarded expression functions below skip their own
        // updates while the click is being applied.
        htmlExpression += $"\t\t\t\tsupress{Name.Text}Changing = true;\n";
        // Cells carry names like "Col3" and rows names like "Line2"; stripping the prefix leaves
        // the index as a string, for example "3" and "2". Both indices are set before
        // ChangeSelectedLineCol runs once.
        htmlExpression += "\t\t\t\tvar colIndex = $this.attr('name').replace('Col','');\n";
        htmlExpression += "\t\t\t\tvar lineIndex = $this.parent().attr('name').replace('Line','');\n";
        htmlExpression += $"\t\t\t\t{Name.Text}.set_ColumnIndex(colIndex, false);\n";
        htmlExpression += $"\t\t\t\t{Name.Text}.set_RowIndex(lineIndex, false);\n";
        htmlExpression += $"\t\t\t\t{Name.Text}.ChangeSelectedLineCol(true);\n";
        htmlExpression += $"\t\t\t\tsupress{Name.Text}Changing = false;\n";
        htmlExpression += "\t\t\t});\n";

        htmlExpression += $"\t\t\t$(\"#div{Name.Text}\").on('focusin', '#tbl{Name.Text} > tbody > tr > td > div > input', function(e){{\n";
        htmlExpression += "\t\t\t\te.preventDefault();\n";
        htmlExpression += "\t\t\t\tvar $this = jQuery(this);\n";
        // At most one cell carries highlightInput: the class is cleared across the whole table
        // before the focused input's cell gets it.
        htmlExpression += $"\t\t\t\tjQuery(\"#tbl{Name.Text} .highlightInput\").removeClass(\"highlightInput\");\n";
        htmlExpression += $"\t\t\t\tsupress{Name.Text}Changing = true;\n";
        // The input sits in a div inside the td, so two parent() steps reach the cell and three
        // reach the row; changing that markup nesting breaks these lookups.
        htmlExpression += "\t\t\t\tvar colIndex = $this.parent().parent().attr('name').replace('Col','');\n";
        htmlExpression += "\t\t\t\tvar lineIndex = $this.parent().parent().parent().attr('name').replace('Line','');\n";
        htmlExpression += $"\t\t\t\t{Name.Text}.set_ColumnIndex(colIndex, false);\n";
        htmlExpression += $"\t\t\t\t{Name.Text}.set_RowIndex(lineIndex, false);\n";
        htmlExpression += $"\t\t\t\t{Name.Text}.ChangeSelectedLineCol(true);\n";
        htmlExpression += "\t\t\t\t$this.parent().parent().addClass(\"highlightInput\");\n";
        htmlExpression += $"\t\t\t\tsupress{Name.Text}Changing = false;\n";
        htmlExpression += "\t\t\t});\n";

        // Blur only clears the highlight and leaves the indices and the flag alone.
        htmlExpression += $"\t\t\t$(\"#div{Name.Text}\").on('blur', '#tbl{Name.Text} > tbody > tr > td > div > input', function(e){{\n";
        htmlExpression += "\t\t\t\te.preventDefault();\n";
        htmlExpression += "\t\t\t\tvar $this = jQuery(this);\n";
        htmlExpression += $"\t\t\t\tjQuery(\"#tbl{Name.Text} .highlightInput\").removeClass(\"highlightInput\");\n";
        htmlExpression += "\t\t\t});\n";

        // LogicalExpr is built on demand when missing and is checked again, since building it may
        // still leave it null, in which case no tooltip code is added.
        if (Kernel.Helpers.LanguageHelper.IsLanguageEnabled && !string.IsNullOrEmpty(Tooltip.Expression))
        {
          if (Tooltip.LogicalExpr == null)
            Tooltip.UpdateLanguageExpression(Tooltip.Expression);

          if (Tooltip.LogicalExpr != null)
          {
            // Tag-driven tooltips use HTMLToolTipCode; otherwise the language code is wrapped in a
            // document-ready block, and nothing is added when that code is empty.
            if (Tooltip.LogicalExpr.HasTagExpression)
            {
              htmlExpression += HTMLToolTipCode;
            }
            else
            {
              string languageCode = HTMLLanguageCode;

              if (!string.IsNullOrEmpty(languageCode))
                htmlExpression += $"\n\t\t\t$(document).ready(function() {{\n{languageCode}\t\t\t}});\n";
            }
          }
        }

        // An empty expression string means that index has no tag expression; the blocks below test
        // these with IsNullOrEmpty to decide whether to re-apply that index too.
        string colExpressionTag = "";
        string colExpr = "";
        string rowExpressionTag = "";
        string rowExpr = "";
        string depthExpressionTag = "";
        string depthExpr = "";

        if (ColumnIndex.LogicalExpr != null && ColumnIndex.LogicalExpr.HasTagExpression)
        {
          // Parse returns the JavaScript expression and reports the referenced tags through the
          // out parameter. The trailing newline is trimmed so the expression can sit inline, and
          // toString makes it a string index like the ones the click handlers pass.
          colExpr = ParentDocument.Parse(ColumnIndex.Expression, out colExpressionTag, false, false).TrimEnd('\n');
          colExpr = $"({colExpr}).toString()";
        }

        if (RowIndex.LogicalExpr != null && RowIndex.LogicalExpr.HasTagExpression)
        {
          rowExpr = ParentDocument.Parse(RowIndex.Expression, out rowExpressionTag, false, false).TrimEnd('\n');
          rowExpr = $"({rowExpr}).toString()";
        }

        if (DepthIndex.LogicalExpr != null && DepthIndex.LogicalExpr.HasTagExpression)
        {
          depthExpr = ParentDocument.Parse(DepthIndex.Expression, out depthExpressionTag, false, false).TrimEnd('\n');
          depthExpr = $"({depthExpr}).toString()";
        }

        // This function re-applies the row index first, when the row has a tag expression, and
        // then the column. For a grid named Grid1 it is named Expr_Grid1_SelectedColIndex.
        if (ColumnIndex.LogicalExpr != null && ColumnIndex.LogicalExpr.HasTagExpression)
        {
          string colIndexExpr = $"Expr_{Name.Text}_SelectedColIndex";
          // The function name and its tag list are joined with '$' into one entry, which
          // ParseAddExpressionTags turns into the string registered with AddExpressionToList.
          string colChanged = $"{colIndexExpr}${colExpressionTag}";
          string colFunction = $"\n\t\t\tfunction {colIndexExpr}()\n\t\t\t{{\n";

          colFunction += $"\t\t\t\tif(!supress{Name.Text}Changing){{\n";
          colFunction += $"\t\t\t\t\tsupress{Name.Text}Changing = true;\n";
          if (!string.IsNullOrEmpty(rowExpr))
            colFunction += $"\t\t\t\t\t{Name.Text}.set_RowIndex({rowExpr}, false);\n";
          colFunction += $"\t\t\t\t\t{Name.Text}.set_ColumnIndex({colExpr});\n";
          colFunction += $"\t\t\t\t\tsupress{Name.Text}Changing = false;\n";
          colFunction += "\t\t\t\t}\n";
          colFunction += $"\t\t\t}}\n\t\t\tAddExpressionToList('{ParentDocument.ParseAddExpressionTags(colChanged)}');\n";
          // The trailing '$' is trimmed from the tag list before it is stored on the grid as
          // ColumnIndexTag.
          colFunction += $"\t\t\t{Name.Text}.ColumnIndexTag = '{colExpressionTag.TrimEnd('$')}';\n";
          htmlExpression += colFunction;
        }

        // This mirrors the column block: the column is re-applied first, when it has a tag
        // expression, then the row is set.
        if (RowIndex.LogicalExpr != null && RowIndex.LogicalExpr.HasTagExpression)
        {
          string rowIndexExpr = $"Expr_{Name.Text}_SelectedRowIndex";
          string rowChanged = $"{rowIndexExpr}${rowExpressionTag}";
          string rowFunction = $"\n\t\t\tfunction {rowIndexExpr}()\n\t\t\t{{\n";

          rowFunction += $"\t\t\t\tif(!supress{Name.Text}Changing){{\n";
          rowFunction += $"\t\t\t\t\tsupress{Name.Text}Changing = true;\n";
          if (!string.IsNullOrEmpty(colExpr))
            rowFunction += $"\t\t\t\t\t{Name.Text}.set_ColumnIndex({colExpr}, false);\n";
          rowFunction += $"\t\t\t\t\t{Name.Text}.set_RowIndex({rowExpr});\n";
          rowFunction += $"\t\t\t\t\tsupress{Name.Text}Changing = false;\n";
          rowFunction += "\t\t\t\t}\n";
          rowFunction += $"\t\t\t}}\n\t\t\tAddExpressionToList('{ParentDocument.ParseAddExpressionTags(rowChanged)}');\n";
          rowFunction += $"\t\t\t{Name.Text}.RowIndexTag = '{rowExpressionTag.TrimEnd('$')}';\n";
          htmlExpression += rowFunction;
        }

        // Unlike the column, row and value functions, this one does not check the flag before
        // running. It still raises the flag around set_DepthIndex.
        if (DepthIndex.LogicalExpr != null && DepthIndex.LogicalExpr.HasTagExpression)
        {
          string depthIndexExpr = $"Expr_{Name.Text}_SelectedDepthIndex";
          string depthChanged = $"{depthIndexExpr}${depthExpressionTag}";
          string depthFunction = $"\n\t\t\tfunction {depthIndexExpr}()\n\t\t\t{{\n";

          depthFunction += $"\t\t\t\tsupress{Name.Text}Changing = true;\n";
          depthFunction += $"\t\t\t\t{Name.Text}.set_DepthIndex({depthExpr});\n";
          depthFunction += $"\t\t\t\tsupress{Name.Text}Changing = false;\n";
          depthFunction += $"\t\t\t}}\n\t\t\tAddExpressionToList('{ParentDocument.ParseAddExpressionTags(depthChanged)}');\n";
          depthFunction += $"\t\t\t{Name.Text}.DepthIndexTag = '{depthExpressionTag.TrimEnd('$')}';\n";
          htmlExpression += depthFunction;
        }

        // The selected value is parsed here rather than above. Its function first re-applies
        // whichever row, column and depth expressions exist, each passing false, and then sets the
        // value.
        if (SelectedValue.LogicalExpr != null && SelectedValue.LogicalExpr.HasTagExpression)
        {
          string valueIndexExpr = $"Expr_{Name.Text}_SelectedValue";
          string selectedValueExpressionTag;
          string selectedValueExpr = ParentDocument.Parse(SelectedValue.Expression, out selectedValueExpressionTag, false, false).TrimEnd('\n');
          string valChanged = $"{valueIndexExpr}${selectedValueExpressionTag}";

          selectedValueExpr = $"({selectedValueExpr}).toString()";

          string valueFunction = $"\n\t\t\tfunction {valueIndexExpr}()\n\t\t\t{{\n";

          valueFunction += $"\t\t\t\tif(!supress{Name.Text}Changing)\n\t\t\t\t{{\n";
          valueFunction += $"\t\t\t\t\tsupress{Name.Text}Changing = true;\n";
          if (!string.IsNullOrEmpty(rowExpr))
            valueFunction += $"\t\t\t\t\t{Name.Text}.set_RowIndex({rowExpr}, false);\n";
          if (!string.IsNullOrEmpty(colExpr))
            valueFunction += $"\t\t\t\t\t{Name.Text}.set_ColumnIndex({colExpr}, false);\n";
          if (!string.IsNullOrEmpty(depthExpr))
            valueFunction += $"\t\t\t\t\t{Name.Text}.set_DepthIndex({depthExpr}, false);\n";
          valueFunction += $"\t\t\t\t\t{Name.Text}.set_SelectedValue({selectedValueExpr});\n";
          valueFunction += $"\t\t\t\t\tsupress{Name.Text}Changing = false;\n";
          valueFunction += "\t\t\t\t}\n";
          valueFunction += $"\t\t\t}}\n\t\t\tAddExpressionToList('{ParentDocument.ParseAddExpressionTags(valChanged)}');\n";
          valueFunction += $"\t\t\t{Name.Text}.SelectedValueTag = '{selectedValueExpressionTag.TrimEnd('$')}';\n";
          htmlExpression += valueFunction;
        }

        // The result is the base script followed by the handlers, the optional tooltip code and
        // any expression functions, in that order.
        return htmlExpression;
      }
    }
  }
}
