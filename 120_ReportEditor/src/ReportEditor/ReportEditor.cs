/*
 * Turns a PrinterSettings object into raw DEVNAMES and DEVMODE bytes that can be serialized, and
 * later puts those bytes back into a PrinterSettings. SetPrinterSettings takes global memory
 * handles from the settings, locks them, reads each structure header, copies the whole block into
 * a byte array, then unlocks and frees the handle. GetPrinterSettings does the reverse: it copies
 * each stored array into a fresh global block and gives it to the settings. The arrays, handles,
 * pointers and sizes are data members, while ActiveSettings is left out of serialization.
 */
using System;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace ReportEditor
{
    [Serializable]
    [DataContract(
        Name = "ReportPrinterSettings",
        Namespace = "ReportEditor"
    )]
    public class ReportPrinterSettings
    {

        /// <summary>
        /// The address from GlobalLock during SetPrinterSettings is recorded here, but
        /// GetPrinterSettings does not read it back.
        /// </summary>
        [DataMember(
            Name = "lpDevMode",
            Order = 1
        )]
        private IntPtr devModePointer;

        [DataMember(
            Name = "lpDevNames",
            Order = 2
        )]
        private IntPtr devNamesPointer;

        [DataMember(
            Name = "hDevMode",
            Order = 3
        )]
        private IntPtr devModeHandle;

        [DataMember(
            Name = "hDevNames",
            Order = 4
        )]
        private IntPtr devNamesHandle;

        [DataMember(
            Name = "devNames",
            Order = 5
        )]
        private DEVNAMES_TYPE devNames;

        [DataMember(
            Name = "devMode",
            Order = 6
        )]
        public DEVMODE_TYPE devMode;

        /// <summary>
        /// Holds the full device mode, including the driver-private bytes after the public fields.
        /// GetPrinterSettings restores from this array and buffer_devNames.
        /// </summary>
        [DataMember(
            Name = "buffer_devMode",
            Order = 7
        )]
        public byte[] buffer_devMode;

        [DataMember(
            Name = "buffer_devNames",
            Order = 8
        )]
        public byte[] buffer_devNames;

        /// <summary>
        /// Equals dmSize + dmDriverExtra. For example, 220 + 100 gives 320 bytes copied.
        /// </summary>
        [DataMember(
            Name = "idevMode",
            Order = 9
        )]
        private int devModeSize;

        [DataMember(
            Name = "idevNames",
            Order = 10
        )]
        private int devNamesSize;
        
        /// <summary>
        /// Both public methods set this field, so it points to whichever settings object was last
        /// read from or written to.
        /// </summary>
        [NonSerialized]
        public PrinterSettings ActiveSettings = null;

        /// <summary>
        /// The handles from GetHdevnames and GetHdevmode are global memory blocks, so they must be
        /// locked to get a readable pointer.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GlobalAlloc")]
        public static extern IntPtr GlobalAlloc(int wFlags, int dwBytes);

        [DllImport("kernel32.dll", EntryPoint = "GlobalUnlock")]
        public static extern bool GlobalUnlock(IntPtr hMem);

        [DllImport("kernel32.dll", EntryPoint = "GlobalFree")]
        public static extern IntPtr GlobalFree(IntPtr hMem);

        [DllImport("kernel32.dll", EntryPoint = "GlobalLock")]
        public static extern IntPtr GlobalLock(IntPtr hMem);

        [DllImport("kernel32.dll", EntryPoint = "GlobalSize")]
        private static extern IntPtr GlobalSize(IntPtr hMem);
		
        public ReportPrinterSettings()
        {
            devNames = new DEVNAMES_TYPE();
            devMode = new DEVMODE_TYPE();
        }

        /// <summary>
        /// Data contract deserialization does not run the constructor, so devMode is recreated here
        /// when the stream had none.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            if (devMode == null)
			{
				devMode = new DEVMODE_TYPE();
			}
		}
		
		public void SetPrinterSettings(PrinterSettings settings)
		{
			ActiveSettings = settings;

			if (devNames == null)
            {
                devNames = new DEVNAMES_TYPE();
            }
            if (devMode == null)
            {
                devMode = new DEVMODE_TYPE();
            }
            // This method owns the block returned here, so the block is unlocked and freed as soon
            // as its bytes are copied.
            devNamesHandle = ActiveSettings.GetHdevnames();
            devNamesPointer = GlobalLock(devNamesHandle);
            // Because DEVNAMES_TYPE is a class, this fills the existing object in place rather
            // than making a new one.
            Marshal.PtrToStructure(devNamesPointer, devNames);
            // The size comes from the native block, not from the managed layout, so all of the
            // names are kept whatever their length.
            devNamesSize = GlobalSize(devNamesHandle).ToInt32();
            buffer_devNames = new byte[devNamesSize];
            Marshal.Copy(devNamesPointer, buffer_devNames, 0, devNamesSize);
            GlobalUnlock(devNamesHandle);
            GlobalFree(devNamesHandle);
            devModeHandle = ActiveSettings.GetHdevmode();
            devModePointer = GlobalLock(devModeHandle);
            Marshal.PtrToStructure(devModePointer, devMode);
            // The full DEVMODE size is the public part (dmSize) plus the driver extra, so both
            // parts are copied.
            devModeSize = devMode.dmSize + devMode.dmDriverExtra;
            buffer_devMode = new byte[devModeSize];
            Marshal.Copy(devModePointer, buffer_devMode, 0, devModeSize);
            GlobalUnlock(devModeHandle);
            GlobalFree(devModeHandle);
        }

        /// <summary>
        /// Gives settings the stored printer names and device mode (the reverse of
        /// SetPrinterSettings); with nothing stored, settings stay as they are.
        /// </summary>
        public void GetPrinterSettings(ref PrinterSettings settings)
        {
            if (buffer_devNames != null && buffer_devNames.Length > 0)
            {
                // Each handle is freed right after its Set call, so these calls are relied on to
                // keep their own copy of the data.
                IntPtr handle = CopyToGlobal(buffer_devNames);
                settings.SetHdevnames(handle);
                GlobalFree(handle);
            }
            if (buffer_devMode != null && buffer_devMode.Length > 0)
            {
                IntPtr handle = CopyToGlobal(buffer_devMode);
                settings.SetHdevmode(handle);
                // The default page settings also get the device mode, so paper and orientation
                // match the restored printer.
                settings.DefaultPageSettings.SetHdevmode(handle);
                GlobalFree(handle);
            }
            ActiveSettings = settings;
        }

        /// <summary>
        /// Returns an unlocked, moveable, zero-filled handle that the caller must free.
        /// </summary>
        private static IntPtr CopyToGlobal(byte[] buffer)
        {
            // GMEM_MOVEABLE | GMEM_ZEROINIT
            IntPtr handle = GlobalAlloc(0x0042, buffer.Length);
            IntPtr pointer = GlobalLock(handle);
            Marshal.Copy(buffer, 0, pointer, buffer.Length);
            GlobalUnlock(handle);
            return handle;
        }
		
    }
    /// <summary>
    /// Only the four character offsets are read into this type; the names themselves are kept in
    /// buffer_devNames.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
    [DataContract(
        Name = "DEVNAMES_TYPE",
        Namespace = "ReportEditor"
    )]
    public class DEVNAMES_TYPE
    {
        public short wDriverOffset;

        public short wDeviceOffset;

        public short wOutputOffset;

        public short wDefault;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string extra;

        public DEVNAMES_TYPE()
        {
        }
    }
}
