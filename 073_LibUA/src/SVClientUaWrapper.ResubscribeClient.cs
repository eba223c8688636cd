using Kernel;
using Kernel.Tag;
using System;
using System.Collections.Generic;

namespace LibUA
{
    public partial class SVClientUaWrapper
    {
        /// <summary>
        /// Takes object so it fits a callback or thread-start signature; the argument must be an
        /// SVClientUaWrapper or the casts throw.
        /// </summary>
        private static void ResubscribeClient(object e)
        {
            bool isConnected = ((SVClientUaWrapper)e).IsConnected();
            if (!isConnected)
            {
                ((SVClientUaWrapper)e).CheckClient();
                isConnected = ((SVClientUaWrapper)e).IsConnected();
            }
            // If the reconnect attempt also failed, leave the client registered and do nothing
            // else.
            if (!isConnected)
            {
                return;
            }

            // Locks the list instance captured here, so Enter and Exit use the same object even if
            // RegisteredClients is reassigned.
            List<SVClientUaWrapper> local = RegisteredClients;
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(local, ref lockTaken);

                RegisteredClients.Remove((SVClientUaWrapper)e);
            }
            finally
            {
                // Exit only when Enter succeeded; exiting an unheld monitor throws.
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(local);
                }
            }

            ((SVClientUaWrapper)e).uaClient.lTagsMonitored = ((SVClientUaWrapper)e).lTagsMonitored;
            ((SVClientUaWrapper)e).Subscribe(((SVClientUaWrapper)e).itemsToSubscribe, null);
        }

        public string GetServerUri()
        {
            return ServerAddress + ":" + ServerPort.ToString();
        }

        public List<string> GetDocName()
        {
            return Documents;
        }
    }
}
