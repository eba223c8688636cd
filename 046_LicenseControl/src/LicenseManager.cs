/*
 * Decides whether the runtime may start by checking, in a fixed order, for a hardware key, a block
 * marker, a trial record or an encrypted license.lic file. The loaded license is kept in the
 * shared static _licenseInfo and copied into Kernel.ProjectInfo.LicenseInfo and LicenseApi for the
 * rest of the program. Each check writes a LicenseApi.Status value. Trial data lives in its own
 * encrypted file as six '|'-separated fields. A block file holds an encrypted short hash of the
 * machine identifier. File access is serialized through one shared lock object.
 */
namespace LicenseControl;

using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Kernel;
using Kernel.License;
using ConfigSuite;
using Kernel.Helpers;

public class LicenseManager
{
    /// <summary>
    /// Shared, mutable state for all members. CanRunTrial replaces it with a trial record, and
    /// CheckLicenseLicExists replaces it with the decrypted license.lic, which can set it to null.
    /// </summary>
    public static LicenseInfo _licenseInfo;
    public const string fileLicenseInfoName = "BFCD4EF5E5AD83DC";
    public const string fileLicenseBlockedName = "3FC844A658135741";
    public static string licenseLicPath;
    static string blockedFilePath;
    static string trialInfoFilePath;
    /// <summary>
    /// Cleared by CheckLicenseWaiting and set by every exit path of CanRunValroVoRuntime, including
    /// its finally block, so one finished run ends the waiting loop.
    /// </summary>
    static bool checkCompleted;
    /// <summary>
    /// The lock is reentrant for the same thread, so CanRunValroVoRuntime can hold it while
    /// CheckBlocked and SaveInfoToFile take it again.
    /// </summary>
    readonly static System.Object fileLock;

    static LicenseManager()
    {
        _licenseInfo = new LicenseInfo();
        licenseLicPath = Path.Combine(Paths.InstallPath, "license.lic");
        blockedFilePath = Path.Combine("/etc/.licenses", fileLicenseBlockedName);
        trialInfoFilePath = Path.Combine("/etc/.licenses", fileLicenseInfoName);
        checkCompleted = false;
        fileLock = new();
    }

    /// <summary>
    /// Runs the license.lic checks in order: file present, last start time, machine match, expiry,
    /// generation date, version. The first failure prints its status code and returns false. The
    /// version argument is not used by these checks. When the stored last start time is missing or
    /// not in the past, this returns Invalid without restamping it, so that record stays unchanged.
    /// Every later failure and the success path save the current time as the last start.
    /// </summary>
    public static bool CanRunValroVoLicenseLic(string version)
    {
        LicenseApi.LicenseStatus = LicenseApi.Status.None;

        if (!CheckLicenseLicExists())
        {
            Console.WriteLine("license: status code: 0x1A3B4C.");
            LicenseApi.LicenseStatus = LicenseApi.Status.None;
            return false;
        }

        // Runs before the date checks, so the loaded license must carry an ExpirationDate, because
        // InitKernelLicenseInfo reads its Value.
        InitKernelLicenseInfo();

        if (!CheckLastStartedRuntimeDate())
        {
            Console.WriteLine("license: status code: 0x2D6E7F.");
            LicenseApi.LicenseStatus = LicenseApi.Status.Invalid;
            return false;
        }

        if (!CheckRequestNumberId())
        {
            Console.WriteLine("license: status code: 0x3A9B2C.");
            UpdateLastStartedRuntimeDate();
            LicenseApi.LicenseStatus = LicenseApi.Status.Invalid;
            return false;
        }

        if (!CheckExpirationDate())
        {
            Console.WriteLine("license: status code: 0x4F0C8A.");
            UpdateLastStartedRuntimeDate();
            LicenseApi.LicenseStatus = LicenseApi.Status.None;
            return false;
        }

        if (!CheckLicenseLicGeneratedDate())
        {
            Console.WriteLine("license: status code: 0x5DE1F2.");
            UpdateLastStartedRuntimeDate();
            LicenseApi.LicenseStatus = LicenseApi.Status.Invalid;
            return false;
        }

        if (!CheckValroVoVersion())
        {
            Console.WriteLine("license: status code: 0x6C4D5E.");
            UpdateLastStartedRuntimeDate();
            LicenseApi.LicenseStatus = LicenseApi.Status.Invalid;
            return false;
        }

        UpdateLastStartedRuntimeDate();
        if (_licenseInfo.IsTrial)
        {
            LicenseApi.LicenseStatus = LicenseApi.Status.Trial;
            return true;
        }

        LicenseApi.LicenseStatus = LicenseApi.Status.Activated;
        return true;
    }

    /// <summary>
    /// Requires both license.lic and the trial file. If license.lic exists alone, it is treated as
    /// absent.
    /// </summary>
    public static bool CheckLicenseLicExists()
    {
        if (File.Exists(licenseLicPath) && File.Exists(trialInfoFilePath))
        {
            _licenseInfo = LicenseControl.ReadAndDecryptLicenseInfo(licenseLicPath);
            return _licenseInfo is not null;
        }

        return false;
    }

    /// <summary>
    /// Returns false when the date is missing, and otherwise true only when it is strictly earlier
    /// than the current UTC time.
    /// </summary>
    public static bool CheckLicenseLicGeneratedDate()
    {
        var licenseGeneratedDate = _licenseInfo.LicenseGeneratedDate;
        var date = DateTime.UtcNow;

        if (!licenseGeneratedDate.HasValue)
        {
            return false;
        }

        return licenseGeneratedDate.GetValueOrDefault() < date
            ? true : false;
    }

    /// <summary>
    /// Same rule as the generation date: a missing value or one that is not before now fails.
    /// </summary>
    public static bool CheckLastStartedRuntimeDate()
    {
        var lastRuntimeStartedTime = _licenseInfo.LastRuntimeStartedTime;
        var date = DateTime.UtcNow;

        if (!lastRuntimeStartedTime.HasValue)
        {
            return false;
        }

        return lastRuntimeStartedTime.GetValueOrDefault() < date
            ? true : false;
    }

    /// <summary>
    /// Passes only for a present expiration strictly later than now, so a license expiring exactly
    /// now has already failed.
    /// </summary>
    public static bool CheckExpirationDate()
    {
        var expirationDate = _licenseInfo.ExpirationDate;
        var date = DateTime.UtcNow;

        if (!expirationDate.HasValue)
        {
            return false;
        }

        return expirationDate.GetValueOrDefault() > date
            ? true : false;
    }

    /// <summary>
    /// Compares the stored request number with this machine's identifier, ignoring surrounding
    /// whitespace, with a case-sensitive match.
    /// </summary>
    public static bool CheckRequestNumberId()
    {
        var requestNumberId = _licenseInfo.LicenseRequestNumber;

        if (requestNumberId is null)
        {
            return false;
        }

        return requestNumberId.Trim() != LicenseControl.GetMachineIdentifier().Trim()
            ? false : true;
    }

    public static void UpdateLastStartedRuntimeDate()
    {
        _licenseInfo.LastRuntimeStartedTime = DateTime.UtcNow;
        LicenseControl.SaveLicenseToFile(licenseLicPath, _licenseInfo);
    }

    /// <summary>
    /// Sets the expiry 30 days after the given date and saves it to license.lic, not to the trial
    /// file. For example, a date of day 0 gives an expiry of day 30.
    /// </summary>
    public static void SetExpirationDateTrial(DateTime date)
    {
        _licenseInfo.ExpirationDate = date.AddDays(30);
        LicenseControl.SaveLicenseToFile(licenseLicPath, _licenseInfo);
    }

    public static void UpdateLicenseRequestNumber(string requestNumber)
    {
        _licenseInfo.LicenseRequestNumber = requestNumber;
        LicenseControl.SaveLicenseToFile(licenseLicPath, _licenseInfo);
    }

    /// <summary>
    /// Creates the hidden license directory with random files only when the directory is absent. It
    /// seeds the trial record only when that file is missing or empty, so an existing trial is
    /// never reset. Errors are swallowed.
    /// </summary>
    public static void WriteFirstLicenseTrial()
    {
        try
        {
            lock (fileLock)
            {
                if (!Directory.Exists("/etc/.licenses"))
                {
                    Directory.CreateDirectory("/etc/.licenses");
                    File.SetAttributes("/etc/.licenses",
                                       File.GetAttributes("/etc/.licenses") | FileAttributes.Hidden);
                    LicenseControl.CreateRandomFiles("/etc/.licenses");
                }

                if (!File.Exists(trialInfoFilePath) || string.IsNullOrEmpty(File.ReadAllText(trialInfoFilePath)))
                {
                    // The file must exist first, because SaveInfoToFile returns without writing
                    // when it does not.
                    File.Create(trialInfoFilePath).Close();
                    var date = DateTime.UtcNow;
                    var date2 = date.AddDays(30);

                    // The first trial record starts and is last started now, expires 30 days
                    // later, is not bought, and allows 64000 tags and 32 clients.
                    SaveInfoToFile(date, date, date2, false, 64000, 32);
                }
            }
        }

        catch
        {
        }
    }

    /// <summary>
    /// Priority order: a hardware key skips every file check, then a block marker wins. Next, the
    /// trial path is used only when license.lic is missing but the trial file exists. Any other
    /// case goes to the license.lic checks. An exception sets the status to Invalid and returns
    /// false.
    /// </summary>
    public static bool CanRunValroVoRuntime()
    {
        try
        {
            lock (fileLock)
            {
                if (LicenseApi.IsHardkey)
                {
                    var hardkeyResult = CanRunHardkey();
                    checkCompleted = true;
                    return hardkeyResult;
                }

                if (CheckBlocked())
                {
                    LicenseApi.LicenseStatus = LicenseApi.Status.Blocked;
                    checkCompleted = true;
                    return false;
                }

                if (!File.Exists(licenseLicPath) && File.Exists(trialInfoFilePath))
                {
                    var trialResult = CanRunTrial();
                    checkCompleted = true;
                    return trialResult;
                }

                var result = CanRunValroVoLicenseLic(Configuration.Version.PhiSuiteVersion);
                checkCompleted = true;
                return result;
            }
        }

        catch
        {
            LicenseApi.LicenseStatus = LicenseApi.Status.Invalid;
        }

        finally
        {
            checkCompleted = true;
        }

        return false;
    }

    /// <summary>
    /// Parses the decrypted trial fields in SaveInfoToFile order: start date, last start, expiry,
    /// bought flag, tag count, client count. Fewer than six fields or an unparsable value throws to
    /// the caller. The status is set to Trial early and overwritten on failure.
    /// </summary>
    static bool CanRunTrial()
    {
        var decryptText = LicenseApi.Decrypt(File.ReadAllText(trialInfoFilePath));
        if (string.IsNullOrEmpty(decryptText))
        {
            return false;
        }

        var array = decryptText.Split('|');

        if (array.Length == 0)
        {
            return false;
        }

        var date = Convert.ToDateTime(array[0]);
        var lastStartedRuntimeDate = Convert.ToDateTime(array[1]);
        var expirationDate = Convert.ToDateTime(array[2]);
        var isBought = Convert.ToBoolean(array[3]);
        var licensedAmount = Convert.ToInt32(array[4]);
        var licensedClients = Convert.ToInt32(array[5]);
        _licenseInfo = new LicenseInfo()
        {
            NumberOfTags = licensedAmount,
            NumberOfClients = licensedClients,
            LicenseType = "RT",
            IsTrial = true,
            ExpirationDate = expirationDate,
            LicenseSerialNumber = "TRIAL",
            LicenseVersion = "TRIAL"
        };
        InitKernelLicenseInfo();
        LicenseApi.LicenseStatus = LicenseApi.Status.Trial;

        // A bought or expired trial is rewritten as bought with 4000 tags and 0 clients, so later
        // runs also land here and return None.
        if (isBought || expirationDate <= DateTime.UtcNow)
        {
            SaveInfoToFile(date, lastStartedRuntimeDate, expirationDate, true, 4000, 0);
            LicenseApi.LicenseStatus = LicenseApi.Status.None;
            return false;
        }

        // Any recorded start or last-start time later than the current clock makes the trial
        // Invalid. On success, the last start is restamped to now.
        if (date < DateTime.UtcNow && lastStartedRuntimeDate < DateTime.UtcNow && expirationDate > DateTime.UtcNow)
        {
            SaveInfoToFile(date, DateTime.UtcNow, expirationDate, isBought, licensedAmount, licensedClients);
            return true;
        }

        LicenseApi.LicenseStatus = LicenseApi.Status.Invalid;
        return false;
    }

    /// <summary>
    /// Each pass starts a check and waits up to 60 seconds for it. If it has not finished, another
    /// check is started on the next pass while the first keeps running.
    /// </summary>
    public static void CheckLicenseWaiting()
    {
        checkCompleted = false;

        while (true)
        {
            if (checkCompleted)
            {
                return;
            }

            Task.Run(() => CanRunValroVoRuntime()).Wait(60_000);
        }
    }

    /// <summary>
    /// Needs a non-null _licenseInfo with an ExpirationDate value; otherwise the Value reads throw.
    /// </summary>
    public static void InitKernelLicenseInfo()
    {
        Kernel.ProjectInfo.LicenseInfo.NumberOfTags = _licenseInfo.NumberOfTags;
        Kernel.ProjectInfo.LicenseInfo.NumberOfViewers = _licenseInfo.NumberOfClients;
        Kernel.ProjectInfo.LicenseInfo.LicenseExpirationDate = _licenseInfo.ExpirationDate.Value;
        LicenseApi.ExpirationDate = _licenseInfo.ExpirationDate.Value;
        LicenseApi.IsTrial = _licenseInfo.IsTrial;
        Kernel.ProjectInfo.LicenseInfo.LicenseSerialNumber = _licenseInfo.LicenseSerialNumber;
        Kernel.ProjectInfo.LicenseInfo.LicenseType = _licenseInfo.LicenseType;
        Kernel.ProjectInfo.LicenseInfo.LicenseVersion = RemoveSuffix(_licenseInfo.LicenseVersion);
        Kernel.ProjectInfo.LicenseInfo.Educational = _licenseInfo.IsEducational;
    }

    /// <summary>
    /// Writes the six fields encrypted as one '|'-joined string with dates in "yyyy-MM-dd HH:mm:ss"
    /// form, which CanRunTrial reads back. It writes only to an existing trial file and swallows
    /// errors.
    /// </summary>
    static void SaveInfoToFile(DateTime date, DateTime lastStartedRuntimeDate, DateTime expirationDate, bool isBought, int licensedAmount,
                                               int licensedClients)
    {
        try
        {
            lock (fileLock)
            {
                if (!File.Exists(trialInfoFilePath))
                {
                    return;
                }

                string[] array =
                {
                    date.ToString("yyyy-MM-dd HH:mm:ss"),
                    lastStartedRuntimeDate.ToString("yyyy-MM-dd HH:mm:ss"),
                    expirationDate.ToString("yyyy-MM-dd HH:mm:ss"),
                    isBought.ToString(),
                    licensedAmount.ToString(),
                    licensedClients.ToString()
                };
                var text = LicenseApi.Encrypt(string.Join("|", array));
                File.WriteAllText(trialInfoFilePath, text);
            }
        }

        catch
        {
        }
    }

    /// <summary>
    /// Reads the version already copied into Kernel.ProjectInfo, so InitKernelLicenseInfo must run
    /// first. A "TRIAL" version in any case skips the LicenseApi check.
    /// </summary>
    public static bool CheckValroVoVersion()
    {
        if (Kernel.ProjectInfo.LicenseInfo.LicenseVersion.Equals("TRIAL", StringComparison.InvariantCultureIgnoreCase))
        {
            return true;
        }

        return LicenseApi.CheckLicenseVersion();
    }

    static bool CanRunHardkey()
    {
        Dongle.ValidateDongleLicense();
        return true;
    }

    /// <summary>
    /// Blocked only when the marker file exists and its decrypted text equals this machine's code,
    /// ignoring case. Read or decrypt errors count as not blocked.
    /// </summary>
    public static bool CheckBlocked()
    {
        try
        {
            lock (fileLock)
            {
                if (File.Exists(blockedFilePath) &&
                    LicenseApi.Decrypt(File.ReadAllText(blockedFilePath)).Equals(GetComputerCode(), StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
        }

        catch
        {
        }

        return false;
    }

    /// <summary>
    /// Hashes the trimmed machine identifier with SHA-256, writes it as uppercase hex without
    /// dashes and keeps the first 10 characters, which are the first 5 bytes. For example, bytes AB
    /// 01 C2 03 D4 ... give "AB01C203D4". On error it returns an empty string.
    /// </summary>
    static string GetComputerCode()
    {
        try
        {
            var text = LicenseControl.GetMachineIdentifier().Trim();
            using var sHA = SHA256.Create();
            var bytes = Encoding.UTF8.GetBytes(text);

            return BitConverter.ToString(sHA.ComputeHash(bytes)).Replace("-", "").Substring(0, 10);
        }

        catch
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Overwrites any existing marker with the encrypted code and returns the plain code, or an
    /// empty string on error.
    /// </summary>
    public static string BlockComputer()
    {
        try
        {
            var computerCode = GetComputerCode();

            lock (fileLock)
            {
                if (!File.Exists(blockedFilePath))
                {
                    File.Create(blockedFilePath).Close();
                }

                File.WriteAllText(blockedFilePath, LicenseApi.Encrypt(computerCode));
            }

            return computerCode;
        }

        catch
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Expects the form "code;word". The word must equal "QUAMELIN" ignoring case, and the code
    /// must match the stored blocked code ignoring case; only then is the marker deleted. Input
    /// without a ';' throws inside the try and changes nothing.
    /// </summary>
    public static void UnblockComputer(string unblockCode)
    {
        try
        {
            var blockedCode = LicenseApi.Decrypt(File.ReadAllText(blockedFilePath));

            var strArray = unblockCode.Split(";");
            var cleanText = strArray[0];
            var codeText = strArray[1];

            if (!codeText.Equals("QUAMELIN", StringComparison.OrdinalIgnoreCase) ||
                !blockedCode.Equals(cleanText, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            File.Delete(blockedFilePath);
        }

        catch
        {
        }
    }

    /// <summary>
    /// Removes everything from the first '-' to the end. For example, "2.1-beta-3" becomes "2.1",
    /// and a version without a dash is unchanged.
    /// </summary>
    static string RemoveSuffix(string version)
    {
        return Regex.Replace(version, "-.*$", "");
    }
}
