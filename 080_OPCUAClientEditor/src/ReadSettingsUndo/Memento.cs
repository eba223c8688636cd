/*
 * Undo and redo of edits to one OPCUADocument held in an ArrayList, addressed by its position.
 * Each memento stores the values a document had before an edit: the read settings, or the six
 * subscription properties. Restore first snapshots the document's current values into a new
 * memento of the same class, then writes the stored values back and returns that snapshot.
 * Applying the returned memento therefore reverses the restore, so undo and redo can alternate.
 */
#nullable enable

using Memento;
using MementoBase;
using Newtonsoft.Json;
using OPCUAClientEditor;
using OPCUAClientEditor.Objects.Properties;
using System.Collections;

namespace ReadSettingsUndo
{
    internal class ReadSettingsMemento : DocumentMementoBase
    {
        private int oldvalue_ReadInterval;
        private int oldvalue_ReadType;

        /// <summary>
        /// Position of the document in the ArrayList given to Restore; it must still point at the
        /// same OPCUADocument when Restore runs.
        /// </summary>
        private int index;
        public ReadSettingsMemento(int index, int valueReadType, int valueReadInterval)
            : base()
        {
            this.oldvalue_ReadType = valueReadType;
            this.oldvalue_ReadInterval = valueReadInterval;
            this.index = index;
        }

        public override IMemento<ArrayList> Restore(ArrayList data)
        {
            // An index outside the list throws ArgumentOutOfRangeException, and an element that is
            // not an OPCUADocument throws InvalidCastException.
            OPCUADocument item = (OPCUADocument)data[index];
            // Taken before the writes below, so it holds the values being replaced.
            IMemento<ArrayList> redoMemento = new ReadSettingsMemento(index, item.ReadType, item.ReadInterval);

            // InUndoRedo is true only while the restored values are assigned.
            item.InUndoRedo = true;
            item.ReadType = oldvalue_ReadType;
            item.ReadInterval = oldvalue_ReadInterval;
            item.InUndoRedo = false;

            return redoMemento;
        }

    }
}

namespace SubscriptionPropertiesUndo
{
    internal class SubscriptionPropertiesMemento : DocumentMementoBase
    {
        private int oldvalue_PublishingInterval;
        private uint oldvalue_MaxNotificationPerPublish;
        private byte oldvalue_Priority;
        private int oldvalue_SamplingInterval;
        private uint oldvalue_QueueSize;
        private bool oldvalue_DiscardOldest;

        private int index;
        public SubscriptionPropertiesMemento(int index, int valuePublishingInterval, uint valueMaxNotificationPerPublish, byte valuePriority,
            int valueSamplingInterval, uint valueQueueSize, bool valueDiscardOldest)
            : base()
        {
            this.oldvalue_PublishingInterval = valuePublishingInterval;
            this.oldvalue_MaxNotificationPerPublish = valueMaxNotificationPerPublish;
            this.oldvalue_Priority = valuePriority;
            this.oldvalue_SamplingInterval = valueSamplingInterval;
            this.oldvalue_QueueSize = valueQueueSize;
            this.oldvalue_DiscardOldest = valueDiscardOldest;
            this.index = index;
        }

        public override IMemento<ArrayList> Restore(ArrayList data)
        {
            OPCUADocument item = (OPCUADocument)data[index];
            OPCUASubscriptionProperties p = item.SubscriptionProperties;
            // All six properties are read before any is written, so the redo memento matches the
            // state before this restore.
            IMemento<ArrayList> redoMemento = new SubscriptionPropertiesMemento(index, p.PublishingInterval, p.MaxNotificationPerPublish, p.Priority, p.SamplingInterval, p.QueueSize, p.DiscardOldest);

            // Set around the six writes, as in ReadSettingsMemento.Restore.
            item.InUndoRedo = true;
            item.SubscriptionProperties.PublishingInterval = oldvalue_PublishingInterval;
            item.SubscriptionProperties.MaxNotificationPerPublish = oldvalue_MaxNotificationPerPublish;
            item.SubscriptionProperties.Priority = oldvalue_Priority;
            item.SubscriptionProperties.SamplingInterval = oldvalue_SamplingInterval;
            item.SubscriptionProperties.QueueSize = oldvalue_QueueSize;
            item.SubscriptionProperties.DiscardOldest = oldvalue_DiscardOldest;
            item.InUndoRedo = false;

            return redoMemento;
        }

    }
}
#nullable restore
