/*
 * Holds three strings, ProvString, ConnString and CmdString, each behind a property that stores
 * and returns the value unchanged. All are null until set, and nothing here checks or combines
 * them.
 */
namespace WebAppServerApi.Models
{
    public class SVDatabaseModel
    {
        private string _provString;
        private string _connString;
        private string _cmdString;
        public string ProvString {
            get { return _provString;}
            set { _provString =value; }
        }
        public string ConnString {
            get { return _connString;}
            set { _connString =value; }
        }
        public string CmdString {
            get { return _cmdString;}
            set { _cmdString =value; }
        }
    }
}
