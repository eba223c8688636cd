/*
 * Static methods here call a server-side helpers gRPC service through one lazily created client
 * and return paths, license, redundancy, runtime OS, time zone, email and WhatsApp settings, and
 * the result of saving the retentive file. Most unary calls set a deadline (2500 ms for the
 * connection probe, 60000 ms for most others, none for the email and WhatsApp calls), catch every
 * exception, log it and return a fallback value of null, false, true or -1. The shared static
 * client field is built on first use of Client; Close, a GetRedundancyInfo failure and a failed
 * settings stream set it back to null so the next access builds a new client.
 * CheckProjectSettingsChanged keeps a server stream open and rewrites and reloads the project
 * settings file for each message. CloseCheckProjectSettingsChanged ends that stream by cancelling
 * its token source.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Google.Protobuf.Collections;
using Grpc.Core;
using GrpcProto;
using GrpcProto.Protos;
using Kernel.Helpers;
using Logger = Kernel.Helpers.Logger;
using Kernel.Messages;
using Kernel.Security;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace Kernel.Clients
{
    /// <summary>
    /// Wrapper class for GRPC services
    /// </summary>
    public class HelpersServiceClients
    {
        /// <summary>
        /// Services client which calls server-side helpers related gRPC
        /// </summary>
        private static GrpcProto.Protos.Helpers.HelpersClient client;

        /// <summary>
        /// Client
        /// </summary>
        public static GrpcProto.Protos.Helpers.HelpersClient Client
        {
            get
            {
                // Built only while the field is null, with a channel from
                // GrpcCertificateHelper.CreateGrpcChannel(false); after any code path clears the
                // field, the next access creates a new client and channel.
                if (client == null)
                {
                    client = new GrpcProto.Protos.Helpers.HelpersClient(GrpcCertificateHelper.CreateGrpcChannel(false));
                }

                return client;
            }
        }

        /// <summary>
        /// Close GRPC channel
        /// </summary>
        public static void Close()
        {
            // Only drops the cached reference; the next use of Client creates a new client rather
            // than reusing this one.
            if (client != null)
            {
                client = null;
            }
        }

        /// <summary>
        /// True if designer and runtime services connection exists
        /// </summary>
        public static bool HasRuntimeConnection()
        {
            try
            {
                // The deadline is now plus 2500 ms, so the probe gives up after two and a half
                // seconds with DeadlineExceeded instead of waiting like the 60000 ms calls below.
                return Client.HasRuntimeConnection(new HasRuntimeConnectionRequest() { }, deadline: DateTime.UtcNow.AddMilliseconds(2500)).HasConnection;
            }
            catch (Exception e)
            {
                // The as cast yields null for exceptions that are not RpcException, so rpce ==
                // null marks local failures such as channel creation errors.
                RpcException rpce = e as RpcException;
                if (rpce != null && rpce.StatusCode == StatusCode.DeadlineExceeded)
                {
                    // Requsted client method timeout reached but response is not received from server yet.
                    // This should not be considered as critical error because server might still have return or might return response after reaching specified deadline.
                    // However after deadline request is cancelled and server might throw exception.
                    // To overcome this problem specify longer deadline or use CancellationToken to cancel the request manually.
                    // https://docs.microsoft.com/ru-RU/aspnet/core/grpc/deadlines-cancellation

                    return false;
                }
                else if (rpce == null || rpce.StatusCode == StatusCode.Unavailable) // When there is no service connection, sometimes -1 is wrongly thrown with 'Unavailable' message
                {
                    // Non-RPC exceptions and Unavailable are treated as simply having no
                    // connection and return false without logging.
                    return false;
                }
                else
                {
                    // Only RPC status codes other than DeadlineExceeded and Unavailable reach the
                    // log; execution then falls through to the final return false.
                    Logger.Log(LogLevel.MessageSeverity.Error, e, "HelpersServiceClients.HasRuntimeConnetcion"); 
                }
            }

            return false;
        }

        /// <summary>
        /// Get Install Path of workbench
        /// </summary>
        public static string GetInstallPath()
        {
            try
            {
                // Deadline is now plus 60000 ms (one minute); any failure is logged and the method
                // returns null, so callers must handle a null path.
                return Client.GetInstallPath(new GetInstallPathRequest { }, deadline: DateTime.UtcNow.AddMilliseconds(60000)).InstallPath;
            }
            catch (Exception e)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, e, "HelpersServiceClients.GetInstallPath");
            }

            return null;
        }

        /// <summary>
        /// Get application path
        /// </summary>
        public static string GetAppPath()
        {
            try
            {
                // Same pattern as GetInstallPath: one-minute deadline, null after a logged
                // failure.
                return Client.GetAppPath(new GetAppPathRequest { }, deadline: DateTime.UtcNow.AddMilliseconds(60000)).AppPath;
            }
            catch (Exception e)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, e, "HelpersServiceClients.GetAppPath");
            }

            return null;
        }

        /// <summary>
        /// Get project path
        /// </summary>
        public static string GetProjectPath()
        {
            try
            {
                // Same pattern: one-minute deadline, null after a logged failure.
                return Client.GetProjectPath(new GetProjectPathRequest { }, deadline: DateTime.UtcNow.AddMilliseconds(60000)).ProjectPath;
            }
            catch (Exception e)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, e, "HelpersServiceClients.GetProjectPath");
            }

            return null;
        }

        /// <summary>
        /// Get project file name
        /// </summary>
        public static string GetProjectFile()
        {
            try
            {
                // Returns the project file name from the reply, or null after a logged failure.
                return Client.GetProjectFile(new GetProjectFileRequest { }, deadline: DateTime.UtcNow.AddMilliseconds(60000)).ProjectFile;
            }
            catch (Exception e)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, e, "HelpersServiceClients.GetProjectFile");
            }

            return null;
        }

        /// <summary>
        /// Get redundancy info
        /// </summary>
        public static string GetRedundancyInfo()
        {
            try
            {
                return Client.GetRedundancyInfo(new GetRedundancyInfoRequest { }, deadline: DateTime.UtcNow.AddMilliseconds(60000)).RedundancyInfo;
            }
            catch (Exception e)
            {
                // Unlike the other getters, a failure here also clears the cached client, so the
                // next call of any method here builds a fresh client.
                Close();
                Logger.Log(LogLevel.MessageSeverity.Error, e, "HelpersServiceClients.GetRedundancyInfo");
            }

            return null;
        }

        /// <summary>
        /// Cache for the runtime time zone; once filled it is returned without asking the server
        /// again for the life of the process.
        /// </summary>
        static TimeZoneInfo rloTimeZoneInfo;

        /// <summary>
        /// Get RTime Time Zone info
        /// </summary>
        public static TimeZoneInfo GetRTTimeZoneInfo()
        {
            try
            {
                // The server is queried only while the cache is empty; its reply is a time zone id
                // resolved locally by FindSystemTimeZoneById, which throws for an id unknown on
                // this machine, leaving the cache null so the next call retries.
                if (rloTimeZoneInfo == null)
                    rloTimeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(Client.GetRTTimeZoneInfo(new GetRTTimeZoneInfoRequest { }, deadline: DateTime.UtcNow.AddMilliseconds(60000)).RTTimeZoneInfo);
            }
            catch (Exception e)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, e, "HelpersServiceClientHelper.GetRTTimeZoneInfo");
            }

            // Returns the cached zone, or null if neither this call nor an earlier one resolved
            // it.
            return rloTimeZoneInfo;
        }

        /// <summary>
        /// Get license SN
        /// </summary>
        public static string GetLicenseSerialNumber()
        {
            try
            {
                // Serial number string from the reply, or null after a logged failure.
                return Client.GetLicenseSerialNumber(new GetLicenseSerialNumberRequest { }, deadline: DateTime.UtcNow.AddMilliseconds(60000)).SerialNumber;
            }
            catch (Exception e)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, e, "HelpersServiceClients.GetLicenseSerialNumber");
            }

            return null;
        }

        /// <summary>
        /// Cancellation token for check project settings changed task
        /// </summary>
        static CancellationTokenSource ctsCheckProjectSettingsChanged;

        /// <summary>
        /// Check Project Settings Changed
        /// </summary>
        public static async void CheckProjectSettingsChanged()
        {
            // A new token source is created on every call and replaces the field that
            // CloseCheckProjectSettingsChanged cancels, so only the most recently started stream
            // can be cancelled through it.
            ctsCheckProjectSettingsChanged = new CancellationTokenSource();

            // Opens a server stream with no deadline; the request carries ViewerTagManager.Id as a
            // string, and the token lets the read be cancelled.
            using (var sn = Client.CheckProjectSettingsChangedStream(new CheckProjectSettingsChangedStreamRequest
            {
                Id = ViewerTagManager.Id.ToString()
            }, cancellationToken: ctsCheckProjectSettingsChanged.Token))
            {
                try
                {
                    // Because the method is async void, the caller gets control back at the first
                    // await, and exceptions from the stream do not reach the caller; they land in
                    // the outer catch.
                    await foreach (var reply in sn.ResponseStream.ReadAllAsync())
                    {
                        // Cancellation is checked between replies; throwing here leaves the loop
                        // and runs the outer catch that tears the stream down.
                        if (ctsCheckProjectSettingsChanged != null && ctsCheckProjectSettingsChanged.IsCancellationRequested)
                            ctsCheckProjectSettingsChanged.Token.ThrowIfCancellationRequested();

                        // Create/update file
                        try
                        {
                            // The reply's File bytes are the whole settings file; FileMode.Create
                            // truncates any existing file, so after the write it holds exactly
                            // these bytes.
                            byte[] bs = reply.File.ToByteArray();

                            using (FileStream stream = new FileStream(ProjectSettingsHandler.ProjectSettingsPath, FileMode.Create, FileAccess.Write))
                            {
                                stream.Write(bs, 0, bs.Length);
                            }

                            // The flag is raised only around the reload so SecurityHandler can
                            // tell that the settings file is being changed by this stream.
                            SecurityHandler.ChangingProjectSettingsFile = true;

                            // Reload project settings
                            ProjectSettingsHandler.initProjectSettings(ProjectSettingsHandler.ProjectSettingsPath);

                            // The empty catch below swallows failures for a single reply, so a bad
                            // file write or reload skips that message and the loop keeps reading.
                            SecurityHandler.ChangingProjectSettingsFile = false;
                        }
                        catch
                        { }
                    }
                }
                catch
                {
                    // Reached on cancellation or any stream error: the call is disposed, the token
                    // source is cleared, and the client is dropped so the next Client access
                    // reconnects.
                    if (sn != null)
                    {
                        sn.Dispose();
                        ctsCheckProjectSettingsChanged = null;
                        client = null;
                    }
                }
            }
        }

        /// <summary>
        /// Cancel signals the stream's token, which ends the read loop through the outer catch; if
        /// no stream is running or it has already cleaned up, the field is null and nothing
        /// happens.
        /// </summary>
        public static void CloseCheckProjectSettingsChanged()
        {
            if (ctsCheckProjectSettingsChanged != null)
                ctsCheckProjectSettingsChanged.Cancel();
        }

        /// <summary>
        /// Get runtime operating system
        /// </summary>
        public static string GetRuntimeOperationalSystem()
        {
            try
            {
                // Returns the runtime OS name from the reply's SoName, or null after a logged
                // failure.
                return Client.GetRuntimeOperationalSystem(new GetRuntimeOperationalSystemRequest { }, deadline: DateTime.UtcNow.AddMilliseconds(60000)).SoName;
            }
            catch (Exception e)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, e, "HelpersServiceClients.GetRuntimeOperationalSystem");
            }

            return null;
        }

        /// <summary>
        /// Is Runtime Windows
        /// </summary>
        public static bool IsRuntimeWindows()
        {
            try
            {
                // On failure this returns true, not false.
                return Client.IsRuntimeWindows(new IsRuntimeWindowsRequest { }, deadline: DateTime.UtcNow.AddMilliseconds(60000)).Ret;
            }
            catch (Exception e)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, e, "HelpersServiceClients.IsRuntimeWindows");
            }

            return true;
        }

        /// <summary>
        /// Is Runtime Linux
        /// </summary>
        public static bool IsRuntimeLinux()
        {
            try
            {
                // This also returns true on failure, so after errors both IsRuntimeWindows and
                // IsRuntimeLinux report true at the same time.
                return Client.IsRuntimeLinux(new IsRuntimeLinuxRequest { }, deadline: DateTime.UtcNow.AddMilliseconds(60000)).Ret;
            }
            catch (Exception e)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, e, "HelpersServiceClients.IsRuntimeLinux");
            }

            return true;
        }

        #region Email

        /// <summary>
        /// Convert EmailSettingProto to Dictionary
        /// </summary>
        /// <param name="email">EmailSettingProto</param>
        private static Dictionary<string, string> emailProtoToDictionary(object email)
        {
            // Keys are case-insensitive, so settings["smtphost"] finds the SmtpHost value; the
            // argument must be an EmailSettingProto or the cast throws, which the calling method's
            // catch turns into null.
            Dictionary<string, string> settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "Alias", ((EmailSettingProto)email).Alias },
                { "Email", ((EmailSettingProto)email).Email },
                { "Username", ((EmailSettingProto)email).Username },
                { "Password", ((EmailSettingProto)email).Password },
                { "DisplayName", ((EmailSettingProto)email).DisplayName },
                { "SmtpHost", ((EmailSettingProto)email).SmtpHost },
                { "SmtpPort", ((EmailSettingProto)email).SmtpPort }
            };

            return settings;
        }

        /// <summary>
        /// Get email list
        /// </summary>
        public static List<string> GetEmailList()
        {
            try
            {
                // No deadline is set, so this waits until the server answers or the call fails; on
                // failure the exception itself is not logged, only a localized message through
                // RuntimeLogger, and null is returned.
                return Client.GetEmailList(new GetEmailListRequest { }).Emails.ToList();
            }
            catch
            {
                string errorMsg = string.Format(StringTable.SVApplications_UnexpectedError, "GetEmailList");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMsg);
            }

            return null;
        }

        /// <summary>
        /// Get email settings
        /// </summary>
        /// <param name="alias">Alias</param>
        /// <returns></returns>
        public static Dictionary<string, string> GetEmailSettings(string alias)
        {
            try
            {
                // The reply's Email message is converted by emailProtoToDictionary; any failure,
                // including a null alias rejected by the protobuf setter, yields null.
                return emailProtoToDictionary(Client.GetEmailSettings(new GetEmailSettingsRequest { Alias = alias }).Email);
            }
            catch
            {
                string errorMsg = string.Format(StringTable.SVApplications_UnexpectedError, "GetEmailSettings");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMsg);
            }

            return null;
        }

        /// <summary>
        /// Create email
        /// </summary>
        /// <param name="alias">Alias</param>
        /// <param name="properties">Properties</param>
        /// <returns></returns>
        public static int CreateEmail(string alias, Dictionary<string, string> properties)
        {
            try
            {
                // The collection initializer copies every entry of properties into the request's
                // map field; a null alias or null dictionary throws inside the try and the method
                // returns -1.
                return Client.CreateEmail(new CreateEmailRequest { Alias = alias, Properties = { properties } }).Error;
            }
            catch
            {
                string errorMsg = string.Format(StringTable.SVApplications_UnexpectedError, "CreateEmail");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMsg);
            }

            // -1 marks a failed call, separate from whatever Error code the server itself returns.
            return -1;
        }

        /// <summary>
        /// Delete email
        /// </summary>
        /// <param name="alias">Alias</param>
        /// <returns></returns>
        public static int DeleteEmail(string alias)
        {
            try
            {
                // Returns the server's Error code, or -1 if the call fails.
                return Client.DeleteEmail(new DeleteEmailRequest { Alias = alias }).Error;
            }
            catch
            {
                string errorMsg = string.Format(StringTable.SVApplications_UnexpectedError, "DeleteEmail");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMsg);
            }

            return -1;
        }
        #endregion

        #region WhatsApp
        /// <summary>
        /// Convert WhatsAppSettingProto to Dictionary
        /// </summary>
        /// <param name="whatsapp">WhatsAppSettingProto</param>
        private static Dictionary<string, string> whatsappProtoToDictionary(object whatsapp)
        {
            // Same case-insensitive mapping as the email version, with three keys; a
            // non-WhatsAppSettingProto argument makes the cast throw inside the caller's try.
            Dictionary<string, string> settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "Alias", ((WhatsAppSettingProto)whatsapp).Alias },
                { "PhoneNumber", ((WhatsAppSettingProto)whatsapp).PhoneNumber },
                { "TwilioAccountSID", ((WhatsAppSettingProto)whatsapp).TwilioAccountSID }
            };

            return settings;
        }

        /// <summary>
        /// Get WhatsApp list
        /// </summary>
        public static List<string> GetWhatsAppList()
        {
            try
            {
                // No deadline; the alias list is copied into a new List, or null after a logged
                // failure.
                return Client.GetWhatsAppList(new GetWhatsAppListRequest { }).WhatsApps.ToList();
            }
            catch
            {
                string errorMsg = string.Format(StringTable.SVApplications_UnexpectedError, "GetWhatsAppList");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMsg);
            }

            return null;
        }

        /// <summary>
        /// Get WhatsApp settings
        /// </summary>
        /// <param name="alias">Alias</param>
        /// <returns></returns>
        public static Dictionary<string, string> GetWhatsAppSettings(string alias)
        {
            try
            {
                // Reply's WhatsApp message is converted by whatsappProtoToDictionary; failure
                // yields null.
                return whatsappProtoToDictionary(Client.GetWhatsAppSettings(new GetWhatsAppSettingsRequest { Alias = alias }).WhatsApp);
            }
            catch
            {
                string errorMsg = string.Format(StringTable.SVApplications_UnexpectedError, "GetWhatsAppSettings");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMsg);
            }

            return null;
        }

        /// <summary>
        /// Create WhatsApp
        /// </summary>
        /// <param name="alias">Alias</param>
        /// <param name="properties">Properties</param>
        /// <returns></returns>
        public static int CreateWhatsApp(string alias, Dictionary<string, string> properties)
        {
            try
            {
                // Entries of properties are copied into the request map; a null alias or
                // dictionary throws inside the try, giving -1.
                return Client.CreateWhatsApp(new CreateWhatsAppRequest { Alias = alias, Properties = { properties } }).Error;
            }
            catch
            {
                string errorMsg = string.Format(StringTable.SVApplications_UnexpectedError, "CreateWhatsApp");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMsg);
            }

            return -1;
        }

        /// <summary>
        /// Delete WhatsApp
        /// </summary>
        /// <param name="alias">Alias</param>
        /// <returns></returns>
        public static int DeleteWhatsApp(string alias)
        {
            try
            {
                // Returns the server's Error code, or -1 if the call fails.
                return Client.DeleteWhatsApp(new DeleteWhatsAppRequest { Alias = alias }).Error;
            }
            catch
            {
                string errorMsg = string.Format(StringTable.SVApplications_UnexpectedError, "DeleteWhatsApp");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMsg);
            }

            return -1;
        }
        #endregion

        /// <summary>
        /// Save Retentive file
        /// </summary>
        /// <param name="bCheckRetentive"></param>
        /// <param name="bCheckTimedAlarm"></param>
        /// <returns></returns>
        public static bool SaveRetentiveFile(bool bCheckRetentive, bool bCheckTimedAlarm)
        {
            try
            {
                // Both flags are forwarded unchanged, and the call has the usual one-minute
                // deadline.
                var response = Client.SaveRetentiveFile(new SaveRetentiveFileRequest
                {
                    CheckRetentive = bCheckRetentive,
                    CheckTimedAlarm = bCheckTimedAlarm
                }, deadline: DateTime.UtcNow.AddMilliseconds(60000));

                return response.Saved;
            }
            catch (Exception e)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, e, "HelpersServiceClients.SaveRetentiveFile");
            }

            // false here cannot be told apart from a server reply with Saved false; only the log
            // shows that the call itself failed.
            return false;
        }
    }
}
