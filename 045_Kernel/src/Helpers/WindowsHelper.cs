/*
 * Checks whether the current Windows identity belongs to the built-in Administrators role,
 * disposing the identity afterwards.
 */
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using System.Security.Principal;

namespace Kernel.Helpers
{
    public abstract class WindowsHelper
    {
        public static bool IsCurrentProcessAdmin()
        {
            bool result = false;
            try
            {
                WindowsIdentity user = WindowsIdentity.GetCurrent();
                try 
                { 
                    WindowsPrincipal principal = new WindowsPrincipal(user);
                    result = principal.IsInRole(WindowsBuiltInRole.Administrator);
                }
                finally
                {
                    user?.Dispose();
                }
            }
            catch
            {
                // Any exception while getting the identity or checking the role makes the method
                // report administrator rights.
                result = true;
            }
            return result;
        }  
    }
}
