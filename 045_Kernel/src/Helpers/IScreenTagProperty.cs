using System.Security.Cryptography;
namespace Kernel.Helpers
{
    public interface IScreenTagProperty
    {
        /// <summary>
        /// Resolves a screen tag for sTemp; needHookEvent also attaches the change event.
        /// </summary>
        string GetScreenTag(string sTemp, bool needHookEvent);
    }
}
