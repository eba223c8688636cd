namespace RuleBasedSystemEditor.Properties
{
    /// <summary>
    /// Where a fact takes its values from; Fact.Type holds the name.
    /// </summary>
    public enum FactType
    {
        Database,
        CSV,
        Tag,
    }
}
