namespace Kernel.Helpers
{
    /// <summary>
    /// What an event action runs.
    /// </summary>
    public enum EventActionTypes
    {
        Expressions,
        Services        
    }
}
