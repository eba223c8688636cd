/*
 * Runs one delegate on several dedicated threads, each with its own parameter, and never has more
 * than the processor count running at once. CreateThread queues threads, Start launches the
 * unstarted ones in batches, and Join waits for them.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Kernel.Helpers
{
	public class ThreadingManager : IDisposable
	{
		public readonly int MAX_THREAD_NUMBER;

		private string _threadName;

		private int _runningCount;

		private ParameterizedThreadStart _start;

		private List<KeyValuePair<Thread, object>> _threads;

		public ThreadingManager(ParameterizedThreadStart start, string threadName = "Threading Manager Thread")
		{
			MAX_THREAD_NUMBER = Environment.ProcessorCount;
			_threadName = threadName;
			_start = start;
			_threads = new List<KeyValuePair<Thread, object>>();
		}

		public void CreateThread(ApartmentState apartmentState = ApartmentState.MTA, ThreadPriority priority = ThreadPriority.Normal, object parameters = null)
		{
			Thread thread = new Thread(_start);
			thread.SetApartmentState(apartmentState);
			thread.Priority = priority;
			// The suffix is the thread's zero-based position in the list, so the third thread gets
			// suffix 2.
			thread.Name = string.Format("{0} {1}", _threadName, _threads.Count);
			_threads.Add(new KeyValuePair<Thread, object>(thread, parameters));
		}

		public void Start()
		{
			foreach (KeyValuePair<Thread, object> item in _threads)
			{
				if (item.Key.ThreadState != ThreadState.Unstarted)
				{
					continue;
				}
				// With 4 processors and 10 queued threads, Start runs 4 and waits for all of them,
				// then runs 4 more and waits again. It then starts the last 2 and returns without
				// waiting, so the caller still has to call Join.
				if (_runningCount == MAX_THREAD_NUMBER)
				{
					Join();
				}
				item.Key.Start(item.Value);
				_runningCount++;
			}
		}

		public void Join()
		{
			foreach (KeyValuePair<Thread, object> item in _threads)
			{
				// Waits on every thread that has ever started, including finished ones.
				if (item.Key.ThreadState != ThreadState.Unstarted)
				{
					item.Key.Join();
				}
			}
			// Every started thread has finished, so none are running now.
			_runningCount = 0;
		}

		/// <summary>
		/// Dispose neither joins nor stops threads, and it leaves the list null.
		/// </summary>
		public void Dispose()
		{
			_threadName = null;
			_threads.Clear();
			_threads = null;
			_start = null;
		}
	}
}
