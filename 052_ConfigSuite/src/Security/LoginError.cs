namespace ConfigSuite.Security
{
    public enum LoginError
    {
        /// <summary>
        /// LoginOK is 0 and every failure is positive; Cancel, the only negative value, stands last.
        /// </summary>
        LoginOK = 0,

        UserNotFound = 1,

        PasswordIncorrect = 2,

        PasswordExpired = 3,

        UserMustChangePassword = 4,

        UserDisabled = 5,

        /// <summary>
        /// Too many failed logins: login is blocked for a while.
        /// </summary>
        FailedAttempts = 6,

        Cancel = -1
    }
}
