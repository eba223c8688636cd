/*
 * Links one tag to the subscription id and monitored item id it is watched under. Both ids start
 * at zero and are set later through their properties, and Dispose only drops the tag reference.
 */
using Kernel.Tag;
using System;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;

namespace LibUA
{
    public class TagMonitoredItem : IDisposable
    {

        private ITag tag;
        public ITag Tag
        {
            get { return tag; }
            set { tag = value; }
        }
        private uint subscriptionId;
        public uint SubscriptionId
        {
            get { return subscriptionId; }
            set { subscriptionId = value; }
        }
        private uint monitorIds;
        public uint MonitorIds
        {
            get { return monitorIds; }
            set { monitorIds = value; }
        }

        public TagMonitoredItem(ITag tag)
        {

            Tag = tag;

        }

        public void Dispose()
        {
           
            // null! silences the nullable warning, and the ids are left as they are.
            Tag = null!;
        }
    }
}
