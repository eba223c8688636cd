/*
 * Gathers login input (user, password, a domain-user flag, an old password, domain credentials and
 * a page GUID) as plain properties with no logic linking them.
 */
namespace WebAppServerApi.Models
{
    public class LoginModel
    {
        private string psLoginName;
        private string psPasswordName;
        /// <summary>
        /// Set explicitly to false, which is also the bool default, so a caller that never sets
        /// bIsDomainUser gets false.
        /// </summary>
        private bool pbIsDomainUserName = false;
        /// <summary>
        /// Kept separate from the current password; this class neither compares the two nor
        /// requires either.
        /// </summary>
        private string psOldPasswordName;
        private string psDomainUserName;
        private string psDomainPasswordName;
        private string psPageGuid;
        public string sUser
        {
            get { return psLoginName; }
            set { psLoginName = value; }
        }
        public string sPassword
        {
            get { return psPasswordName; }
            set { psPasswordName = value; }
        }
        public bool bIsDomainUser
        {
            get { return pbIsDomainUserName; }
            set { pbIsDomainUserName = value; }
        }
        public string OldPassword
        {
            get { return psOldPasswordName; }
            set { psOldPasswordName = value; }
        }
        public string DomainUser
        {
            get { return psDomainUserName; }
            set { psDomainUserName = value; }
        }
        public string DomainPassword
        {
            get { return psDomainPasswordName; }
            set { psDomainPasswordName = value; }
        }
        public string PageGuid
        {
            get { return psPageGuid; }
            set { psPageGuid = value; }
        }
    }
}
