namespace RuleBasedSystemEditor.Properties.ConditionExpression;

/// <summary>
/// Status codes a condition expression returns from GetStatus (RuleExpression compares them with
/// its StatusInformation 4 and StatusWarning 5: 5 is a fully set condition).
/// </summary>
public static class GlobalMessageConstant
{
    public static class States
    {
        public const int Invalid = 4;
        public const int Valid = 5;
    }
}

public enum EditorStatus
{
    INVALID_SETTINGS = GlobalMessageConstant.States.Invalid,
    OK = GlobalMessageConstant.States.Valid,
}
