using Kernel.Helpers;

namespace RuleBasedSystemEditor.Helpers
{
    /// <summary>
    /// The rule statuses the runtime tells apart when it loads a rules document (RulesConfig.RuleStatus).
    /// </summary>
    public abstract class ARuleSetStatus
    {
        public static class RuleStatus
        {
            public const int Ok = (int)RbsStatus.RuleComplete;
            public const int Deactivated = (int)RbsStatus.RuleDisabled;
        }
    }
}
