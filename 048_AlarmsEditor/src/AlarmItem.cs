/*
 * Holds the settings of one alarm: tag, tag description, alarm fields, days, a
 * never-delete-history flag and a Guid identity, plus group, alarm type and database connection.
 * Only the fields marked as data members are serialized. Clone makes a shallow copy that keeps the
 * same Id. Dispose clears the identity and string references once.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Kernel.Alarm;
using Kernel.Messages;
using Kernel.Tag;

namespace AlarmsEditor
{
    /// <summary>
    /// DataContractSerializer skips constructors, so Days and Id come only from stored data; the
    /// unmarked group, alarm type and connection fields come back as defaults.
    /// </summary>
    [DataContract(Name = "AlarmItem", Namespace = "AlarmsEditor")]
    public class AlarmItem : IReferencedObject, ICloneable, IDisposable
    {
        [DataMember(Name = "NeverDeleteHistory")]
        private bool _neverDeleteHistory;

        [DataMember(Name = "Days")]
        private int _days;

        [DataMember(Name = "Tag")]
        private string _tag;

        [DataMember(Name = "TagDescription")]
        private string _tagDescription;

        [DataMember(Name = "Fields")]
        private AlarmFields _fields;

        [DataMember(Name = "Id")]
        private Guid _id;

        private string _group;
        private int _alarmType;
        private string _databaseConnection;
        private bool _disposed;

        public AlarmItem()
        {
            _days = 1;
            // Every new item gets a fresh Guid, which the parameterless GetEditorReference passes
            // on.
            _id = Guid.NewGuid();
        }

        public bool NeverDeleteHistory { get => _neverDeleteHistory; set => _neverDeleteHistory = value; }
        public int Days { get => _days; set => _days = value; }
        public string Tag { get => _tag; set => _tag = value; }
        public string TagDescription { get => _tagDescription; set => _tagDescription = value; }
        public AlarmFields Fields { get => _fields; set => _fields = value; }
        public Guid Id { get => _id; set => _id = value; }
        public string Group { get => _group; set => _group = value; }
        public int AlarmType { get => _alarmType; set => _alarmType = value; }
        public string DatabaseConnection { get => _databaseConnection; set => _databaseConnection = value; }

        public Exception DeactivateAlarmItem()
        {
            return null;
        }

        public Exception ActivateAlarmItem()
        {
            return null;
        }

        public EditorReference GetEditorReference()
        {
            return new AlarmEditorReference(Id);
        }

        /// <summary>
        /// Unlike the parameterless overload, this reference is built from the document name rather
        /// than the Id.
        /// </summary>
        public EditorReference GetEditorReference(string docName)
        {
            return new AlarmEditorReference(docName);
        }

        /// <summary>
        /// Clone and original share both the Id and the same Fields instance, so changes made
        /// through one's Fields show in the other.
        /// </summary>
        public object Clone()
        {
            // Create a shallow copy
            var instance = new AlarmItem
            {
                Days = Days,
                Fields = Fields,
                Tag = Tag,
                TagDescription = TagDescription,
                NeverDeleteHistory = NeverDeleteHistory,
                Id = Id,
                Group = Group,
                AlarmType = AlarmType,
                DatabaseConnection = DatabaseConnection
            };

            return instance;
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _disposed flag makes repeat calls do nothing; only the disposing path clears Id,
        /// group, tag, description and connection, while Days and Fields stay set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _id = Guid.Empty;
                    _group = null;
                    _tag = null;
                    _tagDescription = null;
                    _databaseConnection = null;
                }
                _disposed = true;
            }
        }
    }
}
