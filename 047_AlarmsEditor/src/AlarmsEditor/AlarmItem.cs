/*
 * Holds one alarm's editor settings: the watched tag and its description, the alarm fields, how
 * many days of history to keep (or never delete), and a Guid identity. Only Id, Tag,
 * TagDescription, Fields, Days and NeverDeleteHistory go through the data contract. Group,
 * AlarmType and DatabaseConnection exist only in memory. Clone copies every property, Id included,
 * and Dispose clears the identity and string properties.
 */
using System;
using System.Runtime.Serialization;
using Kernel;
using Kernel.Messages;
using Kernel.Tag;
using WPFHelpers;

namespace AlarmsEditor
{
    /// <summary>
    /// Data members carry explicit names, so renaming the private fields does not change the stored
    /// form. DataContractSerializer does not run the constructor, so a deserialized item holds only
    /// the stored values.
    /// </summary>
    [DataContract(Name = "AlarmItem", Namespace = "AlarmsEditor")]
    public class AlarmItem : IReferencedObject, ICloneable, IDisposable
    {
        [DataMember(Name = "NeverDeleteHistory")]
        private bool _NeverDeleteHistory;
        [DataMember(Name = "Days")]
        private int _Days;
        [DataMember(Name = "Tag")]
        private string _Tag;
        [DataMember(Name = "TagDescription")]
        private string _TagDescription;
        [DataMember(Name = "Fields")]
        private Kernel.Alarm.AlarmFields _AlarmFields;
        [DataMember(Name = "Id")]
        private Guid _Id;

        /// <summary>
        /// These three are not data members, so they are empty or zero after deserialization until
        /// a caller sets them again.
        /// </summary>
        private string _Group;
        private int _AlarmType;
        private string _DatabaseConnection;

        private bool disposed;

        public AlarmItem()
        {
            // Retention starts at one day. A fresh Guid makes each new item distinct, though Clone
            // overwrites it with the source's Id.
            _Days = 1;
            _Id = Guid.NewGuid();
        }

        public bool NeverDeleteHistory
        {
            get { return _NeverDeleteHistory; }
            set { _NeverDeleteHistory = value; }
        }

        public int Days
        {
            get { return _Days; }
            set
            {
                _Days = value;
            }
        }

        public string Tag
        {
            get { return _Tag; }
            set
            {
                _Tag = value;
            }
        }

        public string TagDescription
        {
            get { return _TagDescription; }
            set
            {
                _TagDescription = value;
            }
        }

        public Kernel.Alarm.AlarmFields Fields
        {
            get { return _AlarmFields; }
            set
            {
                _AlarmFields = value;
            }
        }

        public Guid Id
        {
            get { return _Id; }
            set
            {
                _Id = value;
            }
        }

        public string Group
        {
            get { return _Group; }
            set
            {
                _Group = value;
            }
        }

        public int AlarmType
        {
            get { return _AlarmType; }
            set
            {
                _AlarmType = value;
            }
        }

        public string DatabaseConnection
        {
            get { return _DatabaseConnection; }
            set
            {
                _DatabaseConnection = value;
            }
        }

        public Exception DeactivateAlarmItem()
        {
            return null;
        }

        public Exception ActivateAlarmItem()
        {
            return null;
        }

        /// <summary>
        /// Gets the editor reference of the item.
        /// </summary>
        public EditorReference GetEditorReference()
        {
            // The reference is built from Id, so a clone, which copies Id, produces a reference
            // from the same value as its source.
            return new AlarmEditorReference(Id);
        }

        public EditorReference GetEditorReference(string docName)
        {
            return new AlarmEditorReference(docName);
        }

        public object Clone()
        {
            AlarmItem newAlarmItem = new AlarmItem();
            newAlarmItem.Days = this.Days;
            newAlarmItem.Fields = this.Fields;
            newAlarmItem.Tag = this.Tag;
            newAlarmItem.TagDescription = this.TagDescription;
            newAlarmItem.NeverDeleteHistory = this.NeverDeleteHistory;
            // Copying Id makes the clone the same logical alarm rather than a new one. Fields is
            // assigned as is, and no deep copy is made here.
            newAlarmItem.Id = this.Id;
            newAlarmItem.Group = this.Group;
            newAlarmItem.AlarmType = this.AlarmType;
            newAlarmItem.DatabaseConnection = this.DatabaseConnection;
            return newAlarmItem;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls skip the clearing step.
            if (!disposed)
            {
                if (disposing)
                {
                    // Free other state (managed objects).
                    Id = Guid.Empty;
                    Group = null;
                    DatabaseConnection = null;
                    Tag = null;
                    TagDescription = null;
                }
            }
            // This is set even when disposing is false. Days, NeverDeleteHistory, Fields and
            // AlarmType keep their values after disposal.
            disposed = true;
        }
    }
}
