/*
 * Wraps the license libraries in static calls that report, identify, install, block and unblock a
 * license. On Windows the calls go through LicenseApi; on other platforms they go through
 * LicenseManager, LicenseControl and Dongle. Reading calls first run a license check, which
 * updates the shared static status on LicenseApi, and then read that status. ValidateLicense
 * installs a license in one of three ways: it writes a ticket to a hardware key folder, applies an
 * unblock code, or writes and activates a ticket file. It then judges the outcome from the status
 * that step left behind. Before writing a ticket to a hardware key folder, the folder's
 * permissions are widened; after the write, they are narrowed to read-oriented rules.
 */
using Google.Protobuf.Collections;
using Kernel.License;
using LicenseControl;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading;

namespace RemoteToolsService.Helpers
{
    public class LicenseHelper
    {
        /// <summary>
        /// Builds a string map of license details, and the "status" key is always present. On
        /// Windows the map also holds every field LicenseApi.ReadFields returns. On other platforms
        /// it holds a fixed set of keys read from LicenseManager._licenseInfo.
        /// </summary>
        public static MapField<string, string> GetLicenseInfo()
        {
            var license = new MapField<string, string>();

            bool isWin = RuntimeInformation.IsOSPlatform(OSPlatform.Windows);

            Kernel.License.LicenseApi.Status status = Kernel.License.LicenseApi.Status.Undefined;


            if (isWin)
            {
                // Status is reset to Undefined before the check, so the value read afterwards
                // comes from this check and not from an earlier call.
                Kernel.License.LicenseApi.LicenseStatus = Kernel.License.LicenseApi.Status.Undefined;
                LicenseApi.CheckLicense();

                var fields = LicenseApi.ReadFields();

                status = LicenseApi.LicenseStatus;

                license.Add("status", status.ToString());

                foreach (var item in fields)
                {
                    // MapField.Add rejects a key already in the map, so the field names returned
                    // here must differ from "status" and "ExpirationDate".
                    license.Add(item.Key, item.Value);
                }

                if (LicenseApi.ExpirationDate != null)
                {
                    var time = LicenseApi.ExpirationDate;

                    // The date is converted to UTC before taking Ticks, so the number does not
                    // depend on the machine's time zone. For example, midnight UTC on 1 January
                    // 2000 is sent as "630822816000000000".
                    time = time.Value.ToUniversalTime();
                    string build = time.Value.Ticks.ToString();
                    license.Add("ExpirationDate", build);
                }
            }
            else
            {
                // Same reset as on Windows, so the value read after CanRunValroVoRuntime
                // reflects this run.
                Kernel.License.LicenseApi.LicenseStatus = Kernel.License.LicenseApi.Status.Undefined;
                LicenseManager.CanRunValroVoRuntime();

                status = LicenseApi.LicenseStatus;

                license.Add("status", status.ToString());
                // These values come from LicenseManager._licenseInfo, which the runtime check just
                // above fills in. The key names differ from the Windows field names.
                license.Add("tags", LicenseManager._licenseInfo.NumberOfTags.ToString());
                license.Add("clients", LicenseManager._licenseInfo.NumberOfClients.ToString());
                license.Add("type", LicenseManager._licenseInfo.LicenseType.ToString());
                license.Add("serialnumber", LicenseManager._licenseInfo.LicenseSerialNumber);
                license.Add("version", LicenseManager._licenseInfo.LicenseVersion);
                license.Add("educational", LicenseManager._licenseInfo.IsEducational.ToString());
                license.Add("trial", LicenseManager._licenseInfo.IsTrial.ToString());

                if (LicenseManager._licenseInfo.ExpirationDate.HasValue)
                {
                    var time = LicenseManager._licenseInfo.ExpirationDate;

                    time = time.Value.ToUniversalTime();
                    string build = time.Value.Ticks.ToString();
                    license.Add("ExpirationDate", build);
                }
            }

            return license;
        }

        /// <summary>
        /// Returns the hardware key identity when LicenseApi reports a hardware key, otherwise the
        /// machine request number. Either one is optionally encrypted.
        /// </summary>
        public static string GetHardwareId(bool encrypted)
        {

            if (LicenseApi.IsHardkey)
            {
                return GetDongleId(encrypted);
            }
            else
            {
                return GetRequestNumber(encrypted);
            }
        }

        /// <summary>
        /// On Linux the identifier comes from LicenseControl's machine identifier, and elsewhere
        /// from LicenseApi's request number. Encryption, when asked for, is applied to whichever
        /// value was chosen.
        /// </summary>
        private static string GetRequestNumber(bool encrypted)
        {
            string result = string.Empty;
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                result = LicenseControl.LicenseControl.GetMachineIdentifier();
            }
            else
            {
                result = LicenseApi.GetRequestNumber();
            }

            if (encrypted)
                result = LicenseApi.Encrypt(result);

            return result;
        }
        private static string GetDongleId(bool encrypted)
        {
            string result = string.Empty;

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                // Element 0 of the removable-disk result is used as the serial number, while
                // ReadTicketInDongle uses element 1 as the ticket folder. An empty or null serial
                // gives the plain "DongleNotFound" marker.
                result = Dongle.GetSerialNumberFromRemovableDisks()[0];

                if (string.IsNullOrEmpty(result))
                {
                    return "DongleNotFound";
                }
            }
            else
            {
                // The ";hk" suffix marks the value as a hardware key signature. If the signature
                // carries the not-found marker, the bare marker is returned unencrypted, so
                // callers see the same sentinel on both platforms whatever the encrypted flag is.
                result = LicenseApi.GetDongleSignature() + ";hk";

                if (result.Contains("DongleNotFound"))
                {
                    return "DongleNotFound";
                }
            }

            if (encrypted)
            {
                result = LicenseApi.Encrypt(result);

            }

            return result;
        }

        /// <summary>
        /// Runs the platform's license check and returns the resulting status enum as an int.
        /// Unlike GetLicenseInfo, it does not reset the status first.
        /// </summary>
        public static int GetLicenseStatus()
        {

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                LicenseManager.CanRunValroVoRuntime();
                return (int)LicenseApi.LicenseStatus;
            }
            else
            {
                LicenseApi.CheckLicense();
                return (int)LicenseApi.LicenseStatus;
            }


        }

        /// <summary>
        /// Reports whether a license ticket is present. On Windows with a hardware key, the dongle
        /// signature is used as the directory to look in; on Windows without one, the shared
        /// location is used. On other platforms the answer comes directly from
        /// LicenseManager.CheckLicenseLicExists.
        /// </summary>
        public static bool HasLicense()
        {
            string sharedLocation = string.Empty;

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows) && LicenseApi.IsHardkey)
            {
                sharedLocation = LicenseApi.GetDongleSignature();
            }
            else
            {
                if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    return LicenseManager.CheckLicenseLicExists();
                }

                sharedLocation = LicenseApi.GetSharedLocation();
            }


            // A missing directory gives false without looking for the ticket file.
            if (Directory.Exists(sharedLocation))
            {
                string licenseFilePath = Path.Combine(sharedLocation, "QuamelinValroVoLicense.Ticket");

                return File.Exists(licenseFilePath);
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Installs the given license bytes. It returns 1 when a hardware key is expected but not
        /// found, -1 when the status is still Undefined afterwards, and 0 otherwise. ResetCache and
        /// the Product name are set before any branch, so every path below works with a fresh
        /// cache.
        /// </summary>
        public static int ValidateLicense(byte[] bytes)
        {
            int result = 0;

            LicenseApi.ResetCache();

            LicenseApi.Product = "QuamelinValroVoLicense";

            if (LicenseApi.IsHardkey)
            {
                string activationCode = ReadTicketInDongle(bytes);

                if(activationCode == "DongleNotFound")
                {
                    return 1;
                }
            }
            else
            {
                // When the status is BlockedByDongle, the bytes are treated as an encrypted
                // unblock code rather than as a ticket.
                if (LicenseApi.LicenseStatus == Kernel.License.LicenseApi.Status.BlockedByDongle)
                {
                    UnblockLicense(bytes);
                }
                else
                {
                    ActivateTicket(bytes);
                }
            }


            // Undefined here means none of the steps above set a status.
            if (LicenseApi.LicenseStatus == Kernel.License.LicenseApi.Status.Undefined)
            {
                return -1;
            }

            return result;
        }

        /// <summary>
        /// Takes the ticket bytes as an object and casts them to byte[] when writing; a null
        /// argument does nothing. On Windows it writes the ticket to the shared location and then
        /// activates it. On other platforms it writes the ticket to LicenseManager.licenseLicPath
        /// and reruns the runtime check.
        /// </summary>
        private static void ActivateTicket(object o)
        {
            if (o == null)
            {
                return;
            }

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                string path = LicenseApi.GetSharedLocation();

                string fileLocation = Path.Combine(path, "QuamelinValroVoLicense.Ticket");

                // Any existing ticket is deleted, so the new bytes fully replace it.
                if (Directory.Exists(path) && File.Exists(fileLocation))
                {
                    File.Delete(fileLocation);
                }

                using (var fs = new FileStream(fileLocation, FileMode.Create, FileAccess.Write))
                {
                    fs.Write((byte[])o, 0, ((byte[])o).Length);
                }

                var fields = LicenseApi.ReadFields();

                // The fields are read after the ticket is written. A missing or empty
                // ActivationCode ends here without activating or applying an expiration.
                if (!fields.TryGetValue("ActivationCode", out string activationCode) || string.IsNullOrEmpty(activationCode))
                {
                    return;
                }

                LicenseApi.ActivationCode = activationCode;

                LicenseApi.Activate(LicenseApi.ActivationCode);

                // The key "ExpirtationCode" is tried first, with "ExpirationCode" as the fallback.
                // Whichever value is found is applied only if it is non-empty.
                if (!fields.TryGetValue("ExpirtationCode", out string expirationCode))
                {
                    fields.TryGetValue("ExpirationCode", out expirationCode);
                }

                if (string.IsNullOrEmpty(expirationCode))
                {
                    return;
                }

                LicenseApi.ApplyExpirationCode(expirationCode);

                // ExpirationCode is cleared after it has been applied.
                LicenseApi.ExpirationCode = null;
            }
            else
            {
                string sourcefile = LicenseManager.licenseLicPath;

                if (File.Exists(sourcefile))
                {
                    File.Delete(sourcefile);
                }

                using (var fs = new FileStream(sourcefile, FileMode.Create, FileAccess.Write))
                {
                    fs.Write((byte[])o, 0, ((byte[])o).Length);
                }

                // The runtime check runs after the write, so LicenseApi.LicenseStatus reflects the
                // new file when ValidateLicense reads it.
                LicenseManager.CanRunValroVoRuntime();
            }
        }

        private static void WriteTicketInDongle(object o, object dongleLocation)
        {
            if (o == null)
            {
                return;
            }

            string usbFolder = string.Empty;

            string mainFolder = string.Empty;

            string fileLocation;

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                usbFolder = Path.Combine((string)dongleLocation, "usb");

                mainFolder = Path.Combine((string)dongleLocation, "Ticket");

                fileLocation = Path.Combine(mainFolder, "license.lic");

                // The folder is first opened for write and delete, so the old ticket can be
                // removed. A missing folder is created.
                if (Directory.Exists(mainFolder))
                {
                    UnBlock(mainFolder, true, true);

                    if (File.Exists(fileLocation))
                    {
                        File.Delete(fileLocation);
                    }
                }
                else
                {
                    Directory.CreateDirectory(mainFolder);
                }
            }
            else
            {
                string rootPath = Path.GetPathRoot((string)dongleLocation);

                if (!string.IsNullOrEmpty(rootPath))
                {
                    usbFolder = Path.Combine(rootPath, "usb");
                }

                string fileTicketName = "QuamelinValroVoLicense.Ticket";

                fileLocation = Path.Combine((string)dongleLocation, fileTicketName);

                // On Windows a missing folder is not created, so the FileStream below throws
                // DirectoryNotFoundException in that case.
                if (Directory.Exists((string)dongleLocation))
                {
                    UnBlock(dongleLocation, true, true);

                    if (File.Exists(fileLocation))
                    {
                        File.Delete(fileLocation);
                    }
                }
            }

            // Permissions are tightened inside the using block, after the write but before the
            // stream is disposed. Files in the usb folder and the ticket itself get file-level
            // rules, then each folder returns to read-only rules: Read on Windows, 555 on Linux.
            using (var fs = new FileStream(fileLocation, FileMode.Create, FileAccess.Write))
            {
                fs.Write((byte[])o, 0, ((byte[])o).Length);

                if (Directory.Exists(usbFolder))
                {
                    string[] files = Directory.GetFiles(usbFolder);

                    for (int i = 0; i < files.Length; i++)
                    {
                        UnBlockFile(files[i]);
                    }

                    UnBlock(usbFolder, false, false);
                }

                UnBlockFile(fileLocation);

                // mainFolder is set only on Linux, so on Windows the dongle folder itself is the
                // one narrowed again.
                if (!string.IsNullOrEmpty(mainFolder))
                {
                    UnBlock(mainFolder, false, false);
                }
                else
                {
                    UnBlock(dongleLocation, false, false);
                }
            }
        }


        /// <summary>
        /// Replaces a directory's permissions, granting Read to everyone, adding Write when chMode
        /// is set, and adding delete rights when recursiveSearch is set. It returns false for a
        /// missing directory, on any exception, and on platforms other than Windows and Linux.
        /// </summary>
        private static bool UnBlock(object o, bool chMode = false, bool recursiveSearch = false)
        {

            if (!Directory.Exists((string)o))
            {
                return false;
            }

            try
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {

                    var directory = new DirectoryInfo((string)o);

                    var secutiryInfo = directory.GetAccessControl();

                    // Every listed rule is removed, and a failure on any single rule is ignored so
                    // the loop can continue.
                    foreach (FileSystemAccessRule rule in secutiryInfo.GetAccessRules(true, true, typeof(NTAccount)))
                    {
                        try
                        {
                            secutiryInfo.RemoveAccessRule(rule);
                        }
                        catch
                        {
                        }

                    }

                    var sid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);

                    // Protection on, with inherited rules not kept, means that after this step the
                    // only entry left is the one added below.
                    secutiryInfo.SetAccessRuleProtection(true, false);

                    // The first SetAccessControl commits the stripped list, and the second one
                    // below commits the added rule.
                    directory.SetAccessControl(secutiryInfo);

                    FileSystemRights systemRights = FileSystemRights.Read;

                    if (chMode)
                    {
                        systemRights |= FileSystemRights.Write;
                    }

                    if (recursiveSearch)
                    {
                        systemRights |= FileSystemRights.DeleteSubdirectoriesAndFiles | FileSystemRights.Delete;
                    }

                    secutiryInfo.AddAccessRule(new FileSystemAccessRule(sid, systemRights, AccessControlType.Allow));

                    directory.SetAccessControl(secutiryInfo);

                    return true;
                }
                else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                    Process p = new Process();

                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.CreateNoWindow = true;

                    p.StartInfo.FileName = "chmod";

                    // Either flag gives 777, meaning full access for all. Both flags false give
                    // 555, meaning read and execute only. The chmod call is not recursive.
                    string parameter = (chMode || recursiveSearch) ? "777" : "555";

                    p.StartInfo.ArgumentList.Add(parameter);
                    p.StartInfo.ArgumentList.Add((string)o);

                    p.StartInfo.RedirectStandardOutput = true;

                    p.StartInfo.RedirectStandardError = true;

                    p.Start();

                    p.WaitForExit();

                    // Output and error are captured rather than shown, and only chmod's exit code
                    // decides the result.
                    return p.ExitCode == 0;
                }

            }
            catch
            {

            }

            return false;
        }

        /// <summary>
        /// Sets a single file's permissions for everyone. On Windows this is a fixed rule set; on
        /// Linux it is chmod 666. It returns false when the file is missing or anything throws.
        /// </summary>
        private static bool UnBlockFile(object o)
        {
            if (!File.Exists((string)o))
            {
                return false;
            }

            try
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    var file = new FileInfo((string)o);
                    var secutiryInfo = file.GetAccessControl();

                    foreach (FileSystemAccessRule rule in secutiryInfo.GetAccessRules(true, true, typeof(NTAccount)))
                    {
                        try
                        {
                            secutiryInfo.RemoveAccessRule(rule);
                        }
                        catch
                        {
                        }

                    }

                    secutiryInfo.SetAccessRuleProtection(true, false);

                    file.SetAccessControl(secutiryInfo);

                    var sid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);

                    // For files, ListDirectory and CreateFiles carry the same values as ReadData
                    // and WriteData. The rule therefore allows reading, writing and appending
                    // data, attributes and reading permissions, but not delete or permission
                    // changes.
                    secutiryInfo.AddAccessRule(new FileSystemAccessRule(sid,
                    FileSystemRights.ListDirectory
                    | FileSystemRights.CreateFiles
                    | FileSystemRights.AppendData
                    | FileSystemRights.ReadExtendedAttributes
                    | FileSystemRights.WriteExtendedAttributes
                    | FileSystemRights.ReadAttributes
                    | FileSystemRights.WriteAttributes
                    | FileSystemRights.ReadPermissions, AccessControlType.Allow));

                    file.SetAccessControl(secutiryInfo);

                    return true;

                }
                else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                    Process p = new Process();
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.CreateNoWindow = true;

                    p.StartInfo.FileName = "chmod";
                    p.StartInfo.ArgumentList.Add("666");
                    p.StartInfo.ArgumentList.Add((string)o);
                    p.StartInfo.RedirectStandardOutput = true;
                    p.StartInfo.RedirectStandardError = true;

                    p.Start();
                    p.WaitForExit();

                    return p.ExitCode == 0;
                }

            }
            catch
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Finds the ticket folder, using element 1 of the removable-disk result on Linux or
        /// LicenseApi on Windows, and writes the ticket there. It returns "DongleNotFound" or an
        /// empty string, and ValidateLicense checks only for the marker.
        /// </summary>
        private static string ReadTicketInDongle(object o)
        {
            string dongleLocation = null;


            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                dongleLocation = Dongle.GetSerialNumberFromRemovableDisks()[1];
            }
            else
            {
                dongleLocation = LicenseApi.GetDongleTicketFolder();
            }

            if (dongleLocation == "DongleNotFound")
            {
                return "DongleNotFound";
            }

            WriteTicketInDongle(o, dongleLocation);

            return string.Empty;
        }

        /// <summary>
        /// The bytes are decoded as UTF-8 text and decrypted, and the resulting code is passed to
        /// the platform's unblock call. A null argument does nothing.
        /// </summary>
        private static void UnblockLicense(object o)
        {
            if (o == null)
            {
                return;
            }

            string content = Encoding.UTF8.GetString((byte[])o);

            string unblockCode = LicenseApi.Decrypt(content);

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                LicenseManager.UnblockComputer(unblockCode);
            }
            else
            {
                LicenseApi.UnBlock(unblockCode);
            }
        }

        /// <summary>
        /// Blocks this machine's license and returns the code produced, optionally encrypted. On
        /// Linux, an already Blocked status skips the call, leaving the result empty; with
        /// encrypted set, that empty string is still passed to Encrypt.
        /// </summary>
        public static string BlockLicense(bool encrypted)
        {
            string result = string.Empty;

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                if (LicenseApi.LicenseStatus != Kernel.License.LicenseApi.Status.Blocked)
                {
                    result = LicenseManager.BlockComputer();
                }
            }
            else
            {
                result = LicenseApi.Block();
            }

            if (encrypted)
                result = LicenseApi.Encrypt(result);

            return result;
        }
    }


}
