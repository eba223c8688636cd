/*
 * Holds a document name, a table name, an integer table type and a StoreQUality flag as plain
 * get/set pairs with no checks; unset strings stay null, TableType stays 0 and the flag stays
 * false.
 */
namespace WebAppServerApi.Models
{
    public class ChangeTableTypeModel
    {
        private string _DocName;
        public string DocName
        {
            get { return _DocName; }
            set { _DocName = value; }
        }

        private int _TableType;
        public int TableType
        {
            get { return _TableType; }
            set { _TableType = value; }
        }

        private string _TableName;
        public string TableName
        {
            get { return _TableName; }
            set { _TableName = value; }
        }

        private bool _StoreQUality;
        public bool StoreQUality
        {
            get { return _StoreQUality; }
            set { _StoreQUality = value; }
        }
    }
}
