using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using ConfigSuite.Security;
using Kernel.AppClient;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace Kernel.Security
{
    /// <summary>
    ///  Tratador da seguranca do sistema
    /// </summary>
    public abstract partial class SecurityHandler
    {
        /// <summary>
        /// Collection with users.
        /// (The key is the login of the User).
        /// </summary>
        static Dictionary<String, User> users;

        /// <summary>
        /// Collection with profiles.
        /// (The key is the name of the Profile).
        /// </summary>
        static Dictionary<String, Profile> profiles;

        /// <summary>
        /// Collection with users.
        /// (The key is the id of the User).
        /// </summary>
        static Dictionary<long, User> userList;

        /// <summary>
        /// Collection with profiles.
        /// (The key is the id of the Profile).
        /// </summary>
        static Dictionary<long, Profile> profileList;

        /// <summary>
        /// Provides info about last user interaction.
        /// </summary>
        static DateTime lastUserAccess;

        /// <summary>
        /// Holds the time the lockout started; null means no lockout is active. It is set only when
        /// SecurityHelper.CheckBlockLoginTries rejects the current failure count.
        /// </summary>
        static DateTime? lastFailedLoginAccess;

        static User currentUser;

        static User defaultUser;

        public static User m_UserLogin = null;

        static bool changingProjectSettingsFile = false;

        /// <summary>
        /// Blocking users to access the taskbar or hide it.
        /// If another user access it, this variable change to prevent
        /// that taskbar is hide when user open viewer.
        /// </summary>
        public static bool CanAccessTaskbar = true;

        /// <summary>
        /// Counter of login fail attempts.
        /// </summary>
        static int m_iFailedLoginAttempts = 0;

        // Keyboard hook.
        private static readonly KeyboardHook.GlobalKeyboardHookEventHandler HookHandler = HookCallback;

        /// <summary>
        /// Handle passed to CallNextHookEx. The delegate above is held in a static readonly field
        /// so it stays reachable while native code calls it.
        /// </summary>
        private static IntPtr m_hookID = IntPtr.Zero;

        /// <summary>
        /// Init the SecurityHandler.
        /// Loads the users from the Project Settings.
        /// </summary>
        public static void init()
        {
            //Subscrive  to the event ProjectSettingsStarted
            //To initialize users.
            ProjectSettingsHandler.RegisterProjectSettingsStarted(SecurityHandler_ProjectSettingsStarted);
        }

        /// <summary>
        /// Indicates that the User Settings File is being saved.
        /// </summary>
        /// <remarks>
        /// This flag is used to prevent double reload of Users and Profiles caused by a Save operation.
        /// </remarks>
        public static bool ChangingProjectSettingsFile
        {
            get { return changingProjectSettingsFile; }
            set
            {
                changingProjectSettingsFile = value;
            }
        }

        /// <summary>
        /// Handles ProjectSettingsStarted event.
        /// </summary>
        private static void SecurityHandler_ProjectSettingsStarted()
        {
            // Get Default User
            DefaultUser = ProjectSettingsHandler.CurrentProjectSetting.Users.FirstOrDefault(user => user.Name == ProjectSettingsHandler.InitialUser);

            // Falls back to the first configured user when InitialUser matches no name. At least
            // one user must exist, or the index throws.
            if (DefaultUser == null)
                DefaultUser = ProjectSettingsHandler.CurrentProjectSetting.Users[0];

            //Initializes collections.
            users = new Dictionary<String, User>();
            userList = new Dictionary<long, User>();
            profiles = new Dictionary<String, Profile>();
            profileList = new Dictionary<long, Profile>();

            //Loads users.
            foreach (User oUser in ProjectSettingsHandler.CurrentProjectSetting.Users)
            {
                // Dictionary.Add throws on a repeated key, so logins, user ids, profile names and
                // profile ids must each be unique in the settings.
                users.Add(oUser.Login, oUser);
            }

            foreach (User oUser in ProjectSettingsHandler.CurrentProjectSetting.Users)
            {
                userList.Add(oUser.Id, oUser);
            }

            //Loads profiles.
            foreach (Profile oProfile in ProjectSettingsHandler.CurrentProjectSetting.UserProfiles)
            {
                profiles.Add(oProfile.Name, oProfile);
            }

            foreach (Profile oProfile in ProjectSettingsHandler.CurrentProjectSetting.UserProfiles)
            {
                profileList.Add(oProfile.Id, oProfile);
            }

            // During a save made by this class, the lookups are refreshed but the logged-in user
            // and the registry policies are left as they are.
            if (changingProjectSettingsFile)
                return;

            CurrentUser = DefaultUser;

            if (!ConfigSuite.RuntimeConfiguration.Program.IsViewer)
                return;

            if (DefaultUser.UserProfile.CanOpenTaskManager || !CurrentUser.UserProfile.CanOpenTaskManager)
            {
                // The registry policies are made to follow the permissions of the user now in
                // effect.
                EnableTaskManager(PermissionHandler.CanOpenTaskManager());

                EnableTaskSwitch(PermissionHandler.CanSwitchTask());
            }
            else
            {
                EnableTaskManager(!PermissionHandler.CanOpenTaskManager());

                EnableTaskSwitch(!PermissionHandler.CanSwitchTask());
            }
        }

        /// <summary>
        /// Returns the current User logged on the application.
        /// </summary>
        /// <remarks>
        /// The Current user holds his Profile. This profile has all permissions for Clearances and Privileges.
        /// </remarks>
        public static User CurrentUser
        {
            get
            {
                return currentUser;
            }
            private set
            {
                // Acts only on a real change, so assigning the same user again does not refresh
                // LastActivatedTime or the tags.
                if (currentUser != value)
                {
                    currentUser = value;

                    // Null clears the name tags to empty strings. A non-null user must have a
                    // UserProfile, because its Name is read here.
                    if (currentUser != null)
                    {
                        ViewerTagManager.CurrentUserName = currentUser.Name;
                        ViewerTagManager.CurrentUserProfileName = currentUser.UserProfile.Name;

                        LastActivatedTime = DateTime.Now;
                    }
                    else
                    {
                        ViewerTagManager.CurrentUserName = "";
                        ViewerTagManager.CurrentUserProfileName = "";
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the date of the last user activated since the last system execution.
        /// </summary>
        public static DateTime LastActivatedTime
        {
            get
            {
                return lastUserAccess;
            }
            set
            {
                lastUserAccess = value;
                // Kept in step with the viewer tag so displays show the same activation time.
                ViewerTagManager.LastActivatedTime = value;
            }
        }

        public static User DefaultUser { get => defaultUser; set => defaultUser = value; }

        /// <summary>
        /// Gets the CurrentProfile for the Current User.
        /// </summary>
        public static Profile CurrentProfile
        {
            get
            {
                if (currentUser != null)
                {
                    return currentUser.UserProfile;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets Failed login attempts control.
        /// </summary>
        public static int FailedLoginAttempts
        {
            get
            {
                return m_iFailedLoginAttempts;
            }
        }

        /// <summary>
        /// Gets or sets the UserLogin
        /// </summary>
        public static User UserLogin { get => m_UserLogin; set => m_UserLogin = value; }

        /// <summary>
        /// Reset the number of attempts.
        /// </summary>
        public static void ResetFailedAttempts()
        {
            m_iFailedLoginAttempts = 0;
        }

        /// <summary>
        /// True while less than LoginBlockedTime minutes have passed since the lockout started. For
        /// example, with LoginBlockedTime 5 and a lockout at 10:00, a try at 10:03 (3 min elapsed)
        /// is blocked and a try at 10:05 is not.
        /// </summary>
        private static bool isBlockLoginTimeout()
        {
            if (!lastFailedLoginAccess.HasValue)
                return false;

            TimeSpan? timeoutDifference = null;

            DateTime currentTime = DateTime.Now;


            if (lastFailedLoginAccess == null)
                return false;
            else
                timeoutDifference = currentTime - lastFailedLoginAccess.GetValueOrDefault();

            // LoginBlockedTime is read as whole minutes (hours 0, minutes, seconds 0), so a
            // setting of 0 never blocks.
            var blockedTime = new TimeSpan(0, ProjectSettingsHandler.SecuritySettings.LoginBlockedTime, 0);


            if (timeoutDifference == null)
                return false;

            // due null values 'nullablevalue' must be write as below.
            return timeoutDifference.GetValueOrDefault() < blockedTime;
        }
        /// <summary>
        /// Try login for a User.
        /// </summary>
        /// <param name="sLogin">Login for User to be used by the system</param>
        /// <param name="sPassword">Password</param>
        /// <param name="update">True forces the complete login process and sets the proper user information and profile</param>
        /// <returns>LoginError</returns>
        public static LoginError Login(string sLogin, string sPassword, string domainUser, string domainPassword, bool update = true)
        {
            if (isBlockLoginTimeout())
            {
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.Security, string.Format(StringTable.SecurityHandler_LoginBlocked_Msg, ProjectSettingsHandler.SecuritySettings.LoginBlockedTime));
                return LoginError.FailedAttempts;
            }

            // The lockout window has passed, so the marker is cleared. m_iFailedLoginAttempts
            // keeps its value, so the next failure is judged against the count built up before the
            // lockout.
            lastFailedLoginAccess = null;

            User user = TryGetUser(sLogin, domainUser, domainPassword);

            if (user == null)
            {
                // Failures add to the counter only when update is true. A credential check with
                // update false never moves it toward a lockout.
                if (update == true)
                    m_iFailedLoginAttempts++;

                if (ProjectSettingsHandler.AuditEnabled)
                    AuditHelper.AuditLog(sLogin, "Login failed", "login failed", string.Empty);

                // The lockout starts on the failure that makes CheckBlockLoginTries return false.
                // This attempt still returns UserNotFound, and only later calls get
                // FailedAttempts.
                if (!SecurityHelper.CheckBlockLoginTries(m_iFailedLoginAttempts))
                {
                    lastFailedLoginAccess = DateTime.Now;
                    RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.Security, string.Format(StringTable.SecurityHandler_LoginBlocked_Msg, ProjectSettingsHandler.SecuritySettings.LoginBlockedTime));
                }

                return LoginError.UserNotFound;
            }

            string passwordError = string.Empty;

            if (!user.IsPasswordCorrect(sPassword, ref passwordError))
            {
                if (update == true)
                    m_iFailedLoginAttempts++;

                if (ProjectSettingsHandler.AuditEnabled)
                    AuditHelper.AuditLog(sLogin, "Login failed", "login failed", string.Empty);

                if (!SecurityHelper.CheckBlockLoginTries(m_iFailedLoginAttempts))
                {
                    lastFailedLoginAccess = DateTime.Now;
                    RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.Security, string.Format(StringTable.SecurityHandler_LoginBlocked_Msg, ProjectSettingsHandler.SecuritySettings.LoginBlockedTime));
                }

                if (string.IsNullOrEmpty(passwordError))
                    return LoginError.PasswordIncorrect;

                // A numeric passwordError is taken as a LoginError value, which lets
                // IsPasswordCorrect report more specific reasons. Any other non-empty text falls
                // back to PasswordIncorrect.
                int errorCode;
                if (int.TryParse(passwordError, out errorCode))
                    return (LoginError)errorCode;

                return LoginError.PasswordIncorrect;
            }

            // The first-login and expiry checks run only in the viewer or runtime. A correct
            // password can still be refused here with PasswordExpired, and then the counter is not
            // reset and the user is not switched.
            if (ConfigSuite.RuntimeConfiguration.Program.IsViewer || ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                if (!SecurityHelper.CheckFirstLogin(user))
                    return LoginError.PasswordExpired;

                if (!SecurityHelper.CheckHasExpirationPeriod(user))
                    return LoginError.PasswordExpired;
            }

            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Security, string.Format(StringTable.SecurityHandler_Loginlog, user.Name));

            // With update false, the credentials are checked and audited, but the current user,
            // the stored login and the registry policies stay unchanged.
            if (update == true)
            {
                CurrentUser = user;

                ProjectSettingsHandler.UserLogin = user.Name;

                EnableTaskManager(PermissionHandler.CanOpenTaskManager());

                EnableTaskSwitch(PermissionHandler.CanSwitchTask());
            }

            if (ProjectSettingsHandler.AuditEnabled)
            {
                AuditHelper.AuditLog(sLogin, "Login accepted", "login", string.Empty);
            }

            // The counter is reset on every success, including checks made with update false.
            ResetFailedAttempts();
            return LoginError.LoginOK;
        }

        public static string GetInitialUser()
        {
            return ProjectSettingsHandler.InitialUser;
        }

        public static int SetInitialUser(string userName)
        {
            string sError = "";

            var user = ProjectSettingsHandler.Users.FirstOrDefault(u => u.Name == userName);

            if (user == null)
            {
                sError = string.Format(StringTable.ChangeUserProfile_User_NotFound, userName);
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Security, sError);
                return 1;
            }

            // The flag is raised around the InitialUser change so that a settings reload it causes
            // does not reset the current user.
            changingProjectSettingsFile = true;

            ProjectSettingsHandler.InitialUser = user.Name;

            changingProjectSettingsFile = false;

            sError = string.Format(StringTable.ChangeInitialUserProfile_User, userName);

            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Security, sError);

            return 0;
        }

        /// <summary>
        /// Returns info about an User
        /// </summary>
        /// <param name="username">Info about the user</param>
        /// <returns>User</returns>
        public static User TryGetUser(string username, string domainUser = null, string domainPassword = null, bool requestUsers = true)
        {
            User user = null;

            // While the viewer tag manager runs, users are fetched from the service, and domain
            // users are skipped here. Otherwise the local dictionary filled at
            // ProjectSettingsStarted is used, and a null username throws there.
            if (ViewerTagManager.IsRunning && requestUsers)
            {
                user = ServiceClientHelper.GetAllUsers().FirstOrDefault(userInfo => userInfo.IsDomainUser == false && userInfo.Login == username);
            }
            else
            {
                users.TryGetValue(username, out user);
            }

            if (user != null)
                return user;

            string error = "";

            // A user not found locally is looked up in the domain. A lookup error is only logged,
            // and the caller sees null.
            user = SecurityHelper.GetUserDomainByLogin(ref error, username, domainUser, domainPassword);

            if (!string.IsNullOrEmpty(error))
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Security, error);
            }

            return user;
        }

        /// <summary>
        /// Logoff current user.
        /// </summary>
        public static void logoff(string auditMessage, bool updateLastUserInteraction = true)
        {
            // audit
            string AuditUserName = string.Empty;

            if (CurrentUser != null)
            {
                AuditUserName = CurrentUser.Name;
            }

            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Security, string.Format(StringTable.SecurityHandler_LogoffLog, AuditUserName));

            // Logoff always falls back to the default user rather than leaving no user.
            CurrentUser = DefaultUser;

            if (DefaultUser != null)
            {
                ProjectSettingsHandler.UserLogin = DefaultUser.Name;
            }

            if (!ConfigSuite.RuntimeConfiguration.Program.IsViewer)
                return;

            if (DefaultUser.UserProfile.CanOpenTaskManager || !CurrentUser.UserProfile.CanOpenTaskManager)
            {
                EnableTaskManager(PermissionHandler.CanOpenTaskManager());

                EnableTaskSwitch(PermissionHandler.CanSwitchTask());
            }
            else
            {
                EnableTaskManager(!PermissionHandler.CanOpenTaskManager());

                EnableTaskSwitch(!PermissionHandler.CanSwitchTask());
            }

            // Callers pass false when the logoff itself was not caused by the operator, so the
            // last interaction time stays unchanged.
            if (updateLastUserInteraction)
            {
                ViewerTagManager.LastUserInteraction = System.DateTime.Now;
            }

            // audit
            AuditHelper.AuditLog(AuditUserName, auditMessage, "logoff", string.Empty);
        }

        /// <summary>
        /// Add new user in the user list.
        /// </summary>
        /// <param name="sName">User name</param>
        /// <param name="sLogin">User login</param>
        /// <param name="sPassword">Password</param>
        /// <param name="sProfile">Profile Name</param>
        /// <returns>True se added</returns>
        public static bool addUser(string sName, string sLogin, string sPassword, string sProfile)
        {
            //Checks that the name is not empty.
            if (string.IsNullOrEmpty(sName))
                return false;

            if (string.IsNullOrEmpty(sLogin))
                return false;

            //Creates new User
            User user = new User(sName, sLogin, sPassword);

            //Finds the profile
            user.UserProfile = user.ListOfUserProfiles.FirstOrDefault(oProfile => oProfile.Name == sProfile);

            if (user.UserProfile == null)
                return false;

            if (SecurityHelper.CheckStrongPassword(sPassword))
            {
                // AddNewUser returns an array: index 1 is true when the user is repeated, and
                // index 0 is the value put in the log. The settings are saved before that flag is
                // checked.
                object[] paramReturn = ProjectSettingsHandler.CurrentProjectSetting.AddNewUser(user);

                ProjectSettingsHandler.saveProjectSettings();
                if ((bool)paramReturn[1] == true)
                {
                    RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Security, String.Format(StringTable.SecurityHandler_Repeated, paramReturn[0].ToString()));
                    return false;
                }
            }
            else
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Security, StringTable.AddUser_Error_StrongPassword);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Remove the user from the user list.
        /// </summary>
        /// <param name="sName"></param>
        /// <returns></returns>
        public static bool removeUser(string sName)
        {
            //Find the user to remove.
            User oUser = ProjectSettingsHandler.Users.FirstOrDefault(user => user.Name == sName);

            // Users are matched by display Name, not by Login.
            if (oUser == null)
                return false;

            ProjectSettingsHandler.CurrentProjectSetting.RemoveUser(oUser);

            ProjectSettingsHandler.saveProjectSettings();

            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Security, String.Format(StringTable.SecurityHandler_UserRemoved, sName));

            return true;
        }

        /// <summary>
        /// Change a user profile
        /// </summary>
        /// <param name="userName">Name of user</param>
        /// <param name="profileName">Name of profile</param>
        /// <returns></returns>
        public static bool ChangeUserProfile(string userName, string profileName)
        {
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(profileName))
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Security, StringTable.ChangeUserProfile_EmptyParam);
                return false;
            }

            string sError;

            User user = ProjectSettingsHandler.Users.FirstOrDefault(u => u.Name == userName);

            if (user == null)
            {
                sError = string.Format(StringTable.ChangeUserProfile_User_NotFound, userName);
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Security, sError);
                return false;
            }

            Profile newProfile;

            newProfile = ProjectSettingsHandler.UserProfiles.FirstOrDefault(p => p.Name == profileName);

            if (newProfile == null)
            {
                sError = string.Format(StringTable.ChangeUserProfile_Profile_NotFound, profileName);
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Security, sError);
                return false;
            }

            // The flag is held from the profile change through the save so the reload does not
            // reset the current user. Outside the runtime nothing is saved, and the change stays
            // in memory.
            changingProjectSettingsFile = true;

            user.UserProfile = newProfile;

            if (CurrentUser != null && CurrentUser.Name == userName)
            {
                // CurrentUser may be a separate instance (for example one fetched from the
                // service), so its profile is set as well.
                CurrentUser.UserProfile = newProfile;
            }

            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                ProjectSettingsHandler.saveProjectSettings();

                sError = string.Format(StringTable.ChangeUserProfile_Successfully, userName, profileName);

                RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Security, sError);
            }

            changingProjectSettingsFile = false;

            return true;
        }

        /// <summary>
        /// Change the user password.
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="newPassword"></param>
        /// <returns></returns>
        public static bool ChangeUserPassword(string userName, string newPassword)
        {
            if (string.IsNullOrEmpty(userName))
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Security, StringTable.ChangeUserPassword_EmptyParam);
                return false;
            }

            string sError;

            User user = ProjectSettingsHandler.Users.FirstOrDefault(u => u.Login == userName);

            if (user == null)
            {
                sError = string.Format(StringTable.ChangeUserPassword_User_NotFound, userName);
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Security, sError);
                return false;
            }

            // setNewPassword returns error text, and an empty result means the password was
            // accepted. On failure the flag and dates are left untouched.
            if (!string.IsNullOrEmpty(user.setNewPassword(newPassword)))
                return false;

            changingProjectSettingsFile = true;

            user.LastPasswordChanged = System.DateTime.Now;
            user.FirstLogin = false;

            if (CurrentUser != null && CurrentUser.Login == user.Login)
            {
                CurrentUser.copyData(user);
            }

            // Saved and logged only in a runtime that is not also the viewer. Otherwise the new
            // password stays in memory.
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime && !ConfigSuite.RuntimeConfiguration.Program.IsViewer)
            {
                ProjectSettingsHandler.saveProjectSettings();

                sError = string.Format(StringTable.ChangeUserPassword_Successfully, userName);

                RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Security, sError);
            }

            changingProjectSettingsFile = false;

            return true;
        }

        /// <summary>
        /// Changes user password (in network) using old password
        /// </summary>
        /// <param name="userName">User name.</param>
        /// <param name="oldPassword">Old password.</param>
        /// <param name="newPassword">New password.</param>
        /// <returns>True if password has changed.</returns>
        public static bool ChangeUserPassword(string userName, string oldPassword, string newPassword)
        {
            string sError = "";

            bool result;

            //change password in network (domain, active directory)
            result = SecurityHelper.ChangeUserDomainPassword(ref sError, userName, oldPassword, newPassword, null, null);

            // The local user list is tried only when the domain change fails. The old password is
            // compared in its encoded form against the stored one.
            if (!result)
            {
                User user = ProjectSettingsHandler.Users.FirstOrDefault(u => u.Login == userName);

                if (user != null)
                {
                    if (user.Password != user.EncodePassword(oldPassword))
                    {
                        sError = StringTable.ChangeUserPassword_Error_OldPassword;
                    }
                    else
                    {
                        sError = user.setNewPassword(newPassword);

                        if (string.IsNullOrEmpty(sError))
                        {
                            changingProjectSettingsFile = true;

                            user.LastPasswordChanged = System.DateTime.Now;
                            user.FirstLogin = false;

                            if (CurrentUser != null && CurrentUser.Login == user.Login)
                            {
                                CurrentUser.copyData(user);
                            }

                            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime && !ConfigSuite.RuntimeConfiguration.Program.IsViewer)
                            {
                                ProjectSettingsHandler.saveProjectSettings();

                                sError = string.Format(StringTable.ChangeUserPassword_Successfully, userName);

                                RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Security, sError);
                            }

                            changingProjectSettingsFile = false;

                            // A local change returns true here. Every other path returns the
                            // domain result, which is false when this point is not reached.
                            return true;
                        }
                    }
                }
            }

            // Errors are logged only in a runtime that is not the viewer. Elsewhere a false return
            // is the only signal.
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime && !ConfigSuite.RuntimeConfiguration.Program.IsViewer && !string.IsNullOrEmpty(sError))
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Security, sError);
            }

            return result;
        }

        public static bool ChangeUserPassword(ref string error, string userName, string oldPassword, string newPassword, string domainUser, string domainPassword)
        {
            return ChangeUserPassword(ref error, userName, oldPassword, newPassword, domainUser, domainPassword, true);
        }

        public static bool ChangeUserPassword(ref string error, string userName, string oldPassword, string newPassword, string domainUser, string domainPassword, bool showLog)
        {
            bool changedPassword = SecurityHelper.ChangeUserDomainPassword(ref error, userName, oldPassword, newPassword, domainUser, domainPassword);

            // With showLog false, the error is left only in the ref parameter for the caller.
            if (!showLog)
                return changedPassword;

            if (!string.IsNullOrEmpty(error))
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Security, error);
            }

            return changedPassword;
        }

        /// <summary>
        /// Sets the enable disable flag in registry - OS access.
        ///  This procedure modifies the permissions of execution for the task manager,
        ///  When a user has permission not to execute it, just call this procedure
        ///  Modifying the key in the registry.
        /// </summary>
        /// <param name="enable">True: Enable, False: Disable</param>
        public static void EnableTaskManager(bool enable)
        {
            RegistryKey registryKey;
            try
            {
                registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Policies\System", true);
                // Without the policy key nothing is changed, because the key is opened, not
                // created.
                if (registryKey == null)
                    return;

                if (enable)
                {
                    // Enabling only resets an existing non-zero value and never creates
                    // DisableTaskMgr. Disabling always writes 1 and creates the value if needed.
                    if (registryKey.GetValueNames().Contains("DisableTaskMgr") && registryKey.GetValue("DisableTaskMgr").ToString() != "0")
                    {
                        registryKey.SetValue("DisableTaskMgr", 0, RegistryValueKind.DWord);
                    }
                }
                else
                {
                    registryKey.SetValue("DisableTaskMgr", 1, RegistryValueKind.DWord);
                }

                registryKey.Close();
            }
            catch (System.Exception ex)
            {
                // Registry failures, such as denied write access, are logged as warnings and do
                // not stop the login or logoff.
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.Security, ex);
            }
        }

        /// <summary>
        /// Sets whether the user can switch away from the application: when not, the low-level
        /// keyboard hook (HookCallback) swallows Alt+Tab, the Windows keys and the like.
        /// Windows only.
        /// </summary>
        public static void EnableTaskSwitch(bool enable)
        {
            if (!OperatingSystem.IsWindows())
                return;
            try
            {
                if (enable)
                {
                    if (m_hookID != IntPtr.Zero)
                    {
                        KeyboardHook.UnhookWindowsHookEx(m_hookID);
                        m_hookID = IntPtr.Zero;
                    }
                }
                else if (m_hookID == IntPtr.Zero)
                {
                    using (var module = System.Diagnostics.Process.GetCurrentProcess().MainModule)
                        m_hookID = KeyboardHook.SetWindowsHookEx(KeyboardHook.WH_KEYBOARD_LL, HookHandler, KeyboardHook.GetModuleHandle(module.ModuleName), 0);
                }
            }
            catch (System.Exception ex)
            {
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.Security, ex);
            }
        }

        /// <summary>
        /// Sets whether the taskbar can be accessed.
        /// </summary>
        /// <param name="permission"></param>
        public static void HiddenExplorer(bool permission)
        {
            if (permission == false)
            {
                if (CanAccessTaskbar == true)
                    CanAccessTaskbar = false;
            }
            else if (CanAccessTaskbar == false)
            {
                CanAccessTaskbar = true;
            }
        }

        /// <summary>
        /// Sets the enable disable flag in registry.
        /// This procedure activate or deactivate the menu options that appear when "Ctrl + Alt + Del" is pressed.
        /// </summary>
        /// <param name="enable">True: Enable, False: Disable</param>
        public static void EnableSASOptions(bool enable)
        {
            RegistryKey registryKey;
            RegistryKey registryType;

            try
            {
                registryType = Microsoft.Win32.Registry.CurrentUser;

                registryKey = registryType.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Policies\System", true);

                if (registryKey == null)
                    return;

                // As with the task manager, enabling only clears values that already exist, and
                // disabling writes them unconditionally.
                if (enable)
                {
                    if (registryKey.GetValueNames().Contains("DisableLockWorkstation"))
                    {
                        registryKey.SetValue("DisableLockWorkstation", 0, RegistryValueKind.DWord);
                    }

                    if (registryKey.GetValueNames().Contains("DisableChangePassword"))
                    {
                        registryKey.SetValue("DisableChangePassword", 0, RegistryValueKind.DWord);
                    }
                }
                else
                {
                    registryKey.SetValue("DisableLockWorkstation", 1, RegistryValueKind.DWord);

                    registryKey.SetValue("DisableChangePassword", 1, RegistryValueKind.DWord);
                }

                registryKey.Close();
                // The taskbar flag is updated after the System key and before the Explorer key, so
                // a missing Explorer key still leaves it updated.
                HiddenExplorer(enable);

                // Log off
                registryKey = registryType.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Policies\Explorer", true);

                // Each missing key returns early, so the keys after it are not touched either.
                if (registryKey == null)
                    return;

                if (enable)
                {
                    if (registryKey.GetValueNames().Contains("nologoff"))
                    {
                        registryKey.SetValue("nologoff", 0, RegistryValueKind.DWord);
                    }
                }
                else
                {
                    registryKey.SetValue("nologoff", 1, RegistryValueKind.DWord);
                }

                registryKey.Close();

                // Fast User Switching
                registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System", true);

                if (registryKey == null)
                    return;

                if (enable)
                {
                    if (registryKey.GetValueNames().Contains("HideFastUserSwitching"))
                    {
                        registryKey.SetValue("HideFastUserSwitching", 0, RegistryValueKind.DWord);
                    }
                }
                else
                {
                    registryKey.SetValue("HideFastUserSwitching", 1, RegistryValueKind.DWord);
                }

                registryKey.Close();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// This function is used to capture and disable keys like "Alt + Tab", "Ctrl + Esc",
        /// "Windows key" and others, so that nobody can leave the application
        /// to access other applications.
        /// </summary>
        /// <param name="nCode"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <returns></returns>
        private static IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            bool controlKey;
            bool altKey;
            bool shiftKey;

            // A negative nCode must be passed on without processing.
            if (nCode >= 0)
            {
                altKey = (Control.ModifierKeys & Keys.Alt) == Keys.Alt;
                controlKey = (Control.ModifierKeys & Keys.Control) == Keys.Control;
                shiftKey = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;

                // The first 32-bit field that lParam points to is read as the virtual key code, so
                // modifier state comes from Control.ModifierKeys instead.
                Keys hookKey = (Keys)Marshal.ReadInt32(lParam);

                // Returning a non-zero value swallows the key, so the next hook and the target
                // window never see it.
                if (hookKey == Keys.LWin || hookKey == Keys.RWin || hookKey == Keys.Tab && altKey ||
                    hookKey == Keys.Space && altKey || hookKey == Keys.Escape && altKey ||
                    hookKey == Keys.Escape && controlKey && !shiftKey)
                    return 1;

                switch (hookKey)
                {
                    case Keys.None:
                    // Menu, LMenu and RMenu are the Alt keys, so Alt is swallowed even when
                    // pressed alone.
                    case Keys.Menu:
                    case Keys.Pause:
                    case Keys.Help:
                    case Keys.Sleep:
                    case Keys.Apps:
                    case Keys.LMenu:
                    case Keys.RMenu:
                        return 1;
                    default:
                        break;
                }

                // Whole ranges of the Keys enumeration are blocked at once: IME, browser, media
                // and launch keys, and everything from ProcessKey through OemClear.
                if (hookKey >= Keys.KanaMode && hookKey <= Keys.HanjaMode ||
                    hookKey >= Keys.IMEConvert && hookKey <= Keys.IMEModeChange ||
                    hookKey >= Keys.BrowserBack && hookKey <= Keys.BrowserHome ||
                    hookKey >= Keys.MediaNextTrack && hookKey <= Keys.LaunchApplication2 ||
                    hookKey >= Keys.ProcessKey && hookKey <= Keys.OemClear)
                {
                    return 1;
                }

                if (hookKey == Keys.Delete && controlKey && altKey)
                {
                    return 1;
                }
            }

            return KeyboardHook.CallNextHookEx(m_hookID, nCode, wParam, lParam);
        }

        /// <summary>
        /// Indicates if a USER can do an E-SIGN.
        /// </summary>
        /// <remarks>Signs other User</remarks>
        public static bool CanEsignObject(IObjectSecurity obj, String login, String password, String comment)
        {
            return CanEsignObject(obj, login, password, null, comment, null, null);
        }

        /// <summary>
        /// Indicatest id a USER can do an E-SIGN.
        /// </summary>
        /// <remarks>Allows Admin to sign for another users</remarks>
        /// <param name="obj"></param>
        /// <param name="login"></param>
        /// <param name="password"></param>
        /// <param name="message">Signature message</param>
        /// <param name="comment"></param>
        /// <param name="actionTrue"></param>
        /// <param name="actionFalse"></param>
        /// <returns></returns>
        public static bool CanEsignObject(IObjectSecurity obj, String login, String password,
                                                    String message,
                                                    String comment,
                                                    String actionTrue,
                                                    String actionFalse)
        {

            // A null object is refused without writing an audit entry.
            if (obj == null)
                return false;

            //If doesn't supply an message, set it sing the default
            if (String.IsNullOrEmpty(message))
                message = obj.GetAuditMessage();

            if (String.IsNullOrEmpty(actionTrue))
                actionTrue = "e-sign";

            if (String.IsNullOrEmpty(actionFalse))
                actionFalse = "e-sign failed";

            // Looked up without domain credentials, so only local, service or anonymous domain
            // lookups can find the signer.
            User user = TryGetUser(login);

            if (user != null)
            {
                // Both the password and the e-sign permission of the signer's own profile are
                // required. The result does not depend on the logged-in user.
                if (user.IsPasswordCorrect(password) && PermissionHandler.CanEsign(obj, user.UserProfile))
                {
                    AuditHelper.AuditLog(login, message, actionTrue, comment);
                    return true;
                }
            }

            // Each refused signature is audited with actionFalse, whether or not
            // ProjectSettingsHandler.AuditEnabled is set.
            AuditHelper.AuditLog(login, message, actionFalse, comment);
            return false;
        }
    }
}
