/*
 * Serves a gRPC helper API that reports runtime facts to clients: install, app and project paths,
 * startup screen, time zone, license serial, host operating system and redundancy state, plus a
 * call that saves retentive tag values. Most calls are one-shot reads of static kernel helpers or
 * of ProjectSettingsHandler.CurrentProjectSetting, returned as an already completed Task. The
 * single streaming call sends the raw project settings file and then waits on a per-client flag in
 * the static hasChangedDictionary. A static handler, registered by the first instance built, sets
 * every flag to true when project settings start, so each open stream sends the file again.
 */
using ProjectInfo = Kernel.ProjectInfo;
using ConfigSuite.ProjectSettings;
using Google.Protobuf;
using Grpc.Core;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace GrpcService.Services
{
    public partial class HelpersService : GrpcProto.Protos.Helpers.HelpersBase
    {

        private readonly ILogger<HelpersService> logger;
        /// <summary>
        /// Static so that the settings handler is registered once, however many service instances
        /// the host constructs.
        /// </summary>
        static bool settingsBindHandler = false;
        /// <summary>
        /// Maps a stream client id to its sentinel: false once the file has been sent, true once
        /// settings have started again and the file must be resent. The handler and the stream
        /// loops read and write its entries only under a lock on this object.
        /// </summary>
        static Dictionary<string, bool> hasChangedDictionary = new Dictionary<string, bool>();
        internal static HelpersService? hs = null;

        public HelpersService(ILogger<HelpersService> logger)
        {
            if (this.logger == null)
            {
                this.logger = logger;
                // Only the first instance registers; later instances share the same static handler
                // and dictionary.
                if (!settingsBindHandler)
                {
                    ProjectSettingsHandler.RegisterProjectSettingsStarted(ParentProjectSettingsHandler_ProjectSettingsStarted);
                    settingsBindHandler = true;
                }
            }
        }

        public override Task<GrpcProto.Protos.HasRuntimeConnectionReply> HasRuntimeConnection(GrpcProto.Protos.HasRuntimeConnectionRequest request, ServerCallContext context)
        {
            // The reply is constant; any successful response shows the service was reachable.
            return Task.FromResult(new GrpcProto.Protos.HasRuntimeConnectionReply
            {
                HasConnection = true
            });
        }
        public override Task<GrpcProto.Protos.GetInstallPathReply> GetInstallPath(GrpcProto.Protos.GetInstallPathRequest request, ServerCallContext context)
        {
            string path = String.Empty;
            // An exception from the path lookup is logged as an error, and the reply carries an
            // empty string instead of failing the call.
            try
            {
                path = Kernel.Helpers.Paths.InstallPath;
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, ex.Message);
            }

            return Task.FromResult(new GrpcProto.Protos.GetInstallPathReply
            {
                InstallPath = path
            });
        }

        public override Task<GrpcProto.Protos.GetAppPathReply> GetAppPath(GrpcProto.Protos.GetAppPathRequest request, ServerCallContext context)
        {
            string path = String.Empty;
            // Same pattern as GetInstallPath: a failed lookup is logged and an empty string is
            // returned.
            try
            {
                path = Kernel.Helpers.Paths.ProjectPath;
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, ex.Message);
            }

            return Task.FromResult(new GrpcProto.Protos.GetAppPathReply
            {
                AppPath = path
            });
        }

        public override Task<GrpcProto.Protos.GetProjectFileReply> GetProjectFile(GrpcProto.Protos.GetProjectFileRequest request, ServerCallContext context)
        {
            string path = String.Empty;
            // Same pattern as GetInstallPath: a failed lookup is logged and an empty string is
            // returned.
            try
            {
                path = Kernel.Helpers.Paths.ProjectFile;
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, ex.Message);
            }

            return Task.FromResult(new GrpcProto.Protos.GetProjectFileReply
            {
                ProjectFile = path
            });
        }

        public override Task<GrpcProto.Protos.GetProjectPathReply> GetProjectPath(GrpcProto.Protos.GetProjectPathRequest request, ServerCallContext context)
        {
            string path = string.Empty;
            // Same pattern as GetInstallPath: a failed lookup is logged and an empty string is
            // returned.
            try
            {
                path = Kernel.Helpers.Paths.Project;
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, ex.Message);
            }

            return Task.FromResult(new GrpcProto.Protos.GetProjectPathReply
            {
                ProjectPath = path
            });
        }
        public override Task<GrpcProto.Protos.GetStartupScreenNameReply> GetStartupScreenName(GrpcProto.Protos.GetStartupScreenNameRequest request, ServerCallContext context)
        {
            // Unlike the path calls, nothing is caught here, so an exception from the settings
            // reaches the gRPC call.
            string name = ProjectSettingsHandler.CurrentProjectSetting.StartupScreen;
            return Task.FromResult(new GrpcProto.Protos.GetStartupScreenNameReply
            {
                StartupScreenName = name
            });
        }

        public override Task<GrpcProto.Protos.GetRTTimeZoneInfoReply> GetRTTimeZoneInfo(GrpcProto.Protos.GetRTTimeZoneInfoRequest request, ServerCallContext context)
        {
            // Only the time zone Id string is sent, not the full TimeZoneInfo.
            return Task.FromResult(new GrpcProto.Protos.GetRTTimeZoneInfoReply
            {
                RTTimeZoneInfo = ProjectSettingsHandler.CurrentProjectSetting.LocalTimeZone.Id
            });
        }

        public override Task<GrpcProto.Protos.GetRedundancyInfoReply> GetRedundancyInfo(GrpcProto.Protos.GetRedundancyInfoRequest request, ServerCallContext context)
        {
            // The reply is one comma-separated string: "false" when settings are missing, the app
            // is not redundant or no master info exists; otherwise five fields. For example, with
            // Server1 "A", Server2 "B" and statuses X and Y, ret becomes "true,A,B,X,Y".
            var ret = "";

            if (
                ProjectSettingsHandler.CurrentProjectSetting != null
                && ProjectSettingsHandler.CurrentProjectSetting.IsAppRedundant
                && RedundancyHelper.MasterInfo != null)
            {
                ret = "true";

                var ip1 = ProjectSettingsHandler.CurrentProjectSetting.Server1;
                var ip2 = ProjectSettingsHandler.CurrentProjectSetting.Server2;

                var s1 = GetServerStatus(ip1);
                var s2 = GetServerStatus(ip2);

                ret += $",{ip1},{ip2},{s1},{s2}";
            }
            else
            {
                ret = "false";
            }

            return Task.FromResult(new GrpcProto.Protos.GetRedundancyInfoReply
            {
                RedundancyInfo = ret
            });
        }

        /// <summary>
        /// Returns the status enum name for one configured server address, choosing between this
        /// machine's status and the other server's status.
        /// </summary>
        private string GetServerStatus(string ip)
        {
            string retS = "";

            RedundancyHelper.StatusOfServer status = RedundancyHelper.StatusOfServer.NotAvailable;
            try
            {
                List<string> localIpAddresses = NetworkHelper.GetLocalIpAddresses();

                // If ip is one of this machine's addresses, it names the local server and its own
                // status is reported; any other ip is treated as the partner server.
                if (localIpAddresses.Contains(ip))
                {
                    status = RedundancyHelper.ServerStatus;
                }
                else
                {
                    status = RedundancyHelper.OtherServerStatus;
                }

                retS = status.ToString();
            }
            catch
            {
                // Any failure, including one from the local address lookup, is reported as the
                // NotAvailable name.
                status = RedundancyHelper.StatusOfServer.NotAvailable;
                retS = status.ToString();
            }

            return retS;
        }


        public override Task<GrpcProto.Protos.GetLicenseSerialNumberReply> GetLicenseSerialNumber(GrpcProto.Protos.GetLicenseSerialNumberRequest request, ServerCallContext context)
        {
            // A null serial number becomes an empty string in the reply.
            string lic = ProjectInfo.LicenseInfo.LicenseSerialNumber != null ? ProjectInfo.LicenseInfo.LicenseSerialNumber : "";
            return Task.FromResult(new GrpcProto.Protos.GetLicenseSerialNumberReply
            {
                SerialNumber = lic
            });
        }

        public override Task<GrpcProto.Protos.GetRuntimeOperationalSystemReply> GetRuntimeOperationalSystem(GrpcProto.Protos.GetRuntimeOperationalSystemRequest request, ServerCallContext context)
        {
            string soName = CrossPlataformHelper.GetRuntimeOperationalSystem(false);
            return Task.FromResult(new GrpcProto.Protos.GetRuntimeOperationalSystemReply
            {
                SoName = soName
            });
        }

        public override Task<GrpcProto.Protos.IsRuntimeWindowsReply> IsRuntimeWindows(GrpcProto.Protos.IsRuntimeWindowsRequest request, ServerCallContext context)
        {
            bool ret = CrossPlataformHelper.IsRuntimeWindows(false);
            return Task.FromResult(new GrpcProto.Protos.IsRuntimeWindowsReply
            {
                Ret = ret
            });
        }

        public override Task<GrpcProto.Protos.IsRuntimeLinuxReply> IsRuntimeLinux(GrpcProto.Protos.IsRuntimeLinuxRequest request, ServerCallContext context)
        {
            bool ret = CrossPlataformHelper.IsRuntimeLinux(false);
            return Task.FromResult(new GrpcProto.Protos.IsRuntimeLinuxReply
            {
                Ret = ret
            });
        }

        public override Task<GrpcProto.Protos.SaveRetentiveFileReply> SaveRetentiveFile(GrpcProto.Protos.SaveRetentiveFileRequest request, ServerCallContext context)
        {
            // The reply reports Saved true whenever SaveRetentive returns; an exception from it is
            // not caught here.
            TagManager.SaveRetentive(request.CheckRetentive, request.CheckTimedAlarm);
            return Task.FromResult(new GrpcProto.Protos.SaveRetentiveFileReply
            {
                Saved = true
            });
        }

        /// <summary>
        /// Runs when project settings start and marks every registered stream id as changed, which
        /// makes each waiting stream leave its inner loop and resend the file.
        /// </summary>
        private static void ParentProjectSettingsHandler_ProjectSettingsStarted()
        {
            try
            {
                lock (hasChangedDictionary)
                {
                    // The keys are copied first, so the loop below never enumerates the same
                    // collection it writes to.
                    string[] keysCopy = new string[hasChangedDictionary.Keys.Count];

                    hasChangedDictionary.Keys.CopyTo(keysCopy, 0);

                    foreach (var item in keysCopy)
                    {
                        hasChangedDictionary[item] = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged only at Debug level, and any flags already set stay set.
                RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.System, "[Error :141]->" + ex.Message); 
            }
        }

        public override async Task CheckProjectSettingsChangedStream(GrpcProto.Protos.CheckProjectSettingsChangedStreamRequest request,
            IServerStreamWriter<GrpcProto.Protos.CheckProjectSettingsChangedStreamReply> responseStream,
            ServerCallContext context)
        {
            string? id = null;
            try
            {
                // The client-chosen id is the dictionary key, so two streams opened with the same
                // id share one sentinel.
                id = request.Id;

                if (hasChangedDictionary == null)
                {
                    hasChangedDictionary = new Dictionary<string, bool>();
                }
                //espera a hora que ela leia o arquivo, porque fica conectada até cancelar o request
                while (true)
                {
                    // The outer loop has no exit of its own; the method leaves it only through an
                    // exception. The flag is reset before the file is read, so a settings change
                    // that lands during the read sets it back to true and triggers another send,
                    // instead of being overwritten afterwards.
                    lock (hasChangedDictionary)
                    {
                        if (!hasChangedDictionary.ContainsKey(id))
                        {
                            hasChangedDictionary.Add(id, false);
                        }
                        else
                        {
                            hasChangedDictionary[id] = false;
                        }
                    }

                    await Task.Delay(500);

                    // When the settings file does not exist, an empty byte array is sent.
                    byte[] metFile = new byte[] { };

                    if (File.Exists(ProjectSettingsHandler.ProjectSettingsPath))
                    {
                        metFile = File.ReadAllBytes(ProjectSettingsHandler.ProjectSettingsPath);
                    }

                    //enviando no stream
                    GrpcProto.Protos.CheckProjectSettingsChangedStreamReply reply = new()
                    {
                        File = ByteString.CopyFrom(metFile)
                    };

                    // The whole file is sent on every cycle, not a difference from the last send.
                    await responseStream.WriteAsync(reply);

                    //Espera até o bind setar o sentinela para true
                    while (true)
                    {
                        //ou saiu da tela e o client cancelou o request
                        if (context.CancellationToken.IsCancellationRequested)
                        {
                            // Cancellation only ends the wait; the outer loop then resets the flag
                            // and tries to send again.
                            break;
                        }

                        lock (hasChangedDictionary)
                        {
                            // An id that is missing here was removed by another stream with the same
                            // id, so the file is resent and the entry is added again.
                            if (hasChangedDictionary.TryGetValue(id, out var sentinel))
                            {
                                if (sentinel)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }

                        // Polls the sentinel every 500 ms, so a settings change reaches the client
                        // after up to about half a second plus the 500 ms delay before the read.
                        Thread.Sleep(500);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors, including those from writing to a finished stream, are logged at Debug
                // level, and the finally block still runs.
                RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.System, "[Error :477]->" + ex.Message); 
            }
            finally
            {
                // The entry is removed when the stream ends, so the handler stops flagging it. Two
                // streams with the same id share one entry, and whichever ends first removes it;
                // the other then resends the file and adds it again.
                if (id != null)
                {
                    // Removal takes the same lock as the handler and the loops, and checks for the
                    // key first because another stream with the same id may already have removed
                    // it.
                    lock (hasChangedDictionary)
                    {
                        if (hasChangedDictionary.ContainsKey(id))
                        {
                            hasChangedDictionary.Remove(id);
                        }
                    }
                }
            }
        }
    }
}
