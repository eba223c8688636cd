/*
 * Holds a user's name, login, password and profile value as four plain string properties with no
 * validation or defaults.
 */
namespace WebAppServerApi.Models
{
    public class UserModel
    {
        string sUsersName;
        string sLoginName;
        string sUserPassword;
        /// <summary>
        /// Backs the sProfile property and is stored as a plain string, so its format is left to
        /// whoever sets it.
        /// </summary>
        string sUserProfilePicture;
        public string sName
        {
            get { return sUsersName; }
            set { sUsersName = value; }
        }
        public string sLogin
        {
            get { return sLoginName; }
            set { sLoginName = value; }
        }
        public string sPassword
        {
            get { return sUserPassword; }
            set { sUserPassword = value; }
        }
        public string sProfile
        {
            get { return sUserProfilePicture; }
            set { sUserProfilePicture = value; }
        }
    }
}
