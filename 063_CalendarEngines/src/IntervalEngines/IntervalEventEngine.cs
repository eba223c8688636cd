/*
 * Fires an EventInterval's engine through a Timer whose first tick comes after 100 ms and which
 * repeats every IntervalTrigger. When isInterval is set, a background task first steps forward
 * from EvEngine.RuntimeDate in whole intervals to the first point not before now, waits for it by
 * polling each second, and then creates the timer. StopTimer disposes the timer and cancels the
 * task under the same lock the task holds while creating it, so a stop either sees the new timer
 * or prevents it.
 */
using System;
using EventsEditor;
using EventsEditor.EventKernel;
using EventsEngine;
using System.Threading;
using System.Threading.Tasks;

namespace IntervalEngines
{
    class IntervalEventEngine : AbstractEventEngine
    {
        /// <summary>
        /// Stays null until the constructor or the task creates it.
        /// </summary>
        Timer timer;
        CancellationTokenSource StubToken;
        CancellationToken StopToken;
        private readonly object timerLock = new object();

        public IntervalEventEngine(EventInterval t_intervalEv, EventsDocument t_owner, int t_evID, bool isInterval) : base(t_intervalEv, t_owner, t_evID)
        {
            if (isInterval)
            {
                StubToken = new CancellationTokenSource();               
                StopToken = StubToken.Token;

                Task.Run(IntervalEvent, StopToken);
            }
            else
            {
                timer = new Timer(OnCatchDate, this, TimeSpan.FromMilliseconds(100), 
                                    (_ev as EventInterval).IntervalTrigger);
            }

        }

        private void IntervalEvent()
        {
            DateTime dt = new DateTime();

            try
            {
                DateTime now = DateTime.Now;
                dt = EvEngine.RuntimeDate;

                // Example: RuntimeDate is 10:00, the interval is 15 minutes and now is 10:40, so
                // dt goes to 10:15, 10:30 and 10:45. A zero interval never advances dt, so only
                // cancellation ends this loop.
                while (dt < now)
                {
                    StopToken.ThrowIfCancellationRequested();
                    TimeSpan ts = (_ev as EventInterval).IntervalTrigger;
                    dt = dt.AddTicks(ts.Ticks);
                }

                while (dt > now)
                {
                    StopToken.ThrowIfCancellationRequested();
                    // Because of the one-second polling, the first tick can come up to about a
                    // second late, plus the timer's 100 ms delay.
                    Thread.Sleep(1000);
                    now = DateTime.Now;
                }

                lock (timerLock)
                {
                    // Checked inside the lock so no timer is created after StopTimer has
                    // cancelled.
                    StopToken.ThrowIfCancellationRequested();
                    timer = new Timer(OnCatchDate, this, TimeSpan.FromMilliseconds(100),
                                        (_ev as EventInterval).IntervalTrigger);
                }
            }
            catch (OperationCanceledException)
            {
                // Clearing the source means a later StopTimer has nothing left to cancel.
                StubToken = null;
            }
        }

        private void OnCatchDate(object state)
        {
            // In read-only mode, ticks are skipped, but the timer keeps running.
            if (!Kernel.Security.PermissionHandler.IsReadOnly())
            {
                Execute();
            }

        }

        public EnumEventType EngineType
        {
            get { return EnumEventType.Interval; }
        }

        public override string ReasonExecuted
        {
            get { return ConfigSuite.Internationalization.StringTable.Trigger_Reason_Interval + (_ev as EventInterval).IntervalTrigger.ToString(); }
        }

        public void StopTimer()
        {
            lock (timerLock)
            {
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }

                if (StubToken != null)
                {
                    StubToken.Cancel();
                }
            }
        }

        public override void StopEngine()
        {
            base.StopEngine();
            StopTimer();
        }
    }
}
