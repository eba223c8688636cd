/*
 * Undo and redo snapshots for a list of editor items held in an ArrayList, each snapshot recording
 * one field, or one group of related fields, of the item at a fixed position. Every Restore call
 * reads the item's current values into a fresh snapshot of the same kind, writes the saved values
 * back, and returns the fresh snapshot, so applying the returned object reverses the restore. The
 * Boolean expression snapshot works on BoolControl items, and all the others work on
 * DriverDocument items. The list passed to Restore must still hold an item of the expected type at
 * the saved index, or the indexer or the cast throws.
 */
using DriverEditor;
using Editors.Controls;
using Memento;
using Mementos.Core;
using System.Collections;

namespace Mementos.Core
{
    /// <summary>
    /// Common base that fixes the state type to ArrayList, so one history can hold snapshots of any
    /// of the field kinds below.
    /// </summary>
    abstract class DocumentMemento : IMemento<ArrayList>
    {
        #region IMemento implementation

        /// <summary>
        /// Implementations apply their saved values to the list and return the snapshot that undoes
        /// that change.
        /// </summary>
        public abstract IMemento<ArrayList> Restore(ArrayList state);

        #endregion
    }
}

namespace Mementos.BoolControl
{
    class BoolControlMemento : DocumentMemento
    {
        /// <summary>
        /// Position of the target control in the list passed to Restore; it is not checked against
        /// the list size here.
        /// </summary>
        int index;
        object memento;
   
        public BoolControlMemento(int index, object state)
        {
            this.index = index;
            memento = state;
        }

        #region DocumentMemento implementation
        public override IMemento<ArrayList> Restore(ArrayList state)
        {

            // The current expression is captured before it is overwritten; reversing these two
            // steps would make the returned snapshot hold the restored text and turn redo into a
            // no-op.
            var mementoState = new BoolControlMemento(index, ((Editors.Controls.BoolControl)state[index]).BCExpression);
            ((Editors.Controls.BoolControl)state[index]).BCExpression = (string)memento;
            return mementoState;
        }
        #endregion
    }
}

namespace Mementos.IpAddress
{
    class IpAddressMemento : DocumentMemento
    {
        int index;
        object memento;
   
        /// <summary>
        /// Takes a string although the field is typed object; Restore casts it back to string
        /// before assigning IP.
        /// </summary>
        public IpAddressMemento(int index, string state)
        {
            this.index = index;
            memento = state;
        }
        #region DocumentMemento implementation
        public override IMemento<ArrayList> Restore(ArrayList state)
        {
            // Same swap as the expression snapshot: if the saved address is A and the document now
            // holds B, the document gets A and the returned snapshot keeps B.
            var mementoState = new IpAddressMemento(index, ((DriverDocument)state[index]).IP);
            ((DriverDocument)state[index]).IP = (string)memento;
            return mementoState;
        }
        #endregion
    }
}

namespace Mementos.Port
{
    class PortMemento : DocumentMemento
    {
        int index;
        /// <summary>
        /// Stored as int, so unlike the text snapshots no cast is needed on restore.
        /// </summary>
        int memento;
   
        public PortMemento(int index, int state)
        {
            this.index = index;
            memento = state;
        }

        #region DocumentMemento implementation
        public override IMemento<ArrayList> Restore(ArrayList state)
        {
            var mementoState = new PortMemento(index, ((DriverDocument)state[index]).Port);
            ((DriverDocument)state[index]).Port = memento;
            return mementoState;
        }
        #endregion
    }
}

namespace Mementos.Timeout
{
    class TimeoutMemento : DocumentMemento
    {
        int index;
        int memento;
   
        public TimeoutMemento(int index, int state)
        {
            this.index = index;
            memento = state;
        }
        #region DocumentMemento implementation
        public override IMemento<ArrayList> Restore(ArrayList state)
        {
            var mementoState = new TimeoutMemento(index, ((DriverDocument)state[index]).Timeout);
            ((DriverDocument)state[index]).Timeout = memento;
            return mementoState;
        }
        #endregion
    }
}

namespace Mementos.SubscribeItems
{
    class SubscribeItemsMemento : DocumentMemento
    {
        int index;
        object memento;
   
        public SubscribeItemsMemento(int index, string state)
        {
            this.index = index;
            memento = state;
        }
        #region DocumentMemento implementation
        public override IMemento<ArrayList> Restore(ArrayList state)
        {
            var mementoState = new SubscribeItemsMemento(index, ((DriverDocument)state[index]).SubscribeItems);
            ((DriverDocument)state[index]).SubscribeItems = (string)memento;
            return mementoState;
        }
        #endregion
    }
}

namespace Mementos.ReadOnly
{
    class ReadOnlyMemento : DocumentMemento
    {
        int index;
        /// <summary>
        /// Saved value of the document's ReadOnlyOnScreen flag.
        /// </summary>
        bool memento;
   
        public ReadOnlyMemento(int index, bool state)
        {
            this.index = index;
            memento = state;
        }
        #region DocumentMemento implementation
        public override IMemento<ArrayList> Restore(ArrayList state)
        {
            var mementoState = new ReadOnlyMemento(index, ((DriverDocument)state[index]).ReadOnlyOnScreen);
            ((DriverDocument)state[index]).ReadOnlyOnScreen = memento;
            return mementoState;
        }
        #endregion
    }
}

namespace Mementos.ReadTrigger
{
    class ReadTriggerMemento : DocumentMemento
    {
        int index;
        /// <summary>
        /// The read-trigger settings are kept together so all five change in one step instead of
        /// five separate ones.
        /// </summary>
        bool IsTriggerR, IsRefreshTimeR;
        string TriggerR;
        int RefreshTimeR;
        string StatusR;
    
        /// <summary>
        /// Arguments come in the order trigger flag, trigger text, refresh flag, refresh time,
        /// status; swapping two of the same type would compile but restore into the wrong property.
        /// </summary>
        public ReadTriggerMemento(int index, bool state1, string state2, bool state3, int state4, string state5)
        {
            this.index = index;
            IsTriggerR = state1;
            TriggerR = state2;
            IsRefreshTimeR = state3;
            RefreshTimeR = state4;
            StatusR = state5;
        }
        #region DocumentMemento implementation
        public override IMemento<ArrayList> Restore(ArrayList state)
        {
            var document = (DriverDocument)state[index];
            // All five current values are read before any is assigned, so the returned snapshot
            // reflects the document as it was before this call.
            var mementoState = new ReadTriggerMemento(index, document.IsTriggerRead, document.TriggerRead, document.IsRefreshTimeRead, document.RefreshTime, document.StatusRead);
            document.IsTriggerRead = IsTriggerR;
            document.TriggerRead = TriggerR;
            document.IsRefreshTimeRead = IsRefreshTimeR;
            document.RefreshTime = RefreshTimeR;
            document.StatusRead = StatusR;

            return mementoState;
        }
        #endregion
    }
}

namespace Mementos.WriteTrigger
{
    class WriteTriggerMemento : DocumentMemento
    {
        int index;
        /// <summary>
        /// IsTagChanged has the same name as the document property it saves.
        /// </summary>
        bool IsTriggerW, IsTagChanged;
        string TriggerW, StatusW;
    
        public WriteTriggerMemento(int index, bool state1, string state2, bool state3, string state4)
        {
            this.index = index;
            IsTriggerW = state1;
            TriggerW = state2;
            IsTagChanged = state3;
            StatusW = state4;
        }
        #region DocumentMemento implementation
        public override IMemento<ArrayList> Restore(ArrayList state)
        {
            var document = (DriverDocument)state[index];
            // Arguments follow the constructor order: trigger flag, trigger text, tag-changed
            // flag, status.
            var mementoState = new WriteTriggerMemento(index, document.IsTriggerWrite, document.TriggerWrite, document.IsTagChanged, document.StatusWrite);
            document.IsTriggerWrite = IsTriggerW;
            document.TriggerWrite = TriggerW;
            document.IsTagChanged = IsTagChanged;
            document.StatusWrite = StatusW;

            return mementoState;
        }
        #endregion
    }
}

namespace Mementos.Status
{
    class StatusMemento : DocumentMemento
    {
        int index;
        object memento;

        public StatusMemento(int index, string state)
        {
            this.index = index;
            memento = state;
        }
        #region DocumentMemento implementation
        public override IMemento<ArrayList> Restore(ArrayList state)
        {
            // Single-string swap of the document's Status, using the same capture-then-write order
            // as the other snapshots.
            var mementoState = new StatusMemento(index, ((DriverDocument)state[index]).Status);
            ((DriverDocument)state[index]).Status = (string)memento;
            return mementoState;
        }
        #endregion
    }
}
