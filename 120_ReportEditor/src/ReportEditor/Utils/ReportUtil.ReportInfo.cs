/*
 * Produces a report as a file without blocking the caller. The work runs on a dedicated STA
 * scheduler, which WPF objects such as FlowDocument and Window need. GetReportInfo gathers the
 * report, any window it opened is closed, and ProcessFileOutput writes the result; otherwise the
 * path is logged.
 */
using Kernel.DataBaseHelper;
using Kernel.Helpers;
using OpenHtmlToPdf;
using ReportEditor.Objects;
using ReportEditor.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
namespace ReportEditor.Utils
{
    public abstract partial class ReportUtil
    {
        public partial struct ReportInfo
        {
            public ReportDocument doc;
            public FlowDocument fd;
            public Window window;
            public Grid visualTreeContainer;
            public Dictionary<int, MyChart> chartIDToMyChart;
            public TablesInfo tablesInfo;
            public string fileName;
            public byte[] fdBytes;
        }

        public static async Task GetReportInfoAsyncOpenFile(string report, string path)
        {
            StaTaskScheduler scheduler = null;
            // Four STA threads back the scheduler, which is disposed only after the task is
            // awaited.
            scheduler = new StaTaskScheduler(4);
            var t = Task.Factory.StartNew(() =>
            {
                var fileName = path;
                // Calls that lock the same report string instance run one at a time.
                lock (report)
                {
                    ReportInfo? c = GetReportInfo(report, fileName, eReportOutput.File);
                    Thread.Sleep(100);
                    if (!c.HasValue)
                    {
                        LogInvalidSavePath(fileName);
                        return;
                    }
                    // The close is marshalled to the application dispatcher thread.
                    if (c.Value.window != null)
                        Application.Current.Dispatcher.Invoke(() => c.Value.window.Close());
                    // An empty file name means there is no output target, so the path is logged
                    // instead.
                    if (c.Value.fileName != "")
                    {
                        ProcessFileOutput(c.Value, false);
                        return;
                    }
                    LogInvalidSavePath(fileName);
                }
            }, CancellationToken.None, TaskCreationOptions.None, scheduler);
            await t;
            scheduler.Dispose();
        }

    }
}
