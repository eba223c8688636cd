/*
 * Exposes user, login, audit and per-object permission operations as static functions, with no
 * state of its own. Many calls choose a back end from ViewerTagManager.IsRunning: when it is true
 * they go through ServiceClientHelper, otherwise they go to SecurityHandler,
 * ProjectSettingsHandler or AuditHelper directly. Every Login overload funnels into LoginLocal,
 * which turns a LoginError into an int. The object-permission lookups read one security section
 * for a named object from a document's graphics file, or its template when that file is absent,
 * and resolve it per profile. The current user and project settings they rely on live in
 * SecurityHandler and ProjectSettingsHandler.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Security;
using Kernel.AppClient;
using Kernel.Helpers;
using Profile = ConfigSuite.Security.Profile;
using SecurityHandler = Kernel.Security.SecurityHandler;
using Kernel.Security;
using Kernel.Tag;

namespace ZentaDex.Libs
{
    /// <summary>
    /// The class is abstract and has only static members, so callers use it through the type and
    /// never through an instance.
    /// </summary>
    [PhiSystemLibrary]
    public abstract class SVSecurity
    {

        #region Functions

        [PhiFunctionComments("int Login()", "ZentaDex_SelnoZo_Login1")]
        public static int Login()
        {
            return LoginLocal(null, null);
        }

        [PhiFunctionComments("int Login(string sLogin)", "ZentaDex_SelnoZo_Login2")]
        public static int Login(string sLogin)
        {
            return LoginLocal(sLogin, null);
        }


        /// <summary>
        /// Both arguments go straight through, and the domain fields reach SecurityHandler.Login as
        /// null.
        /// </summary>
        [PhiFunctionComments("int Login(string sLogin, string sPassword)", "ZentaDex_SelnoZo_Login3")]
        public static int Login(string sLogin, string sPassword)
        {
            return LoginLocal(sLogin, sPassword);
        }

        public static int LoginIsDomain(string sLogin, bool bIsDomainUser)
        {
            return LoginLocal(sLogin, null, bIsDomainUser);
        }

        [PhiFunctionComments("int Login(string sLogin, string sPassword, bool bIsDomainUser)", "ZentaDex_SelnoZo_Login5")]
        public static int Login(string sLogin, string sPassword, bool bIsDomainUser)
        {
            return LoginLocal(sLogin, sPassword, bIsDomainUser);
        }

        [PhiFunctionComments("int Login(bool isDomainUser = false, string domainUser = null, string domainPassword = null)", "ZentaDex_SelnoZo_Login6")]
        public static int Login(bool isDomainUser = false, string domainUser = null, string domainPassword = null)
        {
            return LoginLocal(null, null, isDomainUser, domainUser, domainPassword);
        }

        [PhiFunctionComments("int Login(string login, bool isDomainUser = false, string domainUser = null, string domainPassword = null)", "ZentaDex_SelnoZo_Login7")]
        public static int Login(string login, bool isDomainUser = false, string domainUser = null, string domainPassword = null)
        {
            return LoginLocal(login, null, isDomainUser, domainUser, domainPassword);
        }

        /// <summary>
        /// This is the only overload that sets both the login credentials and the domain
        /// credentials in one call.
        /// </summary>
        [PhiFunctionComments("int Login(string login, string password, bool isDomainUser = false, string domainUser = null, string domainPassword = null)", "ZentaDex_SelnoZo_Login8")]
        public static int Login(string login, string password, bool isDomainUser = false, string domainUser = null, string domainPassword = null)
        {
            return LoginLocal(login, password, isDomainUser, domainUser, domainPassword);
        }
        /// <summary>
        /// This is the end point of every Login overload. SecurityHandler.Login runs only when
        /// sLogin and sPassword are both non-null. Otherwise the result is (LoginError)(-1), which
        /// comes back as -1 without any handler call, so the failed-attempt check is skipped as
        /// well. domainUser and domainPassword are passed through unchanged, nulls included.
        /// </summary>
        public static int LoginLocal(
                string sLogin,
                string sPassword,
                bool bIsDomainUser = false,
                string domainUser = null,
                string domainPassword = null)
        {
            LoginError error;

            if (sLogin != null)
            {
                if (sPassword != null)
                {
                    // Login returns a LoginError; the int returned to scripts is that enum's
                    // underlying value.
                    error = SecurityHandler.Login(sLogin, sPassword, domainUser, domainPassword, true);
                    // This reads the handler's FailedLoginAttempts after the attempt has run, so
                    // it must stay after the Login call.
                    SecurityHelper.CheckBlockLoginTries(SecurityHandler.FailedLoginAttempts);
                }
                else
                {
                    error = (LoginError)(-1);
                }
            }
            else
            {
                error = (LoginError)(-1);
            }

            return (int)error;
        }

        [PhiFunctionComments("void Logoff()", "ZentaDex_SelnoZo_Logoff")]
        public static void Logoff()
        {
            // Under the viewer, the logoff goes through the service only when the local current
            // user's Name equals what ServiceClientHelper.CurrentUser() reports. Any mismatch, and
            // every non-viewer case, falls back to the local handler with the same arguments.
            if (ViewerTagManager.IsRunning)
            {
                if (SecurityHandler.CurrentUser.Name == ServiceClientHelper.CurrentUser())
                {
                    ServiceClientHelper.Logoff();
                }
                else
                {
                    SecurityHandler.logoff("Logoff", true);
                }
            }
            else
            {
                SecurityHandler.logoff("Logoff", true);
            }
        }
        

        [PhiFunctionComments("string CurrentUser()", "ZentaDex_SelnoZo_CurrentUser")]
        public static string CurrentUser()
        {
            // This returns the login identifier, while CurrentUserName returns the display Name.
            // Other methods here match users by one field or the other, so the two are not
            // interchangeable.
            return SecurityHandler.CurrentUser.Login;
        }

        [PhiFunctionComments("string CurrentUserName()", "ZentaDex_SelnoZo_CurrentUserName")]
        public static string CurrentUserName()
        {
            return SecurityHandler.CurrentUser.Name;
        }

        [PhiFunctionComments("string GetCurrentProfile()", "ZentaDex_SelnoZo_GetCurrentProfile")]
        public static string GetCurrentProfile()
        {
            // GetDependentProfileName gives the profile name, and GetUserProfile uses the same
            // call for any user.
            return SecurityHandler.CurrentUser.UserProfile.GetDependentProfileName();
        }

        [PhiFunctionComments("int GetInitialUser()", "ZentaDex_SelnoZo_GetInitialUser")]
        public static string GetInitialUser()
        {
            // The value comes from the service while the viewer runs and from the local handler
            // otherwise. The result is whatever string that back end returns.
            if (ViewerTagManager.IsRunning)
            {
                return ServiceClientHelper.GetInitialUser();
            }
            else
            {
                return SecurityHandler.GetInitialUser();
            }
        }

        [PhiFunctionComments("int SetInitialUser(string sUsername)", "ZentaDex_SelnoZo_SetInitialUser")]
        public static int SetInitialUser(string sUsername)
        {
            // The int result is passed through from whichever back end handled the call, and
            // nothing here interprets it.
            if (ViewerTagManager.IsRunning)
            {
                return ServiceClientHelper.SetInitialUser(sUsername);
            }
            else
            {
                return SecurityHandler.SetInitialUser(sUsername);
            }
        }

        [PhiFunctionComments("bool AddUser(string sName, string sLogin, string sPassword, string sProfile)", "ZentaDex_SelnoZo_AddUser")]
        public static bool AddUser(string sName, string sLogin, string sPassword, string sProfile)
        {
            // The arguments are passed in the same order to either back end. Only the local call
            // is lower-case addUser.
            if (ViewerTagManager.IsRunning)
            {
                return ServiceClientHelper.AddUser(sName, sLogin, sPassword, sProfile);
            }
            else
            {
                return SecurityHandler.addUser(sName, sLogin, sPassword, sProfile);
            }
        }

        [PhiFunctionComments("bool RemoveUser(string sName)", "ZentaDex_SelnoZo_RemoveUser")]
        public static bool RemoveUser(string sName)
        {
            // This stays false unless a back end actually performs the removal.
            bool result = false;

            // Names are compared after trimming, so " Op " matches "Op". The comparison is
            // case-sensitive, and sName must not be null because Trim is called on it. The logoff
            // happens before the removal is attempted, even when the removal is later refused.
            if (SecurityHandler.CurrentUser.Name.Trim() == sName.Trim())
            {
                Logoff();
            }

            if (ViewerTagManager.IsRunning)
            {
                result = ServiceClientHelper.RemoveUser(sName);
            }
            else
            {
                // Locally, removal is refused when the user list is missing or has one entry or
                // fewer, so the last user cannot be removed and false is returned. The service
                // path has no such check here.
                if (ProjectSettingsHandler.Users == null || ProjectSettingsHandler.Users.Count <= 1)
                {
                    return result;
                }

                result = SecurityHandler.removeUser(sName);
            }

            return result;

        }

        [PhiFunctionComments("List<string> AllProfiles()", "ZentaDex_SelnoZo_AllProfiles")]
        public static List<string> AllProfiles()
        {
            // Under the viewer, the service's list is returned directly and the local profiles are
            // not read.
            if (ViewerTagManager.IsRunning)
            {
                return ServiceClientHelper.AllProfiles();
            }

            // Names are collected in the enumeration order of ProjectSettingsHandler.UserProfiles,
            // so ProfileCount matches this list's length locally.
            List<string> profiles = new List<string>();
            foreach (Profile user in ProjectSettingsHandler.UserProfiles)
            {
                profiles.Add(user.Name);
            }

            return profiles;
        }

        [PhiFunctionComments("List<string> AllUsers()", "ZentaDex_SelnoZo_AllUsers")]
        public static List<string> AllUsers()
        {
            // This takes the list from GetAllUsers, so both modes feed the same loop and the order
            // follows the back end's list. AllUsersNames does the same but collects Name instead
            // of Login.
            List<User> users = GetAllUsers();
            List<string> logins = new List<string>();
            foreach (var user in users)
            {
                logins.Add(user.Login);
            }

            return logins;
        }

        [PhiFunctionComments("List<string> AllUsersNames()", "ZentaDex_SelnoZo_AllUsersNames")]
        public static List<string> AllUsersNames()
        {
            List<User> users = GetAllUsers();
            List<string> userNames = new List<string>();
            foreach (var user in users)
            {
                userNames.Add(user.Name);
            }

            return userNames;
        }

        /// <summary>
        /// This returns User objects and is the source for AllUsers and AllUsersNames. The local
        /// branch copies the settings' Users into a new list with ToList.
        /// </summary>
        public static List<User> GetAllUsers()
        {
            if (ViewerTagManager.IsRunning)
            {
                return ServiceClientHelper.GetAllUsers();
            }

            // This reads CurrentProjectSetting.Users, which is a different property from the
            // ProjectSettingsHandler.Users that RemoveUser checks.
            return ProjectSettingsHandler.CurrentProjectSetting.Users.ToList();
        }

        [PhiFunctionComments("string GetUserProfile(string user)", "ZentaDex_SelnoZo_GetUserProfile")]
        public static string GetUserProfile(string user)
        {
            // The lookup is by display Name, not Login, using case-sensitive Equals, and the first
            // match wins. For example, "op" does not find a user named "Op", and the result is "".
            if (ViewerTagManager.IsRunning)
            {
                foreach (var item in ServiceClientHelper.GetAllUsers())
                {
                    // item.Name is the receiver, so a user with a null Name in the list would
                    // throw here.
                    if (item.Name.Equals(user))
                    {
                        return item.UserProfile.GetDependentProfileName();
                    }
                }

                return "";
            }
            else
            {
                // The local branch repeats the same scan over a copy of the project settings'
                // users.
                var users = ProjectSettingsHandler.CurrentProjectSetting.Users.ToList();
                foreach (var item in users)
                {
                    if (item.Name.Equals(user))
                    {
                        return item.UserProfile.GetDependentProfileName();
                    }
                }

                // "" rather than null marks an unknown user in both branches.
                return "";
            }
        }

        [PhiFunctionComments("bool ChangeUserProfile(string userName, string profileName)", "ZentaDex_SelnoZo_ChangeUserProfile")]
        public static bool ChangeUserProfile(string userName, string profileName)
        {
            // Under the viewer, the profile is changed in the local handler first and its result
            // is discarded. Only the service's answer is returned.
            if (ViewerTagManager.IsRunning)
            {
                SecurityHandler.ChangeUserProfile(userName, profileName);
                return ServiceClientHelper.ChangeUserProfile(userName, profileName);
            }
            else
            {
                return SecurityHandler.ChangeUserProfile(userName, profileName);
            }
        }

        [PhiFunctionComments("bool ChangeUserPassword(string userName, string newPassword)", "ZentaDex_SelnoZo_ChangeUserPassword")]
        public static bool ChangeUserPassword(string userName, string newPassword)
        {
            // As with profiles, the local handler is updated first and the service result is what
            // the caller gets.
            if (ViewerTagManager.IsRunning)
            {
                SecurityHandler.ChangeUserPassword(userName, newPassword);
                // The service call takes the new password before the old one. Here there is no old
                // password, so "" is sent in that slot, followed by "" and null for the remaining
                // arguments.
                return ServiceClientHelper.ChangeUserPassword(userName, newPassword, "", "", null);
            }
            else
            {
                return SecurityHandler.ChangeUserPassword(userName, newPassword);
            }
        }

        [PhiFunctionComments("bool ChangeUserPassword(string userName, string oldPassword, string newPassword)", "ZentaDex_SelnoZo_ChangeUserPassword1")]
        public static bool ChangeUserPassword(string userName, string oldPassword, string newPassword)
        {
            // The local call takes (old, new), while the service call below takes (new, old). The
            // argument order differs between the two back ends.
            if (ViewerTagManager.IsRunning)
            {
                SecurityHandler.ChangeUserPassword(userName, oldPassword, newPassword);
                return ServiceClientHelper.ChangeUserPassword(userName, newPassword, oldPassword, "", null);
            }
            else
            {
                return SecurityHandler.ChangeUserPassword(userName, oldPassword, newPassword);
            }
        }

        [PhiFunctionComments("bool ChangeUserPassword(string userName, string oldPassword, string newPassword, string domainUser, string domainPassword)", "ZentaDex_SelnoZo_ChangeUserPassword2")]
        public static bool ChangeUserPassword(string userName, string oldPassword, string newPassword, string domainUser, string domainPassword)
        {
            // This overload has no viewer branch and always uses the local handler. The server
            // message it fills through ref is dropped, so only the bool reaches the caller.
            string serverMessage = "";
            return SecurityHandler.ChangeUserPassword(ref serverMessage, userName, oldPassword, newPassword, domainUser, domainPassword);
        }

        [PhiFunctionComments("int ProfileCount()", "ZentaDex_SelnoZo_ProfileCount")]
        public static int ProfileCount()
        {
            // Locally, this counts the same UserProfiles collection that AllProfiles lists.
            if (ViewerTagManager.IsRunning)
            {
                return ServiceClientHelper.ProfileCount();
            }

            return ProjectSettingsHandler.UserProfiles.Count;
        }

        /// <summary>
        /// The shorter AuditLog overloads fill the missing action and comment with string.Empty and
        /// end in the three-argument form.
        /// </summary>
        [PhiFunctionComments("bool AuditLog(string message)", "ZentaDex_SelnoZo_AuditLog")]
        public static bool AuditLog(string message)
        {
            return AuditLog(message, string.Empty);
        }

        [PhiFunctionComments("bool AuditLog(string message, string action)", "ZentaDex_SelnoZo_AuditLog1")]
        public static bool AuditLog(string message, string action)
        {
            return AuditLog(message, action, string.Empty);
        }

        [PhiFunctionComments("bool AuditLog(string message, string action, string comment)", "ZentaDex_SelnoZo_AuditLog2")]
        public static bool AuditLog(string message, string action, string comment)
        {
            // When auditing is disabled in the project settings, this returns false before either
            // back end is contacted. The caller therefore cannot tell a disabled audit from a
            // failed write.
            if (!ProjectSettingsHandler.AuditEnabled)
            {
                return false;
            }

            if (ViewerTagManager.IsRunning)
            {
                // The entry is always recorded under the current user's Login, not the Name.
                return ServiceClientHelper.AuditLog(SecurityHandler.CurrentUser.Login, message, action, comment);
            }
            else
            {
                return AuditHelper.AuditLog(SecurityHandler.CurrentUser.Login, message, action, comment);
            }
        }
        /// <summary>
        /// This returns the do-action permission for one profile on one object. Any step that finds
        /// nothing (no object entry, no usable permissions, no matching profile) ends in false.
        /// </summary>
        [PhiFunctionComments("bool GetObjectCanDoAction(string docName, string objectName, string profileName)", "ZentaDex_SelnoZo_GetObjectCanDoAction1")]
        public static bool GetObjectCanDoAction(string docName, string objectName, string profileName)
        {
            // The path is built as GraphicsPath plus docName + ".gra", with platform separators
            // turned into "/". On Windows, for example, "a\b.gra" becomes "a/b.gra".
            string path = Paths.FormPath(Paths.GraphicsPath, docName + ".gra").Replace(Path.DirectorySeparatorChar.ToString(), "/");

            if (!File.Exists(path))
            {
                // The template path is used without checking that it exists, so reading a missing
                // template is left to PermissionHandler.
                path = Paths.FormPath(Paths.TemplatesPath, docName + ".tplt").Replace(Path.DirectorySeparatorChar.ToString(), "/");
            }

            // This reads the "CanEditDoActionPermissions" section, keyed by object name, where
            // each object maps nullable ids to nullable flags.
            Dictionary<string, Dictionary<long?, bool?>> objectCanEditDoActionConfig = PermissionHandler.ReadObjectsSecurityConfig(path, "CanEditDoActionPermissions");
            if (objectCanEditDoActionConfig.ContainsKey(objectName))
            {
                LocalSecurityConfig canEditDoActionConfig = new LocalSecurityConfig();
                Dictionary<long?, bool?> permissions = objectCanEditDoActionConfig[objectName];

                foreach (KeyValuePair<long?, bool?> item in permissions)
                {
                    long? key = item.Key;
                    bool? value = item.Value;
                    // Entries with a null id or a null flag are dropped, so {1:true, null:false,
                    // 2:null} keeps only 1:true.
                    if (key != null && value != null)
                    {
                        canEditDoActionConfig.Permissions.Add(key.Value, value.Value);
                    }
                }

                // The filtered entries are wrapped in an ObjectSecurity so PermissionHandler can
                // resolve them into per-profile PermissionConfig entries.
                ObjectSecurity security = new ObjectSecurity();
                security.CanEditDoAction = canEditDoActionConfig;

                // The permission whose profile name matches profileName decides the result. No
                // match or an empty result yields false.
                PermissionConfig[] currentUserPermissions = PermissionHandler.getCanEditDoActionPermissions(security).ToArray();
                if (currentUserPermissions != null)
                {
                    foreach (PermissionConfig permission in currentUserPermissions)
                    {
                        if (permission.ProfileName == profileName) return permission.IsPermissionTrue;
                    }
                }
            }
            // This is also reached when the object has no entry in the document's configuration.
            return false;
        }
        /// <summary>
        /// This returns the same do-action data as the overload above, but for every profile at
        /// once, as a map from profile name to flag. An object with no configuration gives an empty
        /// dictionary.
        /// </summary>
        [PhiFunctionComments("Dictionary<string, bool> GetObjectCanDoAction(string docName, string objectName)", "ZentaDex_SelnoZo_GetObjectCanDoAction2")]
        public static System.Collections.Generic.Dictionary<string, bool> GetObjectCanDoAction(string docName, string objectName)
        {
            Dictionary<string, bool> result = new Dictionary<string, bool>();
            string path = Paths.FormPath(Paths.GraphicsPath, docName + ".gra").Replace(Path.DirectorySeparatorChar.ToString(), "/");
            string templatePath = Paths.FormPath(Paths.TemplatesPath, docName + ".tplt").Replace(Path.DirectorySeparatorChar.ToString(), "/");

            // Both candidate paths are built first, and the choice is made inline. The template
            // path is chosen whenever the graphics file does not exist.
            Dictionary<string, Dictionary<long?, bool?>> objectCanEditDoActionConfig = PermissionHandler.ReadObjectsSecurityConfig(File.Exists(path) ? path : templatePath, "CanEditDoActionPermissions");
            if (objectCanEditDoActionConfig.ContainsKey(objectName))
            {
                LocalSecurityConfig canEditDoActionConfig = new LocalSecurityConfig();
                Dictionary<long?, bool?> permissions = objectCanEditDoActionConfig[objectName];

                foreach (KeyValuePair<long?, bool?> item in permissions)
                {
                    long? key = item.Key;
                    bool? value = item.Value;
                    if (key != null && value != null)
                    {
                        canEditDoActionConfig.Permissions.Add(key.Value, value.Value);
                    }
                }

                ObjectSecurity security = new ObjectSecurity();
                security.CanEditDoAction = canEditDoActionConfig;

                PermissionConfig[] currentUserPermissions = PermissionHandler.getCanEditDoActionPermissions(security).ToArray();
                if (currentUserPermissions != null)
                {
                    for (int i = 0; i < currentUserPermissions.Length; i++)
                    {
                        // Dictionary.Add throws if two permissions carry the same ProfileName or
                        // if a ProfileName is null.
                        result.Add(currentUserPermissions[i].ProfileName, currentUserPermissions[i].IsPermissionTrue);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// This follows the same lookup as GetObjectCanDoAction but reads the "CanESign" section
        /// and resolves it with getCanEsignPermissions.
        /// </summary>
        [PhiFunctionComments("bool GetObjectCanESign(string docName, string objectName, string profileName)", "ZentaDex_SelnoZo_GetObjectCanESign1")]
        public static bool GetObjectCanESign(string docName, string objectName, string profileName)
        {
            // A null profile is rejected before any file access, so it always yields false.
            if (profileName == null) return false;
            string path = Paths.FormPath(Paths.GraphicsPath, docName + ".gra").Replace(Path.DirectorySeparatorChar.ToString(), "/");

            if (!File.Exists(path))
            {
                path = Paths.FormPath(Paths.TemplatesPath, docName + ".tplt").Replace(Path.DirectorySeparatorChar.ToString(), "/");
            }

            // The "CanESign" entries are loaded and filtered exactly like the do-action ones, with
            // null ids or flags dropped.
            Dictionary<string, Dictionary<long?, bool?>> objectCanEditDoActionConfig = PermissionHandler.ReadObjectsSecurityConfig(path, "CanESign");

            if (objectCanEditDoActionConfig.ContainsKey(objectName))
            {
                LocalSecurityConfig canEditDoActionConfig = new LocalSecurityConfig();
                Dictionary<long?, bool?> permissions = objectCanEditDoActionConfig[objectName];

                foreach (KeyValuePair<long?, bool?> item in permissions)
                {
                    long? key = item.Key;
                    bool? value = item.Value;
                    if (key != null && value != null)
                    {
                        canEditDoActionConfig.Permissions.Add(key.Value, value.Value);
                    }
                }

                ObjectSecurity security = new ObjectSecurity();
                security.CanEditDoAction = canEditDoActionConfig;

                // As with actions, the permission matching profileName decides the result, and no
                // match or an empty list yields false.
                PermissionConfig[] currentUserPermissions = PermissionHandler.getCanEsignPermissions(security).ToArray();
                if (currentUserPermissions != null)
                {
                    foreach (PermissionConfig permission in currentUserPermissions)
                    {
                        if (permission.ProfileName == profileName) return permission.IsPermissionTrue;
                    }
                }
            }
            // This is also reached when the object has no "CanESign" entry or no permission
            // matches the profile.
            return false;
        }
        /// <summary>
        /// This returns the e-sign permissions for all profiles as a name-to-flag map, empty when
        /// the object has no "CanESign" entry.
        /// </summary>
        [PhiFunctionComments("Dictionary<string, bool> GetObjectCanESign(string docName, string objectName)", "ZentaDex_SelnoZo_GetObjectCanESign2")]
        public static System.Collections.Generic.Dictionary<string, bool> GetObjectCanESign(string docName, string objectName)
        {
            Dictionary<string, bool> result = new Dictionary<string, bool>();
            string path = Paths.FormPath(Paths.GraphicsPath, docName + ".gra").Replace(Path.DirectorySeparatorChar.ToString(), "/");

            // The fallback order is the same as in the other lookups: the graphics file first,
            // then the template path without an existence check.
            if (!File.Exists(path))
            {
                path = Paths.FormPath(Paths.TemplatesPath, docName + ".tplt").Replace(Path.DirectorySeparatorChar.ToString(), "/");
            }

            Dictionary<string, Dictionary<long?, bool?>> objectCanEditDoActionConfig = PermissionHandler.ReadObjectsSecurityConfig(path, "CanESign");

            if (objectCanEditDoActionConfig.ContainsKey(objectName))
            {
                LocalSecurityConfig canEditDoActionConfig = new LocalSecurityConfig();
                Dictionary<long?, bool?> permissions = objectCanEditDoActionConfig[objectName];

                foreach (KeyValuePair<long?, bool?> item in permissions)
                {
                    long? key = item.Key;
                    bool? value = item.Value;
                    if (key != null && value != null)
                    {
                        canEditDoActionConfig.Permissions.Add(key.Value, value.Value);
                    }
                }

                ObjectSecurity security = new ObjectSecurity();
                security.CanEditDoAction = canEditDoActionConfig;

                PermissionConfig[] currentUserPermissions = PermissionHandler.getCanEsignPermissions(security).ToArray();
                if (currentUserPermissions != null)
                {
                    for (int i = 0; i < currentUserPermissions.Length; i++)
                    {
                        // As in the do-action map, a repeated or null ProfileName makes
                        // Dictionary.Add throw.
                        result.Add(currentUserPermissions[i].ProfileName, currentUserPermissions[i].IsPermissionTrue);
                    }
                }
            }
            return result;
        }
        #endregion
    }
}
