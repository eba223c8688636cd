using System.Text;

namespace DriverEditor
{
    /// <summary>
    /// Clipboard formatting of the copied grid cells (the DataGrid's own helper is internal to WPF).
    /// </summary>
    internal static class ClipboardHelper
    {
        private const string HtmlHeader = "Version:1.0\r\nStartHTML:{0:D8}\r\nEndHTML:{1:D8}\r\nStartFragment:{2:D8}\r\nEndFragment:{3:D8}\r\n";
        private const string HtmlStart = "<HTML>\r\n<BODY>\r\n<!--StartFragment-->";
        private const string HtmlEnd = "\r\n<!--EndFragment-->\r\n</BODY>\r\n</HTML>";

        /// <summary>
        /// Wraps the HTML rows of the copied cells in a table and the CF_HTML header whose byte
        /// offsets locate the document and the fragment.
        /// </summary>
        internal static void GetClipboardContentForHtml(StringBuilder content)
        {
            content.Insert(0, "<TABLE>");
            content.Append("</TABLE>");
            int headerLength = string.Format(HtmlHeader, 0, 0, 0, 0).Length;
            int startFragment = headerLength + Encoding.UTF8.GetByteCount(HtmlStart);
            int endFragment = startFragment + Encoding.UTF8.GetByteCount(content.ToString());
            int endHtml = endFragment + Encoding.UTF8.GetByteCount(HtmlEnd);
            content.Insert(0, string.Format(HtmlHeader, headerLength, endHtml, startFragment, endFragment) + HtmlStart);
            content.Append(HtmlEnd);
        }
    }
}
