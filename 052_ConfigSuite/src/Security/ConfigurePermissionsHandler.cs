/*
 * Declares a callback type that receives one LocalSecurityConfig and returns nothing.
 */
namespace ConfigSuite.Security
{
    public delegate void ConfigurePermissionsHandler(LocalSecurityConfig config);
}
