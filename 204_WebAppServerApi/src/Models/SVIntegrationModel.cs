/*
 * Holds a path, a node, a single string value and two string arrays, Keys and Values, as plain
 * properties; nothing here keeps the two arrays the same length or non-null.
 */
namespace WebAppServerApi.Models
{
    public class SVIntegrationModel
    {
        private string _Path;

        public string Path
        {
            get { return _Path; }
            set { _Path = value; }
        }
        private string _Node;

        public string Node
        {
            get { return _Node; }
            set { _Node = value; }
        }
        private string _sValue;

        public string sValue
        {
            get { return _sValue; }
            set { _sValue = value; }
        }
        /// <summary>
        /// The arrays are returned as stored, so writing to their elements changes this model.
        /// </summary>
        private string[] _Keys;

        public string[] Keys
        {
            get { return _Keys; }
            set { _Keys = value; }
        }
        private string[] _Values;

        public string[] Values
        {
            get { return _Values; }
            set { _Values = value; }
        }
    }
}
