/*
 * Constant action names stored in the audit action column; AuditHelper writes "user message", the
 * same text as UserMessage, when no action is given.
 */
namespace Kernel.Helpers
{
    /// <summary>
    /// Supported auditlog events.
    /// </summary>
    public class AuditActions
    {
        public const string Login = "login";
        public const string Logoff = "logoff";
        public const string LoginInvalid = "login failed";
        public const string ESign = "e-sign";
        public const string ESignInvalid = "e-sign failed";
        public const string UserMessage = "user message";
    }
}
