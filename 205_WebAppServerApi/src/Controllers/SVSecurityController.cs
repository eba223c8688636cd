/*
 * Exposes user, login, profile, audit and e-sign rights operations as POST endpoints, many of them
 * passing straight through to the static SVSecurity helper. Per-page state lives in a WebViewer
 * found by page GUID through WebApiServer.getCurrentWebViewer. Endpoints that know the page use
 * that viewer's signed-in user first and fall back to SVSecurity when there is none. Login2 is the
 * core login: login3 adds a domain suffix and calls it, login4 goes through login3, and Login5
 * calls it directly. The e-sign password checks share Login2's per-page attempt counting and
 * blocking through CountLoginTry. Object action and e-sign rights come back either as a bool or
 * flattened into a "key,value|key,value" string.
 */
using System;
using Microsoft.AspNetCore.Mvc;
using ZentaDex.Libs;
using System.Collections.Generic;
using System.Linq;

namespace WebAppServerApi.Controllers
{
    //SVSecurity#Functions
    /// <summary>
    /// SVSecurity
    /// </summary>
	[Route("[controller]")]
	[ApiController]
    public class SVSecurityController : ControllerBase
    {
        /// <summary>
        /// addUser
        /// </summary>
        /// <param name="model">UserModel</param>
        /// <returns>int as bool</returns>
		[HttpPost("addUser")]
        public bool AddUser([FromBody] Models.UserModel model)
        {
            // The four model fields go to SVSecurity.AddUser in the order name, login, password,
            // profile, and its bool is returned as is.
            return SVSecurity.AddUser(model.sName, model.sLogin, model.sPassword, model.sProfile);
        }

        /// <summary>
        /// removeUser
        /// </summary>
        /// <param name="model">UserModel</param>
        /// <returns>int as bool</returns>
		[HttpPost("removeUser")]
        public bool RemoveUser([FromBody] Models.UserModel model)
        {
            // Only sName is used to pick the user; any login, password or profile in the model is
            // ignored here.
            return SVSecurity.RemoveUser(model.sName);
        }

		/// <summary>
		/// login
		/// </summary>
		/// <returns>int</returns>
		[HttpPost("login")]
		public int Login()
		{
			throw new NotImplementedException("This functionality has not been implemented on Linux yet. Please contact support for assistance.");
		}
		
		/// <summary>
		/// login1
		/// </summary>
		/// <param name="model">LoginModel</param>
		/// <returns>int</returns>
		[HttpPost("login1")]
		public int Login1([FromBody] Models.LoginModel model)
		{
			throw new NotImplementedException("This functionality has not been implemented on Linux yet. Please contact support for assistance.");
		}
		
        /// <summary>
        /// login2
        /// </summary>
        /// <param name="model">LoginModel</param>
        /// <returns>int</returns>
		[HttpPost("login2")]
		public int Login2([FromBody] Models.LoginModel model)
        {
            ConfigSuite.Security.LoginError err;
            ConfigSuite.Security.User user;
            WebAppServerApi.Classes.WebViewer viewer;
            // These three guards return 1 before any credential check, so a request without a page
            // GUID, a user, or a known page never touches the page's attempt counter.
            if (string.IsNullOrEmpty(model.PageGuid))
            {
                return 1; //backward compatibility
            }
            if (string.IsNullOrEmpty(model.sUser))
            {
                return 1;
            }
            // The viewer is the per-page session that a successful login attaches its user to, and
            // that holds the attempt count and block state.
            viewer = WebApiServer.getCurrentWebViewer(model.PageGuid);
            if (viewer == null)
            {
                return 1;
            }
            // A blocked page gets -1 before SecurityHandler.Login runs, so no password is checked
            // and no attempt is counted while the block lasts.
            if (viewer.IsLoginBlocked)
            {
                return -1;
            }                
            
            // The domain user and password go along with the plain credentials, and the LoginError
            // returned here becomes the endpoint's int result, except in the paths that return 1
            // or -1.
            err = Kernel.Security.SecurityHandler.Login(model.sUser, model.sPassword, model.DomainUser, model.DomainPassword, false);
            if (err == ConfigSuite.Security.LoginError.LoginOK)
            {
                // After a successful check the user object is looked up again; if that lookup
                // fails, 1 is returned and the attempt counter is neither reset nor increased.
                user = Kernel.Security.SecurityHandler.TryGetUser(model.sUser, null, null, true);
                if (user == null)
                {
                    return 1;
                }
                // Resetting the tries, setting the user and stamping ActivatedTime together make
                // the page signed in; GetActiveTime, GetActivatedTime, CurrentUser and the other
                // page-aware endpoints read these values later.
                viewer.ResetLoginAttempts();
                viewer.CurrentUser = user;
                viewer.ActivatedTime = DateTime.Now;
                return (int)err;
            }

            // An expired password returns its code without counting a failed attempt, so it can
            // never lead to a block.
            if (err == ConfigSuite.Security.LoginError.PasswordExpired)
            {
                return (int)err;
            }
            
            // Every other error counts as a failed attempt. The attempt that makes
            // ShouldBlockLogin true returns -1 instead of its error code, and later calls stop at
            // the IsLoginBlocked check above.
            viewer.IncrementLoginAttempts();
            
            if (viewer.ShouldBlockLogin)
            {
                viewer.BlockLogin();
                return -1;
            }

            return (int)err;
        }

        /// <summary>
        /// login3
        /// </summary>
        /// <param name="model">LoginModel</param>
        /// <returns>int</returns>
		[HttpPost("login3")]
		public int Login3([FromBody] Models.LoginModel model)
        {
            // A domain user given without '@' gets the project's UsersDomain appended, so
            // "operator" becomes "operator@" followed by UsersDomain; the model is changed in
            // place before Login2 reads it.
            if (model.bIsDomainUser)
            {
                if (!model.sUser.Contains('@'))
                {
                    model.sUser += "@" + ConfigSuite.ProjectSettings.ProjectSettingsHandler.UsersDomain;
                }
            }
            return Login2(model);
        }

        /// <summary>
        /// login4
        /// </summary>
        /// <param name="model">LoginModel</param>
        /// <returns>int</returns>
		[HttpPost("login4")]
		public int Login4([FromBody] Models.LoginModel model)
        {
            // Login4 goes through Login3, so the domain suffix rule applies to it as well.
            return Login3(model);
        }

        /// <summary>
        /// Login5
        /// </summary>
        /// <param name="model">LoginModel</param>
        /// <returns>int</returns>
        [HttpPost("Login5")]
		public int Login5([FromBody] Models.LoginModel model)
        {
            // Login5 calls Login2 directly and skips the domain suffix step of login3.
            return Login2(model);
        }
		
		/// <summary>
		/// getCurrentProfile
		/// </summary>
		/// <param name="model">PageGuidModel</param>
		/// <returns>string</returns>
		[HttpPost("getCurrentProfile")]
		public string GetCurrentProfile([FromBody] Models.PageGuidModel model)
		{
            // The signed-in user's profile on this page takes precedence over the value SVSecurity
            // reports.
            WebAppServerApi.Classes.WebViewer viewer = WebApiServer.getCurrentWebViewer(model.pageGuid);
            if (viewer != null && viewer.CurrentUser != null)
            {
                return viewer.CurrentUser.UserProfile.Name;
            }

            // This runs when the page is unknown or nobody is signed in on it.
            return SVSecurity.GetCurrentProfile();
        }
		
		/// <summary>
		/// getUserProfile
		/// </summary>
		/// <param name="model">UserModel</param>
		/// <returns>string</returns>
		[HttpPost("getUserProfile")]
		public string GetUserProfile([FromBody] Models.UserModel model)
		{
			return SVSecurity.GetUserProfile(model.sName);
		}
		
		/// <summary>
		/// getInitialUser
		/// </summary>
		/// <returns>string</returns>
		[HttpPost("getInitialUser")]
		public string GetInitialUser()
		{
			return SVSecurity.GetInitialUser();
		}
		
		/// <summary>
		/// setInitialUser
		/// </summary>
		/// <param name="model">LoginModel</param>
		/// <returns>int as bool</returns>
		[HttpPost("setInitialUser")]
		public int SetInitialUser([FromBody] Models.LoginModel model)
		{
			// A missing model or an empty user gives 1 without calling SVSecurity; otherwise
			// SVSecurity's int result is returned.
			if(model == null || string.IsNullOrEmpty(model.sUser))
			{
				return 1;
			}
			return SVSecurity.SetInitialUser(model.sUser);
		}

        /// <summary>
        /// getUserProfileFromLogin
        /// </summary>
        /// <param name="model">UserModel</param>
        /// <returns>string</returns>
        [HttpPost("getUserProfileFromLogin")]
		public string GetUserProfileFromLogin([FromBody] Models.UserModel model)
		{
            List<ConfigSuite.Security.User> users;
            string profileName;

            // Users come from the service client while the viewer tag manager is running, and from
            // the current project settings otherwise.
            if (Kernel.Tag.ViewerTagManager.IsRunning)
            {
                users = Kernel.AppClient.ServiceClientHelper.GetAllUsers();
            } else
            {
                users = ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.Users.ToList();
            }

            // The first user whose Login equals sLogin (ordinal, case-sensitive) gives its
            // dependent profile name; with no match the result is "".
            foreach (ConfigSuite.Security.User user in users)
            {
                if (user.Login.Equals(model.sLogin))
                {
                    profileName = user.UserProfile.GetDependentProfileName();
                    return profileName;
                }
            }
            return "";
        }

        /// <summary>
        /// getActivatedTime
        /// </summary>
        /// <param name="model">PageGuidModel</param>
        /// <returns>string</returns>
        [HttpPost("getActivatedTime")]
		public string GetActivatedTime([FromBody] Models.PageGuidModel model)
		{
			WebAppServerApi.Classes.WebViewer viewer = WebApiServer.getCurrentWebViewer(model.pageGuid);
			if(viewer != null)
			{
				// Formatted with DateTime.ToString, which uses the current culture; after Logoff
				// this is the formatted DateTime.MinValue, and an unknown page gives "".
				DateTime time = viewer.ActivatedTime;
				return time.ToString();
			}
			return "";
		}
		
		/// <summary>
		/// getLoginBlockTime
		/// </summary>
		/// <param name="model">PageGuidModel</param>
		/// <returns>int</returns>
		[HttpPost("getLoginBlockTime")]
		public int getLoginBlockTime([FromBody] Models.PageGuidModel model)
		{
            // Returns the remaining seconds only while the page is blocked; an unknown or
            // unblocked page gives -1.
            WebAppServerApi.Classes.WebViewer viewer = WebApiServer.getCurrentWebViewer(model.pageGuid);
            if (viewer != null)
			{
                if (viewer.IsLoginBlocked)
                {
                    return viewer.LoginBlockSecondsLeft;
                }

            }
            return -1;
        }
		
		/// <summary>
		/// getActiveTime
		/// </summary>
		/// <param name="model">PageGuidModel</param>
		/// <returns>int</returns>
		[HttpPost("getActiveTime")]
		public int GetActiveTime([FromBody] Models.PageGuidModel model)
		{
			WebAppServerApi.Classes.WebViewer viewer = WebApiServer.getCurrentWebViewer(model.pageGuid);
			if(viewer != null)
			{
				// Whole seconds since the page's login, with the fraction cut off by the cast, so
				// 90.7 seconds gives 90; an unknown page gives 0.
				TimeSpan time = DateTime.Now - viewer.ActivatedTime;
				return (int)time.TotalSeconds;
			}
			return 0;
		}
		
		/// <summary>
		/// currentUser
		/// </summary>
		/// <param name="model">PageGuidModel</param>
		/// <returns>string</returns>
		[HttpPost("currentUser")]
		public string CurrentUser([FromBody] Models.PageGuidModel model)
		{
            // Returns the page user's Login; CurrentUserName below uses the same lookup but
            // returns Name.
            WebAppServerApi.Classes.WebViewer viewer = WebApiServer.getCurrentWebViewer(model.pageGuid);
            if (viewer != null) 
            {
                if (viewer.CurrentUser != null)
                {
                    return viewer.CurrentUser.Login;
                }
            }
            // This runs when the page is unknown or nobody is signed in on it.
            return SVSecurity.CurrentUser();
        }
		
		/// <summary>
		/// currentUserName
		/// </summary>
		/// <param name="model">PageGuidModel</param>
		/// <returns>string</returns>
		[HttpPost("currentUserName")]
		public string CurrentUserName([FromBody] Models.PageGuidModel model)
		{
            WebAppServerApi.Classes.WebViewer viewer = WebApiServer.getCurrentWebViewer(model.pageGuid);
            if (viewer != null)
            {
                if (viewer.CurrentUser != null)
                {
                    return viewer.CurrentUser.Name;
                }
            }
            return SVSecurity.CurrentUserName();
        }
		
		/// <summary>
		/// profileCount
		/// </summary>
		/// <returns>int</returns>
		[HttpPost("profileCount")]
		public int ProfileCount()
		{
			return SVSecurity.ProfileCount();
		}
		
		/// <summary>
		/// allProfiles
		/// </summary>
		/// <returns>List of string as string[]</returns>
		[HttpPost("allProfiles")]
		public List<string> AllProfiles()
		{
			// ASP.NET Core serializes the returned list as a JSON array of strings; AllUsers and
			// AllUsersNames below work the same way.
			return SVSecurity.AllProfiles();
		}
		
		/// <summary>
		/// allUsers
		/// </summary>
		/// <returns>List of string as string[]</returns>
		[HttpPost("allUsers")]
		public List<string> AllUsers()
		{
			return SVSecurity.AllUsers();
		}
		
		/// <summary>
		/// allUsersNames
		/// </summary>
		/// <returns>List of string as string[]</returns>
		[HttpPost("allUsersNames")]
		public List<string> AllUsersNames()
		{
			return SVSecurity.AllUsersNames();
		}

        /// <summary>
        /// logoff
        /// </summary>
        /// <param name="model">PageGuidModel</param>
        [HttpPost("logoff")]
		public void Logoff([FromBody] Models.PageGuidModel model)
		{
            String currentUser;
            // An unknown page makes the whole logoff a no-op, with no log entry and no audit
            // record.
            WebAppServerApi.Classes.WebViewer viewer = WebApiServer.getCurrentWebViewer(model.pageGuid);
            if (viewer != null)
            {
                if (viewer.CurrentUser != null)
                {
                    // The name is read before the user is replaced, so the log and audit entries
                    // name the user who left rather than the default user.
                    currentUser = viewer.CurrentUser.Name;
                } else
                {
                    currentUser = "";
                }
                // The viewer gets SecurityHandler.DefaultUser instead of null, and ActivatedTime
                // goes back to MinValue, which GetActivatedTime then reports.
                viewer.CurrentUser = Kernel.Security.SecurityHandler.DefaultUser;
                viewer.ActivatedTime = System.DateTime.MinValue;
                // The info log entry is written on every logoff of a known page; the audit entry
                // only when the project enables auditing.
                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.Security, string.Format(ConfigSuite.Internationalization.StringTable.SecurityHandler_LogoffLog, currentUser));
                if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.AuditEnabled)
                    Kernel.Helpers.AuditHelper.AuditLog(currentUser, "Logoff", "logoff", string.Empty);
            }
            return;
		}
		
		/// <summary>
		/// ChangeUserProfile
		/// </summary>
		/// <param name="model">ChangeUserProfileModel</param>
		/// <returns>int as bool</returns>
		[HttpPost("ChangeUserProfile")]
		public bool ChangeUserProfile([FromBody] Models.ChangeUserProfileModel model)
		{
            ConfigSuite.Security.Profile profile;
            bool result = false;
            // SVSecurity.ChangeUserProfile is called only for a known page; an unknown page gives
            // false and changes nothing.
            WebAppServerApi.Classes.WebViewer viewer = WebApiServer.getCurrentWebViewer(model.PageGuid);
            if (viewer != null) { 
                result = SVSecurity.ChangeUserProfile(model.UserName, model.ProfileName);
                if (result && viewer.CurrentUser != null) { 
                    // When the changed user is the one signed in on this page, its in-memory
                    // profile is replaced with the matching project profile so GetCurrentProfile
                    // reports it at once; if no profile has that name, false is returned after
                    // SVSecurity has already applied the change.
                    if(viewer.CurrentUser.Name == model.UserName) {
                        profile = ConfigSuite.ProjectSettings.ProjectSettingsHandler.UserProfiles
                            .FirstOrDefault(p => p.Name == model.ProfileName);
                        if (profile == null) {
                            return false;
                        }
                        viewer.CurrentUser.UserProfile = profile;
                    }
                }
            }
            return result;
		}
		
		/// <summary>
		/// ChangeUserPassword
		/// </summary>
		/// <param name="model">LoginModel</param>
		/// <returns>int as bool</returns>
		[HttpPost("ChangeUserPassword")]
		public bool ChangeUserPassword([FromBody] Models.LoginModel model)
		{
            bool result = false;
            string userName;
            ConfigSuite.Security.User user;
            // An unknown page gives false before any password change is attempted.
            WebAppServerApi.Classes.WebViewer viewer = WebApiServer.getCurrentWebViewer(model.PageGuid);
            if (viewer == null)
            {
                return false;
            }
            userName = model.sUser;
            // sUser is matched against user logins; on a match that user's Name is passed to
            // SVSecurity instead, and without a match the raw sUser string is passed.
            user = ConfigSuite.ProjectSettings.ProjectSettingsHandler.Users
                .FirstOrDefault(user => user.Login == userName);

            if (user != null)
			{
                userName = user.Name;
            }
            // Three paths: old password plus domain credentials, used only when both domain fields
            // are non-null; old password alone; or no old password, which calls the two-argument
            // overload with the new password only.
            if(model.OldPassword != null)
            {
                if (model.DomainUser != null && model.DomainPassword != null)
                {
                    result = SVSecurity.ChangeUserPassword(userName, model.OldPassword, model.sPassword, model.DomainUser, model.DomainPassword);
                } else
                {
                    result = SVSecurity.ChangeUserPassword(userName, model.OldPassword, model.sPassword);
                }
            } else
            {
                result = SVSecurity.ChangeUserPassword(userName, model.sPassword);
            }

            // On success for the page's own user, the in-memory user also gets the new password
            // through EncodePassword, so it matches what SVSecurity stored.
            if (result && viewer.CurrentUser != null && viewer.CurrentUser.Name == userName) {
                viewer.CurrentUser.EncodePassword(model.sPassword);
            }
            return result;
        }
		
		/// <summary>
		/// AuditLog
		/// </summary>
		/// <param name="model">AuditLogModel</param>
		/// <returns>int as bool</returns>
		[HttpPost("AuditLog")]
		public bool AuditLog([FromBody] Models.AuditLogModel model)
		{
            string currentUser;
            // The audit entry is written under the page user's Login; with no known page or no
            // signed-in user, nothing is logged and false is returned.
            WebAppServerApi.Classes.WebViewer viewer = WebApiServer.getCurrentWebViewer(model.PageGuid);
            if (viewer != null && viewer.CurrentUser != null)
            {
                currentUser = viewer.CurrentUser.Login;
                return (Kernel.Helpers.AuditHelper.AuditLog(currentUser, model.Message, model.Action, model.Comment));
            }
            return false;
        }
		
		/// <summary>
		/// EsignObject
		/// </summary>
		/// <param name="model">ShowEsignWindowModel</param>
		/// <returns>int as bool</returns>
		[HttpPost("EsignObject")]
		public bool EsignObject([FromBody] Models.ShowEsignWindowModel model)
		{
			throw new NotImplementedException("This functionality has not been implemented on Linux yet. Please contact support for assistance.");
		}
		
		/// <summary>
		/// ValidateEsign
		/// </summary>
		/// <param name="model">ValidateEsignModel</param>
		/// <returns>int as bool</returns>
		[HttpPost("ValidateEsign")]
		public bool ValidateEsign([FromBody] Models.ValidateEsignModel model)
		{
            List<ConfigSuite.Security.User> users;
            // The password is checked for a page and counts against its login tries, as login2.
            WebAppServerApi.Classes.WebViewer viewer = WebApiServer.getCurrentWebViewer(model.PageGuid);
            // Without CanESign, a known page, or with a blocked page, false is returned and no
            // attempt is counted.
            if (model.CanESign && viewer != null && !viewer.IsLoginBlocked)
            {
                if (Kernel.Tag.ViewerTagManager.IsRunning)
                {
                    users = Kernel.AppClient.ServiceClientHelper.GetAllUsers();
                }
                else
                {
                    users = ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.Users.ToList();
                }
                // Only the first user with an exactly equal login is checked. An unknown login
                // returns false without counting an attempt, so wrong user names never block the
                // page.
                foreach (ConfigSuite.Security.User user in users)
                {
                    if (user.Login.Equals(model.User))
                    {
                        return CountLoginTry(viewer, user.IsPasswordCorrect(model.Password));
                    }
                }
            }

            return false;
		}
		
		/// <summary>
		/// ValidateEsign1
		/// </summary>
		/// <param name="model">ValidateEsignModel</param>
		/// <returns>int as bool</returns>
		[HttpPost("ValidateEsign1")]
		public bool ValidateEsign1([FromBody] Models.ValidateEsignModel model)
		{
            List<ConfigSuite.Security.User> users;
            // The password is checked for a page and counts against its login tries, as login2.
            WebAppServerApi.Classes.WebViewer viewer = WebApiServer.getCurrentWebViewer(model.PageGuid);
            // Same checks and counting as ValidateEsign; a failed check here also moves the page
            // toward the block shared with login2.
            if (model.CanESign && viewer != null && !viewer.IsLoginBlocked)
            {
                if (Kernel.Tag.ViewerTagManager.IsRunning)
                {
                    users = Kernel.AppClient.ServiceClientHelper.GetAllUsers();
                }
                else
                {
                    users = ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.Users.ToList();
                }
                foreach (ConfigSuite.Security.User user in users)
                {
                    if (user.Login.Equals(model.User))
                    {
                        return CountLoginTry(viewer, user.IsPasswordCorrect(model.Password));
                    }
                }
            }
            return false;
		}

		/// <summary>
		/// Counts an e-sign password check on the page as login2 counts a login: a right password
		/// starts the tries again, a wrong one adds one and blocks the page's logins and e-sign
		/// checks once the project's login block tries are reached.
		/// </summary>
		private static bool CountLoginTry(WebAppServerApi.Classes.WebViewer viewer, bool passwordCorrect)
		{
            // The result is passwordCorrect unchanged; unlike login2, reaching the block does not
            // turn the answer into a different value.
            if (passwordCorrect)
            {
                viewer.ResetLoginAttempts();
            }
            else
            {
                viewer.IncrementLoginAttempts();
                // The block set here is seen on the next call through IsLoginBlocked, both in the
                // e-sign checks and in login2, because they share the same viewer.
                if (viewer.ShouldBlockLogin)
                {
                    viewer.BlockLogin();
                }
            }
            return passwordCorrect;
		}
		
		/// <summary>
		/// GetObjectCanDoAction1
		/// </summary>
		/// <param name="model">CanDoActionESignModel</param>
		/// <returns>int as bool</returns>
		[HttpPost("GetObjectCanDoAction1")]
		public bool GetObjectCanDoAction1([FromBody] Models.CanDoActionESignModel model)
		{
			// The rights check for one profile is passed through as a single bool.
			return SVSecurity.GetObjectCanDoAction(model.DocName, model.ObjectName, model.ProfileName);
		}
		
		/// <summary>
		/// GetObjectCanDoAction2
		/// </summary>
		/// <param name="model">CanDoActionESignModel</param>
		/// <returns>string</returns>
		[HttpPost("GetObjectCanDoAction2")]
		public string GetObjectCanDoAction2([FromBody] Models.CanDoActionESignModel model)
		{
			// Each key and lowercased bool value is trimmed and joined as "key,value|", and the
			// trailing '|' is removed at the end. For example, {"Open": true, " Close": false}
			// gives "open,true|close,false", and an empty dictionary gives "".
			Dictionary<string, bool> dict = SVSecurity.GetObjectCanDoAction(model.DocName, model.ObjectName);
			string ret = "";
			
			foreach (KeyValuePair<string, bool> pair in dict)
			{
				ret += pair.Key.ToLower().Trim() + "," + pair.Value.ToString().ToLower().Trim() + "|" ;
			}
			
			if (ret.Length == 0)
			{
				return ret;
			}
			return ret.Remove(ret.Length-1);
		}
		
		/// <summary>
		/// SetObjectCanDoAction1
		/// </summary>
		/// <param name="model">CanDoActionESignModel</param>
		[HttpPost("SetObjectCanDoAction1")]
		public void SetObjectCanDoAction1([FromBody] Models.CanDoActionESignModel model)
		{
			throw new NotImplementedException("This functionality has not been implemented on Linux yet. Please contact support for assistance.");
		}
		
		/// <summary>
		/// SetObjectCanDoAction2
		/// </summary>
		/// <param name="model">SetMultiCanDoActionESignModel</param>
		[HttpPost("SetObjectCanDoAction2")]
		public void SetObjectCanDoAction2([FromBody] Models.SetMultiCanDoActionESignModel model)
		{
			throw new NotImplementedException("This functionality has not been implemented on Linux yet. Please contact support for assistance.");
		}
		
		/// <summary>
		/// GetObjectCanESign1
		/// </summary>
		/// <param name="model">CanDoActionESignModel</param>
		/// <returns>int as bool</returns>
		[HttpPost("GetObjectCanESign1")]
		public bool GetObjectCanESign1([FromBody] Models.CanDoActionESignModel model)
		{
            bool ret = false;
            // An STA thread exists only on Windows; elsewhere the call runs on the request thread,
            // where an error fails the request rather than the process.
            if (!System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
                return SVSecurity.GetObjectCanESign(model.DocName, model.ObjectName, model.ProfileName);
            // On Windows the call runs on a new STA thread while the request thread waits in Join;
            // ret is read only after Join returns, so the value written by the delegate is
            // complete.
            System.Threading.Thread staThread = new System.Threading.Thread(delegate () { ret = SVSecurity.GetObjectCanESign(model.DocName, model.ObjectName, model.ProfileName); });
            staThread.SetApartmentState(System.Threading.ApartmentState.STA);
            staThread.Start();
            staThread.Join();
            return ret;
        }
		
		/// <summary>
		/// GetObjectCanESign2
		/// </summary>
		/// <param name="model">CanDoActionESignModel</param>
		/// <returns>string</returns>
		[HttpPost("GetObjectCanESign2")]
		public string GetObjectCanESign2([FromBody] Models.CanDoActionESignModel model)
		{
            Dictionary<string, bool> dic = null;
            // The thread is created on every platform but started only on Windows; elsewhere the
            // same call runs directly on the request thread.
            System.Threading.Thread staThread = new System.Threading.Thread(delegate () { dic = SVSecurity.GetObjectCanESign(model.DocName, model.ObjectName); });
            if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
            {
                staThread.SetApartmentState(System.Threading.ApartmentState.STA);
                staThread.Start();
                staThread.Join();
            }
            else
                dic = SVSecurity.GetObjectCanESign(model.DocName, model.ObjectName);
            string ret = "";
            // A null result gives "", the same as an empty dictionary.
            if (dic != null)
            {
                foreach (var pair in dic)
                {
                    // Same "key,value|" format and trailing-separator removal as
                    // GetObjectCanDoAction2.
                    ret = ret + pair.Key.ToLower().Trim() + "," + pair.Value.ToString().ToLower().Trim() + "|"; ;
                }
            }
            if (ret.Length == 0)
            {
                return ret;
            }
            return ret.Remove(ret.Length - 1);
        }
		
		/// <summary>
		/// SetObjectCanESign1
		/// </summary>
		/// <param name="model">CanDoActionESignModel</param>
		[HttpPost("SetObjectCanESign1")]
		public void SetObjectCanESign1([FromBody] Models.CanDoActionESignModel model)
		{
			throw new NotImplementedException("This functionality has not been implemented on Linux yet. Please contact support for assistance.");
		}
		
		/// <summary>
		/// SetObjectCanESign2
		/// </summary>
		/// <param name="model">SetMultiCanDoActionESignModel</param>
		[HttpPost("SetObjectCanESign2")]
		public void SetObjectCanESign2([FromBody] Models.SetMultiCanDoActionESignModel model)
		{
			throw new NotImplementedException("This functionality has not been implemented on Linux yet. Please contact support for assistance.");
		}
    }
}
