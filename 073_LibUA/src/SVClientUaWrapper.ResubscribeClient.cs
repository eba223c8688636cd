/*
 * Resubscribes a client: if it is not connected, CheckClient is tried once, and a client still
 * disconnected is left alone; otherwise it is removed from the shared RegisteredClients list under
 * a lock, then its monitored tags are copied to uaClient and its items subscribed again.
 */
using Kernel;
using Kernel.Tag;
using System;
using System.Collections.Generic;

namespace LibUA
{
    public partial class SVClientUaWrapper
    {
        /// <summary>
        /// The argument must be an SVClientUaWrapper; any other object makes the cast throw.
        /// </summary>
        private static void ResubscribeClient(object client)
        {
            bool isConnected = ((SVClientUaWrapper)client).IsConnected();
            if (!isConnected)
            {
                ((SVClientUaWrapper)client).CheckClient();
                isConnected = ((SVClientUaWrapper)client).IsConnected();
            }
            if (!isConnected)
            {
                return;
            }

            List<SVClientUaWrapper> local = RegisteredClients;
            bool lockTaken = false;
            try
            {
                // lockTaken lets the finally block release the monitor only if Enter actually
                // acquired it.
                System.Threading.Monitor.Enter(local, ref lockTaken);

                RegisteredClients.Remove((SVClientUaWrapper)client);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(local);
                }
            }

            ((SVClientUaWrapper)client).uaClient.lTagsMonitored = ((SVClientUaWrapper)client).lTagsMonitored;
            ((SVClientUaWrapper)client).Subscribe(((SVClientUaWrapper)client).itemsToSubscribe, null);
        }

        public string GetServerUri()
        {
            // Address "host" with port 4840 gives "host:4840".
            return ServerAddress + ":" + ServerPort.ToString();
        }

        public List<string> GetDocName()
        {
            return Documents;
        }
    }
}
