/*
 * Carries e-signature window input (user, password, comment, a Params string, a CanESign flag and
 * a page GUID) as unchecked get/set properties.
 */
namespace WebAppServerApi.Models
{
    public class ShowEsignWindowModel
    {
        string psUserName;
        string psPasswordName;
        string psCommentName;
        /// <summary>
        /// Params is one opaque string; this class does not split or interpret it.
        /// </summary>
        string psParamsName;
        /// <summary>
        /// Starts false, so CanESign reads false unless a caller sets it.
        /// </summary>
        bool pbCanESignName = false;
        string psPageGuid;
        public string User
        {
            get { return psUserName; }
            set { psUserName = value; }
        }
        public string Password
        {
            get { return psPasswordName; }
            set { psPasswordName = value; }
        }
        public string Comment
        {
            get { return psCommentName; }
            set { psCommentName = value; }
        }
        public string Params
        {
            get { return psParamsName; }
            set { psParamsName = value; }
        }
        public bool CanESign
        {
            get { return pbCanESignName; }
            set { pbCanESignName = value; }
        }
        public string PageGuid
        {
            get { return psPageGuid; }
            set { psPageGuid = value; }
        }
    }
}
