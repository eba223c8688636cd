/*
 * Declares direction values and a bool-returning delegate taking a TunItem and new direction.
 */
namespace TunnelingEditor
{
    public enum TunDirection
    {
        /// <summary>
        /// None is -1, so FromTo, ToFrom and Both are 0, 1 and 2.
        /// </summary>
        FromTo, ToFrom, Both, None = -1
    }

    public delegate bool CanConfigureDirectionHandler(TunItem sender, TunDirection newDirection);
}
