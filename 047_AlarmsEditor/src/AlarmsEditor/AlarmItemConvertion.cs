/*
 * Carries an alarm item together with an alarm type and a database connection string, the two
 * settings the item's data contract does not store. It only holds these values and has no logic of
 * its own.
 */
namespace AlarmsEditor
{
    public class AlarmItemConvertion
    {
        private AlarmItem _AlarmItem;
        private int _AlarmType;
        private string _DatabaseConnection;

        public AlarmItem AlarmItem
        {
            get { return _AlarmItem; }
            set { _AlarmItem = value; }
        }

        public int AlarmType
        {
            get { return _AlarmType; }
            set { _AlarmType = value; }
        }

        public string DatabaseConnection
        {
            get { return _DatabaseConnection; }
            set
            {
                _DatabaseConnection = value;
            }
        }

        public AlarmItemConvertion()
        {

        }
    }
}
