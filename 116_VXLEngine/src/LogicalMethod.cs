namespace VXLEngine
{
    /// <summary>
    /// Ids the engine subscribes logic units with. Automatic: the group's enable condition, whose
    /// changes need no handling (ItemGroup.Enabled reads the condition at each use); OnEvent
    /// handles only the items' tag events (id 0).
    /// </summary>
    public static class LogicalMethod
    {
        public const int Automatic = 1;
    }
}
