using System.Text;

namespace Graphics.Objects.Properties.BrushControl
{
    /// <summary>
    /// Validates an expression typed in an expression box: problems are appended to errors (an
    /// empty builder afterwards means the expression is valid).
    /// </summary>
    public delegate void ValidateTagExpressionHandler(string propertyName, string expression, bool isItemControl, ref StringBuilder errors, bool showErrors);
}
