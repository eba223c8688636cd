/*
 * Holds four strings (message, action, comment and page GUID) as plain get/set properties with no
 * checks, so each value stays null until a caller assigns it.
 */
namespace WebAppServerApi.Models
{
    public class AuditLogModel
    {
        private string psMessageName;
        private string psActionName;
        private string psCommentName;
        private string psPageGuid;
        public string Message
        {
            get { return psMessageName; }
            set { psMessageName = value; }
        }
        public string Action
        {
            get { return psActionName; }
            set { psActionName = value; }
        }
        public string Comment
        {
            get { return psCommentName; }
            set { psCommentName = value; }
        }
        /// <summary>
        /// The page GUID is stored as given and never parsed or validated here.
        /// </summary>
        public string PageGuid
        {
            get { return psPageGuid; }
            set { psPageGuid = value; }
        }
    }
}
