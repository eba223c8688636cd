/*
 * Enforces login and password rules read from ProjectSettingsHandler.SecuritySettings, and looks
 * up, validates and changes Active Directory accounts through
 * System.DirectoryServices.AccountManagement. Each check method returns true when its rule passes
 * or its setting is switched off, and false only when an enabled limit is breached. The domain
 * methods first obtain a PrincipalContext, either from the configured UsersDomain with optional
 * credentials or from the current machine's domain. They then find the account by SamAccountName
 * and either build a domain User with a merged profile or change its password. Failures are
 * reported through a ref error string, and contexts and principals are disposed by the method that
 * created them.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Runtime.InteropServices;
using ConfigSuite.ProjectSettings;

#endregion

namespace ConfigSuite.Security
{
    /// <summary>
    /// Every member is static and reads shared state from ProjectSettingsHandler, so the same call
    /// can give a different result after its settings, users or profiles change.
    /// </summary>
    public class SecurityHelper
    {
        /// <summary>
        /// ChangeUserDomainPassword stores this text in the error string when the account lookup
        /// returns nothing, so callers can compare the error against it.
        /// </summary>
        public const string UserNotFound = "Domain does not have this user";

        #region Check Methods

        /// <summary>
        /// Check if has Login Blocked Tries
        /// </summary>
        /// <param name="tries">int</param>
        /// <returns></returns>
        public static bool CheckBlockLoginTries(int tries)
        {
            // The limit is exclusive. Example: with LoginBlockedTries 3, a count of 2 passes and a
            // count of 3 returns false. When blocking is disabled, any count passes.
            if (ProjectSettingsHandler.SecuritySettings.HasLoginBlocked)
            {
                return tries < ProjectSettingsHandler.SecuritySettings.LoginBlockedTries;
            }

            return true;
        }

        /// <summary>
        /// Check if has Wrong Esign Tries
        /// </summary>
        /// <param name="tries">int</param>
        /// <returns></returns>
        public static bool CheckWrongEsignTries(int tries)
        {
            // Same exclusive limit as the login check: a count equal to LoggofWrongEsignTries
            // already returns false.
            if (ProjectSettingsHandler.SecuritySettings.HasLoggoffWrongEsign)
            {
                if (tries < ProjectSettingsHandler.SecuritySettings.LoggofWrongEsignTries)
                {
                    return true;
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Check if has Inative Time Logoff
        /// </summary>
        /// <param name="lastUserInteraction">DateTime</param>
        /// <returns></returns>
        public static bool CheckInativeTimeLogoff(DateTime lastUserInteraction)
        {
            // A default DateTime means no interaction has been recorded, so the idle check is
            // skipped. The comparison uses local DateTime.Now, so the argument must be in local
            // time. Example: last interaction at 10:00 with LoggoffIdleTime 15 returns false from
            // just after 10:15 onward.
            if (lastUserInteraction != default && ProjectSettingsHandler.SecuritySettings.HasLoggoffIdle)
            {
                if (lastUserInteraction.AddMinutes(ProjectSettingsHandler.SecuritySettings.LoggoffIdleTime) < DateTime.Now)
                {
                    return false;
                }

                return true;
            }

            return true;
        }

        /// <summary>
        /// Check if has First Login
        /// </summary>
        /// <param name="user">User</param>
        /// <returns></returns>
        public static bool CheckFirstLogin(User user)
        {
            // False means the user must change the password. That happens only when the setting is
            // on and the user is flagged FirstLogin, and a null user always passes.
            if (user != null)
            {
                if (ProjectSettingsHandler.SecuritySettings.HasFirstLoginChanged)
                {
                    if (user.FirstLogin)
                    {
                        return false;
                    }

                    return true;
                }

                return true;
            }

            return true;
        }

        /// <summary>
        /// Check if has Expiration Period
        /// </summary>
        /// <param name="user">User</param>
        /// <returns></returns>
        public static bool CheckHasExpirationPeriod(User user)
        {
            if (user != null)
            {
                if (ProjectSettingsHandler.SecuritySettings.HasExpirationPeriod)
                {
                    DateTime d = user.LastPasswordChanged;

                    // The deadline is LastPasswordChanged plus ExpirationPeriodDays, compared
                    // strictly against now. Example: with 90 days and a password set 91 days ago,
                    // the deadline lies one day in the past, so the method returns false.
                    if (d.AddDays(ProjectSettingsHandler.SecuritySettings.ExpirationPeriodDays) < DateTime.Now)
                    {
                        return false;
                    }

                    return true;
                }

                return true;
            }

            return true;
        }

        /// <summary>
        /// Check if has Strong Password
        /// </summary>
        /// <param name="password">string</param>
        /// <returns></returns>
        public static bool CheckStrongPassword(string password)
        {
            // Rules are tested in this fixed order, and the first one that fails returns false.
            // Example: "abc1" with a minimum length of 8 fails here, before the digit rule is
            // reached. With every flag off, no helper runs, so any string, null included, passes.
            if (ProjectSettingsHandler.SecuritySettings.HasPasswordMinLength)
            {
                if (!HasMinLength(password, ProjectSettingsHandler.SecuritySettings.PasswordMinLength))
                {
                    return false;
                }
            }

            if (ProjectSettingsHandler.SecuritySettings.HasPasswordNumbers)
            {
                if (!HasNumbers(password))
                {
                    return false;
                }
            }

            if (ProjectSettingsHandler.SecuritySettings.HasPasswordUpperCase)
            {
                if (!HasUpperChar(password))
                {
                    return false;
                }
            }

            if (ProjectSettingsHandler.SecuritySettings.HasPasswordLowerCase)
            {
                if (!HasLowerCase(password))
                {
                    return false;
                }
            }

            if (ProjectSettingsHandler.SecuritySettings.HasPasswordSpecialCharacters)
            {
                if (!HasSpecialCharacters(password))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Check if has Repeated Password
        /// </summary>
        /// <param name="user">User</param>
        /// <param name="newPassword">string</param>
        /// <returns></returns>
        public static bool CheckRepeatedPassword(User user, string newPassword)
        {
            // The user must be non-null when this setting is on. The candidate is encoded before
            // comparing, so OldPasswords must hold values in the form EncodePassword produces.
            if (ProjectSettingsHandler.SecuritySettings.HasRepeatPasswordLast)
            {
                var pass = user.EncodePassword(newPassword);
                int j;
                // Only the newest RepeatPasswordLast entries are compared, scanning from the end.
                // Example: with 5 stored entries and a limit of 3, the start index is 2, so
                // indexes 4, 3 and 2 are checked. Math.Max keeps the start at 0 when fewer entries
                // are stored.
                int i = Math.Max(0, user.OldPasswords.Count - ProjectSettingsHandler.SecuritySettings.RepeatPasswordLast);

                for (j = user.OldPasswords.Count - 1; j >= i; j--)
                {
                    if (user.OldPasswords[j].Equals(pass))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Check Min Lenght
        /// </summary>
        /// <param name="c">object</param>
        /// <param name="o">int</param>
        /// <returns></returns>
        private static bool HasMinLength(object c, int o)
        {
            // The argument must be a string. Any other type throws InvalidCastException, and a
            // null string throws NullReferenceException on Length. The length is counted in UTF-16
            // chars.
            return ((string)c).Length >= o;
        }

        /// <summary>
        /// Check Numbers
        /// </summary>
        /// <param name="c">object</param>
        /// <returns></returns>
        private static bool HasNumbers(object c)
        {
            // char.IsDigit accepts any Unicode decimal digit, not only ASCII 0 to 9.
            return ((string)c).Any(char.IsDigit);
        }

        /// <summary>
        /// Check Upper Char
        /// </summary>
        /// <param name="c">object</param>
        /// <returns></returns>
        private static bool HasUpperChar(object c)
        {
            // char.IsUpper follows Unicode categories, so accented capitals such as 'É' also
            // satisfy this rule.
            return ((string)c).Any(char.IsUpper);
        }

        /// <summary>
        /// Check Lower Case
        /// </summary>
        /// <param name="c">object</param>
        /// <returns></returns>
        private static bool HasLowerCase(object c)
        {
            return ((string)c).Any(char.IsLower);
        }

        /// <summary>
        /// Check Special Characters
        /// </summary>
        /// <param name="c">object</param>
        /// <returns></returns>
        private static bool HasSpecialCharacters(object c)
        {
            // Only the characters in this list count. A password whose only symbol is, for
            // example, '+' or '=' fails the rule.
            return ((string)c).IndexOfAny("!@#$%^&*?_~-£().,".ToCharArray()) != -1;
        }

        #endregion

        #region Domain Methods

        /// <summary>
        /// Get User Domain by Login
        /// </summary>
        /// <param name="error">string</param>
        /// <param name="sLogin">string</param>
        /// <param name="domainUser">string</param>
        /// <param name="domainPassword">string</param>
        /// <returns></returns>
        public static User GetUserDomainByLogin(ref string error, string sLogin, string domainUser = null, string domainPassword = null)
        {
            User u = null;
            PrincipalContext u_domain = null;
            UserPrincipal user = null;

            try
            {
                // Explicit credentials are used only when a user name is given and the password is
                // non-null. An empty password string still selects that branch.
                if (!string.IsNullOrEmpty(domainUser) && domainPassword != null)
                {
                    u_domain = GetUsersDomain(ref error, domainUser, domainPassword);
                }
                else
                {
                    u_domain = GetCurrentDomain(ref error);
                }

                // A null context makes HandleUser return null, and so does an account that is not
                // found. This method then returns null, and the finally block still disposes the
                // context.
                user = HandleUser(ref error, sLogin, u_domain);

                if (user is null)
                {
                    return null;
                }

                List<Profile> p = new List<Profile>();
                List<string> n = new List<string>();
                // Each permission starts false and is OR-ed across the matched profiles, so one
                // granting profile is enough. isReadOnly starts true and is AND-ed, so the user is
                // read-only only if every matched profile is. With no matched profile, all
                // permissions stay false and read-only stays true.
                var canEditDoAction = false;
                var canOpenGraphics = false;
                var canCloseGraphics = false;
                var canStartApp = false;
                var canShutdownApp = false;
                var canSwitchTask = false;
                var canOpenTaskManager = false;
                var isReadOnly = true;

                // Group lookup runs only on Windows. Elsewhere the user gets an empty profile
                // name, no dependent profiles and the default flags above.
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    PrincipalSearchResult<Principal> groups = null;
                    PrincipalSearchResult<Principal> dp = null;

                    try
                    {
                        // Direct groups and authorization groups, which include nested security
                        // groups, are fetched in separate try blocks. A failure in one call still
                        // leaves the other list usable.
                        groups = user.GetGroups();
                    }
                    catch (Exception)
                    {
                        //no groups
                    }

                    try
                    {
                        dp = user.GetAuthorizationGroups();
                    }
                    catch (Exception)
                    {
                        //no groups
                    }

                    List<Principal> princip = groups is null ? new List<Principal>() : new List<Principal>(groups);

                    if (dp != null)
                    {
                        using (var enumerator = dp.GetEnumerator())
                        {
                            while (enumerator.MoveNext())
                            {
                                // Only reading Current and adding is guarded here. A
                                // NoMatchingPrincipalException skips that single group and the
                                // remaining groups are still processed.
                                try
                                {
                                    var group = enumerator.Current;

                                    // Contains relies on Principal equality, so a group returned
                                    // by both calls is added only once.
                                    if (!princip.Contains(group))
                                    {
                                        princip.Add(group);
                                    }
                                }
                                catch (NoMatchingPrincipalException)
                                {
                                    //group cannot be resolved
                                }
                            }
                        }
                    }

                    foreach (var ct1 in princip)
                    {
                        if (ct1 is GroupPrincipal && ct1.Name != null)
                        {
                            // The profile name is cut at its first '{', lower-cased and trimmed
                            // before comparing with the group name. Example: profile "Operators
                            // {x}" gives "operators", which matches group "OPERATORS". Only the
                            // first matching profile is used.
                            var profile = ProjectSettingsHandler.UserProfiles.FirstOrDefault(a => a.Name.Split('{').First().ToLower().Trim() == ct1.Name.ToLower().Trim());

                            // The Contains check stops a profile from being merged twice when two
                            // groups resolve to the same profile.
                            if (profile != null && !p.Contains(profile))
                            {
                                p.Add(profile);
                                n.Add(profile.Name);

                                canEditDoAction |= profile.CanEditDoAction;
                                canOpenGraphics |= profile.CanOpenGraphics;
                                canCloseGraphics |= profile.CanCloseGraphics;
                                canStartApp |= profile.CanStartApp;
                                canShutdownApp |= profile.CanShutdownApp;
                                canSwitchTask |= profile.CanSwitchTask;
                                canOpenTaskManager |= profile.CanOpenTaskManager;
                                isReadOnly &= profile.IsReadOnly;
                            }
                        }
                    }
                }

                // The merged profile takes the lowest free profile id, which is -1 when ids 0 to
                // 9999 are all taken. This method adds neither the profile nor the user to the
                // settings lists, so two calls with no add in between receive the same ids.
                var prof = new Profile();

                prof.SetId(CreateUserProfileId(true));

                // Matched profile names are joined with ';'. Example: "Operators;Viewers". The
                // name is empty when nothing matched.
                prof.Name = string.Join(";", n);

                prof.IsDomainProfile = true;

                prof.CanEditDoAction = canEditDoAction;

                prof.CanOpenGraphics = canOpenGraphics;

                prof.CanCloseGraphics = canCloseGraphics;

                prof.CanStartApp = canStartApp;

                prof.CanShutdownApp = canShutdownApp;

                prof.CanSwitchTask = canSwitchTask;

                prof.CanOpenTaskManager = canOpenTaskManager;

                prof.IsReadOnly = isReadOnly;

                prof.DependentProfiles = p;

                u = new User();

                u.SetId(CreateUserProfileId(false));

                u.Name = user.Name;

                // Only HandleUser's local copy of the login loses its '@' suffix. The stored login
                // keeps it, lower-cased and trimmed. Example: " JSmith@corp " becomes
                // "jsmith@corp".
                u.Login = sLogin.ToLower().Trim();

                u.UserProfile = prof;

                u.IsDomainUser = true;
            }
            catch
            {
                //return what has been built so far
            }
            finally
            {
                // Any exception inside the try is swallowed. u is assigned only near the end, so
                // an earlier failure returns null and a later one returns a partly filled User.
                // Both objects are disposed on every path, including the early null return.
                user?.Dispose();
                u_domain?.Dispose();
            }

            return u;
        }

        /// <summary>
        /// Is user password valid
        /// </summary>
        /// <param name="error">string</param>
        /// <param name="userName">string</param>
        /// <param name="userPassword">string</param>
        /// <returns></returns>
        public static bool IsValidePassword(ref string error, string userName, string userPassword)
        {
            var p = false;
            PrincipalContext u = null;
            UserPrincipal o = null;
            DateTime? d;
            bool? t;

            try
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    // Empty strings select the no-credential branch of GetUsersDomain. When
                    // UsersDomain is not set, the context is null and the method returns false
                    // without changing the error.
                    u = GetUsersDomain(ref error, "", "");

                    if (u is not null)
                    {
                        if (userName.Contains("@"))
                        {
                            userName = userName.Substring(0, userName.IndexOf("@"));
                        }

                        p = u.ValidateCredentials(userName, userPassword);

                        // The account is inspected only after a failed validation, to fill the
                        // error string, and the result stays false. The checks run in order and
                        // later ones overwrite earlier ones. A disabled account sets "5", but an
                        // expired account then replaces that with "3". When the account is not
                        // expired, a missing LastPasswordSet sets "4".
                        if (!p)
                        {
                            o = UserPrincipal.FindByIdentity(u, userName);

                            if (o is not null)
                            {
                                t = o.Enabled;

                                if (!t.Value)
                                {
                                    error = "5";
                                }

                                d = o.AccountExpirationDate;

                                if (d.HasValue && d.Value < DateTime.Now)
                                {
                                    error = "3";
                                }
                                else
                                {
                                    d = o.LastPasswordSet;

                                    if (!d.HasValue)
                                    {
                                        error = "4";
                                    }
                                }

                                o.Dispose();
                            }
                        }

                        u.Dispose();
                    }
                }
            }
            catch
            {
                // Any exception gives false and leaves the error string as it was. The context and
                // principal are not disposed on this path.
                p = false;
            }

            return p;
        }

        /// <summary>
        /// Get Current domain
        /// </summary>
        /// <param name="error">string</param>
        /// <returns></returns>
        private static PrincipalContext GetCurrentDomain(ref string error)
        {
            PrincipalContext p = null;

            try
            {
                // Without a name, ContextType.Domain binds to the domain of the current machine or
                // user.
                p = new PrincipalContext(ContextType.Domain);
            }
            catch (Exception ex)
            {
                // When an inner exception exists, its message replaces the outer one. Only one
                // level is unwrapped.
                error = ex.Message;

                if (ex.InnerException != null)
                {
                    error = ex.InnerException.Message;
                }

                p = null;
            }

            return p;
        }

        /// <summary>
        /// Get Users Domain
        /// </summary>
        /// <param name="error">string</param>
        /// <param name="o">object</param>
        /// <param name="p">object</param>
        /// <returns></returns>
        private static PrincipalContext GetUsersDomain(ref string error, object o, object p)
        {
            PrincipalContext t = null;

            try
            {
                // UsersDomain is split on dots. The first label becomes the context name and the
                // rest become the container. Example: "corp.example.com" gives name "corp" and
                // container "DC=example,DC=com". A single label gives an empty container. An unset
                // UsersDomain returns null without setting the error.
                var domain1 = ProjectSettingsHandler.UsersDomain;

                if (!string.IsNullOrEmpty(domain1))
                {
                    string temp = "";
                    string n = "";
                    var domain = domain1.Split(".");

                    for (var i = 0; i < domain.Length; i++)
                    {
                        if (i == 0)
                        {
                            temp = domain[i];
                        }
                        else
                        {
                            n += "DC=" + domain[i] + (i == domain.Length - 1 ? "" : ",");
                        }
                    }

                    // Both arguments must be strings or null. Credentials are passed whenever
                    // either value is non-empty, and only both empty gives a context bound with
                    // the caller's own identity.
                    if (string.IsNullOrEmpty((string)o))
                    {
                        if (string.IsNullOrEmpty((string)p))
                        {
                            t = new PrincipalContext(ContextType.Domain, temp, n);
                        }
                        else
                        {
                            t = new PrincipalContext(ContextType.Domain, temp, n, (string)o, (string)p);
                        }
                    }
                    else
                    {
                        t = new PrincipalContext(ContextType.Domain, temp, n, (string)o, (string)p);
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;

                if (ex.InnerException != null)
                {
                    error = ex.InnerException.Message;
                }

                t = null;
            }

            return t;
        }

        /// <summary>
        /// Handle User.
        /// </summary>
        /// <param name="error">string</param>
        /// <param name="o">object</param>
        /// <param name="p">object</param>
        /// <returns></returns>
        private static UserPrincipal HandleUser(ref string error, object o, object p)
        {
            UserPrincipal u = null;

            try
            {
                // A null context returns null without touching the error string. A user that is
                // not found also returns null, because FindByIdentity yields null in that case
                // rather than throwing.
                if (p is not null)
                {
                    if (((string)o).Contains("@"))
                    {
                        o = ((string)o).Substring(0, ((string)o).IndexOf("@"));
                    }

                    u = UserPrincipal.FindByIdentity((PrincipalContext)p, IdentityType.SamAccountName, (string)o);
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;

                if (ex.InnerException != null)
                {
                    error = ex.InnerException.Message;
                }

                u = null;
            }

            return u;
        }

        /// <summary>
        /// Change User Domain Password.
        /// </summary>
        /// <param name="error">string</param>
        /// <param name="userName">string</param>
        /// <param name="oldPassword">string</param>
        /// <param name="newPassword">string</param>
        /// <param name="domainUser">string</param>
        /// <param name="domainUserPassword">object</param>
        /// <returns></returns>
        public static bool ChangeUserDomainPassword(ref string error, string userName, string oldPassword, string newPassword, string domainUser = null, string domainUserPassword = null)
        {
            var p = false;
            PrincipalContext o = null;
            UserPrincipal u = null;

            // The context is chosen by the same rule as GetUserDomainByLogin: explicit credentials
            // only with a non-empty user name and a non-null password.
            if (!string.IsNullOrEmpty(domainUser) && domainUserPassword is not null)
            {
                o = GetUsersDomain(ref error, domainUser, domainUserPassword);
            }
            else
            {
                o = GetCurrentDomain(ref error);
            }

            // A null context returns false, with the error already set by whichever helper failed
            // to create it.
            if (o is not null)
            {
                u = HandleUser(ref error, userName, o);

                if (u is not null)
                {
                    // The principal is disposed straight after the change attempt, and the context
                    // just before returning.
                    p = ChangePassword(ref error, oldPassword, newPassword, u);

                    u.Dispose();
                }
                else
                {
                    error = UserNotFound;
                }

                o.Dispose();
            }

            return p;
        }

        /// <summary>
        /// Change Password.
        /// </summary>
        /// <param name="error">string</param>
        /// <param name="o">object</param>
        /// <param name="p">object</param>
        /// <param name="u">object</param>
        /// <returns></returns>
        private static bool ChangePassword(ref string error, object o, object p, object u)
        {
            bool r = false;

            try
            {
                // ChangePassword requires the current password. Save then commits the principal to
                // the directory, and only when both steps succeed does the method return true.
                if (u is not null)
                {
                    ((AuthenticablePrincipal)u).ChangePassword((string)o, (string)p);

                    ((Principal)u).Save();

                    r = true;
                }
            }
            catch (Exception ex)
            {
                // Any failure in either step, including a new password rejected by domain policy,
                // returns false with the exception text in the error string.
                r = false;

                error = ex.Message;

                if (ex.InnerException != null)
                {
                    error = ex.InnerException.Message;
                }
            }

            return r;
        }


        #endregion

        #region Password Help Methods

        /// <summary>
        /// Get Valid unused User Profile Id.
        /// </summary>
        /// <param name="isProfile">bool</param>
        /// <returns></returns>
        private static long CreateUserProfileId(bool isProfile)
        {
            // Ids are scanned upward from 0, and the first one not used in the chosen list is
            // returned. Example: used ids {0, 1, 3} give 2. Each step scans the whole list, and -1
            // means all of 0 to 9999 are taken.
            var r = 0;

            while (r < 10000)
            {
                if (isProfile)
                {
                    if (ProjectSettingsHandler.UserProfiles.FirstOrDefault(p => p.Id == r) == null)
                        return r;
                }
                else
                {
                    if (ProjectSettingsHandler.Users.FirstOrDefault(u => u.Id == r) == null)
                        return r;
                }

                r++;
            }

            return -1;
        }

        /// <summary>
        /// Create User Profile Name.
        /// </summary>
        /// <param name="isProfile">bool</param>
        /// <returns></returns>
        private static string CreateUserProfileName(bool isProfile)
        {
            // Candidate names are tried from suffix 1 upward. Example: with NewProfile1 and
            // NewProfile2 present, the result is "NewProfile3". An empty string is returned once
            // the counter reaches 1000, so suffix 1000 itself is never tried.
            var i = 1;

            if (isProfile)
            {
                while (ProjectSettingsHandler.UserProfiles.FirstOrDefault(p => p.Name == "NewProfile" + i) != null)
                {
                    i++;

                    if (i >= 1000)
                        return "";
                }
                return "NewProfile" + i;
            }
            else
            {
                // The user branch follows the same pattern with its own counter, "NewUser" prefix
                // and the Users list.
                int u = 1;

                while (ProjectSettingsHandler.Users.FirstOrDefault(user => user.Name == "NewUser" + u) != null)
                {
                    u++;

                    if (u >= 1000)
                        return "";
                }

                return "NewUser" + u;
            }
        }

        #endregion
    }
}
