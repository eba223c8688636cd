/*
 * Defines three named modes with implicit integer values 0, 1 and 2.
 */
namespace HistoryEditor
{

    public enum HistorySaveMode
    {
        OnTagChange,
        TimeFrequency,
        Null
    }
}
