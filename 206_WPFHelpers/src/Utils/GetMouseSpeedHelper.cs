/*
 * Reads the Windows mouse pointer speed through the user32 SystemParametersInfo call.
 */
using System.Runtime.InteropServices;

namespace WPFHelpers.Utils
{
    public abstract class GetMouseSpeedHelper
    {
        public const int SPI_GETMOUSESPEED = 0x70;
        public const int SPIF_SENDCHANGE = 0x2;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool SystemParametersInfo(int p0, int p1, ref int p2, int p3);

        public static int GetSpeed()
        {
            // The initial 10 is never returned, because a failed call throws instead.
            int retVal = 10;
            if (!SystemParametersInfo(SPI_GETMOUSESPEED, 0, ref retVal, SPIF_SENDCHANGE))
            {
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            }

            return retVal;
        }
    }
}
