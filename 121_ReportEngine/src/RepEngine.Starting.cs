using System.Linq;
using System.Text;
using ConfigSuite.Internationalization;
using DocumentFormat.OpenXml.Wordprocessing;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using ReportEditor;
using ReportEditor.Utils;

namespace ReportEngine
{
    public partial class RepEngine : AbstractEngine
    {
        /// <summary>
        /// Loads the project's reports and subscribes each one's trigger tag with the expressions,
        /// tags and tables of its content, as ReportUtil.GetReportInfo reads them.
        /// </summary>
        protected override void Starting()
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Reports, string.Format(StringTable.StartingEngine, "Report"));
            base.Starting();
            LoadAllReports();

            ReportDocument[] documents;
            lock (reports)
            {
                documents = reports.Values.ToArray();
            }

            foreach (var reportDocument in documents)
            {
                if (!string.IsNullOrEmpty(reportDocument.Trigger))
                    SubscribeReport(reportDocument);
            }

            RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Reports, string.Format(StringTable.StartedEngine, "Report"));
        }

        // Kept apart from Starting: its calls name WPF types, which Linux lacks, and a project
        // without reports must still start there.
        private void SubscribeReport(ReportDocument reportDocument)
        {
            var logicalFactory = new LogicalFactory();
            var text = Encoding.UTF8.GetString(reportDocument.FDocument);
            SubscribeTrigger(reportDocument,
                ReportUtil.GetExpressionDictionary(reportDocument, text, logicalFactory),
                ReportUtil.GetTagList(text).ToArray(),
                ReportUtil.GetTablesInfo(null, reportDocument.DataGrids.ToList()),
                true);
        }

        /// <summary>
        /// A paragraph taken over from the html gets no spacing after it, as the report's html
        /// paragraphs have none.
        /// </summary>
        private static void RemoveSpacingAfter(Paragraph paragraph)
        {
            var properties = paragraph.ParagraphProperties ?? paragraph.PrependChild(new ParagraphProperties());
            properties.SpacingBetweenLines = new SpacingBetweenLines { After = "0" };
        }
    }
}
