using Avalonia.Controls;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace RedundancyLORVOTIX.Avalonia;

public partial class RedundancyServerWindow : Window, INotifyPropertyChanged
{
    private static bool IsUidLine(string line)
    {
        return line.StartsWith("Uid:");
    }

    private static void StartServerSession()
    {
        serverStatus = QueryServerStatus();
    }

    private static void EnsureSingleInstance()
    {
        try
        {
            if (runtimeProcess == null || runtimeProcess.HasExited)
                return;

            int attempts = 0;
            // createdNew false means another holder already created this named machine-wide mutex;
            // the runtime is then killed at once without waiting.
            using (var mutex = new Mutex(false, "2B8997F1-23D0-4852-A968-340E2A9304DE", out bool createdNew))
            {
                if (!createdNew)
                {
                    runtimeProcess.Kill();
                    return;
                }

                bool acquired = false;
                // Tries at most 20 times, 100 ms wait plus 100 ms sleep each, so about four
                // seconds; continues even if never acquired.
                while (!acquired && attempts < 20)
                {
                    acquired = mutex.WaitOne(100);
                    attempts++;
                    Thread.Sleep(100);
                }

                attempts = 0;
                // Waits up to 20 one-second polls, about twenty seconds, for the runtime to exit
                // before stopping or killing it.
                while (!runtimeProcess.HasExited && attempts < 20)
                {
                    attempts++;
                    Thread.Sleep(1000);
                }

                if (!TryStopRuntime())
                    runtimeProcess.Kill();

                // Releases only when WaitOne succeeded, since releasing an unowned mutex throws.
                if (acquired)
                    mutex.ReleaseMutex();
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// async void: exceptions from the session query are not observable by callers.
    /// </summary>
    private static async void RefreshServerStatus()
    {
        await Task.Run(StartServerSession);
    }

    private async void ToggleRedundancyServer()
    {
        if (!IsRunning)
            await StartRedundancyServer();
        else
            await RunAsync();
    }
}
