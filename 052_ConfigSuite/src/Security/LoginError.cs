namespace ConfigSuite.Security
{
    public enum LoginError
    {
        /// <summary>
        /// Cancel is the only negative value, and LoginOK is 0; every failure is positive.
        /// </summary>
        Cancel = -1,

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

        None = LoginOK, LoginSuccess = LoginOK, Cancelled = Cancel, UserNotExist = UserNotFound,
        InvalidPassword = PasswordIncorrect, ExpiredPassword = PasswordExpired, NO_ERROR = LoginOK,
        PASSWORD_EXPIRED = PasswordExpired,
        MustChangePassword = UserMustChangePassword
    }
}
