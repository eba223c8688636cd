using System;

namespace WebAppServerApi.Models
{
    /// <summary>
    /// All fields default to zero or null, so a missing required value is not rejected here.
    /// </summary>
    public class CreateDatabaseModel
    {
        /// <summary>
        /// channel name of connection, ConnectionManager can use the
        /// connection channel to manage the connection adn it is
        /// required in ConnectionManagerCreateConnection or
        /// ConnectionManagerSetConnection
        /// </summary>
        public string ChannelName { get; set; }
        /// <summary>
        /// This is the path of the active project, ConnectionManager can use the
        /// DocName to manage the connection and it is required in
        /// ConnectionManagerCreateConnection or ConnectionManagerSetConnection
        /// </summary>
        public string DocName { get; set; }
        /// <summary>
        /// Connection related inforamtion may ship with Connection, this contain the
        /// connection information string. It is required in
        /// ConnectionManagerCreateConnection or ConnectionManagerSetConnection
        /// </summary>
        public string ConnectionItem { get; set; }
        /// <summary>
        /// A connection action(refer to enumeration EnIoTAction)
        /// 1=Add
        /// 2=Change
        /// 3=Remove
        /// </summary>
        public int Action { get; set; }
        /// <summary>
        /// This is the Polling interval in sec. It is required in
        /// ConnectionManagerCreateConnection or ConnectionManagerSetConnection
        /// </summary>
        public int RetryInterval { get; set; }
        /// <summary>
        /// It just a Dispose Timer. It is required in
        /// ConnectionManagerCreateConnection or ConnectionManagerSetConnection
        /// </summary>
        public int Timeout { get; set; }
    }
    
}
