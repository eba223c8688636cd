using Kernel.License;
using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using System.Runtime.Versioning;
using System.Collections.ObjectModel;

namespace LicenseControl
{
    /// <summary>
    /// Static helpers for a USB licence stick: writing the encrypted serial key file onto it,
    /// finding the stick whose key file matches its own serial, and checking the licence file
    /// stored on it.
    /// </summary>
    public class Dongle
    {
        public const string licenselicFolder = "Ticket";

        public Dongle()
        {
        }

        /// <summary>
        /// This method lists the removable disks connected to the machine.
        /// </summary>
        public static ObservableCollection<string> ListRemovableDisks()
        {
            // Only drives reported as Removable are listed, using their root names such as "E:\".
            ObservableCollection<string> removableDisks = new ObservableCollection<string>();

            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                if (drive.DriveType == DriveType.Removable)
                {
                    removableDisks.Add(drive.Name);
                }
            }
            return removableDisks;
        }


        public const string dongleKeyFileName = "9872726E944DD37B";

        public static void GenerateDongleKey(string definedUSB)
        {
            // Stops before anything is written when the path is not present.
            if (!Directory.Exists(definedUSB))  //if USB is not mounted, just break the program to avoid further errors
            {
                Console.WriteLine("Error: " + definedUSB + " USB Device not connected. Please check the name and if it is plugged.");
                return;
            }
            

            // step 1: create the .usb directory in the usb device, hide it
            CreateHiddenSubdirectory(definedUSB);

            // step 2: get the physical serial number from the usb device
            // save it encrypted in a file inside the .usb directory
            CreateDongleKeyFile(definedUSB);

            // step 3: create a bunch of fake random files
            LicenseControl.CreateRandomFiles(Path.Combine(definedUSB, ".usb"));
        }


        /// <summary>
        /// Create the .usb directory in the usb device, hide it
        /// </summary>
        private static void CreateHiddenSubdirectory(object drive)
        {
            string dir = Path.Combine((string)drive, ".usb");

            // An existing .usb folder is left as is, and its attributes are not reapplied.
            if (Directory.Exists(dir) == false)
            {
                // create a new hidden folder
                Directory.CreateDirectory(dir);

                // hide the new folder
                File.SetAttributes(dir, File.GetAttributes(dir) | FileAttributes.Hidden);
            }

            return;
        }

        /// <summary>
        /// saves the physical serial number of the usb device, encrypted, in a xfile inside the directory .usb
        /// </summary>
        private static string CreateDongleKeyFile(object drive)
        {
            // get the dongle key filename
            string file = Path.Combine((string)drive, ".usb", dongleKeyFileName);

            // get the usb unit serial number
            string serialNumber = GetUsbDeviceSerialNumber((string)drive);

            // encrypt the serial number
            string encryptedSerialNumber = LicenseApi.Encrypt(serialNumber);

            // save the encrypted serial number to the diskut
            File.WriteAllText(file, encryptedSerialNumber);

            return file;
        }

        /// <summary>
        /// gets the physical serial number from a usb device
        /// </summary>
        /// <param name="driveLetter"></param>
        [SupportedOSPlatform("windows")]
        public static string GetUsbDeviceSerialNumber(string driveLetter)
        {
            string result;
            // WQL query for removable logical disks (Win32_LogicalDisk DriveType 2) with this
            // DeviceID. Backslashes and quotes are escaped for the WQL string literal. Only an
            // exact DeviceID match, such as "E:", yields a result; otherwise the method returns an
            // empty string.
            using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = new ManagementObjectSearcher("select * from Win32_LogicalDisk where DriveType='" + 2.ToString() + "' and DeviceID='" + driveLetter?.Replace("\\", "\\\\").Replace("'", "\\'") + "'").Get().GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    ManagementObject managementObject = (ManagementObject)enumerator.Current;

                    // Walks logical disk to partition to physical disk, because only the physical
                    // Win32_DiskDrive carries the PNPDeviceID holding the serial.
                    ManagementObject partition = new ManagementObjectSearcher("associators of {" + managementObject.Path + "} where ResultClass=Win32_DiskPartition").Get().OfType<ManagementObject>().FirstOrDefault<ManagementObject>();

                    ManagementObject diskDrive = new ManagementObjectSearcher("associators of {" + partition?.Path + "} where ResultClass=Win32_DiskDrive").Get().OfType<ManagementObject>().FirstOrDefault<ManagementObject>();

                    string input;
                    if (diskDrive == null)
                    {
                        input = null;
                    }
                    else
                    {
                        input = diskDrive["PNPDeviceID"].ToString();
                    }
                    // A disk with no physical drive or no PNPDeviceID is skipped. The first disk
                    // that has one decides the result.
                    if (string.IsNullOrEmpty(input))
                    {
                        continue;
                    }
                    // Takes the text after the last backslash of the PNPDeviceID.
                    Match match = Regex.Match(input, "(?<=\\\\)[^\\\\]+$");
                    string value;
                    if (match.Success)
                    {
                        // Drops the last two characters, for example "USBSTOR\DISK&VEN_X\ABC123&0"
                        // gives "ABC123&0" and then "ABC123". When the regex does not match, the
                        // result is an empty string rather than the next disk.
                        value = Regex.Replace(match.Value, "..$", "");
                    }
                    else
                    {
                        value = "";
                    }
                    return value;
                }
                // No matching removable disk gives an empty string, never null.
                result = string.Empty;
            }
            return result;
        }

        /// <summary>
        /// Gets USB device id - Only for Linux based Kernel
        /// </summary>
        [SupportedOSPlatform("linux")]
        static string GetUsbDeviceIDLinux(object devicePath)
        {
            try
            {

                // Runs udevadm and reads its KEY=VALUE property lines.
                using var process = new System.Diagnostics.Process()
                {
                    StartInfo = new System.Diagnostics.ProcessStartInfo
                    {
                        FileName = "udevadm",
                        ArgumentList = { "info", "--query=property", "--name=" + (string)devicePath },
                        RedirectStandardOutput = true,
                        UseShellExecute = false,
                        CreateNoWindow = true
                    }
                };

                process.Start();

                using (StreamReader reader = process.StandardOutput)
                {
                    // The first line starting with ID_BUS= wins. Any failure, such as udevadm
                    // being absent, falls through to an empty string.
                    string[] result = reader.ReadToEnd().Split('\n');
                    foreach (string line in result)
                    {
                        if (line.StartsWith("ID_BUS="))
                        {
                            return line.Substring("ID_BUS=".Length).Trim();
                        }
                    }
                }
            }
            catch
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets specified information from the SerialNumber of the specified device path
        /// </summary>
        [SupportedOSPlatform("linux")]
        static string GetUsbDeviceSerialLinux(object devicePath)
        {
            try
            {
                using var process = new System.Diagnostics.Process()
                {
                    StartInfo = new System.Diagnostics.ProcessStartInfo
                    {
                        FileName = "udevadm",
                        ArgumentList = { "info", "--query=property", "--name=" + (string)devicePath },
                        RedirectStandardOutput = true,
                        UseShellExecute = false,
                        CreateNoWindow = true
                    }
                };

                process.Start();

                using (StreamReader reader = process.StandardOutput)
                {
                    string[] result = reader.ReadToEnd().Split('\n');
                    foreach (string line in result)
                    {
                        // The first ID_SERIAL_SHORT= line wins. The value is trimmed so it
                        // compares equal to the trimmed serial in ValidateDongleKey.
                        if (line.StartsWith("ID_SERIAL_SHORT="))
                        {
                            return line.Substring("ID_SERIAL_SHORT=".Length).Trim();
                        }
                    }

                }
            }
            catch
            {
            }

            return string.Empty;
        }


        /// <summary>
        /// Gets the Drive Label from the specified device path
        /// </summary>
        [SupportedOSPlatform("linux")]
        static string GetUsbDeviceLabelLinux(object devicePath)
        {
            string[] mtabLines = { };

            try
            {
                // An unreadable /etc/mtab means no mount point can be found, so the result is
                // empty.
                mtabLines = File.ReadAllLines("/etc/mtab");
            }
            catch
            {
                return string.Empty;
            }

            foreach (string line in mtabLines)
            {
                // mtab fields are space separated: device, then mount point. The first entry for
                // this device is returned, so this yields the mount path, not a volume label.
                string[] parts = line.Split(' ');

                if (parts.Length >= 2 && parts[0] == (string)devicePath)
                {
                    return parts[1];
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Checks if the dongleKey is valid
        /// </summary>
        static bool ValidateDongleKey(object drive, object serial)
        {
            try
            {
                // Both sides are trimmed before comparing. A missing key file, a decrypt failure
                // or a null argument throws, and the catch turns that into false.
                if ((LicenseApi.Decrypt(File.ReadAllText(System.IO.Path.Combine((string)drive, ".usb", dongleKeyFileName))).Trim() == ((string)serial).Trim()))
                {
                    return true;
                }
                else
                { 
                    return false; 
                }
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Check if the dongle contains the license info and if the hardware informaiton is correct.
        /// </summary>
        public static bool ValidateDongleLicense()
        {
            // Index 0 holds the serial and index 1 holds the mount path. Both are null when no
            // stick validated.
            string[] serialNumber = GetSerialNumberFromRemovableDisks();
            string serial = serialNumber[0]; // device Serial
            string removableDisk = serialNumber[1]; // removable device dir

            // A null serial means no connected stick carried a matching key file.
            if (string.IsNullOrEmpty(serial))
            {
                LicenseApi.LicenseStatus = LicenseApi.Status.LICENSE_USB_ERROR;
                return false;
            }

            // The licence info is reset first, so every failure path below leaves an empty
            // LicenseInfo rather than data from an earlier check.
            LicenseManager._licenseInfo = new LicenseInfo();

            // The licence file lives in the visible Ticket folder, not in the hidden .usb folder.
            string licenselicFile = Path.Combine(removableDisk, licenselicFolder, "license.lic"); //path to license.lic

            if (File.Exists(licenselicFile))
            {
                // read license file
                LicenseManager._licenseInfo = LicenseControl.ReadAndDecryptLicenseInfo(licenselicFile);

                // compare the serial number with that read in the license.lic
                if (LicenseManager._licenseInfo.LicenseRequestNumber.Trim() == serial.Trim())
                {
                    // check smart version
                    if (LicenseManager.CheckValroVoVersion())
                    {
                        // Only the path where both the serial and the version match sets
                        // Dongle and initialises the kernel licence info.
                        LicenseApi.LicenseStatus = LicenseApi.Status.Dongle;

                        LicenseManager.InitKernelLicenseInfo(); // initialize kernelLicense Info structure

                        return true;
                    }
                    else
                    {
                        LicenseApi.LicenseStatus = LicenseApi.Status.DongleWithoutLicense;
                        return false;
                    }
                }
                else
                {
                    LicenseApi.LicenseStatus = LicenseApi.Status.DongleWithoutLicense;
                    return false;

                }
            }
            else
            {
                LicenseApi.LicenseStatus = LicenseApi.Status.DongleWithoutLicense;
                return false;
            }

        }


        /// <summary>
        /// Gets Serial number from all the removable device connected and stored license files.
        /// </summary>
        public static string[] GetSerialNumberFromRemovableDisks()
        {
            string[] result = new string[2];

            string serialNumber = null;
            string removableDrive = null;

            try
            {
                // Only /dev/sd* nodes are scanned, which include both whole disks and partitions
                // such as sda1. Any exception stops the scan and returns whatever was found so
                // far.
                string[] osDrives = Directory.GetFiles("/dev/", "sd*");

                for (int i = 0; i < osDrives.Length; i++)
                {
                    string osDrive = osDrives[i];

                    string deviceType = GetUsbDeviceIDLinux(osDrive);

                    // Non-USB sd devices, such as SATA disks, are skipped.
                    if (deviceType != "usb")
                    {
                        continue;
                    }

                    string deviceID = GetUsbDeviceSerialLinux(osDrive);

                    if (string.IsNullOrEmpty(deviceID))
                    {
                        Console.WriteLine($"Unable to retrieve USB serial number for {osDrive}.");
                        continue;
                    }

                    string deviceName = GetUsbDeviceLabelLinux(osDrive);
                    // The key file is looked up under the mount point from mtab. The scan stops at
                    // the first device whose key decrypts to its own serial.
                    if (ValidateDongleKey(deviceName, deviceID))
                    {
                        removableDrive = deviceName;
                        serialNumber = deviceID;
                        break;
                    }
                }
            }
            catch
            {
            }

            result[0] = serialNumber;
            result[1] = removableDrive;

            return result;
        }

    }
}
