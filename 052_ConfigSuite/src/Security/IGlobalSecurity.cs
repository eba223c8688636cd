/*
 * Application-wide permission flags, each a readable and settable bool, unlike the graphic and
 * object interfaces, which hand out LocalSecurityConfig values instead.
 */
namespace ConfigSuite.Security
{
    public interface IGlobalSecurity
    {
        bool CanEditDoAction { get; set; }
        bool CanOpenGraphics { get; set; }
        bool CanCloseGraphics { get; set; }
        bool CanStartApp { get; set; }
        bool CanShutdownApp { get; set; }
        bool CanOpenTaskManager { get; set; }
        bool CanSwitchTask { get; set; }
        bool IsReadOnly { get; set; }
    }
}
