/*
 * Talks to a native license runtime to work out which product ticket applies and what license
 * state the program is in. Every query goes through SendMessage as a semicolon-separated text
 * request. On Windows that request goes through a P/Invoke call. On Linux it goes through an
 * external process that exchanges a file. All state is static and shared: Location, IsHardkey and
 * Product shape each request, and DonglePath, Fields and the product choice are cached lazily
 * until ResetCache or the IsHardkey setter clears them. CheckLicense sets LicenseStatus by running
 * the dongle check or the trial, blocked and ticket checks, then raises CheckLicenseFinalizeEvent.
 */
using ConfigSuite.Configuration;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Security;
using Kernel.Helpers;
using Kernel.Messages;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Kernel.License
{
	public class LicenseApi
	{
		/// <summary>
		/// Win32 standard device identifiers passed to SetStdHandle to redirect native output and
		/// error streams.
		/// </summary>
		private const int STD_OUTPUT_HANDLE = -11;
		private const int STD_ERROR_HANDLE = -12;
		private const string DongleKey = "DONGLE_KEY_PLACEHOLDER";
		private const string ProductKey = "PRODUCT_KEY_PLACEHOLDER";

		public const string DongleNotFound = "DongleNotFound";
		public const string ActivationCodeString = "ActivationCode";
		public const string ProductName = "QuamelinValroVoLicense";

		/// <summary>
		/// Set by CheckDongle, CheckTrial, CheckBlocked, CheckReactivationFailed and CheckTicket;
		/// it keeps its last value when a check returns without setting it.
		/// </summary>
		public static Status LicenseStatus = Status.None;
		public static DateTime? ExpirationDate;
		public static string ActivationCode = string.Empty;
		public static bool IsTrial;
		public static string ExpirationCode = "";

		/// <summary>
		/// Either the literal "Shared", meaning the folder reported by GetSharedLocation, or a
		/// folder path used as is.
		/// </summary>
		private static string _Location = "Shared";
		private static bool _LicenseChecked = false;
		/// <summary>
		/// Null means the configuration has not been read yet.
		/// </summary>
		private static bool? _IsHardkey = null;
		private static bool _ProductSelected = false;
		/// <summary>
		/// While true, GetRequestMessage returns an empty string without querying the runtime, so
		/// CheckTrial and CheckBlocked see no data during product selection.
		/// </summary>
		private static bool _ProductLocalCache = false;
		private static string _Product = "";
		private static string _DonglePath;
		private static string _DongleSignature;
		private static Dictionary<string, string> _Fields = null;
		/// <summary>
		/// Serializes every runtime request on both platforms, so only one native call or external
		/// process runs at a time.
		/// </summary>
		private static readonly object _Lock = new object();

		public delegate void CheckLicenseFinalize();

		public enum Status
		{
			None,
			Trial,
			TrialExpired,
			FirstTrial,
			Activated,
			Blocked,
			Dongle,
			DongleWithoutLicense,
			Invalid,
			Ok,
			Timeout,
			BlockedByDongle,
			LICENSE_USB_ERROR,
			Undefined
		}

		public static event CheckLicenseFinalize CheckLicenseFinalizeEvent;

		public static string Product
		{
			get
			{
				// Selection runs on first read, and again after the IsHardkey setter clears
				// _ProductSelected.
				if (!_ProductSelected || string.IsNullOrEmpty(_Product))
				{
					SelectProduct();
				}
				return _Product;
			}
			set
			{
				_Product = value;
			}
		}
		public static string DonglePath
		{
			get
			{
				// The runtime answers "path;signature". Any reply that does not split into exactly
				// two parts leaves the cache null, so the query is repeated on the next read.
				if (_DonglePath == null)
				{
					string[] str = GetDongleFolderSignature().Split(';');
					if (str.Length == 2)
					{
						_DonglePath = str[0];
						_DongleSignature = str[1];
					}
				}

				return _DonglePath;
			}
		}
		public static Dictionary<string, string> Fields
		{
			get
			{
				// An empty dictionary counts as not loaded, so a ticket with no fields is re-read
				// on every access; ResetCache relies on this by clearing rather than nulling.
				if (_Fields == null || _Fields.Count == 0)
				{
					_Fields = new Dictionary<string, string>();

					var data = FieldReadAll();

					if (data != null)
					{
						// Records are separated by "|" and hold four ";" parts, of which only the
						// first (key) and third (value) are kept. For example "Type;a;Full;b"
						// gives Fields["Type"] = "Full". Records with another part count are
						// skipped, and a repeated key keeps its last value.
						var list = data.Split("|");
						foreach (var item in list)
						{
							var splitData = item.Split(";");
							if (splitData.Length == 4)
							{
								var key = splitData[0];
								var value = splitData[2];

								if (!_Fields.ContainsKey(key))
								{
									_Fields.Add(key, value);
								}
								else
								{
									_Fields[key] = value;
								}
							}
						}
					}
				}

				return _Fields;
			}
		}
		public static string Location
		{
			get
			{
				// A null or empty value falls back to "Shared", so callers never see an empty
				// location.
				if (string.IsNullOrEmpty(_Location)) _Location = "Shared";
				return _Location;
			}

			set
			{
				_Location = value;
			}
		}
		/// <summary>
		/// Chooses between the ProductName ticket and the ticket named QUAMELINValroVo. The
		/// ProductName ticket wins whenever its file exists or no ticket was found. The other name
		/// is kept only if a full CheckLicense under it ends in Activated, Dongle, Trial,
		/// TrialExpired or FirstTrial.
		/// </summary>
		public static void SelectProduct()
		{
			_ProductLocalCache = true;

			try
			{
				// Marked selected before any other work, so reading Product inside this method,
				// for example from CheckLicense, returns _Product instead of re-entering
				// selection.
				_ProductSelected = true;

				var ticketFile = "";
				string file = null;
				bool success = false;

				if (IsHardkey)
				{
					var dongleFolder = DonglePath;

					if (!string.IsNullOrEmpty(dongleFolder) && dongleFolder != DongleNotFound)
					{
						ticketFile = Paths.FormPath(DonglePath, $"{ProductName}.Ticket");
						success = true;
					}
				}
				else
				{
					var path = GetSharedLocation();
					
					var TicketSharedFile = Path.Combine(path, $"{ProductName}.Ticket");

					// On a softkey, ticket files found in the install folder are moved into the
					// shared folder when the shared copy is missing. Each move also counts as
					// success.
					if (!File.Exists(TicketSharedFile))
					{
						var ticketPathDefault = Paths.AppendInstallPath($"{ProductName}.Ticket");

						if (File.Exists(ticketPathDefault))
						{
							File.Move(ticketPathDefault, TicketSharedFile);
							success = true;
						}
					}
					else
						success = true;

					ticketFile = TicketSharedFile;

					file = Path.Combine(path, $"QUAMELINValroVo.Ticket");

					if (File.Exists(file))
					{
						success = true;
					}
					else
					{
						var sourcePath = Paths.AppendInstallPath($"QUAMELINValroVo.Ticket");

						if (File.Exists(sourcePath))
						{
							File.Move(sourcePath, file);
							success = true;
						}
					}
				}

				if (!success)
				{
					Product = ProductName;
					return;
				}

				// On a softkey, ticketFile is set even when no file exists, so this existence
				// check is what decides the primary ticket.
				if (File.Exists(ticketFile))
				{
					Product = ProductName;
					return;
				}

				if (IsHardkey)
				{
					file = Paths.FormPath(DonglePath, $"QUAMELINValroVo.Ticket");
				}

				if (string.IsNullOrEmpty(file) || !File.Exists(file))
				{
					Product = ProductName;
					return;
				}

				Product = "QUAMELINValroVo";

				// Cleared before CheckLicense so the trial and blocked checks can query the
				// runtime for the candidate product.
				_ProductLocalCache = false;

				CheckLicense();

				if (LicenseStatus == Status.Activated || LicenseStatus == Status.Dongle || LicenseStatus == Status.Trial || LicenseStatus == Status.TrialExpired || LicenseStatus == Status.FirstTrial)
					return;

				Product = ProductName;
			}
			finally
			{
				_ProductLocalCache = false;
			}
		}

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern int SetStdHandle(int device, IntPtr handle);      
		
		[DllImport("QuickLicenseRuntime64.dll", CharSet = CharSet.Auto, SetLastError = true)]
		static extern int QuickLicenseRTXW(StringBuilder In, int InernalSize);

		public static bool IsHardkey
		{
			get
			{
				// Read from the "LicenseType" configuration value; anything other than "Hardkey",
				// including a missing value, means softkey.
				if (!_IsHardkey.HasValue) _IsHardkey = Config.GetConfigurationValue("LicenseType") == "Hardkey";

				return _IsHardkey.Value;
			}
			set
			{
				// Dongle and field caches belong to the previous key type, so they are dropped
				// before switching. The change is also persisted to configuration.
				ResetCache();

				_IsHardkey = value;

				if (_IsHardkey.Value)
				{
					Config.SetConfigurationValue("LicenseType", "Hardkey");
				}
				else
				{
					Config.SetConfigurationValue("LicenseType", "Softkey");
				}

				_ProductSelected = false;
			}
		}
		public static void ResetCache()
		{
			_DonglePath = null;
			_DongleSignature = null;
			if (_Fields != null)
			{
				_Fields.Clear();
			}
		}
		/// <summary>
		/// Returns null when the runtime gives no usable answer. Every caller must handle null, and
		/// most map it to an empty string.
		/// </summary>
		public static string SendMessage(string message)
		{
			if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
			{
				return SendMessageLinux(message);
			}
			else
			{
				return SendMessageWindows(message);
			}
		}
		private static string SendMessageWindows(string message)
		{
			try
			{
				// Up to eight attempts with rising waits, totalling 300000 ms (five minutes)
				// before giving up.
				var timeouts = new int[] { 20000, 20000, 20000, 40000, 40000, 40000, 60000, 60000 };
				var buffer = new StringBuilder();
				var request = message;
				var length = request.Length;

				// The request is space-padded to 4096 characters so the native call has room to
				// write its reply. length keeps the original message length for the call.
				for (var i = length; i < 4096; i++)
				{
					request = request + " ";
				}

				if (IsHardkey)
				{
					// The dongle key is masked before the request is logged.
					SendToDump(message.Replace(DongleKey, "*****"));
				}

				lock (_Lock)
				{
					var responded = false;

					for (var i = 0; i < timeouts.Length; i++)
					{
						// Each attempt runs the native call on a new thread so the wait can be
						// bounded by Join. A thread that times out is not stopped.
						Thread thread = new Thread(() =>
						{
							using (var pipe = new AnonymousPipeServerStream())
							{
								using (var writer = new StreamWriter(pipe))
								{
									writer.AutoFlush = true;
									// Both managed Console streams and the native stdout/stderr
									// handles are pointed at an anonymous pipe, so anything the
									// native library prints goes there instead of the console.
									Console.SetOut(writer);
									Console.SetError(writer);

									var handle = pipe.SafePipeHandle.DangerousGetHandle();
									SetStdHandle(STD_OUTPUT_HANDLE, handle);
									SetStdHandle(STD_ERROR_HANDLE, handle);

									// The native call returns the reply length, which replaces
									// length and is used below to cut the reply from the buffer.
									length = QuickLicenseRTXW(buffer.Append(request), length);
								}
							}
						});
						thread.Start();

						if (thread.Join(timeouts[i]))
						{
							responded = true;
							break;
						}
					}

					if (!responded)
					{
						RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.System, StringTable.LicenseApi_NoResponse_Error);
						SendToDump("SendMessage(Exception): " + StringTable.LicenseApi_NoResponse_Error);
						return null;
					}
				}

				request = buffer.ToString();

				// The reply is the first length characters of the buffer. If the buffer is not
				// longer than length, the method returns null.
				if (request.Length > length)
				{
					var response = request.Substring(0, length);

					if (IsHardkey)
					{
						SendToDump("Res:\n\t" + response);
					}

					return response;
				}
			}
			catch (Exception ex)
			{
				SendToDump("SendMessage(Exception): " + ex.Message);
			}

			return null;
		}

		/// <summary>
		/// Runs the QuickLicenseRT executable from the install folder and exchanges data through
		/// /var/ticket/Control.data. The request is written as "REQUEST:" plus the message, and the
		/// reply is read back from the same file with "RESPONSE:" removed.
		/// </summary>
		private static string SendMessageLinux(string message)
		{
			try
			{
				if (IsHardkey)
				{
					SendToDump(message.Replace(DongleKey, "*****"));
				}

				lock (_Lock)
				{
					var attempts = 0;

					while (true)
					{
						string quickLicensePath = Paths.InstallPath + "/QuickLicenseRT";

						if (!File.Exists(quickLicensePath))
						{
							RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.System, StringTable.LicenseApi_NoResponse_Error);
							SendToDump("SendMessage(Exception): " + StringTable.LicenseApi_NoResponse_Error);
							return null;
						}

						LinuxHelper.SetFileExecutablePermission(quickLicensePath);

						using (Process process = new Process())
						{
							process.StartInfo.FileName = quickLicensePath;
							process.StartInfo.UseShellExecute = false;
							process.StartInfo.CreateNoWindow = true;

							// Without the /var/ticket folder the executable is run once with no
							// arguments and the method returns null.
							if (!Directory.Exists("/var/ticket"))
							{
								process.Start();
								process.WaitForExit();
								return null;
							}

							var ticketFile = "/var/ticket/Control.data";

							if (!File.Exists(ticketFile))
							{
								File.Create(ticketFile).Dispose();
							}

							process.StartInfo.Arguments = $"-input \"{ticketFile}\" -output \"{ticketFile}\"";
							File.WriteAllText(ticketFile, "REQUEST:" + message);
							process.Start();

							// Each run gets 10 seconds. A run that does not finish ends the whole
							// request with null, and there is no retry.
							if (!process.WaitForExit(10000))
							{
								RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.System, StringTable.LicenseApi_NoResponse_Error);
								SendToDump("SendMessage(Exception): " + StringTable.LicenseApi_NoResponse_Error);
								return null;
							}

							string text = File.ReadAllText(ticketFile);

							if (!string.IsNullOrEmpty(text))
							{
								return text.Replace("RESPONSE:", "");
							}

							// An empty reply file triggers another run with the request rewritten,
							// for up to five runs in total.
							if (++attempts == 5)
							{
								RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.System, StringTable.LicenseApi_NoResponse_Error);
								SendToDump("SendMessage(Exception): " + StringTable.LicenseApi_NoResponse_Error);
								process.WaitForExit();
								return null;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				SendToDump("SendMessage(Exception): " + ex.Message);
				Console.WriteLine("\n" + "\u001b[1;31m" + "The License validation failed due to an error: " + ex.Message + ". Please contact support for further information." + "\u001b[0m" + "\n");
			}

			return null;
		}

		/// <summary>
		/// TrialExpired, Blocked, None and every other status give false.
		/// </summary>
		public static bool CanExecuteQuamelinValroVo()
		{
			if (LicenseStatus == Status.Trial || LicenseStatus == Status.Activated || LicenseStatus == Status.Dongle || LicenseStatus == Status.FirstTrial)
				return true;

			return false;
		}
		public static void CheckLicense()
		{
			try
			{
				// A hardkey check never reads the shared ticket. A softkey check forces Location
				// back to "Shared" first, which undoes the dongle path that FieldReadAll may have
				// stored.
				if (IsHardkey)
				{
					CheckDongle();
				}
				else
				{
					Location = "Shared";

					if (CheckLicenseExists())
					{
						// Short-circuit order matters: a trial result (running or expired) ends
						// the check, then a blocked or expired code does, and only then is the
						// activation code asked for.
						if (!CheckTrial() && !CheckBlocked())
						{
							CheckTicket();
						}
					}
					else
					{
						LicenseStatus = Status.None;
					}
				}

				// Only reached when no exception escaped. The empty catch leaves _LicenseChecked
				// false and skips the event, which is what makes CheckLicenseWaiting retry.
				_LicenseChecked = true;

				if (CheckLicenseFinalizeEvent != null)
				{
					CheckLicenseFinalizeEvent();
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Checks only that "&lt;Product&gt;.Ticket" exists in the shared folder or in the folder
		/// held by Location.
		/// </summary>
		public static bool CheckLicenseExists()
		{
			var basePath = "";
			if (Location == "Shared")
			{
				basePath = GetSharedLocation();
			}
			else
			{
				basePath = Location;
			}

			return File.Exists(Path.Combine(basePath, Product + ".Ticket"));
		}
		public static async void CheckLicenseAsync()
		{
			await Task.Run(() => CheckLicenseWaiting());
		}
		/// <summary>
		/// Repeats CheckLicense until one run reaches the end without an exception, allowing up to
		/// 60 seconds for each run before starting another.
		/// </summary>
		public static void CheckLicenseWaiting()
		{
			_LicenseChecked = false;

			while(true)
			{
				if(_LicenseChecked)
				{
					break;
				}

				Task.Run(() => CheckLicense()).Wait(60000);
			}
		}
		/// <summary>
		/// Any reply other than null or "0" counts as activated. Otherwise LicenseStatus is left
		/// unchanged.
		/// </summary>
		public static bool CheckTicket()
		{
			string result = SendMessage("GetActivationCode" + ";" + Location + ";" + Product + ";" + ProductKey);

			if (result != null && result != "0")
			{
				LicenseStatus = Status.Activated;
				return true;
			}

			return false;
		}
		public static bool CheckDongle()
		{
			// With no dongle found, the method returns false without touching LicenseStatus.
			if (DonglePath == null || DonglePath.Contains(DongleNotFound))
			{
				return false;
			}

			// Set before the comparison, so a dongle whose ticket signature does not match ends as
			// DongleWithoutLicense.
			LicenseStatus = Status.DongleWithoutLicense;

			if (string.IsNullOrEmpty(_DongleSignature))
			{
				_DongleSignature = GetDongleSignature();
			}

			// The signature from the dongle must equal the "DongleSignature" field stored in its
			// ticket.
			if (ReadFields().TryGetValue("DongleSignature", out var DongleSignature) && _DongleSignature == DongleSignature)
			{
				LicenseStatus = Status.Dongle;
				return true;
			}

			return false;
		}
		public static bool CheckTrial()
		{
			int day;
			DateTime serverTime;

			// The reply is discarded. The request is still sent with the current activation code
			// prefix.
			GetRequestMessage();

			var result = SendMessage("TimeRemainingGet" + ";" + Location + ";" + Product + ";" + ProductKey);

			// No reply, the value "999999999" or a non-integer reply means no trial:
			// ExpirationDate is cleared and false lets CheckLicense go on to CheckBlocked.
			if (result == null || result == "999999999" || !int.TryParse(result, out day))
			{
				ExpirationDate = null;

				return false;
			}

			// The remaining value is applied as seconds. For example "3600" gives Trial, or
			// FirstTrial for the QUAMELINValroVo ticket, expiring one hour from now. "0" or a
			// negative value gives TrialExpired with ExpirationDate at or before now.
			if (day > 0)
			{
				if (CheckReactivationFailed())
				{
					ExpirationDate = null;

					LicenseStatus = Status.TrialExpired;

					return true;
				}

				LicenseStatus = Status.Trial;

				if (Product == "QUAMELINValroVo")
				{
					LicenseStatus = Status.FirstTrial;
				}
			}
			else
			{
				LicenseStatus = Status.TrialExpired;
			}

			serverTime = DateTime.Now;

			ExpirationDate = serverTime.AddSeconds(day);

			return true;
		}
		public static bool CheckBlocked()
		{		
			var columns = GetRequestMessage().Split(";");

			// A reply needs at least twelve ";" columns. The eleventh column (index 10) holding
			// "-25" gives Blocked, and "-11" gives TrialExpired.
			if (columns.Length <= 11)
			{
				return false;
			}

			if (columns[10] == "-25")
			{
				LicenseStatus = Status.Blocked;

				return true;
			}
			else if (columns[10] == "-11")
			{
				LicenseStatus = Status.TrialExpired;

				return true;
			}
			return false;
		}
		/// <summary>
		/// Uses the same eleventh-column rule as CheckBlocked, but only the "-11" case.
		/// </summary>
		public static bool CheckReactivationFailed()
		{
			var columns = GetRequestMessage().Split(";");

			if (columns.Length <= 11 || columns[10] != "-11")
			{
				return false;
			}

			LicenseStatus = Status.TrialExpired;
			return true;
		}
		public static string GetDongleSignature()
		{
			var result = SendMessage("DongleSignature;" + DongleKey);

			return result != null ? result : "";
		}
		public static string GetDongleTicketFolder()
		{
			var result = SendMessage("DongleTicketFolder;" + DongleKey);

			return result != null ? result : "";
		}
		public static string GetDongleFolderSignature()
		{
			var result = SendMessage("DongleFolderSignature;" + DongleKey);

			return result != null ? result : "";
		}
		public static string GetRequestNumber()
		{
			var result = SendMessage("RequestNumber;");

			return result != null ? result : "";
		}
		public static string GetRequestMessage()
		{
			string complement;

			// Returns empty during SelectProduct, so column checks on the reply fail and return
			// false.
			if (_ProductLocalCache)
				return "";

			// A stored activation code is sent as the prefix "AC=<code>$" in front of the standard
			// request fields.
			complement = !string.IsNullOrEmpty(ActivationCode) ? "AC=" + ActivationCode + "$" : "";

			var result = SendMessage(complement + Location + ";" + Product + ";" + "4.0" + ";" + ProductKey + ";" + "" + ";");

			if (result != null)
				return result;

			return "";
		}
		/// <summary>
		/// The parameter hides the static ActivationCode, so that field is not updated here, and
		/// the runtime reply is ignored.
		/// </summary>
		public static void Activate(string ActivationCode)
		{
			SendMessage("AC=" + ActivationCode + "$" + Location + ";" + Product + ";" + "4.0" + ";" + ProductKey + ";" + "" + ";");
		}
		public static string Block()
		{
			string result = SendMessage("LicenseBlock" + ";" + Location + ";" + Product + ";" + ProductKey + ";" + "BlockCode");

			if (result != null)
			{
				return result;
			}
			return "";
		}

		public static string UnBlock(string UnBlockCode)
		{
			string result = null;

			// An empty unblock code sends nothing and returns an empty string.
			if (!string.IsNullOrEmpty(UnBlockCode))
			{
				result = SendMessage("LicenseUnBlock" + ";" + Location + ";" + Product + ";" + ProductKey + ";" + UnBlockCode);
			}

			return result != null ? result : "";
		}

		public static string GetSharedLocation()
		{
			var result = SendMessage("SharedTicketFolder");

			if (result != null)
			{
				return result;
			}

			return "";
		}

		public static bool ApplyExpirationCode(string ExpirationCode)
		{
			string result;

			result = SendMessage("ExpirationCode;" + Location + ";" + Product + ";" + ProductKey + ";" + ExpirationCode);

			if (result != null)
			{
				// Success is a case-insensitive match on "SUCCESS"; any other reply or null gives
				// false.
				return result.ToUpper() == "SUCCESS";
			}

			return false;
		}
		public static void FillLicenseInformations()
		{
			using (Dictionary<string, string>.Enumerator enumerator = ReadFields().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<string, string> current = enumerator.Current;
					string text;
					// Keys are upper-cased, so matching is case-insensitive. Keys not listed are
					// ignored.
					text = current.Key.ToUpper();
					
					if (text == "TYPE")
					{
						Kernel.ProjectInfo.LicenseInfo.LicenseType = current.Value;
						continue;
					}
					if(text == "SERIALNUMBER")
					{
						Kernel.ProjectInfo.LicenseInfo.LicenseSerialNumber = current.Value;
						continue;
					}
					if(text == "CLIENTS")
					{
						// Unparsable values fall back to defaults: 1 client, 150 tags and not
						// educational.
						int	numberOfViewers;
						if(int.TryParse(current.Value, out numberOfViewers))
						{
							Kernel.ProjectInfo.LicenseInfo.NumberOfViewers = numberOfViewers;
							continue;
						}
						else
						{
							Kernel.ProjectInfo.LicenseInfo.NumberOfViewers = 1;
							continue;
						}
					}
					if(text == "TAGS")
					{
						int	numberOfTags;
						if(int.TryParse(current.Value, out numberOfTags))
						{
							Kernel.ProjectInfo.LicenseInfo.NumberOfTags = numberOfTags;
							continue;
						}
						else
						{
							Kernel.ProjectInfo.LicenseInfo.NumberOfTags = 150;
							continue;
						}
					}
					if(text == "VERSION")
					{
						Kernel.ProjectInfo.LicenseInfo.LicenseVersion = current.Value;
						continue;
					}
					if(text == "EDUCATIONAL")
					{
						bool	educational;
						if(bool.TryParse(current.Value, out educational))
						{
							Kernel.ProjectInfo.LicenseInfo.Educational = educational;
							continue;
						}
						else
						{
							Kernel.ProjectInfo.LicenseInfo.Educational = false;
							continue;
						}
					}
				}
			}
		}
		public static void ReadLicenseActivationCode()
		{
			// Product is reselected first so the fields belong to the chosen ticket. The key match
			// is case-sensitive, and with no match ActivationCode keeps its previous value.
			SelectProduct();

			using (Dictionary<string, string>.Enumerator enumerator = ReadFields().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<string, string> current = enumerator.Current;
					if (current.Key == ActivationCodeString)
					{
						ActivationCode = current.Value;
						return;
					}
				}
			}
		}
		public static Dictionary<string, string> ReadFields()
		{
			return Fields;
		}
		public static string FieldReadAll()
		{
			var path = "";
			if (IsHardkey)
			{
				path = DonglePath;
				// On a hardkey, Location is overwritten with the dongle folder, so later requests
				// built from Location name that folder.
				Location = path;
			}
			else if (Location == "Shared")
			{
				path = GetSharedLocation();
			}
			else
			{
				path = Location;
			}

			if (!string.IsNullOrEmpty(path))
			{
				// The runtime is queried only when the ticket file exists; otherwise the result is
				// an empty string and Fields stays empty.
				if (File.Exists(Path.Combine(path, Product + ".Ticket")))
				{
					return SendMessage($"FieldReadAll;{Location};{Product};{ProductKey}");
				}
			}

			return "";
		}
		/// <summary>
		/// After each character it inserts a random character's code, preceded by that code's digit
		/// count, then passes the result through Crypt. For example 'x' followed by code 97 becomes
		/// "x297". Codes in the GetLetter set have two or three digits.
		/// </summary>
		public static string Encrypt(string value)
		{
			var retval = string.Empty;
			int key;
			double logp;

			for (var i = 0; i < value.Length; i++)
			{
				key = GetLetter();
				logp = Math.Floor(Math.Log10(key) + 1);
				retval = retval + value[i] + logp + key;
			}

			return new Crypt().Encrypt(retval);
		}
		public static string Decrypt(string value)
		{
			var retval = new Crypt().Decrypt(value);
			var val = string.Empty;
			var i = 0;

			while (i < retval.Length)
			{
				val = val + retval[i];

				// Reads the digit count that follows each kept character and skips that many code
				// digits. For "x297" it keeps 'x', reads 2, and moves to index 4.
				if (double.TryParse(retval[++i].ToString(), out var Num))
				{
					i = i + (int)Num;
				}

				i++;
			}

			return val;
		}
		/// <summary>
		/// A new Random is created on each call.
		/// </summary>
		public static char GetLetter()
		{
			string chars;

			chars = "$%#@!*abcdefghijklmnopqrstuvwxyz1234567890?;:ABCDEFGHIJKLMNOPQRSTUVWXYZ^&";

			var rand = new Random();

			var num = rand.Next(0, chars.Length);

			return chars[num];
		}
		public static void SendToDump(string message)
		{
			Helpers.Logger.AddExceptionToDumpFile(new Kernel.Messages.MessageData(message, "License"));
		}
		/// <summary>
		/// Windows only: it queries WMI for USB disk drives and reads each drive's serial number
		/// from Win32_PhysicalMedia by its DeviceID.
		/// </summary>
		public static string GetPenDriveInfo()
		{
			if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
			{
				var usbWin = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive WHERE InterfaceType='USB'");

				var device = usbWin.Get();

				foreach (ManagementObject drive in device)
				{
					try
					{
						// A drive whose properties cannot be read, for example a null property
						// failing on ToString, is skipped by the empty catch.
						using (ManagementObject objItemt = new ManagementObject("Win32_PhysicalMedia.Tag='" + ((System.Management.ManagementBaseObject)drive)["DeviceID"]?.ToString() + "'"))
						{
							var Caption = ((System.Management.ManagementBaseObject)drive)["Caption"].ToString();
							var Description = ((System.Management.ManagementBaseObject)drive)["Description"].ToString();
							var DeviceID = ((System.Management.ManagementBaseObject)drive)["DeviceID"].ToString();
							var Manufacturer = ((System.Management.ManagementBaseObject)drive)["Manufacturer"].ToString();
							var Name = ((System.Management.ManagementBaseObject)drive)["Name"].ToString();
							var PNPDeviceID = ((System.Management.ManagementBaseObject)drive)["PNPDeviceID"].ToString();
							var SerialNumber = ((System.Management.ManagementBaseObject)objItemt)["SerialNumber"].ToString();

							string info = $"Usb Info:\n"
								+ $"\tVendor: {Caption}\n"
								+ $"\tDescription: {Description}\n"
								+ $"\tDeviceID: {DeviceID}\n"
								+ $"\tManufacturer: {Manufacturer}\n"
								+ $"\tName: {Name}\n"
								+ $"\tPNPDeviceID: {PNPDeviceID}\n"
								+ $"\tSerialNumber: {SerialNumber}";

							SendToDump(info);

							// Only the first readable drive is reported. With none, or on another
							// platform, the result is an empty string.
							return info;
						}
					}
					catch { }
				}
			}

			return "";
		}		
		public static bool CheckLicenseVersion()
		{
			return CheckLicenseVersion(ProjectInfo.LicenseInfo.LicenseVersion);
		}
		public static bool CheckLicenseVersion(string version)
		{
			 var value = version;

			// "4.0.X.Y" passes outright for Trial and FirstTrial. Otherwise it is compared as
			// 4.0.0.0.
			if (value == "4.0.X.Y")
			{
				if (LicenseStatus == Status.Trial)
				{
					return true;
				}

				if (LicenseStatus == Status.FirstTrial)
				{
					return true;
				}

				value = "4.0.0.0";
			}

			// System.Version throws on a null or badly formed string, and the exception propagates
			// to the caller.
			var lic = new System.Version(value);

			var soft = new System.Version(ConfigSuite.Configuration.Version.treatBetaVersion(ConfigSuite.Configuration.Version.PhiSuiteVersion));

			if (lic.Major > soft.Major)
			{
				return true;
			}

			// Only major and minor numbers count. For example license 4.2 against software 4.1.3
			// gives true, 3.9 against 4.0 gives false, and 5.0 against 4.9 gives true.
			if (lic.Major == soft.Major)
			{
				return lic.Minor >= soft.Minor;
			}

			return false;
		}
	}
}
