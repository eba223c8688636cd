using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ReportEditor.Utils
{
    /// <summary>
    /// Runs tasks on a fixed set of single-threaded apartment threads, which WPF documents and
    /// windows need. Dispose lets the queued tasks finish and waits for the threads.
    /// </summary>
    public sealed class StaTaskScheduler : TaskScheduler, IDisposable
    {
        private readonly BlockingCollection<Task> tasks = new BlockingCollection<Task>();
        private readonly List<Thread> threads;

        public StaTaskScheduler(int numberOfThreads)
        {
            threads = Enumerable.Range(0, numberOfThreads).Select(i =>
            {
                var thread = new Thread(() =>
                {
                    foreach (var task in tasks.GetConsumingEnumerable())
                        TryExecuteTask(task);
                });
                thread.IsBackground = true;
                // Apartments exist on Windows only; elsewhere the threads run as they are.
                if (OperatingSystem.IsWindows())
                    thread.SetApartmentState(ApartmentState.STA);
                return thread;
            }).ToList();

            threads.ForEach(t => t.Start());
        }

        public override int MaximumConcurrencyLevel => threads.Count;

        protected override void QueueTask(Task task) => tasks.Add(task);

        protected override IEnumerable<Task> GetScheduledTasks() => tasks.ToArray();

        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            return Thread.CurrentThread.GetApartmentState() == ApartmentState.STA && TryExecuteTask(task);
        }

        public void Dispose()
        {
            if (tasks.IsAddingCompleted)
                return;

            tasks.CompleteAdding();
            // The caller may be the continuation of a task that ran here, on one of the threads.
            foreach (var thread in threads)
                if (thread != Thread.CurrentThread)
                    thread.Join();
        }
    }
}
