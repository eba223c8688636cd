/*
 * Declares a validation callback for expression property values and an enumeration of outer and
 * inner view edges.
 */
using Editors;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Kernel.Tag;

namespace Graphics
{
    /// <summary>
    /// The error text is passed by ref so a handler can write it back to the caller; showMessageBox
    /// defaults to true.
    /// </summary>
    public delegate bool AcceptExpressionValueHandler(GExpr property, string propertyName, string newValue, ref string m_sError, bool showMessageBox = true);

    /// <summary>
    /// Each value is a distinct power of two, so edges combine bitwise; for example Top | Left is
    /// 3.
    /// </summary>
    public enum ViewEdge
    {
        None = 0,
        Top = 1,
        Left = 2,
        Bottom = 4,
        Right = 8,

        InnerTop = 16,
        InnerLeft = 32,
        InnerBottom = 64,
        InnerRight = 128,
    }
}
