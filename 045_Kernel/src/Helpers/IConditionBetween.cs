namespace Kernel.Helpers
{
    /// <summary>
    /// Between condition; ValueBefore and OperatorBefore describe the lower bound.
    /// </summary>
    public interface IConditionBetween
    {
        string ValueBefore { get; set; }
        string OperatorBefore { get; }
        string GetBlockLabel(string property);
    }
}
