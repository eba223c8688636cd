/*
 * Holds three strings and three integers in private fields, each behind a property that stores and
 * returns the value unchanged, with no checks.
 */
using System;

namespace WebAppServerApi.Models
{
    public class CreateDatabaseModel
    {
        private string _channelName;
        private string _docName;
        private string _connectionItem;
        private int _action;
        private int _retryInterval;
        private int _timeout;
        public string ChannelName {
            get { return _channelName;}
            set { _channelName =value; }
        }
        public string DocName {
            get { return _docName;}
            set { _docName =value; }
        }
        public string ConnectionItem {
            get { return _connectionItem;}
            set { _connectionItem =value; }
        }
        /// <summary>
        /// Action, RetryInterval and Timeout default to 0 until set, and no range, unit or meaning
        /// is enforced here, so zero and negative values pass through as given.
        /// </summary>
        public int Action {
            get { return _action;}
            set { _action =value; }
        }
        public int RetryInterval {
            get { return _retryInterval;}
            set { _retryInterval =value; }
        }
        public int Timeout {
            get { return _timeout;}
            set { _timeout =value; }
        }
    }
}
