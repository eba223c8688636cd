/*
 * Holds a path, a node, one string value and two string arrays, Keys and Values, as a mutable
 * object whose setters assign without checks.
 */
namespace WebAppServerApi.Models
{
    public class SVIntegrationModel
    {
        private string path;

        private string node;

        private string stringValue;

        private string[] keys;

        private string[] values;

        public SVIntegrationModel()
        {
        }

        public string Path
        {
            get
            {
                return this.path;
            }
            set
            {
                this.path = value;
            }
        }

        public string Node
        {
            get
            {
                return this.node;
            }
            set
            {
                this.node = value;
            }
        }

        public string sValue
        {
            get
            {
                return this.stringValue;
            }
            set
            {
                this.stringValue = value;
            }
        }

        /// <summary>
        /// Keys and Values are separate arrays, and nothing here makes them the same length or
        /// non-null. The setter stores the caller's array itself, so element changes the caller
        /// makes later are visible through this property.
        /// </summary>
        public string[] Keys
        {
            get
            {
                return this.keys;
            }
            set
            {
                this.keys = value;
            }
        }

        public string[] Values
        {
            get
            {
                return this.values;
            }
            set
            {
                this.values = value;
            }
        }
    }
}
