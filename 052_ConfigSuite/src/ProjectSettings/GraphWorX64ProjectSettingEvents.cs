/*
 * Declares a callback type that takes no arguments and returns nothing.
 */
namespace ConfigSuite.ProjectSettings
{
    public delegate void ProjectSettingsStartedHandler();
}
