/*
 * Carries four values as a mutable object: a document name, an integer table type, a table name
 * and a boolean flag. The empty constructor leaves them null, zero and false until set.
 */
namespace WebAppServerApi.Models
{
    public class ChangeTableTypeModel
    {
        private string docName;

        private int tableType;

        private string tableName;

        private bool storeQuality;

        public ChangeTableTypeModel()
        {
        }

        public string DocName
        {
            get
            {
                return this.docName;
            }
            set
            {
                this.docName = value;
            }
        }

        public int TableType
        {
            get
            {
                return this.tableType;
            }
            set
            {
                this.tableType = value;
            }
        }

        public string TableName
        {
            get
            {
                return this.tableName;
            }
            set
            {
                this.tableName = value;
            }
        }

        /// <summary>
        /// The public name is spelled StoreQUality while its field is storeQuality, so code that
        /// reads or writes this value by property name must use the property's spelling.
        /// </summary>
        public bool StoreQUality
        {
            get
            {
                return this.storeQuality;
            }
            set
            {
                this.storeQuality = value;
            }
        }
    }
}
