/*
 * Runs an alarm rebuild for the given event items on the component's dispatcher thread at
 * background priority, finishing when that queued work ends.
 */
using ConfigSuite.AttributeHelper;
using Kernel;
using Kernel.Alarm;
using Kernel.Tag;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Graphics.Objects
{
    /// <summary>
    /// Defines the <see cref="GAlarm" />.
    /// </summary>
    public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, IEventHandler
    {
        internal async Task RebuildAlarmsAsync(CancellationToken cancellationToken, EventItem[] items)
        {
            // Any exception is discarded, so the task still completes normally.
            try
            {
                await Component.Dispatcher.BeginInvoke(() =>
                {
                    // Rechecked here because cancellation may arrive while the work waits behind
                    // higher-priority dispatcher items.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }
                    RebuildAlarms(items, cancellationToken);
                }, DispatcherPriority.Background);
            }
            catch
            {
            }
        }
    }
}
