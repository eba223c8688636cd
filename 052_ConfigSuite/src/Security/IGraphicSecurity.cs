/*
 * Per-graphic permissions, each read-only and given as a LocalSecurityConfig rather than a bool.
 */
namespace ConfigSuite.Security
{
    public interface IGraphicSecurity
    {
        LocalSecurityConfig CanEditDoAction { get; }
        LocalSecurityConfig CanOpenThisGraphic { get; }
        LocalSecurityConfig CanCloseThisGraphic { get; }
    }
}
