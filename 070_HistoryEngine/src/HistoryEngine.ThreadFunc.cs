/*
 * Runs the engine thread: it applies project date and time formats to the culture, calls Starting,
 * and starts a worker that repeatedly processes events, then tasks. It then blocks on _signal and,
 * once signalled, cancels the worker through the shared token source.
 */
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using HistoryEditor;
using Kernel;
using Kernel.DataBaseHelper;
using Kernel.Engine;
using Kernel.History;

namespace HistoryEngine
{
    public partial class HistoryEngine : AbstractEngine
    {
        protected override void ThreadFunc(object param)
        {
            var cultureInfo = InternationalizationHelper.GetCulture();

            // Each pattern is overridden only when the project value is non-empty, and only the
            // calling thread receives the culture.
            if (cultureInfo != null && ProjectSettingsHandler.CurrentProjectSetting != null)
            {
                if (!string.IsNullOrEmpty(ProjectSettingsHandler.DateFormat))
                    cultureInfo.DateTimeFormat.ShortDatePattern = ProjectSettingsHandler.DateFormat;
                if (!string.IsNullOrEmpty(ProjectSettingsHandler.DateSeparator)) 
                    cultureInfo.DateTimeFormat.DateSeparator = ProjectSettingsHandler.DateSeparator;
                if (!string.IsNullOrEmpty(ProjectSettingsHandler.TimeFormat))
                    cultureInfo.DateTimeFormat.LongTimePattern = ProjectSettingsHandler.TimeFormat;

                Thread.CurrentThread.CurrentUICulture = cultureInfo;
                Thread.CurrentThread.CurrentCulture = cultureInfo;
            }

            m_bIsRunning = true;
            m_bIsStarting = true;

            Starting();
            _started = true;

            var cts = new CancellationTokenSource();
            worker = new Thread(RunLoop);
            worker.Start();

            _signal.WaitOne();
            // The worker is cancelled and joined: Stopping then runs after the worker has finished.
            cts.Cancel();
            worker.Join();
            Stopping();

            void RunLoop()
            {
                var stopwatch = Stopwatch.StartNew();

                var token = cts.Token;

                // Ends at once if cancellation came before the first cycle.
                if (token.WaitHandle.WaitOne(0)) return;

                while (true)
                {
                    stopwatch.Restart();

                    ProcessEvents();

                    // A stop request skips the rest of the cycle.
                    if (cts.IsCancellationRequested) break;

                    ProcessTasks();

                    if (cts.IsCancellationRequested) break;

                    // Pads each cycle to about 100 ms: work taking 30 ms leaves a 70 ms wait,
                    // while work taking 120 ms gives -20 and no wait. Cancellation ends the wait
                    // early.
                    int c_milliseconds = 100 - (int)stopwatch.ElapsedMilliseconds;

                    if (c_milliseconds > 0 && token.WaitHandle.WaitOne(c_milliseconds)) break;
                }
            }
        }

        private void RunRedundancyMerge()
        {
            // Hands the whole redundancy merge to historyManager.
            historyManager.ProcessHistoryRedundancyFileMerge();
        }
    }
}
