/*
 * Carries a user name, a profile name and a page GUID as unchecked string properties; nothing is
 * trimmed, validated or defaulted, so unset values read as null.
 */
namespace WebAppServerApi.Models
{
    public class ChangeUserProfileModel
    {
        private string psUserNameName;
        private string psProfileNameName;
        private string psPageGuid;
        public string UserName
        {
            get { return psUserNameName; }
            set { psUserNameName = value; }
        }
        public string ProfileName
        {
            get { return psProfileNameName; }
            set { psProfileNameName = value; }
        }
        public string PageGuid
        {
            get { return psPageGuid; }
            set { psPageGuid = value; }
        }
    }
}
