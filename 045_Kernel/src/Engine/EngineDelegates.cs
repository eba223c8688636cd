namespace Kernel.Engine
{
    /// <summary>
    /// Delegates for engine lifecycle requests, keyed by engine name.
    /// </summary>
    public delegate void RestartEngineDelegate(string engine);
    public delegate void StartEngineDelegate(string engine);
    public delegate void StopAppDelegate(string message);
    public delegate void StopEngineDelegate(string engine);
}
