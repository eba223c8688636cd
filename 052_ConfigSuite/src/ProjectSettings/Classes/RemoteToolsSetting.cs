/*
 * Holds the host, port, login and file-path settings for remote tool operations as string fields
 * that a DataContract serializer reads and writes under fixed member names. The public properties
 * only pass values to and from these fields. Every field starts as an empty string except the
 * port, which defaults to the text form of a configured port number, and the upload local path,
 * which starts null.
 */
using System.Runtime.Serialization;

namespace ConfigSuite.ProjectSettings.Classes
{
    /// <summary>
    /// Saved data is matched against this contract name and namespace, so changing either stops
    /// earlier saved settings from being read back.
    /// </summary>
    [DataContract(Name = "RemoteToolsSetting", Namespace = "ConfigSuite.Classes")]
    public class RemoteToolsSetting
    {
        /// <summary>
        /// DataContractSerializer does not run field initializers when it creates an object, so a
        /// member missing from saved data stays null rather than "".
        /// </summary>
        [DataMember(Name = "TargetHost")]
        private string _targetHost = "";

        [DataMember(Name = "TargetPort")]
        private string _targetPort = Configuration.ValroVoPorts.RemoteToolsPort.ToString();

        [DataMember(Name = "TargetUser")]
        private string _targetUser = "";

        [DataMember(Name = "TargetPassword")]
        private string _targetPassword = "";

        [DataMember(Name = "InstallLogPath")]
        private string _installLogPath = "";

        [DataMember(Name = "UploadLocalPath")]
        private string _uploadLocalPath;
        /// <summary>
        /// An attribute binds to the next declaration even across a blank line, so this name
        /// belongs to _uploadTargetPath.
        /// </summary>
        [DataMember(Name = "UploadTargetPath")]

        private string _uploadTargetPath = "";
        [DataMember(Name = "RedundancyTargetProjectPath")]
        private string _redundancyTargetProjectPath = "";
        [DataMember(Name = "RedundancyTargetLoggerPath")]
        private string _redundancyTargetLoggerPath = "";
        [DataMember(Name = "UploadSendFilesPath")]
        private string _uploadSendFilesPath = "";

        [DataMember(Name = "DownloadLocalPath")]
        private string _downloadLocalPath = "";

        [DataMember(Name = "DownloadTargetPath")]
        private string _downloadTargetPath = "";

        [DataMember(Name = "DownloadGetFilesPath")]
        private string _downloadGetFilesPath = "";

        /// <summary>
        /// The properties add no checks, so a null or any other string is stored as given.
        /// </summary>
        public string TargetHost { get => _targetHost; set => _targetHost = value; }
        public string TargetPort { get => _targetPort; set => _targetPort = value; }
        public string TargetUser { get => _targetUser; set => _targetUser = value; }
        public string TargetPassword { get => _targetPassword; set => _targetPassword = value; }
        public string InstallLogPath { get => _installLogPath; set => _installLogPath = value; }
        public string UploadLocalPath { get => _uploadLocalPath; set => _uploadLocalPath = value; }
        public string UploadTargetPath { get => _uploadTargetPath; set => _uploadTargetPath = value; }
        public string UploadSendFilesPath { get => _uploadSendFilesPath; set => _uploadSendFilesPath = value; }
        public string DownloadLocalPath { get => _downloadLocalPath; set => _downloadLocalPath = value; }
        public string DownloadTargetPath { get => _downloadTargetPath; set => _downloadTargetPath = value; }
        public string DownloadGetFilesPath { get => _downloadGetFilesPath; set => _downloadGetFilesPath = value; }
        public string RedundancyTargetProjectPath { get => _redundancyTargetProjectPath; set => _redundancyTargetProjectPath = value; }
        public string RedundancyTargetLoggerPath { get => _redundancyTargetLoggerPath; set => _redundancyTargetLoggerPath = value; }
    }
}
