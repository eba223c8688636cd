/*
 * Secondary threads are allowed only while neither application validation nor graphics opening is
 * in progress.
 */
using Kernel.Logic;

namespace Kernel.Helpers
{
	public class ThreadHelper
	{
		public static bool IsOpeningGraphics;

		public static bool CanExecuteSecondaryThreads
		{
			get
			{
				if (!LogicalCompiler.ValidatingApplication)
				{
					return !IsOpeningGraphics;
				}
				return false;
			}
		}
	}
}
