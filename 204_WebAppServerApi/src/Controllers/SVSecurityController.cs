/*
 * Serves HTTP POST endpoints for users, logins, profiles, audit entries, e-signatures and
 * per-object action and e-sign permissions. Most endpoints hand their request fields straight to
 * SVSecurity. The page-scoped ones look up the web viewer for the request's page guid and read or
 * change its CurrentUser, ActivatedTime and login-attempt state. The login variants chain: login4
 * goes to login3, which adds the users domain and calls login2; login5 goes straight to login2.
 * The e-sign password checks use the same attempt counter as login2, so wrong e-sign passwords and
 * wrong logins block the same page.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Kernel.Messages;
using Kernel.Helpers;
using WebAppServerApi.Models;
using Microsoft.AspNetCore.Mvc;
using LanguageEditor;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using WebAppServerApi.Classes;
using ZentaDex.Libs;
using ConfigSuite.Security;

namespace WebAppServerApi.Controllers
{
    /// <summary>
    /// The [controller] token takes the class name without its Controller suffix, so every action
    /// below is reached under SVSecurity/ followed by its own route.
    /// </summary>
    [Route("[controller]")]
    [ApiController]
    public class SVSecurityController : ControllerBase
    {
        [HttpPost("addUser")]
        public bool AddUser([FromBody] UserModel model)
        {
            // Creates the user from the four model fields; the boolean comes back from SVSecurity
            // unchanged.
            return SVSecurity.AddUser(model.sName, model.sLogin, model.sPassword, model.sProfile);
        }

        [HttpPost("removeUser")]
        public bool RemoveUser([FromBody] UserModel model)
        {
            // Removes by sName, the display name, not by login.
            return SVSecurity.RemoveUser(model.sName);
        }

        [HttpPost("login")]
        public int Login()
        {
            // Takes no body and touches no page viewer; it returns SVSecurity's own result code.
            return SVSecurity.Login();
        }

        [HttpPost("login1")]
        public int Login1([FromBody] LoginModel model)
        {
            // Only sUser is passed on; no password from the model reaches this call.
            return SVSecurity.Login(model.sUser);
        }

        [HttpPost("login2")]
        public int Login2([FromBody] LoginModel model)
        {
            // A missing page guid or user name returns the same generic failure code 1 as an
            // unknown page, before any credentials are checked.
            if (string.IsNullOrEmpty(model.PageGuid))
                return 1;
            if (string.IsNullOrEmpty(model.sUser))
                return 1;
            // Login state is kept per page: the viewer found for this guid holds the user,
            // activation time and attempt counter.
            var viewer = WebApiServer.getCurrentWebViewer(model.PageGuid);
            if (viewer != null)
            {
                // While the page is blocked, credentials are not checked and the try is not
                // counted; -1 tells the client it is blocked.
                if (viewer.IsLoginBlocked)
                {
                    return -1;
                }
                else
                {
                    var result = Kernel.Security.SecurityHandler.Login(model.sUser, model.sPassword, model.DomainUser, model.DomainPassword, false);
                    if (result == LoginError.NO_ERROR)
                    {
                        // The login succeeded, but the page only switches user if the User object
                        // can also be fetched; otherwise 1 comes back and the viewer keeps its
                        // previous user.
                        var user = Kernel.Security.SecurityHandler.TryGetUser(model.sUser, null, null, true);
                        if (user != null)
                        {
                            // Resets the tries before storing the user. The activation time set
                            // here is what getActivatedTime and getActiveTime report.
                            viewer.ResetLoginAttempts();
                            viewer.CurrentUser = user;
                            viewer.ActivatedTime = DateTime.Now;
                            return (int)result;
                        }
                        else
                            return 1;
                    }
                    else
                    {
                        // Only a wrong user name or password counts toward the block; any other
                        // error code goes back as it is and the counter stays the same.
                        if (result != LoginError.INVALID_USERNAME_OR_PASSWORD)
                            return (int)result;

                        viewer.IncrementLoginAttempts();
                        // ShouldBlockLogin decides the threshold. If it allowed three tries, the
                        // third wrong password would block the page, and this call would return -1
                        // in place of the error code.
                        if (viewer.ShouldBlockLogin)
                        {
                            viewer.BlockLogin();
                            return -1;
                        }
                        return (int)result;
                    }
                }
            }

            // The page guid names no known viewer.
            return 1;
        }

        [HttpPost("login3")]
        public int Login3([FromBody] LoginModel model)
        {
            // A domain user given without '@' gets the project's users domain appended, so with
            // UsersDomain D, user u becomes u@D. The model itself is changed before login2 reads
            // it.
            if (model.bIsDomainUser)
            {
                if (!model.sUser.Contains('@') )
                    model.sUser += "@" + ProjectSettingsHandler.UsersDomain;
            }
            return Login2(model);
        }

        [HttpPost("login4")]
        public int Login4([FromBody] LoginModel model)
        {
            // Has the same behaviour as login3.
            return Login3(model);
        }

        [HttpPost("Login5")]
        public int Login5([FromBody] LoginModel model)
        {
            // Skips login3's domain suffixing and calls login2 directly.
            return Login2(model);
        }


        [HttpPost("getCurrentProfile")]
        public string GetCurrentProfile([FromBody] PageGuidModel model)
        {
            // The page's logged-in user takes priority. Without a page or user, the answer falls
            // back to SVSecurity's current profile.
            var viewer = WebApiServer.getCurrentWebViewer(model.pageGuid);
            if (viewer != null && viewer.CurrentUser != null)
            {
                return viewer.CurrentUser.UserProfile.Name;
            }
            else
                return SVSecurity.GetCurrentProfile();
        }

        [HttpPost("getUserProfile")]
        public string GetUserProfile([FromBody] UserModel model)
        {
            return SVSecurity.GetUserProfile(model.sName);
        }

        [HttpPost("getInitialUser")]
        public string GetInitialUser()
        {
            return SVSecurity.GetInitialUser();
        }

        [HttpPost("setInitialUser")]
        public int SetInitialUser([FromBody] LoginModel model)
        {
            // Returns 1 without calling SVSecurity when the body or the user name is missing.
            if (model == null || string.IsNullOrEmpty(model.sUser))
                return 1;
            return SVSecurity.SetInitialUser(model.sUser);
        }

        [HttpPost("getUserProfileFromLogin")]
        public string GetUserProfileFromLogin([FromBody] UserModel model)
        {
            List<User> users;
            // When the viewer tag manager is running, users come from the service client;
            // otherwise they come from the users in the current project settings.
            if (Kernel.Tag.ViewerTagManager.IsRunning)
                users = Kernel.AppClient.ServiceClientHelper.GetAllUsers();
            else
                users = ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.Users.ToList();
            foreach (var user in users)
            {
                // The login must match exactly, case included. The first match wins, and its
                // dependent profile name is returned.
                if (user.Login.Equals(model.sLogin))
                {
                    return user.UserProfile.GetDependentProfileName();
                }
            }
            // An unknown login gives an empty string rather than an error.
            return "";
        }

        [HttpPost("getActivatedTime")]
        public string GetActivatedTime([FromBody] PageGuidModel model)
        {
            var viewer = WebApiServer.getCurrentWebViewer(model.pageGuid);
            // An unknown page gives an empty string. Otherwise the time is formatted with
            // DateTime.ToString; after logoff this is the default DateTime value.
            return viewer?.ActivatedTime.ToString() ?? "";
        }

        [HttpPost("getLoginBlockTime")]
        public int getLoginBlockTime([FromBody] PageGuidModel model)
        {
            var viewer = WebApiServer.getCurrentWebViewer(model.pageGuid);
            // Gives the seconds left only while the page is blocked; an unknown page or an
            // unblocked one returns -1.
            if (viewer != null && viewer.IsLoginBlocked)
                return viewer.LoginBlockSecondsLeft;
            return -1;
        }

        [HttpPost("getActiveTime")]
        public int GetActiveTime([FromBody] PageGuidModel model)
        {
            var viewer = WebApiServer.getCurrentWebViewer(model.pageGuid);
            if (viewer == null)
                return 0;
            // Gives the whole seconds since activation, cut down by the int cast: 90.7 seconds
            // becomes 90. An unknown page returns 0.
            TimeSpan timeDiff = DateTime.Now - viewer.ActivatedTime;
            return (int)timeDiff.TotalSeconds;
        }

        [HttpPost("currentUser")]
        public string CurrentUser([FromBody] PageGuidModel model)
        {
            var viewer = WebApiServer.getCurrentWebViewer(model.pageGuid);
            // Without a page user, the answer falls back to SVSecurity's current user.
            if (viewer == null || viewer.CurrentUser == null)
            {            
                return SVSecurity.CurrentUser();
            }

            // Returns the login, while currentUserName returns the display name.
            return viewer.CurrentUser.Login; 
        }

        [HttpPost("currentUserName")]
        public string CurrentUserName([FromBody] PageGuidModel model)
        {
            var viewer = WebApiServer.getCurrentWebViewer(model.pageGuid);
            // Returns the display name of the page's user, falling back to SVSecurity's current
            // user name.
            if (viewer != null && viewer.CurrentUser != null)
                return viewer.CurrentUser.Name;
            return SVSecurity.CurrentUserName();
        }

        [HttpPost("profileCount")]
        public int ProfileCount()
        {
            // This and the three list endpoints below are global; no page guid is involved.
            return SVSecurity.ProfileCount();
        }

        [HttpPost("allProfiles")]
        public List<string> AllProfiles()
        {
            return SVSecurity.AllProfiles();
        }

        [HttpPost("allUsers")]
        public List<string> AllUsers()
        {
            return SVSecurity.AllUsers();
        }

        [HttpPost("allUsersNames")]
        public List<string> AllUsersNames()
        {
            return SVSecurity.AllUsersNames();
        }

        [HttpPost("logoff")]
        public void Logoff([FromBody] PageGuidModel model)
        {
            var viewer = WebApiServer.getCurrentWebViewer(model.pageGuid);
            // The name is taken before CurrentUser is replaced, so the log and audit entries name
            // the user who is leaving; a page with no user gives an empty name.
            string logLogin;
            if (viewer != null)
            {
                logLogin = viewer.CurrentUser?.Name ?? "";
            }
            else
            {
                logLogin = "";
            }

            if (viewer == null)
            {
                // With an unknown page, nothing is reset, logged or audited.
                return;
            }

            {
                // The page gets the default user rather than null. After logoff, currentUser and
                // currentUserName therefore return the default user's values instead of falling
                // back to SVSecurity.
                viewer.CurrentUser = Kernel.Security.SecurityHandler.DefaultUser;
                // Resets the activation time to the default DateTime, which getActivatedTime then
                // reports.
                viewer.ActivatedTime = new DateTime();
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.INFO, RuntimeSource.SECURITY_HANDLER, string.Format(StringTable.SecurityHandler_LogoffLog, logLogin));
            }

            if (ProjectSettingsHandler.AuditEnabled)
            {
                // The audit entry is written even when no user was logged in, with an empty user
                // name.
                AuditHelper.AuditLog(logLogin, "Logoff", "logoff", string.Empty);
            }
        }
        [HttpPost("ChangeUserProfile")]
        public bool ChangeUserProfile([FromBody] ChangeUserProfileModel model)
        {
            var viewer = WebApiServer.getCurrentWebViewer(model.PageGuid);
            // Without a known page, the profile is not changed at all.
            if (viewer == null)
            {
                return false;
            }

            var ret = SVSecurity.ChangeUserProfile(model.UserName, model.ProfileName);
            
            if (ret)
            {
                // When the changed user is the one logged in on this page, the cached User gets
                // the new profile object so the page sees it at once. The match is by Name.
                if (viewer.CurrentUser != null && viewer.CurrentUser.Name == model.UserName)
                {
                    var profile = ProjectSettingsHandler.UserProfiles.FirstOrDefault(p => p.Name == model.ProfileName);
                    if (profile != null)
                    {
                        viewer.CurrentUser.UserProfile = profile;
                        return true;
                    }
                    // SVSecurity's change has already been made, but false comes back when no
                    // profile of that name is in the project settings.
                    return false;
                }
            }
            return ret;
        }

        [HttpPost("ChangeUserPassword")]
        public bool ChangeUserPassword([FromBody] LoginModel model)
        {
            var viewer = WebApiServer.getCurrentWebViewer(model.PageGuid);
            if (viewer == null)
            {
                return false;
            }

            
            var ret = false;
            var userName = model.sUser;
            // sUser is treated as a login and turned into the display name that SVSecurity
            // expects. An unknown login is passed on as given.
            var user = ProjectSettingsHandler.Users.FirstOrDefault(u => u.Login == userName);
            if (user != null)
                userName = user.Name;
            // No old password means a plain set. An old password means a checked change. Domain
            // credentials are added only when both the domain user and the domain password are
            // given.
            if (model.OldPassword == null)
            {
                ret = SVSecurity.ChangeUserPassword(userName, model.sPassword);
            }
            else
            {
                if (model.DomainUser == null || model.DomainPassword == null)
                {
                    ret = SVSecurity.ChangeUserPassword(userName, model.OldPassword, model.sPassword);
                }
                else
                {
                    ret = SVSecurity.ChangeUserPassword(userName, model.OldPassword, model.sPassword, model.DomainUser, model.DomainPassword);
                }
            }
            if (ret)
            {
                // Keeps the page's cached user in step with the new password, so later checks
                // against this User object see it.
                if (viewer.CurrentUser != null && viewer.CurrentUser.Name == userName)
                    viewer.CurrentUser.EncodePassword(model.sPassword);
            }
            return ret;
        }
        [HttpPost("AuditLog")]
        public bool AuditLog([FromBody] AuditLogModel model)
        {
            var viewer = WebApiServer.getCurrentWebViewer(model.PageGuid);
            // Only a page with a logged-in user may audit, and the entry is always written under
            // that page user's login, not a name from the request.
            if (viewer == null || viewer.CurrentUser == null)
            {
                return false;
            }
            var userName = viewer.CurrentUser.Login;
            return AuditHelper.AuditLog(userName, model.Message, model.Action, model.Comment);
        }

        [HttpPost("EsignObject")]
        public bool EsignObject([FromBody] ShowEsignWindowModel model)
        {
            var message = "";
            // Params must be "document,object"; anything other than exactly two comma parts leaves
            // the audit message empty.
            if (!string.IsNullOrEmpty(model.Params))
            {
                var param = model.Params != null ? model.Params.Split(",") : new string[0];
                if (param.Length == 2)
                {
                    // The lookup runs on a new STA thread, and Join holds the request until it
                    // ends, so message is set before it is read below.
                    var t = new System.Threading.Thread(() =>
                    {
                        var esignObject = Graphics.Helpers.EsignHelper.GetEsignObject(param[0].Trim(), param[1].Trim(), "E-sign");
                        if (esignObject != null)
                            message = esignObject.GetAuditMessage();
                    });
                    t.SetApartmentState(System.Threading.ApartmentState.STA);
                    t.Start();
                    t.Join();
                }
            }
            // The password is checked for a page and counts against its login tries, as login2.
            var viewer = WebApiServer.getCurrentWebViewer(model.PageGuid);
            // When e-sign isn't allowed, the page is unknown or the page is blocked, the password
            // is not checked and no try is counted. With auditing on, a failure is still audited
            // under the user name from the request.
            if (!model.CanESign || viewer == null || viewer.IsLoginBlocked)
            {
                if (ProjectSettingsHandler.AuditEnabled)
                {
                    AuditHelper.AuditLog(model.User, message, "e-sign failed", model.Comment);
                }
                return false;
            }
            List<User> users;
            if (Kernel.Tag.ViewerTagManager.IsRunning)
                users = Kernel.AppClient.ServiceClientHelper.GetAllUsers();
            else
                users = ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.Users.ToList();
            foreach (var user in users)
            {
                // The first user whose login matches exactly decides; its password result is also
                // counted against the page's tries.
                if (user.Login.Equals(model.User))
                {
                    var ret = CountLoginTry(viewer, user.IsPasswordCorrect(model.Password));
                    if (ProjectSettingsHandler.AuditEnabled)
                    {
                        if (ret)
                            AuditHelper.AuditLog(user.Login, message, "e-sign", model.Comment);
                        else
                            AuditHelper.AuditLog(user.Login, message, "e-sign failed", model.Comment);
                    }
                    return ret;
                }
            }
            // An unknown login is audited as a failure but, since no password was checked, does
            // not count against the page's tries.
            if (ProjectSettingsHandler.AuditEnabled)
            {
                AuditHelper.AuditLog(model.User, message, "e-sign failed", model.Comment);
            }
            return false;
        }

        [HttpPost("ValidateEsign")]
        public bool ValidateEsign([FromBody] ValidateEsignModel model)
        {
            // The password is checked for a page and counts against its login tries, as login2.
            var viewer = WebApiServer.getCurrentWebViewer(model.PageGuid);
            // Works like EsignObject's check, but writes no audit entry.
            if (!model.CanESign || viewer == null || viewer.IsLoginBlocked)
            {
                return false;
            }
            
            List<User> users;
            if (Kernel.Tag.ViewerTagManager.IsRunning)
                users = Kernel.AppClient.ServiceClientHelper.GetAllUsers();
            else
                users = ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.Users.ToList();
            foreach (var user in users)
            {
                // An unknown login returns false and leaves the page's attempt counter as it is.
                if (user.Login.Equals(model.User))
                {
                    var ret = CountLoginTry(viewer, user.IsPasswordCorrect(model.Password));
                    return ret;
                }
            }
            return false;
        }

        [HttpPost("ValidateEsign1")]
        public bool ValidateEsign1([FromBody] ValidateEsignModel model)
        {
            // The password is checked for a page and counts against its login tries, as login2.
            var viewer = WebApiServer.getCurrentWebViewer(model.PageGuid);
            // Has the same behaviour as ValidateEsign.
            if (!model.CanESign || viewer == null || viewer.IsLoginBlocked)
            {
                return false;
            }

            List<User> users;
            if (Kernel.Tag.ViewerTagManager.IsRunning)
                users = Kernel.AppClient.ServiceClientHelper.GetAllUsers();
            else
                users = ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.Users.ToList();
            foreach (var user in users)
            {
                if (user.Login.Equals(model.User))
                {
                    var ret = CountLoginTry(viewer, user.IsPasswordCorrect(model.Password));
                    return ret;
                }
            }
            return false;
        }

        /// <summary>
        /// Counts an e-sign password check on the page as login2 counts a login: a right password
        /// starts the tries again, a wrong one adds one and blocks the page's logins and e-sign
        /// checks once the project's login block tries are reached.
        /// </summary>
        private static bool CountLoginTry(WebViewer viewer, bool passwordCorrect)
        {
            // The return value is the password result unchanged. When a wrong password triggers
            // the block, this call still returns false; the next call is refused by the
            // IsLoginBlocked checks in its caller.
            if (passwordCorrect)
                viewer.ResetLoginAttempts();
            else
            {
                viewer.IncrementLoginAttempts();
                if (viewer.ShouldBlockLogin)
                    viewer.BlockLogin();
            }
            return passwordCorrect;
        }

        [HttpPost("GetObjectCanDoAction1")]
        public bool GetObjectCanDoAction1([FromBody] CanDoActionESignModel model)
        {
            // Gives one profile's permission for the named object in the named document.
            return SVSecurity.GetObjectCanDoAction(model.DocName, model.ObjectName, model.ProfileName);
        }

        [HttpPost("GetObjectCanDoAction2")]
        public string GetObjectCanDoAction2([FromBody] CanDoActionESignModel model)
        {
            var dic = SVSecurity.GetObjectCanDoAction(model.DocName, model.ObjectName);
            var ppdic = "";
            // Writes the permissions as "profile,bool" pairs joined by '|', in lower case and
            // trimmed, so {Admin: true, Op: false} becomes "admin,true|op,false".
            foreach (var data in dic)
            {
                ppdic = ppdic + data.Key.ToLower().Trim() + "," + data.Value.ToString().ToLower().Trim() + "|";
            }
            // Drops the trailing '|'; an empty dictionary gives "".
            return ppdic.Length > 0 ? ppdic.Remove(ppdic.Length - 1) : ppdic;
        }

        [HttpPost("SetObjectCanDoAction1")]
        public void SetObjectCanDoAction1([FromBody] CanDoActionESignModel model)
        {
            SVSecurity.SetObjectCanDoAction(model.DocName, model.ObjectName, model.ProfileName, model.Permission);
        }

        [HttpPost("SetObjectCanDoAction2")]
        public void SetObjectCanDoAction2([FromBody] SetMultiCanDoActionESignModel model)
        {
            // Reads the same "profile,bool|profile,bool" form that GetObjectCanDoAction2 writes.
            var profiles = model.ProfilesAndPermissions.Split("|");
            var ppdic = new Dictionary<string, bool>();
            for (var index = 0; index < profiles.Length; index++)
            {
                var perpair = profiles[index];
                // The part after the last comma must parse as a bool, and Boolean.TryParse accepts
                // any letter case. Pairs that fail are skipped, so "admin,true|op,x" keeps only
                // admin.
                if(!Boolean.TryParse(perpair.Split(",").Last(), out var per))
                {
                    continue;
                }

                // The profile name is the part before the first comma, taken without trimming or
                // lower-casing.
                ppdic.Add(perpair.Split(",").First(), per);
            }
            SVSecurity.SetObjectCanDoAction(model.DocName, model.ObjectName, ppdic);
        }

        [HttpPost("GetObjectCanESign1")]
        public bool GetObjectCanESign1([FromBody] CanDoActionESignModel model)
        {
            var ret = false;
            // The SVSecurity call runs on an STA thread, and Join waits for it, so ret is set
            // before it is returned.
            var t = new System.Threading.Thread(() =>
            {
                ret = SVSecurity.GetObjectCanESign(model.DocName, model.ObjectName, model.ProfileName);
            });

            t.SetApartmentState(System.Threading.ApartmentState.STA);
            t.Start();
            t.Join();
            return ret;
        }

        [HttpPost("GetObjectCanESign2")]
        public string GetObjectCanESign2([FromBody] CanDoActionESignModel model)
        {
            var ppdest = "";
            Dictionary<string, bool> dic = null;
            var t = new System.Threading.Thread(() =>
            {
                dic = SVSecurity.GetObjectCanESign(model.DocName, model.ObjectName);
            });
            t.SetApartmentState(System.Threading.ApartmentState.STA);
            t.Start();
            t.Join();
            // A null result from SVSecurity gives an empty string; otherwise the same
            // "profile,bool|..." form as GetObjectCanDoAction2 is built.
            if (dic == null) return "";
            foreach (var data in dic)
            {
                ppdest = ppdest + data.Key.ToLower().Trim() + "," + data.Value.ToString().ToLower().Trim() + "|";
            }
            return ppdest.Length > 0 ? ppdest.Remove(ppdest.Length - 1) : ppdest;
        }

        [HttpPost("SetObjectCanESign1")]
        public void SetObjectCanESign1([FromBody] CanDoActionESignModel model)
        {
            // Like the getters, the setter runs on an STA thread and the request waits for it with
            // Join.
            var t = new System.Threading.Thread(() =>
            {
                SVSecurity.SetObjectCanESign(model.DocName, model.ObjectName, model.ProfileName, model.Permission);
            });

            t.SetApartmentState(System.Threading.ApartmentState.STA);
            t.Start();
            t.Join();
        }


        [HttpPost("SetObjectCanESign2")]
        public void SetObjectCanESign2([FromBody] SetMultiCanDoActionESignModel model)
        {
            // Parses the pairs by the same rules as SetObjectCanDoAction2. Only the SVSecurity
            // call itself runs on the STA thread.
            var profiles = model.ProfilesAndPermissions.Split("|");
            var ppdic = new Dictionary<string, bool>();
            for (var index = 0; index < profiles.Length; index++)
            {
                var perpair = profiles[index];
                if(!Boolean.TryParse(perpair.Split(",").Last(), out var per))
                {
                    continue;
                }

                ppdic.Add(perpair.Split(",").First(), per);
            }
            var t = new System.Threading.Thread(() =>
            {
                SVSecurity.SetObjectCanESign(model.DocName, model.ObjectName, ppdic);
            });

            t.SetApartmentState(System.Threading.ApartmentState.STA);
            t.Start();
            t.Join();
        }
    }
}
