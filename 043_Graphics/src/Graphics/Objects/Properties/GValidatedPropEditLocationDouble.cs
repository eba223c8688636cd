/*
 * Adds only a once-only guard on Dispose to GValidatedPropEditDouble, so base disposal runs a
 * single time however often Dispose is called.
 */
using Editors;
using Kernel.Messages;

namespace Graphics.Objects.Properties
{
	public class GValidatedPropEditLocationDouble : GValidatedPropEditDouble
	{		
		bool mDisposed;

		protected override void Dispose(bool disposing)
		{
			if (!mDisposed)
			{
				base.Dispose(disposing);
				mDisposed = true;
			}
		}

		#region Constructors - Destructors
		public GValidatedPropEditLocationDouble()
		{
		}
		#endregion
	}
}
