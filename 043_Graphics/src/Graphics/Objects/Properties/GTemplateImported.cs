/*
 * Holds a document name and an information text, both set together by the constructor and each
 * readable and replaceable afterwards through plain properties with no checks or change
 * notification.
 */
namespace Graphics.Objects.Properties
{
    public class GTemplateImported
    {
        string _DocName;
        public string DocName
        {
            get
            {
                return _DocName;
            }
            set
            {
                _DocName = value;
            }
        }
        
        string _Information;
        public string Information
        {
            get
            {
                return _Information;
            }
            set
            {
                _Information = value;
            }
        }
        
        public GTemplateImported(string docName, string information)
        {
            _DocName = docName;
            _Information = information;
        }
    }
}
