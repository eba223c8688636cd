/*
 * Starts a connection for a driver document once its driver key is free, and subscribes or
 * unsubscribes tags to the document's changes. ConnectDriver first waits until no other work holds
 * the key in the shared driverKeys collection. It then connects on the calling thread when
 * auto-read changed, and otherwise on a thread-pool task. SubscribeTagEvents skips subscribing
 * items whose communication group is the driver itself.
 */
using DriverEditor;
using DriverEditor.Dialogs;
using Kernel;
using Kernel.Engine;
using Kernel.Tag;
using System;
using System.ComponentModel.Design;
using System.Xml.Serialization;
using static Kernel.Communication.CommunicationManager;
using System.Linq;
using ConfigSuite;
using System.Threading.Tasks;

namespace DriverEngine
{
    public partial class DriverEngine : AbstractEngine
    {
        public void ConnectDriver(DriverDocument doc, bool tryReconnect, bool isAutoReadEnabledChanged) //Background
        {
            if (doc != null)
            {
                #region PULSAR EN RECONECTAR
                string driverKey =  doc.GetDriverKey();
                UpdateDriverStatusTag(doc.GetDriverKey(), 1, 0, null);
 
                if (driverKeys != null)
                {
                    // Takes the driverKeys lock only for each membership check and yields between
                    // checks, so it returns once another thread removes the key; it never exits
                    // while the key stays.
                    while (true)
                    {
                        lock (driverKeys)
                        {
                            if (!driverKeys.Contains(driverKey)) break;
                        }
                        System.Threading.Thread.Yield();
                    }
                }
                #endregion

                //Sync/Async Management
                if (isAutoReadEnabledChanged)
                    ConnectDriverSync(doc, tryReconnect, isAutoReadEnabledChanged);
                else
                    ConnectDriverAsync(doc, tryReconnect, isAutoReadEnabledChanged);
            }
        }

        public async Task ConnectDriverAsync(DriverDocument doc, bool tryReconnect, bool isAutoReadEnabledChanged)
        {
            // Task.Run moves the blocking synchronous connect onto a thread-pool thread.
            await Task.Run(() => ConnectDriverSync(doc, tryReconnect, isAutoReadEnabledChanged));
        }
        private void SubscribeTagEvents(DriverDocument d, ITypeString i, string driverKey, bool suscription)
        {
            if (d == null) return;
            if (i == null) return;
            if (string.IsNullOrEmpty(driverKey)) driverKey = d.GetDriverKey();

            // Only ITag and DynamicVector carry a CommUri group; any other type gives an empty
            // group.
            string groupKey = (i is ITag) ? (i as ITag).CommUri.Group : (i is DynamicVector) ? (i as DynamicVector).CommUri.Group : "";
            // Backslashes become slashes, so "A\B" and "A/B" match; unsubscribing is never skipped
            // here.
            if (suscription && driverKey.Replace(@"\", "/") == groupKey.Replace(@"\", "/")) return;

            int iNro = -1;
            int iSys = -1;
            int iIdx = -1;

            // The three indices start at -1 and are filled by TagManager through ref parameters.
            string name = TagManager.GetTagName(i, ref iNro, ref iSys, ref iIdx);
            // A leading "@" is dropped before subscribing, so "@Speed" is passed on as "Speed".
            if (name.StartsWith("@"))
            {
                name = name.Substring(1);
            }
            d.SubscribeTag(this, suscription, tagEventSubscriptions, name, "TagChanged", iNro, iSys, iIdx);
        }
    }
}
