/*
 * Per-object permissions as LocalSecurityConfig values, with a settable ParentSecurity of the
 * graphic-level interface type.
 */
namespace ConfigSuite.Security
{
    public interface IObjectSecurity
    {
        IGraphicSecurity ParentSecurity { get; set; }
        LocalSecurityConfig CanEditDoAction { get; }
        LocalSecurityConfig CanEsign { get; }

        string GetAuditMessage();
    }
}
