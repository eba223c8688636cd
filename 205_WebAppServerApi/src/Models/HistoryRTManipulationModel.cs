/*
 * Gathers into one mutable object a history name, a connection item, a tag list, two flags, a day
 * count, an integer type, a string parameter and a map from tag name to a double deadband. Every
 * setter stores its value as given with no checks, so whoever fills or reads the object must keep
 * any range and consistency rules. The empty constructor leaves references null, numbers at zero
 * and flags false.
 */
using System;
using System.Collections.Generic;

namespace WebAppServerApi.Models
{
    public class HistoryRTManipulationModel
    {
        private string historyName;

        private string connectionItem;

        private List<string> tags;

        private bool isProperty;

        private bool neverDelete;

        private int daysToKeep;

        private int type;

        private string param;

        private Dictionary<string, double> tagsDeadbands;

        public HistoryRTManipulationModel()
        {
        }

        public string HistoryName
        {
            get
            {
                return this.historyName;
            }
            set
            {
                this.historyName = value;
            }
        }

        public string ConnectionItem
        {
            get
            {
                return this.connectionItem;
            }
            set
            {
                this.connectionItem = value;
            }
        }

        /// <summary>
        /// The setter keeps the caller's list reference rather than a copy, so later changes to
        /// that list show through Tags. Tags stays null until it is assigned.
        /// </summary>
        public List<string> Tags
        {
            get
            {
                return this.tags;
            }
            set
            {
                this.tags = value;
            }
        }

        public bool IsProperty
        {
            get
            {
                return this.isProperty;
            }
            set
            {
                this.isProperty = value;
            }
        }

        public bool NeverDelete
        {
            get
            {
                return this.neverDelete;
            }
            set
            {
                this.neverDelete = value;
            }
        }

        /// <summary>
        /// No check here ties DaysToKeep to NeverDelete or rejects zero or negative counts.
        /// </summary>
        public int DaysToKeep
        {
            get
            {
                return this.daysToKeep;
            }
            set
            {
                this.daysToKeep = value;
            }
        }

        public int Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }

        public string Param
        {
            get
            {
                return this.param;
            }
            set
            {
                this.param = value;
            }
        }

        /// <summary>
        /// The dictionary is stored by reference and may be null. Its keys are not checked against
        /// Tags.
        /// </summary>
        public Dictionary<string, double> TagsDeadbands
        {
            get
            {
                return this.tagsDeadbands;
            }
            set
            {
                this.tagsDeadbands = value;
            }
        }
    }
}
