namespace Kernel.Helpers
{
    /// <summary>
    /// Condition expression that can be validated, compared and cloned.
    /// </summary>
    public interface IConditionExpression
    {
        int GetStatus();
        bool Validate();
        bool Equals(IConditionExpression obj);
        IConditionExpression Clone();
    }
}
