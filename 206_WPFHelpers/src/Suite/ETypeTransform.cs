namespace Suite
{
    /// <summary>
    /// The transform types that ActionsConverter converts back from their integer value. Its
    /// members are not in the tree; any integer converts.
    /// </summary>
    public enum ETypeTransform
    {
    }
}
