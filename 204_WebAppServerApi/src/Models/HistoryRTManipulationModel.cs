/*
 * Carries a history name, a connection item, a tag list, a NeverDelete flag, a day count, an
 * integer type, a string parameter and per-tag doubles as settable properties. None of the setters
 * validate their values, and the properties do not depend on each other.
 */
using System;
using System.Collections.Generic;

namespace WebAppServerApi.Models
{
    public class HistoryRTManipulationModel
    {
        private string _HistoryName;
        public string HistoryName
        {
            get { return _HistoryName; }
            set { _HistoryName = value; }
        }

        private string _ConnectionItem;
        public string ConnectionItem
        {
            get { return _ConnectionItem; }
            set { _ConnectionItem = value; }
        }

        /// <summary>
        /// The getter returns the stored list itself, so a caller that adds to it changes this
        /// model. The list stays null until it is assigned.
        /// </summary>
        private List<string> _Tags;
        public List<string> Tags
        {
            get { return _Tags; }
            set { _Tags = value; }
        }

        private bool _IsProperty;
        public bool IsProperty
        {
            get { return _IsProperty; }
            set { _IsProperty = value; }
        }

        private bool _NeverDelete;

        public bool NeverDelete
        {
            get { return _NeverDelete; }
            set { _NeverDelete = value; }
        }


        private int _days;
        /// <summary>
        /// DaysToKeep reads and writes the field _days, and nothing here links it to NeverDelete,
        /// so both can be set at the same time.
        /// </summary>
        public int DaysToKeep
        {
            get { return _days; }
            set { _days = value; }
        }

        private int _type;
        public int Type
        {
            get { return _type; }
            set { _type = value; }
        }

        private string _fileParam;
        /// <summary>
        /// Param is stored in the field _fileParam.
        /// </summary>
        public string Param
        {
            get { return _fileParam; }
            set { _fileParam = value; }
        }

        /// <summary>
        /// Maps tag strings to double values; it is null until set, and the getter returns the same
        /// dictionary instance.
        /// </summary>
        private Dictionary<string, double> _tagsDeadbands;
        public Dictionary<string, double> TagsDeadbands
        {
            get { return _tagsDeadbands; }
            set { _tagsDeadbands = value; }
        }
    }
}
