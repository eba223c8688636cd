/*
 * Holds one database column's name, value, declared type text and System.Data.DbType, plus
 * not-null and identity flags, as a plain mutable record.
 */
using System.Data;

namespace Kernel.DataBaseHelper
{
    public class DataBaseItems
    {
        private string columName;
        private object columValue;
        /// <summary>
        /// ColumnType is free text kept next to DbType, and nothing here keeps the two consistent.
        /// </summary>
        private string columType;
        private System.Data.DbType dbType;
        private bool isNotNull;
        private bool isIdentity;

        public string ColumnName
        {
            get { return columName; }
            set { columName = value; }
        }

        public object ColumnValue
        {
            get { return columValue; }
            set { columValue = value; }
        }

        public string ColumnType
        {
            get { return columType; }
            set { columType = value; }
        }

        public System.Data.DbType DbType
        {
            get { return dbType; }
            set { dbType = value; }
        }

        public bool IsNotNull
        {
            get { return isNotNull; }
            set { isNotNull = value; }
        }
       
        public bool IsIdentity
        {
            get { return isIdentity; }
            set { isIdentity = value; }
        }

        /// <summary>
        /// Both flags default to false when omitted, so a column is nullable and non-identity
        /// unless the caller says otherwise. Each value goes through its public setter and is
        /// stored unchanged with no checks, so null names or values are accepted.
        /// </summary>
        public DataBaseItems(string columName, object columValue, string columnType, System.Data.DbType dbType, bool isNotNull = false, bool isIdentity = false)
        {
            this.ColumnName = columName;
            this.ColumnValue = columValue;
            this.ColumnType = columnType;
            this.DbType = dbType;
            this.IsNotNull = isNotNull;
            this.IsIdentity = isIdentity;

        }
    }
}
