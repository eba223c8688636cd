using System;
using System.ComponentModel;
using System.Windows.Forms;


namespace NetToolKit
{
	/// <summary>
	/// Summary description for Timer.
	/// </summary>
	/// 
	[ToolboxItem(false)]
	public class NetTimerDelegate : System.Windows.Forms.Timer
	{
		/// <summary>
		/// constructor
		/// </summary>
		public NetTimerDelegate()
		{
			Tick += new EventHandler(TimerEventProcessor);
		}
		public void StartTimer(int interval)
		{
			// Stopping first makes the new interval count from now, even if the timer was already
			// running.
			StopTimer();
			Interval = interval;
			Start();
		}
        public void StopTimer()
		{
			Stop();
		}
		// This is the method to run when the timer is raised.
		private void TimerEventProcessor(Object myObject,
			EventArgs myEventArgs)
		{
			// The callback is optional. Tick is raised on the UI thread, so the callback may touch
			// controls.
			if (callbackNotifyTimer != null)
			{
				callbackNotifyTimer();
			}
		}
		public delegate void NotifyTimerDelegate();
		public NotifyTimerDelegate callbackNotifyTimer;

	}
}
