/*
 * Bundles an AlarmItem with a separate alarm type and database connection string as plain settable
 * properties, with no logic of its own.
 */
namespace AlarmsEditor
{
    public class AlarmItemConvertion
    {
        private AlarmItem _alarmItem;
        private int _alarmType;
        private string _databaseConnection;

        public AlarmItem AlarmItem { get => _alarmItem; set => _alarmItem = value; }
        public int AlarmType { get => _alarmType; set => _alarmType = value; }
        public string DatabaseConnection { get => _databaseConnection; set => _databaseConnection = value; }
    }
}
