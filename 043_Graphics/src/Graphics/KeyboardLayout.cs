using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace Graphics
{
    /// <summary>
    /// Represents a keyboard layout (e.g. En-US, Fa-IR).
    /// </summary>
    public class KeyboardLayout
    {
        #region fields
        private readonly uint handle;
        #endregion


        #region  ctor
        /// <summary>
        /// Initializes a new instance of <see cref="KeyboardLayout"/>
        /// based on the specified language identifier.
        /// </summary>
        /// <param name="cultureInfo">The language.</param>
        private KeyboardLayout(CultureInfo cultureInfo) {
            // LoadKeyboardLayout expects the layout id as eight hex digits, e.g. LCID 1033 (0x409)
            // becomes "00000409".
            var stringBuilder = new StringBuilder(cultureInfo.LCID.ToString("x8"));
            // Flag 1 asks Windows to activate the layout as it loads; a zero handle means the load
            // failed.
            handle = LoadKeyboardLayout(stringBuilder, 1);
        }

        /// <summary>
        /// Initializes a new instance of <see cref="KeyboardLayout"/>
        /// from the given handle.
        /// </summary>
        /// <param name="hkl">The handle.</param>
        private KeyboardLayout(uint hkl) {
            handle = hkl;
        }
        #endregion


        #region properties
        /// <summary>
        /// Gets the keyboard's handle.
        /// </summary>
        /// <value>The keyboard's handle.</value>
        public uint Handle
        {
            get { return handle; }
        }
        #endregion


        #region methods
        #region static
        /// <summary>
        /// Retrieves the keyboard layout for the current thread.
        /// </summary>
        /// <returns>The current keyboard layout.</returns>
        public static KeyboardLayout GetCurrent() {
            // Thread id 0 selects the calling thread, so the result depends on which thread calls
            // this.
            uint current = GetKeyboardLayout(0);
            return new KeyboardLayout(current);
        }

        /// <summary>
        /// Loads the keyboard layout for the given culture.
        /// </summary>
        /// <param name="culture">The culture.</param>
        public static KeyboardLayout Load(CultureInfo culture) {
            return new KeyboardLayout(culture);
        }
        #endregion

        /// <summary>
        /// Activates the keyboard layout for the current thread.
        /// </summary>
        public void Activate() {
            // Flag 0x100 is KLF_SETFORPROCESS, applying the layout to the whole process rather
            // than one thread. A zero result means activation failed, and that outcome is not
            // reported to the caller.
            if (ActivateKeyboardLayout(handle, 0x00000100) == 0)
                return;
        }
        #endregion


        #region externs
        /// <summary>
        /// Handles are declared as uint, so they are 32-bit values even in a 64-bit process.
        /// </summary>
        [DllImport("user32.dll",
               CharSet = CharSet.Unicode,
               SetLastError=true,
               CallingConvention = CallingConvention.StdCall)]
        private static extern uint LoadKeyboardLayout(StringBuilder keyboardLayoutId, uint flags);

        [DllImport("user32.dll",
               CharSet = CharSet.Unicode,
               SetLastError=true,
               CallingConvention = CallingConvention.StdCall)]
        private static extern uint GetKeyboardLayout(uint threadId);

        [DllImport("user32.dll",
               CharSet = CharSet.Unicode,
               SetLastError=true,
               CallingConvention = CallingConvention.StdCall)]
        private static extern uint ActivateKeyboardLayout(uint hkl, uint flags);
        #endregion
    }
}
