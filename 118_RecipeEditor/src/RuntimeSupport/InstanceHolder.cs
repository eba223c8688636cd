/*
 * Keeps one static object slot, reports whether it is null, and returns it cast to InstanceHolder.
 */
namespace RuntimeSupport
{
    internal class InstanceHolder
    {
        private static object instance;

		internal static void Initialize()
        {
        }

		internal static bool IsInstanceMissing()
        {
            return instance == null;
        }
		internal static InstanceHolder GetInstance()
        {

            // A null slot returns null; any other non-InstanceHolder object throws
            // InvalidCastException.
            return (InstanceHolder)instance;
        }
    }
}
