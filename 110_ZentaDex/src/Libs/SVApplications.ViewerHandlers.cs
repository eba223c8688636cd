/*
 * Declares two nested delegate types, each taking no arguments and returning a bool.
 */
namespace ZentaDex.Libs;

public abstract partial class SVApplications
{
    public delegate bool DisconnectViewerHandler();
    public delegate bool StopViewerHandler();
}
