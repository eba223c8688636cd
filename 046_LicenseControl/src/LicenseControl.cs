/*
 * Gets a machine identifier by running cat on /etc/machine-id and falls back to the DMI product
 * UUID when that read comes back empty. License records are serialized to JSON with
 * System.Text.Json, encrypted through LicenseApi and written to a file. Reading them back decrypts
 * and deserializes with Newtonsoft.Json, returning null instead of throwing. GenerateLicenseLic
 * copies a decrypted license code into the record before saving it. CreateRandomFiles fills a
 * directory with twelve encrypted files that have random hex names and time-based contents.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.Json;
using Kernel.License;
using Newtonsoft.Json;
using ConfigSuite;
using LicenseControl;

namespace LicenseControl
{
    public class LicenseControl
    {
        public static string GetMachineIdentifier()
        {
            // GetIdentifierSource returns an empty string on any exception, so a failed read and
            // an empty file both lead to the fallback path; if both are empty, the caller gets an
            // empty string.
            string source = GetIdentifierSource("/etc/machine-id");
            if (string.IsNullOrEmpty(source))
            {
                source = GetIdentifierSource("/sys/class/dmi/id/product_uuid");
            }

            return source;
        }

        public static string GetIdentifierSource(string path)
        {
            string content;

            try
            {
                using var process = new Process();
                process.StartInfo.FileName = "cat";
                process.StartInfo.ArgumentList.Add(path);
                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.UseShellExecute = false;

                process.Start();

                // Standard output is read to the end before WaitForExit, so the child process
                // cannot block on a full pipe while this method waits for it to exit.
                using var reader = process.StandardOutput;
                content = reader.ReadToEnd().Trim();
                process.WaitForExit();

                return content;
            }
            catch (Exception ex)
            {
                // Failures are only logged to the console; the empty string returned below is what
                // callers check.
                Console.WriteLine($"Error reading ID from '{path}': {ex.Message}");
            }
            return string.Empty;
        }

        public static string DecryptAndReadLicenseCode(string sFilePath)
        {
            // A null, empty or missing path yields an empty string rather than an exception, and
            // GenerateLicenseLic stores that empty value as the request number.
            if (!string.IsNullOrEmpty(sFilePath) && File.Exists(sFilePath))
            {
                return LicenseApi.Decrypt(File.ReadAllText(sFilePath));
            }
            return string.Empty;
        }

        public static void GenerateLicenseLic(LicenseInfo oLicenseInfo, string sLicenselicPath, string sLicensecodePath)
        {
            string? sLicenseCode = DecryptAndReadLicenseCode(sLicensecodePath);
            oLicenseInfo.LicenseRequestNumber = sLicenseCode;
            SaveLicenseToFile(sLicenselicPath, oLicenseInfo);
        }

        public static void SaveLicenseToFile(string sFilePath, LicenseInfo licenseInfo)
        {
            // Any serialization, encryption or IO exception is swallowed, so callers cannot tell
            // whether the file was written.
            try
            {
                string json = System.Text.Json.JsonSerializer.Serialize(licenseInfo);
                string encryptedData = LicenseApi.Encrypt(json);

                if (File.Exists(sFilePath))
                {
                    File.Delete(sFilePath);
                }
                File.WriteAllText(sFilePath, encryptedData);
            }
            catch
            {
            }
        }

        public static LicenseInfo? ReadAndDecryptLicenseInfo(string sLicenseLicPath)
        {
            try
            {
                // A missing file, an empty decryption result or any exception all produce null.
                if (File.Exists(sLicenseLicPath))
                {
                    string json = LicenseApi.Decrypt(File.ReadAllText(sLicenseLicPath));
                    if (!string.IsNullOrEmpty(json))
                    {
                        LicenseInfo? licenseInfo = JsonConvert.DeserializeObject<LicenseInfo>(json);
                        return licenseInfo;
                    }
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        public static void CreateRandomFiles(string directory)
        {
            // Creates exactly twelve files per call; an existing file is never overwritten because
            // of the name check below.
            for (int fileIndex = 0; fileIndex < 12; fileIndex++)
            {
                string fileName = GenerateRandomFileName();

                // Draws a new name while the candidate equals any of three reserved names.
                while (fileName == "3FC844A658135741" || fileName == "BFCD4EF5E5AD83DC" || fileName == "9872726E944DD37B")
                {
                    fileName = GenerateRandomFileName();
                }

                string filePath = Path.Combine(directory, fileName);

                // Keeps drawing until the combined path does not already exist in the directory.
                while (File.Exists(filePath))
                {
                    fileName = GenerateRandomFileName();
                    filePath = Path.Combine(directory, fileName);
                }

                File.Create(filePath).Close();

                string randomContent = GenerateRandomFileContent();
                File.WriteAllText(filePath, LicenseApi.Encrypt(randomContent));
            }
        }

        private static string GenerateRandomFileContent()
        {
            DateTime timeSource = DateTime.UtcNow;

            // DateTime.ToString uses the current culture's format, so this text varies by locale.
            string content = timeSource.ToString();
            string suffix = GenerateRandomString();

            return $"{content}|{suffix}";
        }

        private static string GenerateRandomString()
        {
            Random random = new Random();
            StringBuilder sb = new StringBuilder();

            // Appends five values from 0 to 999, each followed by a bar, for example
            // "12|845|3|999|70|".
            for (int i = 0; i < 5; i++)
            {
                sb.Append(random.Next(1000));
                sb.Append("|");
            }

            return sb.ToString();
        }

        private static string GenerateRandomFileName()
        {
            Random random = new Random();
            char[] fileNameChars = new char[16];

            for (int i = 0; i < fileNameChars.Length; i++)
            {
                // Each of the 16 positions takes one of 16 hex digits, giving 16^16 possible
                // names.
                fileNameChars[i] = "0123456789ABCDEF"[random.Next("0123456789ABCDEF".Length)];
            }

            return new string(fileNameChars);
        }
    }
}
