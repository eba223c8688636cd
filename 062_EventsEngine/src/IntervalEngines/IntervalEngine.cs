/*
 * Runs an interval event on a System.Threading.Timer that first fires 100 ms after creation and
 * then every IntervalTrigger. When catch-up is requested, a background task first waits until the
 * schedule, counted from the engine's runtime date, reaches its next tick after real time, and
 * only then starts the timer. Stop disposes the timer and cancels a pending catch-up under the
 * same lock used to create the timer.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Kernel.Security;
using EventsEditor;
using EventsEditor.EventKernel;
using EventsEngine;

namespace IntervalEngines;

internal class IntervalEngine : AbstractEventEngine
{
    private object Timer;
    private object tokenSource;
    private CancellationToken token;
    private readonly object timerLock = new object();

    public IntervalEngine(EventInterval e, EventsDocument o, int s, bool t)
        : base(e, o, s)
    {
        if (t)
        {
            tokenSource = new CancellationTokenSource();
            token = ((CancellationTokenSource)tokenSource).Token;
            Task.Run(RunCatchUp, token);
        }
        else
        {
            Timer = new Timer(OnTimerElapsed, this, new TimeSpan(0, 0, 0, 0, 100), ((EventInterval)_ev).IntervalTrigger);
        }
    }

    private void RunCatchUp()
    {
        try
        {
            var dateRealTime = DateTime.Now;
            var dateRuntime = EventsEngine.EvEngine.RuntimeDate;
            // Steps the runtime date forward in whole intervals until it reaches now. For example,
            // runtime 10:00, a 15 minute interval and now 10:40 end at 10:45.
            while (dateRuntime < dateRealTime)
            {
                token.ThrowIfCancellationRequested();
                var interval = ((EventInterval)_ev).IntervalTrigger;
                dateRuntime = dateRuntime.AddTicks(interval.Ticks);
            }

            // Polls once a second instead of sleeping the whole gap, so a cancellation is noticed
            // within about a second.
            while (dateRuntime > dateRealTime)
            {
                token.ThrowIfCancellationRequested();
                Thread.Sleep(1000);
                dateRealTime = DateTime.Now;
            }

            lock (timerLock)
            {
                // Checking inside the lock ensures that a Stop made during the wait is not
                // followed by a new timer.
                token.ThrowIfCancellationRequested();
                Timer = new Timer(OnTimerElapsed, this, new TimeSpan(0, 0, 0, 0, 100), ((EventInterval)_ev).IntervalTrigger);
            }
        }
        catch (OperationCanceledException)
        {
            tokenSource = null;
        }
    }

    private void OnTimerElapsed(object e)
    {
        // Ticks are dropped while read-only, but the timer keeps running.
        if (PermissionHandler.IsReadOnly()) return;
        Execute();
    }

    public EnumEventType GetIntervalEventType()
    {
        return EnumEventType.Interval;
    }

    public override string ReasonExecuted => ConfigSuite.Internationalization.StringTable.Trigger_Reason_Interval + ((EventInterval)_ev).IntervalTrigger.ToString();

    public void Stop()
    {
        lock (timerLock)
        {
            if (Timer != null)
            {
                ((Timer)Timer).Dispose();
                Timer = null;
            }

            if (tokenSource != null) ((CancellationTokenSource)tokenSource).Cancel();
        }
    }

    public override void StopEngine()
    {
        base.StopEngine();
        Stop();
    }
}
