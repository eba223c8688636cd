/*
 * Wraps the licensing libraries in static calls that report license state, produce hardware or
 * request identifiers, install license tickets, and block or unblock a machine. Each call picks
 * between the LicenseApi path and the LicenseManager/LicenseControl path by operating system.
 * Status is kept in those static classes: reporting methods run a check call and then read
 * LicenseApi.LicenseStatus, so results carry over between calls. ValidateLicense is the install
 * entry point. It routes the received bytes to a dongle ticket write, an unblock, or a ticket-file
 * write plus activation, and then reads the resulting status. A dongle ticket write opens the
 * target folder, replaces the file, and then narrows folder and file permissions with chmod on
 * Linux or access rules on Windows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using Google.Protobuf.Collections;
using Kernel.License;
using LicenseControl;

namespace RemoteToolsService.Helpers
{
	/// <summary>
	/// Holds no state of its own, so the public constructor only exists for callers that
	/// instantiate it; every member is static.
	/// </summary>
	public class LicenseHelper
	{
		/// <summary>
		/// Builds a string map for the caller, with status always present and ExpirationDate
		/// present only when a date is known. MapField.Add throws on a key that is already present
		/// and rejects null values. So a ReadFields entry named status or ExpirationDate, or a null
		/// serial number or version, would raise an exception.
		/// </summary>
		public static MapField<string, string> GetLicenseInfo()
		{
			MapField<string, string> mapField = new MapField<string, string>();
			LicenseApi.Status status = LicenseApi.Status.NotActivated;
			if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
			{
				// Reset before checking, so if the check leaves the status untouched, NotActivated
				// is reported rather than an earlier call's result.
				LicenseApi.LicenseStatus = LicenseApi.Status.NotActivated;
				LicenseApi.CheckLicense();
				Dictionary<string, string> dictionary = LicenseApi.ReadFields();
				status = LicenseApi.LicenseStatus;
				mapField.Add("status", status.ToString());
				foreach (KeyValuePair<string, string> keyValuePair in dictionary)
				{
					mapField.Add(keyValuePair.Key, keyValuePair.Value);
				}
				bool flag = LicenseApi.ExpirationDate != null;
				if (flag)
				{
					// Converted to UTC and sent as raw ticks (100-nanosecond units since
					// 0001-01-01), so the receiver gets a locale-free number, for example
					// 638000000000000000 as a decimal string.
					DateTime value = LicenseApi.ExpirationDate.Value;
					value = value.ToUniversalTime();
					string value2 = value.Ticks.ToString();
					mapField.Add("ExpirationDate", value2);
				}
			}
			else
			{
				// The non-Windows path takes its fields from LicenseManager._licenseInfo after the
				// runtime check, rather than from ReadFields.
				LicenseApi.LicenseStatus = LicenseApi.Status.NotActivated;
				LicenseManager.CanRunValroVoRuntime();
				status = LicenseApi.LicenseStatus;
				mapField.Add("status", status.ToString());
				mapField.Add("tags", LicenseManager._licenseInfo.NumberOfTags.ToString());
				mapField.Add("clients", LicenseManager._licenseInfo.NumberOfClients.ToString());
				mapField.Add("type", LicenseManager._licenseInfo.LicenseType.ToString());
				mapField.Add("serialnumber", LicenseManager._licenseInfo.LicenseSerialNumber);
				mapField.Add("version", LicenseManager._licenseInfo.LicenseVersion);
				mapField.Add("educational", LicenseManager._licenseInfo.IsEducational.ToString());
				mapField.Add("trial", LicenseManager._licenseInfo.IsTrial.ToString());
				bool flag2 = LicenseManager._licenseInfo.ExpirationDate != null;
				if (flag2)
				{
					DateTime value = LicenseManager._licenseInfo.ExpirationDate.Value;
					value = value.ToUniversalTime();
					string value2 = value.Ticks.ToString();
					mapField.Add("ExpirationDate", value2);
				}
			}
			return mapField;
		}

		public LicenseHelper()
		{
		}

		/// <summary>
		/// Returns the dongle identity when a hardware key is in use, otherwise the machine request
		/// number; encrypted controls whether LicenseApi.Encrypt is applied.
		/// </summary>
		public static string GetHardwareId(bool encrypted)
		{
			bool isHardkey = LicenseApi.IsHardkey;
			if (isHardkey)
			{
				return LicenseHelper.GetDongleNumber(encrypted);
			}
			return LicenseHelper.GetRequestNumber(encrypted);
		}

		/// <summary>
		/// Linux uses the LicenseControl machine identifier; every other OS uses LicenseApi. An
		/// empty result is still passed to Encrypt when encrypted is true.
		/// </summary>
		private static string GetRequestNumber(bool encrypted)
		{
			string text = string.Empty;
			bool flag = RuntimeInformation.IsOSPlatform(OSPlatform.Linux);
			if (flag)
			{
				text = LicenseControl.LicenseControl.GetMachineIdentifier();
			}
			else
			{
				text = LicenseApi.GetRequestNumber();
			}
			bool flag3 = encrypted;
			if (flag3)
			{
				text = LicenseApi.Encrypt(text);
			}
			return text;
		}

		/// <summary>
		/// Returns the literal DongleNotFound, never encrypted, when no dongle is seen, so callers
		/// can compare against that text.
		/// </summary>
		private static string GetDongleNumber(bool encrypted)
		{
			string text = string.Empty;
			bool flag = RuntimeInformation.IsOSPlatform(OSPlatform.Linux);
			if (flag)
			{
				// Takes element 0 of the disk query; GetDongleTicket uses element 1 of the same
				// call as the ticket folder.
				text = Dongle.GetSerialNumberFromRemovableDisks()[0];
				bool flag2 = string.IsNullOrEmpty(text);
				if (flag2)
				{
					return "DongleNotFound";
				}
			}
			else
			{
				// The ;hk suffix is appended before the sentinel test, so the Contains check still
				// finds DongleNotFound inside the suffixed text.
				text = string.Concat(LicenseApi.GetDongleSignature(), ";hk");
				bool flag3 = text.Contains("DongleNotFound");
				if (flag3)
				{
					return "DongleNotFound";
				}
			}
			bool flag4 = encrypted;
			if (flag4)
			{
				text = LicenseApi.Encrypt(text);
			}
			return text;
		}

		/// <summary>
		/// Runs the platform's check so LicenseApi.LicenseStatus is refreshed, then returns that
		/// enum as an int. Linux uses LicenseManager, while macOS and Windows both use
		/// CheckLicense.
		/// </summary>
		public static int GetLicenseStatus()
		{
			int result;
			bool flag = RuntimeInformation.IsOSPlatform(OSPlatform.Linux);
			if (flag)
			{
				LicenseManager.CanRunValroVoRuntime();
			}
			else
			{
				LicenseApi.CheckLicense();
			}
			result = (int)LicenseApi.LicenseStatus;
			return result;
		}

		/// <summary>
		/// On Windows, true only when the licence directory and the ticket file inside it both
		/// exist. With a hardkey, the dongle signature is used as that directory. Other systems ask
		/// LicenseManager whether its licence file exists.
		/// </summary>
		public static bool HasLicense()
		{
			bool flag = RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
			if (flag)
			{
				bool isHardkey = LicenseApi.IsHardkey;
				string sharedLocation;
				if (isHardkey)
				{
					sharedLocation = LicenseApi.GetDongleSignature();
				}
				else
				{
					sharedLocation = LicenseApi.GetSharedLocation();
				}
				string path = sharedLocation;
				string path2 = "QuamelinValroVoLicense.Ticket";
				string path3 = Path.Combine(path, path2);
				bool flag2 = Directory.Exists(path);
				return flag2 && File.Exists(path3);
			}
			return LicenseManager.CheckLicenseLicExists();
		}

		/// <summary>
		/// Returns 1 when the dongle is missing, -1 when the status ends as NotActivated, and 0
		/// otherwise. For example, a hardkey present but with no activation afterwards yields -1.
		/// </summary>
		public static int ValidateLicense(byte[] bytes)
		{
			int num = 0;
			// The cache is cleared and Product set before any branch, so the checks that follow
			// work against this product with fresh data.
			LicenseApi.ResetCache();
			LicenseApi.Product = "QuamelinValroVoLicense";
			bool isHardkey = LicenseApi.IsHardkey;
			if (isHardkey)
			{
				string text = LicenseHelper.GetDongleTicket(bytes);
				bool flag = text == "DongleNotFound";
				if (flag)
				{
					return 1;
				}
			}
			else
			{
				// A blocked machine treats the bytes as an encrypted unblock code instead of a
				// ticket file.
				bool flag2 = LicenseApi.LicenseStatus == LicenseApi.Status.Blocked;
				if (flag2)
				{
					LicenseHelper.UnblockFromBytes(bytes);
				}
				else
				{
					LicenseHelper.FileBytesDeffer(bytes);
				}
			}
			// Checked after every branch, including the dongle write, so a ticket that did not
			// activate still reports -1.
			bool flag3 = LicenseApi.LicenseStatus == LicenseApi.Status.NotActivated;
			if (flag3)
			{
				return -1;
			}
			return num;
		}

		/// <summary>
		/// Writes the ticket bytes to the platform's licence location and then activates from it. A
		/// null argument does nothing, and anything that is not a byte[] fails at the cast.
		/// </summary>
		private static void FileBytesDeffer(object o)
		{
			bool flag = o != null;
			if (flag)
			{
				bool flag2 = RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
				if (flag2)
				{
					string sharedLocation = LicenseApi.GetSharedLocation();
					string path = "QuamelinValroVoLicense.Ticket";
					string path2 = Path.Combine(sharedLocation, path);
					bool flag3 = Directory.Exists(sharedLocation) && File.Exists(path2);
					if (flag3)
					{
						File.Delete(path2);
					}
					using (FileStream fileStream = new FileStream(path2, FileMode.Create, FileAccess.Write))
					{
						fileStream.Write((byte[])o, 0, ((byte[])o).Length);
					}
					// Fields are read after the new ticket is written, so activation uses the
					// codes from these bytes.
					Dictionary<string, string> dictionary = LicenseApi.ReadFields();
					string value;
					bool flag4 = dictionary.TryGetValue("ActivationCode", out value) && !string.IsNullOrEmpty(value);
					if (flag4)
					{
						LicenseApi.ActivationCode = value;
						LicenseApi.Activate(LicenseApi.ActivationCode);
						string value2 = null;
						// The misspelled key is tried first, and the correct spelling is used only
						// when it is absent. The code is cleared after being applied so it is not
						// applied again.
						bool flag5 = dictionary.TryGetValue("ExpirtationCode", out value2);
						if (!flag5)
						{
							dictionary.TryGetValue("ExpirationCode", out value2);
						}
						bool flag6 = !string.IsNullOrEmpty(value2);
						if (flag6)
						{
							LicenseApi.ApplyExpirationCode(value2);
							LicenseApi.ExpirationCode = null;
						}
					}
				}
				else
				{
					// On non-Windows systems the bytes replace LicenseManager's licence file, and
					// the runtime check then reloads the licence state.
					string licenseLicPath = LicenseManager.licenseLicPath;
					bool flag7 = File.Exists(licenseLicPath);
					if (flag7)
					{
						File.Delete(licenseLicPath);
					}
					using (FileStream fileStream = new FileStream(licenseLicPath, FileMode.Create, FileAccess.Write))
					{
						fileStream.Write((byte[])o, 0, ((byte[])o).Length);
					}
					LicenseManager.CanRunValroVoRuntime();
				}
			}
		}

		/// <summary>
		/// Despite its name, this creates nothing: it returns false for a missing directory and
		/// otherwise rewrites that directory's permissions. Both flags false gives Everyone Read on
		/// Windows and chmod 555 on Linux. recursive adds Write, shareForRead adds the delete
		/// rights, and either flag gives 777. Any exception or a nonzero chmod exit yields false.
		/// </summary>
		private static bool CreateDirectoryWithPermission(object tmpDir, bool recursive = false, bool shareForRead = false)
		{
			bool result;
			bool flag0 = !Directory.Exists((string)tmpDir);
			if (flag0)
			{
				return false;
			}
			try
			{
				bool isOSPlatform = RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
				if (isOSPlatform)
				{
					DirectoryInfo directoryInfo = new DirectoryInfo((string)tmpDir);
					DirectorySecurity accessControl = directoryInfo.GetAccessControl();
					foreach (FileSystemAccessRule rule in accessControl.GetAccessRules(true, true, typeof(SecurityIdentifier)))
					{
						try
						{
							accessControl.RemoveAccessRule(rule);
						}
						catch
						{
						}
					}
					// Inheritance is turned off and inherited rules are dropped, so only the rule
					// added below grants access. The first SetAccessControl commits the emptied
					// list.
					accessControl.SetAccessRuleProtection(true, false);
					directoryInfo.SetAccessControl(accessControl);
					FileSystemRights fileSystemRights = FileSystemRights.Read;
					bool flag2 = recursive;
					if (flag2)
					{
						fileSystemRights |= FileSystemRights.Write;
					}
					bool flag3 = shareForRead;
					if (flag3)
					{
						fileSystemRights |= FileSystemRights.DeleteSubdirectoriesAndFiles | FileSystemRights.Delete;
					}
					accessControl.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), fileSystemRights, AccessControlType.Allow));
					directoryInfo.SetAccessControl(accessControl);
					result = true;
				}
				else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
				{
					Process process = new Process();
					process.StartInfo.FileName = "chmod";
					string str = (recursive || shareForRead) ? "777" : "555";
					process.StartInfo.ArgumentList.Add(str);
					process.StartInfo.ArgumentList.Add((string)tmpDir);
					process.StartInfo.UseShellExecute = false;
					process.StartInfo.RedirectStandardOutput = true;
					process.StartInfo.RedirectStandardError = true;
					process.StartInfo.CreateNoWindow = true;
					process.Start();
					process.WaitForExit();
					result = (process.ExitCode == 0);
				}
				else
				{
					result = false;
				}
			}
			catch
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Replaces a file's access list with one rule for Everyone: read and write data, append,
		/// attributes and read permissions, without delete. On Linux this is chmod 666. Returns
		/// false for a missing file or on any failure.
		/// </summary>
		private static bool SetPermissionsFile(object tmpDir)
		{
			bool result;
			bool flag0 = !File.Exists((string)tmpDir);
			if (flag0)
			{
				return false;
			}
			try
			{
				bool isOSPlatform = RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
				if (isOSPlatform)
				{
					FileInfo fileInfo = new FileInfo((string)tmpDir);
					FileSecurity accessControl = fileInfo.GetAccessControl();
					foreach (FileSystemAccessRule rule in accessControl.GetAccessRules(true, true, typeof(SecurityIdentifier)))
					{
						try
						{
							accessControl.RemoveAccessRule(rule);
						}
						catch
						{
						}
					}
					accessControl.SetAccessRuleProtection(true, false);
					fileInfo.SetAccessControl(accessControl);
					FileSystemRights fileSystemRights = FileSystemRights.ListDirectory | FileSystemRights.CreateFiles | FileSystemRights.AppendData | FileSystemRights.ReadExtendedAttributes | FileSystemRights.WriteExtendedAttributes | FileSystemRights.ReadAttributes | FileSystemRights.WriteAttributes | FileSystemRights.ReadPermissions;
					SecurityIdentifier securityIdentifier = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
					accessControl.AddAccessRule(new FileSystemAccessRule(securityIdentifier, fileSystemRights, AccessControlType.Allow));
					fileInfo.SetAccessControl(accessControl);
					result = true;
				}
				else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
				{
					Process process = new Process();
					process.StartInfo.FileName = "chmod";
					process.StartInfo.ArgumentList.Add("666");
					process.StartInfo.ArgumentList.Add((string)tmpDir);
					process.StartInfo.UseShellExecute = false;
					process.StartInfo.RedirectStandardOutput = true;
					process.StartInfo.RedirectStandardError = true;
					process.StartInfo.CreateNoWindow = true;
					process.Start();
					process.WaitForExit();
					result = process.ExitCode == 0;
				}
				else
				{
					result = false;
				}
			}
			catch
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Returns DongleNotFound when no ticket folder is found; otherwise writes the bytes there
		/// and returns an empty string.
		/// </summary>
		private static string GetDongleTicket(object bytes)
		{
			string text;
			bool flag = RuntimeInformation.IsOSPlatform(OSPlatform.Linux);
			if (flag)
			{
				text = LicenseControl.Dongle.GetSerialNumberFromRemovableDisks()[1];
			}
			else
			{
				text = LicenseApi.GetDongleTicketFolder();
			}
			string text2 = text;
			bool flag2 = text2 == "DongleNotFound";
			string result;
			if (flag2)
			{
				result = "DongleNotFound";
			}
			else
			{
				LicenseHelper.WriteFileToDongle(bytes, text2);
				result = string.Empty;
			}
			return result;
		}

		/// <summary>
		/// Expects the bytes to be UTF-8 text holding an encrypted unblock code, which is decrypted
		/// and passed to the platform's unblock call; null is ignored.
		/// </summary>
		private static void UnblockFromBytes(object o)
		{
			bool flag = o != null;
			if (flag)
			{
				string text = System.Text.Encoding.UTF8.GetString((byte[])o);
				string text2 = LicenseApi.Decrypt(text);
				bool flag2 = RuntimeInformation.IsOSPlatform(OSPlatform.Linux);
				if (flag2)
				{
					LicenseManager.UnblockComputer(text2);
				}
				else
				{
					LicenseApi.UnBlock(text2);
				}
			}
		}

		/// <summary>
		/// On Linux, blocking is skipped when the host is already banned, leaving an empty string.
		/// When encrypted is true, that empty string is still passed to Encrypt.
		/// </summary>
		public static string BlockLicense(bool encrypted)
		{
			string text = string.Empty;
			bool isLinux = RuntimeInformation.IsOSPlatform(OSPlatform.Linux);
			if (isLinux)
			{
				bool flag = LicenseApi.LicenseStatus != LicenseApi.Status.HostMachineBanned;
				if (flag)
				{
					text = LicenseControl.LicenseManager.BlockComputer();
				}
			}
			else
			{
				text = LicenseApi.Block();
			}
			bool flag2 = encrypted;
			if (flag2)
			{
				text = LicenseApi.Encrypt(text);
			}
			return text;
		}

		/// <summary>
		/// Replaces the ticket on a dongle and then tightens permissions. The folder is opened to
		/// 777 or full Everyone rights first, because a previous call left it read-only (555 or
		/// Read), which would block the delete and write. On Windows the folder is not created
		/// here, so a missing folder makes the FileStream constructor throw.
		/// </summary>
		private static void WriteFileToDongle(object bytes, object tikcetDongle)
		{
			bool flag = bytes == null;
			if (!flag)
			{
				string text2 = string.Empty;
				string text5 = string.Empty;
				string text4;
				bool flag4 = RuntimeInformation.IsOSPlatform(OSPlatform.Linux);
				if (flag4)
				{
					// On Linux, the usb and Ticket folders sit under the dongle path and the file
					// is Ticket/license.lic. A Ticket folder that does not exist yet is created
					// instead of opened.
					text2 = Path.Combine((string)tikcetDongle, "usb");
					text5 = Path.Combine((string)tikcetDongle, "Ticket");
					text4 = Path.Combine(text5, "license.lic");
					bool flag5 = Directory.Exists(text5);
					if (flag5)
					{
						LicenseHelper.CreateDirectoryWithPermission(text5, true, true);
					}
					else
					{
						Directory.CreateDirectory(text5);
					}
				}
				else
				{
					string text = Path.GetPathRoot((string)tikcetDongle);
					bool flag3 = !string.IsNullOrEmpty(text);
					if (flag3)
					{
						text2 = Path.Combine(text, "usb");
					}
					string text3 = "QuamelinValroVoLicense.Ticket";
					text4 = Path.Combine((string)tikcetDongle, text3);
					bool flag6 = Directory.Exists((string)tikcetDongle);
					if (flag6)
					{
						LicenseHelper.CreateDirectoryWithPermission(tikcetDongle, true, true);
					}
				}
				bool flag8 = File.Exists(text4);
				if (flag8)
				{
					File.Delete(text4);
				}
				using (FileStream fileStream = new FileStream(text4, FileMode.Create, FileAccess.Write))
				{
					fileStream.Write((byte[])bytes, 0, ((byte[])bytes).Length);
					// While the new file is still open, existing files in usb are made read-write,
					// and the usb folder is then locked to read-only.
					bool flag9 = Directory.Exists(text2);
					if (flag9)
					{
						string[] files = Directory.GetFiles(text2);
						string[] array = files;
						for (int i = 0; i < array.Length; i++)
						{
							string text6 = array[i];
							LicenseHelper.SetPermissionsFile(text6);
						}
						LicenseHelper.CreateDirectoryWithPermission(text2, false, false);
					}
					LicenseHelper.SetPermissionsFile(text4);
					// text5 is set only on Linux, so Windows locks the ticket folder itself and
					// Linux locks its Ticket subfolder.
					bool flag10 = !string.IsNullOrEmpty(text5);
					if (flag10)
					{
						LicenseHelper.CreateDirectoryWithPermission(text5, false, false);
					}
					else
					{
						LicenseHelper.CreateDirectoryWithPermission(tikcetDongle, false, false);
					}
				}
			}
		}
	}
}
