namespace ConfigSuite.Security
{
    public enum LoginError
    {
        /// <summary>
        /// LoginOK is 0 and every failure is positive; Cancel, the only negative value, stands last.
        /// The other spellings the parts use follow each value's own name, so ToString keeps the
        /// own name.
        /// </summary>
        LoginOK = 0,
        None = LoginOK, LoginSuccess = LoginOK, NO_ERROR = LoginOK,

        UserNotFound = 1,
        UserNotExist = UserNotFound,

        PasswordIncorrect = 2,
        InvalidPassword = PasswordIncorrect,

        PasswordExpired = 3,
        ExpiredPassword = PasswordExpired, PASSWORD_EXPIRED = PasswordExpired,

        UserMustChangePassword = 4,
        MustChangePassword = UserMustChangePassword,

        UserDisabled = 5,

        /// <summary>
        /// Too many failed logins: login is blocked for a while.
        /// </summary>
        FailedAttempts = 6,

        Cancel = -1,
        Cancelled = Cancel
    }
}
