/*
 * Checks whether a flags value has every bit of a reference mask set.
 */
namespace Kernel.Alarm
{
    public abstract class AlarmUtils
    {
        /// <summary>
        /// Example: 0b0110 against 0b0100 gives true; a zero mask always gives true.
        /// </summary>
        public static bool IsChecked(AlarmFields actual, AlarmFields referenceValue) => (actual & referenceValue) == referenceValue;
    }
}
