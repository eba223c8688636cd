/*
 * Describes one item as a mutable set of properties: version, type and oid strings, a trap flag
 * with its own trap type and trap oid, a list of values and an int status. Each property only
 * reads or writes its private field, and no property depends on another.
 */
using System;
using System.Collections.Generic;

namespace DorvaRex
{
    public class DriverItem
    {
        private string version;
        private bool trap;
        private string type;
        private string trapType;
        private string oid;
        private string trapOid;
        /// <summary>
        /// Holds a reference to a list of arbitrary objects; it stays null until Values is set.
        /// </summary>
        private List<object> values;
        private int status;

        public string Version
        {
            get
            {
                return this.version;
            }
            set
            {
                this.version = value;
            }
        }

        public bool Trap
        {
            get
            {
                return this.trap;
            }
            set
            {
                this.trap = value;
            }
        }

        public string Type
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

        public string TrapType
        {
            get
            {
                return this.trapType;
            }
            set
            {
                this.trapType = value;
            }
        }

        public string Oid
        {
            get
            {
                return this.oid;
            }
            set
            {
                this.oid = value;
            }
        }

        public string TrapOid
        {
            get
            {
                return this.trapOid;
            }
            set
            {
                this.trapOid = value;
            }
        }

        public List<object> Values
        {
            get
            {
                return this.values;
            }
            // Stores the caller's list itself, not a copy, so changes the caller later makes to
            // that list are seen through this item and the other way round.
            set
            {
                this.values = value;
            }
        }

        public int Status
        {
            get
            {
                return this.status;
            }
            set
            {
                this.status = value;
            }
        }

        /// <summary>
        /// Leaves Trap false, Status 0, and every string and Values null.
        /// </summary>
        public DriverItem()
        {
        }
    }
}
