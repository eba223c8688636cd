using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Documents;

namespace ReportEditor.Utils
{
    public abstract partial class ReportUtil
    {
        static ReportUtil()
        {
            editor = new RepEditor();
            // RtfPipe (the html and pdf exports) reads RTF in the Windows code pages, which .NET
            // provides only once registered.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// Writes the named report to path (a file name whose extension picks the format), off the
        /// caller's thread.
        /// </summary>
        private static void SaveReportAsync(string report, string path)
        {
            _ = GetReportInfoAsyncOpenFile(report, path);
        }

        /// <summary>
        /// Renders the report's charts (a report without charts is returned as it is).
        /// </summary>
        private static ReportInfo FormatChartsInReport(ReportInfo reportInfo)
        {
            if (reportInfo.doc.Charts == null || reportInfo.doc.Charts.Count == 0)
                return reportInfo;

            return OpenReportOnDispatcher(reportInfo);
        }

        private sealed partial class ChartRenderer
        {
            public ReportInfo CurrentReport;

            internal void LoadReport()
            {
                CreateNonScreenChart();
            }
        }

        public partial struct ReportInfo
        {
            /// <summary>
            /// The report's flow document as RTF text.
            /// </summary>
            public static string FromReportInfoToString(ReportInfo reportInfo)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    new TextRange(reportInfo.fd.ContentStart, reportInfo.fd.ContentEnd).Save(stream, DataFormats.Rtf);
                    return Encoding.UTF8.GetString(stream.ToArray());
                }
            }

            public static MemoryStream FromStringToMemoryStream(string text)
            {
                return new MemoryStream(Encoding.UTF8.GetBytes(text));
            }
        }
    }
}
