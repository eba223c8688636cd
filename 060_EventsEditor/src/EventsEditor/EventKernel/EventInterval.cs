/*
 * Defines an interval-type event whose period is a TimeSpan persisted by DataContract
 * serialization. Two DateTime values sit beside it as plain settable state that is not serialized,
 * so after loading they hold DateTime.MinValue until a caller sets them. Disposal has no resources
 * of its own and forwards to the base class only once.
 */
using ConfigSuite.Internationalization;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace EventsEditor.EventKernel
{
    [DataContract(Name = "EventInterval", Namespace = "EventsEditor.EventKernel")]
    public class EventInterval : AbstractEvent, IEventIntervalTrigger
    {
        [DataMember(Name = "IntervalTrigger")]
        private TimeSpan intervalTrigger;

        private DateTime intervalTimeTriggerInitDt;

        private DateTime intervalTimeTriggerTemp;

        private bool disposed;

        public override EnumEventType Type { get { return EnumEventType.Interval; } }

        public override string StringType { get { return StringTable.ListEvent_ComboInterval; } }

        public TimeSpan IntervalTrigger
        {
            get 
            { 
                return this.intervalTrigger; 
            }
            set 
            { 
                this.intervalTrigger = value; 
            }
        }

        public DateTime IntervalTimeTriggerInitDt
        {
            get { return this.intervalTimeTriggerInitDt; }
            set { intervalTimeTriggerInitDt = value; }
        }

        public DateTime IntervalTimeTriggerTemp
        {
            get { return this.intervalTimeTriggerTemp; }
            set { this.intervalTimeTriggerTemp = value; }
        }

        public override EditorReference GetEditorReference()
        {
            return new EventsEditorReference(this.Id, this.Type.ToString());
        }

        protected override void Dispose(bool disposing)
        {
            if (this.disposed)
                return;
            // Base disposal runs before the flag is set; a second call stops at the guard and
            // never reaches the base class again.
            base.Dispose(disposing);
            this.disposed = true;
        }
    }
}
