using System.Timers;
using LibUA.Core;

namespace LibUA
{
    public partial class SVClientUaWrapper
    {
        /// <summary>
        /// Opens the connection and session unless one is open; the reconnect heartbeat calls it
        /// every five seconds. After a reconnect of a registered client, its pending items are
        /// subscribed.
        /// </summary>
        public bool Connect()
        {
            if (IsConnected())
                return true;

            if (ReconnectTimer != null)
            {
                ReconnectTimer.Stop();
                ReconnectTimer = null;
            }

            if (!ConnectToServer())
                return false;

            if (RegisteredClients != null && RegisteredClients.Contains(this))
                ResubscribeClient(this);

            return true;
        }

        /// <summary>
        /// Watches an open connection: when it drops, the monitored tags are marked
        /// BadNotConnected; when it is back, they are set Good again.
        /// </summary>
        private sealed class ConnectionWatchdog
        {
            public SVClientUaWrapper Owner;
            public string NodeText;
            public bool ConnectionLost;

            public void OnTimerElapsed(object sender, ElapsedEventArgs e)
            {
                if (Owner.IsConnected())
                {
                    if (ConnectionLost)
                    {
                        Owner.RestoreTagQualities(NodeText);
                        ConnectionLost = false;
                    }
                    return;
                }

                if (!ConnectionLost)
                {
                    Owner.MarkTagsLostConnection(NodeText);
                    ConnectionLost = true;
                }
            }
        }

        private sealed class DelegateCache
        {
            public static readonly DelegateCache Instance = new DelegateCache();

            public bool IsUserNamePolicy(UserTokenPolicy policy)
            {
                return policy.TokenType == UserTokenType.UserName;
            }

            public void UnsubscribeAt(int index)
            {
                ResubscribeClient(RegisteredClients[index]);
            }
        }
    }
}
