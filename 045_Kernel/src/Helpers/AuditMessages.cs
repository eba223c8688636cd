/*
 * Fixed English message texts for login, logoff and e-sign outcomes, kept as constants for audit
 * entries.
 */
namespace Kernel.Helpers
{
    public class AuditMessages
    {
        public const string Login = "Login accepted";
        public const string LoginInvalid = "Login failed";
        public const string Logoff = "Logoff";
        public const string ESign = "E-sign accepted";
        public const string ESignInvalid = "E-sign failed";
    }
}
