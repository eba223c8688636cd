namespace Tests
{
	internal static class Poll
	{
		/// <summary>
		/// Polls until the condition holds; the engines work on their own threads as in the runtime
		/// (slow on a loaded machine).
		/// </summary>
		public static bool WaitFor(Func<bool> condition, int milliseconds = 30000)
		{
			var watch = System.Diagnostics.Stopwatch.StartNew();
			while (watch.ElapsedMilliseconds < milliseconds)
			{
				if (condition())
					return true;
				Thread.Sleep(50);
			}
			return condition();
		}
	}
}
