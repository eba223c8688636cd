namespace ConfigSuite.StartupScreen
{
	/// <summary>
	/// The startup screen is the window that is displayed first, this window shows up before any initialization
	/// abd the purpose of it is to create a better look for slow loading applications while loading
	/// </summary>
	public class StartupScreen
	{
		/// <summary>
		/// Raises when the refresh() is called, mostly by loaders
		/// </summary>
		public static event Refresh refresh;

		// Unimportant
		private static StartupScreen instance;

		/// <summary>
		/// If you are using a loader, in each cycle or test point of yours, call this method to let the 
		/// form know that you have done sth so that it can proceed
		/// </summary>
		public delegate void Refresh();

		/// <summary>
		/// To call the refresh event outside the ConfigSuite.dll
		/// </summary>
		public static void OnRefresh()
		{
			// With no subscribers the event is null, and raising it would throw. Because the event
			// is static, subscribers stay referenced until they unsubscribe.
			if (refresh != null)
				refresh();
		}

		/// <summary>
		///	Constructor, it will only initialize the fields
		/// </summary>
		public StartupScreen()
		{
		}
	}
}
