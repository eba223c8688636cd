using System;
using System.Runtime.InteropServices;

namespace Kernel.Security
{
    /// <summary>
    /// The Windows low-level keyboard hook calls SecurityHandler's key filter uses (user32).
    /// </summary>
    internal static class KeyboardHook
    {
        public delegate IntPtr GlobalKeyboardHookEventHandler(int nCode, IntPtr wParam, IntPtr lParam);

        public const int WH_KEYBOARD_LL = 13;

        [DllImport("user32.dll")]
        public static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr SetWindowsHookEx(int idHook, GlobalKeyboardHookEventHandler lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool UnhookWindowsHookEx(IntPtr hhk);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr GetModuleHandle(string lpModuleName);
    }
}
