/*
 * Defines the two enumerator states, Active as zero and Normal as one.
 */
namespace Kernel.Alarm
{
    public enum AlarmEnumeratorStates { Active = 0, Normal = 1 }

}
